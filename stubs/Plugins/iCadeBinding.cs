// Stands in for the iCade arcade cabinet binding (iOS). No iCade is attached here, so no button is
// ever down.
public static class iCadeBinding
{
	public static void updateState() { }

	public static bool IsDownButtonC() { return false; }

	public static bool IsDownButtonD() { return false; }

	public static bool IsDownButtonE() { return false; }

	public static bool IsDownButtonF() { return false; }
}
