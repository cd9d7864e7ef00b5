// Stands in for the arcade cabinet binding that the game calls iCadeBinding (on phones). No cabinet
// is attached here, so no button is ever down.
public static class iCadeBinding
{
	public static void updateState() { }

	public static bool IsDownButtonC() { return false; }

	public static bool IsDownButtonD() { return false; }

	public static bool IsDownButtonE() { return false; }

	public static bool IsDownButtonF() { return false; }
}
