// Stands in for the phone game controller plug-in that the game calls MogaController. No controller
// is ever connected here, so no key is pressed and every axis is at rest.
public static class MogaController
{
	public static bool IsConnected() { return false; }

	public static bool IsMogaPro() { return false; }

	public static void UpdateState() { }

	public static void ClearState() { }

	public static bool GetKey(int key) { return false; }

	public static bool GetKeyDown(int key) { return false; }

	public static float GetAxisValue(int axis) { return 0; }
}
