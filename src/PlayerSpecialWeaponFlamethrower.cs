/*
 * The flamethrower switches on and off: each ActivateWeapon call flips its active bit and starts
 * or stops the emitters. Emitter 0 belongs to the main plane; the others are driven by the
 * side-plane hooks. InitWeapon deactivates and clears every emitter.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSpecialWeaponFlamethrower : PlayerSpecialWeapon {
	
	public ParticleEmitter[] flame_particle_emitters;
	
	public override void InitWeapon() {
		for (int i=0; i<flame_particle_emitters.Length; i++) {
			flame_particle_emitters[i].gameObject.active = false;
			flame_particle_emitters[i].ClearParticles();
		}
	}
	
	public override void SidePlanesDestroyed() {
		// Starts at 1 so the main emitter keeps firing when side planes are lost.
		for (int i=1; i<flame_particle_emitters.Length; i++)
			flame_particle_emitters[i].emit = false;
	}
	
	public override void SidePlanesActivated() {
		for (int i=1; i<flame_particle_emitters.Length; i++) {
			if (!flame_particle_emitters[i].gameObject.active)
				flame_particle_emitters[i].gameObject.active = true;
		
			flame_particle_emitters[i].emit = true;
		}
	}
	
	public override void ActivateWeapon() {
		// With no emitters the call returns before touching the active bit.
		if (flame_particle_emitters.Length == 0)
			return;
		
		PlatformUtils.LockFingerId();
		PlatformUtils.ClearDoubleTapTimer();
		
		// Flips this weapon's bit, the same as an XOR with m_weapon_flag.
		PlayerSpecialWeapon.s_special_weapons_flags = (PlayerSpecialWeapon.s_special_weapons_flags & m_weapon_flag) == 0 ? PlayerSpecialWeapon.s_special_weapons_flags | m_weapon_flag : PlayerSpecialWeapon.s_special_weapons_flags & ~m_weapon_flag;
		
		player_controller.s_instance.UpdateSpecialWeaponTextures();
		player_controller.s_instance.OnWeaponUpgrade();
		
		if ((PlayerSpecialWeapon.s_special_weapons_flags & m_weapon_flag) != 0) {
			// Emitter 0 always fires; the rest fire only when weapon_upgrade_side_planes is not
			// -1.
			for (int i=0; i<flame_particle_emitters.Length; i++)
				if (i == 0 || player_controller.s_instance.weapon_upgrade_side_planes != -1) {
					if (!flame_particle_emitters[i].gameObject.active)
						flame_particle_emitters[i].gameObject.active = true;
					
					flame_particle_emitters[i].emit = true;
				}
		} else {
			// Turning off only stops emission, so the objects stay active and particles already
			// out finish their life.
			for (int i=0; i<flame_particle_emitters.Length; i++)
				flame_particle_emitters[i].emit = false;
		}
	}
}
