using UnityEngine;

/// <Summary>
/// Used to view the selected camera's viewport in the editor window
/// </Summary>

[ExecuteInEditMode()]
[RequireComponent(typeof(Camera))]
public class SelectedCameraView : MonoBehaviour {
    public bool showView = true;
    /// <summary>
    /// Preview rectangle; defaults to a 100 by 100 area at the origin.
    /// </summary>
    public Rect ViewRect = new Rect(0, 0, 100, 100);
}
