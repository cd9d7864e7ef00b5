/*
 * Holds references to the player plane's renderer, hit material, shadow, shield, wing trails and
 * special weapon. It also runs the wing-trail effect during the start lerp. InitPlaneModel hides
 * the trails, then the StartPositionLerp coroutine shows them and shrinks and hides them as the
 * lerp ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerPlaneModel : MonoBehaviour {
	
	public Renderer plane_renderer;
	
	public Material material_hit;
	
	public Transform shadow;
	public GameObject shield;
	
	public TrailRenderer wing_trail_left;
	public TrailRenderer wing_trail_right;
	
	public Texture selection_texture;
	
	public PlayerSpecialWeapon player_special_weapon;
	
	public void InitPlaneModel() {
		if (wing_trail_left)
			wing_trail_left.gameObject.active = false;
		
		if (wing_trail_right)
			wing_trail_right.gameObject.active = false;
	}
	
	public IEnumerator StartPositionLerp() {
		
		// The effect needs both trails; if either is missing, nothing is shown.
		if (!wing_trail_left || !wing_trail_right)
			yield break;
		
		yield return new WaitForSeconds(0.5f);
		
		wing_trail_left.gameObject.active = true;
		wing_trail_left.time = 0.5f;
		
		wing_trail_right.gameObject.active = true;
		wing_trail_right.time = 0.5f;
	
		// With the earlier 0.5 s wait, fading starts at s_lerp_len - 0.5: a 3 s lerp fades from
		// 2.5 s and finishes near 3 s.
		yield return new WaitForSeconds(player_controller.s_lerp_len - 1);
		
		float trail_timer = 0.5f;
		while (trail_timer > 0) {
			wing_trail_left.time = trail_timer;
			wing_trail_right.time = trail_timer;
			
			trail_timer -= Time.deltaTime;
			yield return null;
		}
		
		wing_trail_left.gameObject.active = false;
		wing_trail_right.gameObject.active = false;
	}
}
