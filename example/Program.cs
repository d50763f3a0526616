// The host's part: boots the game in the Unity stand-in and plays a script of input, one command
// a line (see README.md). What the stand-ins print goes to stdout.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads the options, boots the host, adds the App object, then replays the script one line at a
/// time as Host calls until the host quits or the script runs out.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// The screen size defaults to 1080 by 1920 unless --size gives another.
		int width = 1080;
		int height = 1920;
		// Without --data, each run gets its own new path under the temp folder, because the Guid
		// in "N" form is 32 hex digits.
		string data = Path.Combine(Path.GetTempPath(), "puzzle-" + Guid.NewGuid().ToString("N"));
		bool debug = false;
		TextReader script = Console.In;
		// --size and --data take the next argument. Any other argument is read as the script's
		// path, and the last one given wins.
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--size":
					// "--size 720x1280" splits into "720" and "1280".
					string[] size = args[++i].Split('x');
					width = int.Parse(size[0]);
					height = int.Parse(size[1]);
					break;
				case "--data":
					data = args[++i];
					break;
				case "--debug":
					debug = true;
					break;
				default:
					script = new StreamReader(args[i]);
					break;
			}
		}

		Host.Start(width, height, data, debug);
		new GameObject("App").AddComponent<App>();

		string line;
		// Host.quit is checked before each read, so no line after a quit is run.
		while (!Host.quit && (line = script.ReadLine()) != null)
		{
			// Only spaces separate words. Blank lines and lines starting with # are skipped and
			// not echoed.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			// Echoing each command lets its own output follow it in stdout.
			Console.WriteLine("> " + line.Trim());
			switch (words[0])
			{
				case "wait":
					// Seconds become steps at 60 a second: "wait 0.5" gives 30 steps, and "wait
					// 0.01" gives 0.6, which rounds to 1.
					Host.Step((int)Math.Round(Number(words[1]) * 60));
					break;
				case "down":
					Host.MouseDown(Number(words[1]), Number(words[2]));
					break;
				case "move":
					Host.MouseMove(Number(words[1]), Number(words[2]));
					break;
				case "up":
					Host.MouseUp();
					break;
				case "key":
					// The key name must match a KeyCode member exactly, or Enum.Parse throws.
					Host.PressKey(Enum.Parse<KeyCode>(words[1]));
					break;
				case "call":
					// "call Level.score 5" gives the path Level, score and the one argument "5".
					Call(words[1].Split('.'), words.Skip(2).ToArray());
					break;
				case "press":
					Press(words[1]);
					break;
				case "screen":
					Console.Write(Host.PrintScreen());
					break;
				default:
					Console.WriteLine("unknown command " + words[0]);
					break;
			}
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same on any machine locale.
	/// </summary>
	private static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Type.Member on the first live component of Type, or a static one. Members between them are
	/// followed (Type.a.b.Member). A method is called; a field or property is set when there is an
	/// argument and printed when there is none. A method's result is printed.
	/// </summary>
	private static void Call(string[] path, string[] args)
	{
		// The type is matched by simple name only, ignoring its namespace. If no type matches,
		// First throws.
		Type type = typeof(App).Assembly.GetTypes().First(t => t.Name == path[0]);
		// A non-component type has no instance, so its first member must be static.
		object target = typeof(Component).IsAssignableFrom(type) ? Host.Find(type) : null;
		for (int i = 1; i < path.Length - 1; i++)
		{
			// Each middle name is read from the current target, and the value's runtime type is
			// used for the next name.
			target = Member(type, path[i]).GetValue(target);
			type = target.GetType();
		}

		string name = path[path.Length - 1];
		// Take M(int a, int b = 2): one or two arguments select it, and three do not. GetMethods
		// lists public static and instance methods.
		MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length);
		if (method != null && !method.IsStatic && target == null)
		{
			Console.WriteLine("no live " + path[0]);
		}
		else if (method != null)
		{
			// Trailing parameters with no argument get their declared defaults.
			object[] values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
			object result = method.Invoke(method.IsStatic ? null : target, values);
			if (method.ReturnType != typeof(void))
			{
				Console.WriteLine(result);
			}
		}
		else if (args.Length > 0)
		{
			// When no method matches, only the first argument is used, as the new value.
			MemberAccess member = Member(type, name);
			member.SetValue(target, Convert(args[0], member.type));
		}
		else
		{
			Console.WriteLine(Member(type, name).GetValue(target));
		}
	}

	/// <summary>
	/// A public field or property, static or of the target.
	/// </summary>
	private class MemberAccess
	{
		public FieldInfo fieldInfo;
		public PropertyInfo propertyInfo;

		/// <summary>
		/// When a field and a property share the name, the field wins.
		/// </summary>
		public Type type
		{
			get { return fieldInfo != null ? fieldInfo.FieldType : propertyInfo.PropertyType; }
		}

		public object GetValue(object target)
		{
			return fieldInfo != null ? fieldInfo.GetValue(target) : propertyInfo.GetValue(target);
		}

		public void SetValue(object target, object value)
		{
			if (fieldInfo != null)
				fieldInfo.SetValue(target, value);
			else
				propertyInfo.SetValue(target, value);
		}
	}

	/// <summary>
	/// When neither a field nor a property exists, both infos are null.
	/// </summary>
	private static MemberAccess Member(Type type, string name)
	{
		BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
		return new MemberAccess { fieldInfo = type.GetField(name, flags), propertyInfo = type.GetProperty(name, flags) };
	}

	private static object Convert(string text, Type type)
	{
		// Enums are parsed by member name. Other types use ChangeType with the invariant culture,
		// so "1.5" becomes 1.5f.
		return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	private static void Press(string path)
	{
		GameObject go = Host.FindPath(path);
		if (go == null)
		{
			Console.WriteLine("no object " + path);
			return;
		}
		// This calls the button's listeners directly, with no pointer input.
		go.GetComponent<Button>().onClick.Invoke();
	}
}
