// Stands in for the engine's WWW on a stand-in network: a request is done at once; a host the host program
// registered answers it (a handler registered for "*" answers every other host), any other fails as an unreachable
// network does.
using System;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		public string text { get; private set; } = "";
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public int size { get { return Encoding.UTF8.GetByteCount(text); } }

		string m_url;

		public WWW(string url)
		{
			m_url = url;
			Uri uri;
			Func<string, string> handler;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !EngineHost.s_webHosts.TryGetValue(uri.Host, out handler) && !EngineHost.s_webHosts.TryGetValue("*", out handler)) {
				error = "Could not resolve host";
				return;
			}
			try { text = handler(url) ?? ""; }
			catch (Exception e) { error = e.Message; }
		}

		// The stand-in's textures are blank: the texture takes the name of the image's file.
		public void LoadImageIntoTexture(Texture2D tex) { tex.name = m_url.Substring(m_url.LastIndexOf('/') + 1); }
	}
}
