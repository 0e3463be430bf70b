// Stands in for the game's content server, where ContentSyncManager finds new levels: GET / gives
// FOLDER/index.json (the version list), GET /NAME gives FOLDER/NAME.json; anything else is a 404.
using System;
using System.IO;
using System.Net;
using System.Threading;

public static class ContentServer
{
	public static HttpListener Start(string folder, string prefix)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		var thread = new Thread(() => Serve(listener, folder));
		thread.IsBackground = true;
		thread.Start();
		return listener;
	}

	static void Serve(HttpListener listener, string folder)
	{
		while(listener.IsListening) {
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); }
			catch { return; }		// stopped
			try {
				string name = ctx.Request.Url.AbsolutePath.Substring(1);
				string path = Path.Combine(folder, (name == "" ? "index" : name) + ".json");
				if(ctx.Request.HttpMethod == "GET" && name.IndexOf('/') < 0 && File.Exists(path)) {
					byte[] body = File.ReadAllBytes(path);
					ctx.Response.ContentType = "application/json";
					ctx.Response.ContentLength64 = body.Length;
					ctx.Response.OutputStream.Write(body, 0, body.Length);
				}
				else {
					ctx.Response.StatusCode = 404;
					ctx.Response.ContentLength64 = 0;
				}
				ctx.Response.Close();
			}
			catch(Exception e) {
				Console.Error.WriteLine("content server: " + e.Message);
			}
		}
	}

	// args: FOLDER [PORT]; serves until standard input ends or reads "quit".
	public static void Run(string[] args)
	{
		if(args.Length < 1) {
			Console.Error.WriteLine("usage: content-server FOLDER [PORT]");
			return;
		}
		string prefix = "http://127.0.0.1:" + (args.Length > 1 ? int.Parse(args[1]) : 8765) + "/";
		HttpListener listener = Start(args[0], prefix);
		Console.WriteLine("content server for " + args[0] + " at " + prefix);
		string line;
		while((line = Console.ReadLine()) != null && line.Trim() != "quit") {
		}
		listener.Close();
	}
}
