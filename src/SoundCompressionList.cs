/*
 * Lists audio clips in the inspector as serializable entries.
 */
using UnityEngine;
using System;

[Serializable]
public class SoundCompressionInfo
{
	public AudioClip m_sound;
}

public class SoundCompressionList : MonoBehaviour 
{
	public SoundCompressionInfo[] sound_compression;
}
