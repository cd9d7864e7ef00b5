using UnityEngine;

/// <summary>
/// Index of an info text in TextsLibrary.s_texts.
/// </summary>
public enum TextID { TID_MISSION_START = 0, TID_CHECKPOINT = 1 }

/// <summary>
/// The game's texts. This build has no translations: LocalizeText gives the text back.
/// </summary>
[System.Serializable]
public class TextsLibrary
{
	[System.NonSerialized]
	public static string[] s_texts = { "Mission Start", "Checkpoint" };

	public static string LocalizeText(string text) { return text; }
}
