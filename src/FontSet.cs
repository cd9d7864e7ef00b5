using UnityEngine;

/// <summary>
/// The menu fonts for each screen size: the GUI skin gets the one that suits the screen's short
/// side.
/// </summary>
[System.Serializable]
public class FontSet : MonoBehaviour
{
	public Font font_small;
	public Font font_medium;
	public Font font_large;

	public void SetGuiFonts(GUISkin skin)
	{
		int size = Mathf.Min(PlatformUtils.GetScreenWidth(), PlatformUtils.GetScreenHeight());
		Font font = (size < 400) ? font_small : ((size < 720) ? font_medium : font_large);
		if (font)
			skin.font = font;
	}
}
