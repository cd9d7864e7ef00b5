/*
 * Keeps a single persistent copy of this object across scene loads and destroys any later
 * duplicate. On iPhone screens at least 960 pixels tall, each listed material's main texture is
 * swapped for a Resources texture of the same name when one exists. Unused assets are then
 * unloaded, and the kept object ends inactive.
 */
using UnityEngine;

[System.Serializable]
public class PreloadSharedResources : MonoBehaviour
{
	public GUISkin gui_skin;
	public Texture[] textures;
	public Material[] materials_load;
	
	[System.NonSerialized]
	private static GameObject s_undestroyable_instance;
	
	public virtual void Awake ()
	{
		if (s_undestroyable_instance && s_undestroyable_instance != gameObject) {
			Destroy (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			s_undestroyable_instance = gameObject;

			// reassign 2x textures for iPhone4
			if (PlatformUtils.IsIPhone() && PlatformUtils.GetScreenHeight()>=960)
			{
				for (int ix=0; ix<materials_load.Length; ix++)
				{
					Texture texture = (Texture2D)Resources.Load(materials_load[ix].mainTexture.name, typeof(Texture2D));
					if (texture)
						materials_load[ix].mainTexture = texture;
				}
				Resources.UnloadUnusedAssets();
			}

			s_undestroyable_instance.SetActiveRecursively (false);
		}
	}
}
