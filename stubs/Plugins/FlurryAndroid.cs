using System.Collections.Generic;

// Stands in for the analytics plug-in that the game calls FlurryAndroid (on phones). Nothing is sent
// anywhere: each logged event is kept, in order, and written to stderr as a line.
public class FlurryAndroid
{
	static FlurryAndroid s_instance;

	public static FlurryAndroid Instance
	{
		get { return s_instance ?? (s_instance = new FlurryAndroid()); }
	}

	// Each event as its four parts: category, action, label and value.
	public readonly List<string[]> Events = new List<string[]>();

	public void SetFlurryUserId(string id) { }

	public void FlurryLogEvent(string a, string b, string c, string d)
	{
		Events.Add(new[] { a, b, c, d });
		System.Console.Error.WriteLine("FlurryAndroid event " + string.Join(" ", a, b, c, d));
	}
}
