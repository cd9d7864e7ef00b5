// Stands in for the studio's web server (its ad settings and notification pages): it answers a URL with the file at
// DIR/<host>/<path> under the folder the user names (the player's --site DIR). A URL with no such file fails as a
// missing page does. No page ships: the folder's files are the only content.
using System;
using System.IO;

public class WebSite
{
	readonly string m_dir;

	public WebSite(string dir) { m_dir = dir; }

	// The stand-in network's handler: gets the whole URL, returns the file's text.
	public string Answer(string url)
	{
		Uri uri = new Uri(url);
		string file = Path.Combine(m_dir, uri.Host, uri.AbsolutePath.TrimStart('/'));
		if (!File.Exists(file)) throw new Exception("404 Not Found");
		return File.ReadAllText(file);
	}
}
