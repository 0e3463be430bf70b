// Stand-in for the Unity engine's value types, assets and small services (Debug, Time, Screen,
// Camera, Handheld, Animation, AudioSource, ParticleSystem). Nothing is drawn or heard: what is
// played is recorded.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
		/// <summary>
		/// Components must match exactly, unlike Unity, which counts vectors within a tiny distance
		/// of each other as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
		public override string ToString()
		{
			if (this.Equals(white)) return "white";
			if (this.Equals(gray)) return "gray";
			return string.Format("RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a);
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Time
	{
		public static float time { get { return Engine.time; } }
		/// <summary>
		/// Every frame lasts a fixed Engine.FrameTime, unlike Unity, where deltaTime is the
		/// measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime; } }
	}

	// Screen size comes from the setting GAME_SCREEN, "width x height".
	public static class Screen
	{
		static int[] size = Array.ConvertAll((Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "1280x720").Split('x'), int.Parse);
		public static int width { get { return size[0]; } }
		public static int height { get { return size[1]; } }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The first active camera is returned, unlike Unity, which looks for one tagged
		/// MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }
	}

	public enum AndroidActivityIndicatorStyle { Large }

	public static class Handheld
	{
		public static bool indicatorOn;
		public static AndroidActivityIndicatorStyle style;
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle value) { style = value; }
		public static void StartActivityIndicator() { indicatorOn = true; }
		public static void StopActivityIndicator() { indicatorOn = false; }
	}

	public class Animation : Behaviour
	{
		public List<string> played = new List<string>();
		public bool Play(string clip) { played.Add(clip); return true; }
	}

	public class AudioSource : Behaviour
	{
		public int plays;
		public void Play() { plays++; }
	}

	public class ParticleSystem : Component
	{
		public float startLifetime = 1f, duration = 1f;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		internal byte[] bytes;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Gives back the stored bytes, such as those a web request fetched, unchanged, unlike
		/// Unity, which encodes the texture's pixels as JPG.
		/// </summary>
		public byte[] EncodeToJPG() { return bytes; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	// Prefabs come from the host's register; text assets from the files in Resources beside the build.
	public static class Resources
	{
		public static Object Load(string path)
		{
			GameObject prefab = Engine.Registered(path);
			if (prefab != null) return prefab;
			foreach (string ext in new[] { ".txt", ".json", ".bytes" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			}
			return null;
		}

		public static void UnloadUnusedAssets() { }
	}
}
