// Stands in for the Facebook SDK for Unity (sign-in, Graph API, app requests): answers come from
// the files of the folder named by FB_FOLDER (default stubs/Facebook/sample, from the working directory).
using System.Collections.Generic;
using System.IO;

public delegate void FacebookDelegate(FBResult result);

public enum HttpMethod { GET }

public class FBResult
{
	public string Text;
	public string Error;		// null when the call succeeded

	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }

	static string folder
	{
		get {
			string f = System.Environment.GetEnvironmentVariable("FB_FOLDER");
			return string.IsNullOrEmpty(f) ? "stubs/Facebook/sample" : f;
		}
	}

	// The text of the named file, or null when there is none.
	static string read(string name)
	{
		string path = Path.Combine(folder, name);
		return File.Exists(path) ? File.ReadAllText(path) : null;
	}

	// me.json gives the id of the user who signs in; without it the login never completes.
	public static void Login(string scope, FacebookDelegate callback)
	{
		string text = read("me.json");
		var me = text == null ? null : MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
		string id = Parser.GetString(me, "id");
		if(id == string.Empty)
			return;
		UserId = id;
		IsLoggedIn = true;
		if(callback != null)
			callback(new FBResult(text, null));
	}

	// "/me/friends?fields=..." is answered by me_friends.json.
	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		string path = query.Split('?')[0].Trim('/');
		string text = read(path.Replace('/', '_') + ".json");
		if(callback != null)
			callback(text == null ? new FBResult(string.Empty, "no answer for " + path) : new FBResult(text, null));
	}

	// The invite dialog's outcome is apprequest.json; it answers on the next frame, once the call
	// has returned, as a dialog the player closes would.
	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		string text = read("apprequest.json");
		if(callback != null)
			UnityEngine.Engine.After(0f, () => callback(text == null ? new FBResult(string.Empty, "the request dialog is not available") : new FBResult(text.Trim(), null)));
	}
}
