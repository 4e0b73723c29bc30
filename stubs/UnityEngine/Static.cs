// Stand-in for the Unity engine's services (not the engine): time, input, screen, GUI, resources, log.
// The host sets the input, screen size, platform and accelerometer; Engine sets the time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
		// As in Unity, the time runs on across level loads; this counts from the last one.
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		internal static float levelLoadTime;
		public static float timeScale = 1;
	}

	public static class Input {
		public static Vector3 mousePosition, acceleration;
		// Whether the host holds the mouse button in this frame, and the axes it moves ("Mouse X", "Mouse Y").
		public static bool mouseHeld;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool down, up;
		public static bool GetMouseButtonDown(int button) { return down; }
		public static bool GetMouseButtonUp(int button) { return up; }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
	}

	public static class SystemInfo {
		public static bool supportsAccelerometer;
	}

	public static class Screen {
		public static int width = 1024, height = 768;
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }
	public static class Application {
		public static RuntimePlatform platform;
		public static int loadedLevel { get; internal set; }
	}

	public class GUIStyle { }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	// Nothing is rendered: each call writes a line of what it draws to Engine.screen. Rects have their origin top left.
	public static class GUI {
		public static void Label(Rect rect, string text) { Engine.screen.Add("label " + rect + ": " + text); }
		public static void DrawTexture(Rect rect, Texture image, ScaleMode mode) { Engine.screen.Add("texture " + rect + ": " + Name(image)); }
		// True when the mouse button is released inside the rect in this frame.
		public static bool Button(Rect rect, Texture image, GUIStyle style) {
			Engine.screen.Add("button " + rect + ": " + Name(image));
			return Input.up && rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
		static string Name(Texture t) { return t ? t.name : "(none)"; }
	}

	// Reads the Resources folder beside the build: .txt files as TextAsset, images as Texture2D named after the file.
	public static class Resources {
		static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) {
			return LoadAll(Path.GetDirectoryName(path)).FirstOrDefault(o => o.name == Path.GetFileName(path));
		}
		public static Object[] LoadAll(string path) {
			string dir = Path.Combine(root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f).Select(f => Path.GetExtension(f) == ".txt"
				? new TextAsset { name = Path.GetFileNameWithoutExtension(f), text = File.ReadAllText(f) }
				: (Object)new Texture2D { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}
