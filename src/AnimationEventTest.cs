/*
 * Builds a three-second clip at runtime that eases local X position from 0 to 10, with an event at
 * one second, then adds and plays it on the required Animation component.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Animation))]
public class AnimationEventTest : UnityEngine.MonoBehaviour
{
    public GameObject prefab;
    public virtual void Start()
    {
        AnimationClip clip = new AnimationClip();
        AnimationCurve curve = AnimationCurve.EaseInOut((float)0, (float)0, (float)3, (float)10);
        clip.SetCurve(string.Empty, typeof(UnityEngine.Transform), "m_LocalPosition.x", curve);
        AnimationEvent newEvent = new AnimationEvent();
        newEvent.time = (float)1;
        // The event calls InstantiateParticle by name, so this string must match that method
        // exactly.
        newEvent.functionName = "InstantiateParticle";
        clip.AddEvent(newEvent);
        animation.AddClip(clip, "test");
        animation.Play("test");
    }

    public virtual void InstantiateParticle(AnimationEvent animEvent) { UnityEngine.Object.Instantiate(prefab, transform.position, transform.rotation); }
    public virtual void Main() { }
}
