using UnityEngine;

/// <summary>
/// Holds the camera that shows the HUD quads; touches are turned into its space for
/// GUIQuadObj.HitTest.
/// </summary>
[System.Serializable]
public class GUIManager : MonoBehaviour
{
	[System.NonSerialized]
	public static GUIManager s_instance;

	public Camera gui_camera;

	public virtual void Awake()
	{
		s_instance = this;
	}
}
