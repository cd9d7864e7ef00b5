/*
 * Plays a set of Animation components at a chosen speed, at most once. On Start it deactivates its
 * whole root hierarchy, so RunEvents has to be called from somewhere else.
 */
using UnityEngine;

public class  AnimSpeedSet : MonoBehaviour{
  public Animation[] animation_list;
  public float anim_speed;

  bool m_triggered;

  public AnimSpeedSet(){
    // Sets the default speed. Inspector values still override it.
    this.anim_speed = 1.0f;
  }

  public void Start (){
    // Uses transform.root, so the entire hierarchy this object belongs to goes inactive.
    gameObject.transform.root.gameObject.SetActiveRecursively(false);
  }

  public void RunEvents (){
    if (m_triggered)
      return;

    m_triggered = true;
    for (int ix = 0; ix < animation_list.Length; ix++) {
      animation_list[ix].Play();
      // The speed is applied to every state of the Animation after Play.
      foreach (AnimationState anim_state in animation_list[ix]){
        anim_state.speed = anim_speed;
      }
    }
  }
}
