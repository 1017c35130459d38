// Stand-in for the Fa plug-in (no registry serves it): converts typed Persian for display.
public static class Fa
{
    // A text with no letter of the base Arabic block is already converted and comes back as it is.
    public static string faConvert(string text)
    {
        foreach (char c in text)
            if (c >= '\u0600' && c <= '\u06FF' && char.IsLetter(c)) return ArabicSupport.ArabicFixer.Fix(text, true, false);
        return text;
    }
}
