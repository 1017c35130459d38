// Stand-in for the ArabicSupport library (no registry serves it): gives Arabic and Persian letters
// their contextual presentation forms and lays each line out right to left.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // Forms of each letter: isolated, final, initial, medial. A letter with two forms joins only
        // the letter before it; one with four joins on both sides.
        static readonly Dictionary<char, char[]> forms = new Dictionary<char, char[]>();
        static readonly Dictionary<char, char> isolated = new Dictionary<char, char>();

        static ArabicFixer()
        {
            // U+0621 to U+064A in the order of Arabic Presentation Forms-B, from U+FE80.
            const string counts = "12222424244444222244444444" + "4444444224";
            char form = '\uFE80';
            int n = 0;
            for (char c = '\u0621'; c <= '\u064A'; c++)
            {
                if (c > '\u063A' && c < '\u0641') continue;
                add(c, form, counts[n++] - '0');
                form += (char)(counts[n - 1] - '0');
            }
            // Persian letters in Presentation Forms-A.
            add('\u067E', '\uFB56', 4);
            add('\u0686', '\uFB7A', 4);
            add('\u0698', '\uFB8A', 2);
            add('\u06A9', '\uFB8E', 4);
            add('\u06AF', '\uFB92', 4);
            add('\u06CC', '\uFBFC', 4);
        }

        static void add(char letter, char first, int count)
        {
            forms[letter] = Enumerable.Range(0, count).Select(i => (char)(first + i)).ToArray();
            isolated[first] = letter;
        }

        static bool mark(char c) => CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark;
        static bool joinsBoth(char c) => c == '\u0640' || (forms.TryGetValue(c, out char[] f) && f.Length == 4);
        static bool joins(char c) => c == '\u0640' || (forms.TryGetValue(c, out char[] f) && f.Length > 1);
        static bool rtl(char c) => !char.IsDigit(c) && (c >= '\u0600' && c <= '\u06FF' || c >= '\uFB50' && c <= '\uFDFF' || c >= '\uFE70' && c <= '\uFEFF');

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            // Letters given in their isolated form count as the letters themselves.
            var text = new List<char>();
            foreach (char c in str)
            {
                if (mark(c) && !showTashkeel) continue;
                text.Add(isolated.TryGetValue(c, out char letter) ? letter : useHinduNumbers && c >= '0' && c <= '9' ? (char)('\u0660' + c - '0') : c);
            }
            var shaped = new StringBuilder();
            for (int i = 0; i < text.Count; i++)
            {
                char c = text[i];
                if (!forms.ContainsKey(c)) { shaped.Append(c); continue; }
                int p = i - 1, q = i + 1;
                while (p >= 0 && mark(text[p])) p--;
                while (q < text.Count && mark(text[q])) q++;
                bool before = p >= 0 && joinsBoth(text[p]);
                // Lam with alef is written as one ligature.
                int alef = c == '\u0644' && q < text.Count ? "\u0622\u0623\u0625\u0627".IndexOf(text[q]) : -1;
                if (alef >= 0)
                {
                    shaped.Append((char)('\uFEF5' + 2 * alef + (before ? 1 : 0)));
                    text.RemoveAt(q);
                    continue;
                }
                bool after = joinsBoth(c) && q < text.Count && joins(text[q]);
                char[] f = forms[c];
                shaped.Append(before && after ? f[3] : after ? f[2] : before && f.Length > 1 ? f[1] : f[0]);
            }
            return string.Join("\n", shaped.ToString().Split('\n').Select(visual));
        }

        // Right to left by clusters (a letter with its marks); runs of left-to-right text keep their order.
        static string visual(string line)
        {
            if (!line.Any(rtl)) return line;
            var clusters = new List<string>();
            foreach (char c in line)
                if (mark(c) && clusters.Count > 0) clusters[clusters.Count - 1] += c;
                else clusters.Add(c.ToString());
            clusters.Reverse();
            for (int i = 0; i < clusters.Count; i++)
            {
                if (!ltr(clusters[i])) continue;
                int end = i;
                for (int k = i + 1; k < clusters.Count && !rtl(clusters[k][0]); k++)
                    if (ltr(clusters[k])) end = k;
                clusters.Reverse(i, end - i + 1);
                i = end;
            }
            return string.Concat(clusters);
        }

        static bool ltr(string cluster) => char.IsLetterOrDigit(cluster[0]) && !rtl(cluster[0]);
    }
}
