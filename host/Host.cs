// The host program: does the Unity engine's part for the game's scripts. It builds the scenes
// (Scenes.cs), loads MainMenu, then reads commands from standard input, one a line, and runs one
// frame after each: click PATH, call PATH METHOD [ARG...], wait SECONDS, show, quit.
// `content-server FOLDER [PORT]` runs the stand-in content server instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
	public static int Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "content-server")
		{
			ContentServer.Run(args.Skip(1).ToArray());
			return 0;
		}
		Scenes.Register();
		Application.LoadLevel(0);
		Engine.LoadPending();
		Engine.RunFrame();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			try
			{
				if (words[0] == "wait")
				{
					float until = Time.time + float.Parse(words[1], CultureInfo.InvariantCulture) - Engine.FrameTime / 2;
					while (Time.time < until) Engine.RunFrame();
					continue;
				}
				GameObject go = words.Length > 1 ? GameObject.Find(words[1]) : null;
				if (words[0] == "show") Show();
				else if (go == null) Console.WriteLine("no active object " + (words.Length > 1 ? words[1] : "named"));
				else if (words[0] == "click") Click(go);
				else if (words[0] == "call" && words.Length > 2) Call(go, words[2], words.Skip(3).ToArray());
				else Console.WriteLine("unknown command: " + line);
				Engine.RunFrame();
			}
			catch (Exception e)
			{
				// As the engine does when a script throws, then the next command.
				Console.WriteLine("Error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
			}
		}
		return 0;
	}

	static void Click(GameObject go)
	{
		go.SendMessage("OnClick");
		go.SendMessage("OnMouseDown");
		go.SendMessage("OnMouseUpAsButton");
	}

	// As an editor-wired button: a public method of a component on the object, its arguments
	// converted from text; optional ones may be left out.
	static void Call(GameObject go, string name, string[] args)
	{
		foreach (Component c in go.components.ToList())
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != name || args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.HasDefaultValue)) continue;
				object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
				object result = m.Invoke(m.IsStatic ? null : c, values);
				if (result is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
				else if (m.ReturnType != typeof(void)) Console.WriteLine("=> " + result);
				return;
			}
		Console.WriteLine("no method " + name + " on " + go.name);
	}

	static object Convert(string text, Type type)
	{
		if (type.IsEnum) return Enum.Parse(type, text);
		if (type == typeof(int[])) return text.Split(',').Select(int.Parse).ToArray();
		if (type == typeof(GameObject)) return GameObject.Find(text);
		if (typeof(Component).IsAssignableFrom(type)) return GameObject.Find(text).GetComponent(type);
		if (typeof(IList).IsAssignableFrom(type))
		{
			// A number gives a list of that many new elements.
			IList list = (IList)Activator.CreateInstance(type);
			for (int i = 0; i < int.Parse(text); i++) list.Add(Activator.CreateInstance(type.GetGenericArguments()[0]));
			return list;
		}
		if (type == typeof(object)) return text;
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	// Prints the active objects as a tree with what a player would see, a dialog's depth and the
	// clip an animation last played among it.
	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName + (Handheld.indicatorOn ? " [busy]" : ""));
		foreach (GameObject root in Engine.roots.ToList()) Show(root, 0);
	}

	static void Show(GameObject go, int depth)
	{
		if (!go.activeInHierarchy) return;
		List<string> seen = new List<string> { new string(' ', depth * 2) + go.name };
		if (go.transform.localPosition != Vector3.zero) seen.Add("pos=" + go.transform.localPosition);
		if (go.transform.localScale != Vector3.one) seen.Add("scale=" + go.transform.localScale);
		foreach (Component c in go.components)
		{
			if (c is UILabel) seen.Add("\"" + ((UILabel)c).text.Replace("\n", "\\n") + "\"");
			if (c is UIToggle) seen.Add(((UIToggle)c).value ? "[on]" : "[off]");
			if (c is UIProgressBar) seen.Add("progress=" + ((UIProgressBar)c).value.ToString(CultureInfo.InvariantCulture));
			if (c is UISprite) seen.Add("sprite=" + ((UISprite)c).spriteName);
			if (c is UIButton) seen.Add("color=" + ((UIButton)c).defaultColor);
			if (c is UITexture) seen.Add(HasImage(((UITexture)c).mainTexture as Texture2D) ? "[image]" : "[no image]");
			if (c is UI2DSprite) seen.Add(((UI2DSprite)c).sprite2D != null && HasImage(((UI2DSprite)c).sprite2D.texture) ? "[image]" : "[no image]");
			if (c is UIPanel) seen.Add("depth=" + ((UIPanel)c).depth);
			if (c is Animation && ((Animation)c).played.Count > 0) seen.Add("playing=" + ((Animation)c).played.Last());
			if (c is TextMesh) seen.Add("\"" + ((TextMesh)c).text + "\"");
			if (c is GameManager && ((GameManager)c).board != null) seen.Add("board=" + ((GameManager)c).boardWidth + "x" + ((GameManager)c).boardHeight);
		}
		Console.WriteLine(string.Join(" ", seen));
		foreach (Transform child in go.transform.children.ToList()) Show(child.gameObject, depth + 1);
	}

	static bool HasImage(Texture2D texture)
	{
		return texture != null && texture.bytes != null && texture.bytes.Length > 0;
	}
}
