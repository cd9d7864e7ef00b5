/*
 * Builds a clip at runtime that eases the material color's alpha from 0 to 2 over one second while
 * turning the main texture from 0 to 360 degrees, then plays it.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Animation))]
public class MaterialAnimation : UnityEngine.MonoBehaviour
{
    public virtual void Start()
    {
        AnimationClip clip = new AnimationClip();
        clip.SetCurve(string.Empty, typeof(UnityEngine.Material), "_Color.a", AnimationCurve.EaseInOut((float)0, (float)0, (float)1, (float)2));
        AnimationCurve curve2 = AnimationCurve.Linear((float)0, (float)0, 1.8f, (float)360);
        // Loop post-wrap makes this curve repeat its 0 to 360 ramp past 1.8 seconds.
        curve2.postWrapMode = WrapMode.Loop;
        clip.SetCurve(string.Empty, typeof(UnityEngine.Material), "_MainTex.rotation", curve2);
        animation.AddClip(clip, clip.name);
        animation.Play(clip.name);
    }
    public virtual void Main() { }
}
