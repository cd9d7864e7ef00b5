/*
 * Sends Unity's gizmo callbacks into DrawGizmoInternal. It makes one call with no offset, plus two
 * calls with z offsets of +0.5 and -0.5 while the object is selected.
 */
using UnityEngine;

public class  AnimationGizmo : MonoBehaviour{
  public Transform child_obj;

  public AnimationGizmo(){
  }

  public void Awake (){
  }

  public void OnDrawGizmos (){
    DrawGizmoInternal(Vector3.zero, false, null);
  }

  public void OnDrawGizmosSelected (){
    DrawGizmoInternal(new Vector3(0.0f, 0.0f, 0.5f), true, null);
    DrawGizmoInternal(new Vector3(0.0f, 0.0f, -0.5f), true, null);
  }

  public void DrawGizmoInternal (Vector3 _pos_offset,bool selected, GameObject trigger_obj){
  }
}
