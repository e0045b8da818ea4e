// Stand-in for the level download server: a small HTTP server on a loopback origin (the value of
// WWW_HOST) that serves the files under a folder, such as levels/LevelProgression.xml.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

public static class LevelServer {
	static HttpListener listener;

	public static void Start(string origin, string root) {
		listener = new HttpListener();
		listener.Prefixes.Add(origin.TrimEnd('/') + "/");
		listener.Start();
		Task.Run(async () => {
			while (listener.IsListening) {
				HttpListenerContext ctx;
				try {
					ctx = await listener.GetContextAsync();
				} catch (Exception) {
					return;
				}
				string path = Path.Combine(root, ctx.Request.Url.AbsolutePath.TrimStart('/'));
				if (File.Exists(path)) {
					byte[] body = File.ReadAllBytes(path);
					ctx.Response.OutputStream.Write(body, 0, body.Length);
				} else {
					ctx.Response.StatusCode = 404;
				}
				ctx.Response.Close();
			}
		});
	}
}
