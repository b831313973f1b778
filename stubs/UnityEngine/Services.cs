// Stand-in for the Unity engine (UnityEngine): a plain replacement for the screen, clock, input,
// GUI, resources, saved preferences, sound and the rest of the engine's services that the game
// calls. What the real engine would show or play is printed as one line instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	/// <summary>
	/// A tap is one frame in which the left button is released at mousePosition, in screen pixels
	/// with the origin at bottom-left.
	/// </summary>
	public static class Input
	{
		internal static bool released;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonUp(int button){
			return button == 0 && released;
		}
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		/// <summary>
		/// max is excluded.
		/// </summary>
		public static int Range(int min, int max){
			return generator.Next(min, max);
		}
	}

	public static class Debug
	{
		public static void Log(object message){
			Console.WriteLine(message);
		}
	}

	public class AudioSource : Component
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position){
			Console.WriteLine("sound: " + clip.name);
		}
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }

		public static void OpenURL(string url){
			Console.WriteLine("open: " + url);
		}
	}

	/// <summary>
	/// Labels drawn in the current frame are kept in drawn, so the host can read back the screen.
	/// </summary>
	public static class GUI
	{
		public static readonly List<(Rect position, string text, GUIStyle style)> drawn = new List<(Rect, string, GUIStyle)>();

		public static void Label(Rect position, string text, GUIStyle style){
			drawn.Add((position, text, style));
		}
	}

	public class GUIStyle
	{
		public Font font { get; set; }
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	/// <summary>
	/// Loads Resources/name.png beside the build output as a Sprite the size of the picture, and
	/// Resources/name.ttf as a Font. A name with no file gives null.
	/// </summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object {
			bool isSprite = typeof(T) == typeof(Sprite);
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + (isSprite ? ".png" : ".ttf"));
			if(!File.Exists(file)){
				return null;
			}
			Object loaded = new Font();
			if(isSprite){
				// A PNG's width and height stand big-endian at bytes 16 and 20 of its header.
				byte[] header = File.ReadAllBytes(file);
				Texture2D texture = new Texture2D();
				texture.width = header[16]<<24 | header[17]<<16 | header[18]<<8 | header[19];
				texture.height = header[20]<<24 | header[21]<<16 | header[22]<<8 | header[23];
				loaded = new Sprite{ texture = texture };
			}
			loaded.name = path;
			return (T)loaded;
		}
	}

	/// <summary>
	/// Values are read from a file beside the build output on first use and written back by Save,
	/// so they survive a restart.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string,int> values;

		static Dictionary<string,int> store(){
			if(values == null){
				values = new Dictionary<string,int>();
				if(File.Exists(path)){
					foreach(string line in File.ReadAllLines(path)){
						string[] pair = line.Split('=');
						values[pair[0]] = int.Parse(pair[1]);
					}
				}
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue){
			int value;
			return store().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value){
			store()[key] = value;
		}

		public static void Save(){
			File.WriteAllLines(path, store().Select(pair => pair.Key + "=" + pair.Value));
		}

		public static void DeleteAll(){
			values = new Dictionary<string,int>();
			File.Delete(path);
		}
	}

	/// <summary>
	/// Hands sign-in and scores to the active platform, which the Play Games stand-in provides.
	/// </summary>
	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active { get; set; }
		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback){
			Active.ReportScore(score, board, callback);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}

	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}
