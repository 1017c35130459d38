/*
 * In Awake, sets an RtlText's text and logs three forms of it: wrapped and shaped, raw, and shaped
 * without wrapping.
 */
using UnityEngine;
using UPersian.Components;
using UPersian.Utils;

public class UPersianTextExample : MonoBehaviour
{
	[SerializeField]
	private RtlText upText;

	void Awake()
	{
		upText.text = "سلام بدون نیاز به تغییر متن!";
		print(upText.text);
		print(upText.BaseText);
		print(upText.BaseText.RtlFix());
	}
}
