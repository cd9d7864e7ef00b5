/*
 * Plays a set of Animation components at a chosen speed, at most once. It runs automatically on
 * Start when on_start is true, which is the default set in the constructor.
 */
using UnityEngine;

public class  AnimSpeedSet2 : MonoBehaviour{
  public Animation[] animation_list;
  public float anim_speed;
  public bool on_start;

  bool m_triggered;

  public AnimSpeedSet2(){
    this.anim_speed = 1.0f;
    this.on_start = true;
  }

  public void Start (){
    if (on_start) RunEvents();
  }

  public void RunEvents (){
    // Later calls do nothing once the animations have been triggered.
    if (m_triggered)
      return;

    m_triggered = true;
    for (int ix = 0; ix < animation_list.Length; ix++) {
      animation_list[ix].Play();
      foreach (AnimationState anim_state in animation_list[ix]){
        anim_state.speed = anim_speed;
      }
    }
  }
}
