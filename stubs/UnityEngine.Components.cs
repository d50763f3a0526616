// Stand-in for Unity's engine components and services (UnityEngine): renderers, collider, camera,
// audio, textures, Resources, PlayerPrefs, Application, Debug, GUI and Social. What a device,
// browser or platform would do is printed as one line on stdout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using StbImageSharp;

namespace UnityEngine
{
	public enum TextureFormat
	{
		ARGB32
	}

	public enum TextureWrapMode
	{
		Clamp
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	/// <summary>
	/// Orthographic, 100 pixels to a unit, centred on the screen.
	/// </summary>
	public class Camera : Component
	{
		public Color backgroundColor;

		public Ray ScreenPointToRay(Vector3 pos)
		{
			Vector3 offset = new Vector3((pos.x - Screen.width / 2f) / 100f, (pos.y - Screen.height / 2f) / 100f, 0f);
			return new Ray { origin = transform.position + offset, direction = new Vector3(0f, 0f, 1f) };
		}
	}

	public class BoxCollider : Component
	{
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Hits when the ray's x and y fall inside the box, scaled by the scales up the parents.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			Vector3 centre = transform.position;
			Vector3 box = Vector3.Scale(size, transform.lossyScale);
			hit = new RaycastHit { point = new Vector3(ray.origin.x, ray.origin.y, centre.z) };
			return Math.Abs(ray.origin.x - centre.x) <= Math.Abs(box.x) / 2f && Math.Abs(ray.origin.y - centre.y) <= Math.Abs(box.y) / 2f;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("sound " + clip.name);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture };
		}
	}

	public class Texture2D : Object
	{
		public TextureWrapMode wrapMode;
		private Color32[] mPixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			mPixels = new Color32[width * height];
		}

		/// <summary>
		/// Row 0 is the bottom row.
		/// </summary>
		public Color32[] GetPixels32()
		{
			return (Color32[])mPixels.Clone();
		}

		public void SetPixels32(Color32[] colors)
		{
			Array.Copy(colors, mPixels, mPixels.Length);
		}

		public void Apply()
		{
		}
	}

	public class TextAsset : Object
	{
		private string mText;

		public override string ToString()
		{
			return mText;
		}

		internal TextAsset(string text)
		{
			mText = text;
		}
	}

	/// <summary>
	/// Reads src/Resources, copied beside the program, by path without the extension.
	/// </summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if (typeof(T) == typeof(GameObject))
			{
				return new GameObject(name, false) { prefabType = Host.BehaviourType(name) } as T;
			}
			if (typeof(T) == typeof(TextAsset))
			{
				string text = File.Exists(file + ".json") ? file + ".json" : file + ".txt";
				return File.Exists(text) ? new TextAsset(File.ReadAllText(text)) as T : null;
			}
			if (typeof(T) == typeof(Texture2D) && File.Exists(file + ".png"))
			{
				ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file + ".png"), ColorComponents.RedGreenBlueAlpha);
				Color32[] pixels = new Color32[image.Width * image.Height];
				for (int i = 0; i < pixels.Length; i++)
				{
					// The file's first row is the top one, Unity's is the bottom one.
					int src = ((image.Height - 1 - i / image.Width) * image.Width + i % image.Width) * 4;
					pixels[i] = new Color32(image.Data[src], image.Data[src + 1], image.Data[src + 2], image.Data[src + 3]);
				}
				Texture2D texture = new Texture2D(image.Width, image.Height, TextureFormat.ARGB32, false);
				texture.SetPixels32(pixels);
				return texture as T;
			}
			if (typeof(T) == typeof(AudioClip) && Directory.Exists(Path.GetDirectoryName(file)) && Directory.GetFiles(Path.GetDirectoryName(file), name + ".*").Length > 0)
			{
				return new AudioClip { name = name } as T;
			}
			return null;
		}
	}

	/// <summary>
	/// One JSON file in the host's data folder, written on every Set and DeleteKey.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> mValues;
		private static string mFile;

		internal static void Load(string folder)
		{
			Directory.CreateDirectory(folder);
			mFile = Path.Combine(folder, "PlayerPrefs.json");
			mValues = File.Exists(mFile) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(mFile)) : new Dictionary<string, string>();
		}

		public static bool HasKey(string key)
		{
			return mValues.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value;
			return mValues.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key)
		{
			string value;
			return mValues.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			mValues[key] = value;
			Save();
		}

		public static void DeleteKey(string key)
		{
			mValues.Remove(key);
			Save();
		}

		private static void Save()
		{
			File.WriteAllText(mFile, JsonSerializer.Serialize(mValues, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
	}

	public static class Application
	{
		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Host.quit = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("Application.OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get; internal set; }
	}

	public static class GUI
	{
		/// <summary>
		/// True when the mouse was released this frame inside the rect, in GUI coordinates with y
		/// going down.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			return Host.mouseUp && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}

	/// <summary>
	/// The sign-in service is not rebuilt: it prints what it would report and answers that nothing
	/// was sent.
	/// </summary>
	public static class Social
	{
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine("Social.ReportScore " + score + " " + board);
			callback(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine("Social.ReportProgress " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
			callback(false);
		}
	}
}
