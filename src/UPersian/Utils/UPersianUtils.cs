/*
 * RtlFix swaps two characters for presentation forms, shapes the text with ArabicFixer, then maps
 * one form back. IsRtl is true if any character is in the Arabic (0x600–0x6FF) or Presentation
 * Forms-B (0xFE70–0xFEFF) range, and false for an empty string.
 */
using System;
using UnityEngine;

namespace UPersian.Utils
{
	public static class UPersianUtils 
	{
		public static string RtlFix(this string str)
		{
			str = str.Replace('ی','ﻱ');
			str = str.Replace('ک','ﻙ');
			str = ArabicSupport.ArabicFixer.Fix(str,true,false);
			str = str.Replace('ﺃ', 'آ');
		
			return str;
		}
		
		
		public static bool IsRtl(this string str)
		{
			bool isRtl = false;	
				
			foreach (var c in str)
			{
				if(c >= 0x600 && c <= 0x6FF || c >= 0xFE70 && c <= 0xFEFF)
				{
					isRtl = true;	
					break;
				}
			}
			
			return isRtl;
		}
	}
}
