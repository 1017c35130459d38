/*
 * A Text component whose text getter returns the string split at its displayed wrap points and
 * passed through RtlFix. The setter and BaseText keep the raw string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UPersian.Utils;

namespace UPersian.Components
{
	[AddComponentMenu("UI/RtlText")]
	public class RtlText : Text
	{
		protected char LineEnding = '\n';

		public string BaseText
		{
			get { return base.text; }
		}

		public override string text
		{
			get
			{
				string baseText = base.text;
				// Lays out the raw text at the current rect size, so the line starts match what is
				// displayed.
				cachedTextGenerator.Populate(baseText, GetGenerationSettings(rectTransform.rect.size));
				List<UILineInfo> lines = cachedTextGenerator.lines as List<UILineInfo>;
				if (lines == null)
				{
					return null;
				}

				string linedText = string.Empty;
				for (int i = 0; i < lines.Count; i++)
				{
					if (i < lines.Count - 1)
					{
						int startIndex = lines[i].startCharIdx;
						int length = lines[i + 1].startCharIdx - lines[i].startCharIdx;
						linedText += baseText.Substring(startIndex, length);
						// Turns each soft wrap into an explicit break before RtlFix runs. For
						// example, "abc def" with lines starting at 0 and 4 gives "abc \ndef".
						if (linedText.Length > 0 && linedText[linedText.Length - 1] != '\n' && linedText[linedText.Length - 1] != '\r')
						{
							linedText += LineEnding;
						}
					}
					else
					{
						linedText += baseText.Substring(lines[i].startCharIdx);
					}
				}

				return linedText.RtlFix();
			}
			set
			{
				base.text = value;
			}
		}
	}
}
