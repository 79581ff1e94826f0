// The start: boots the game's scenes, then reads commands from standard input, one a line, until the
// input ends or the game quits (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {

	public static void Main(string[] args) {
		Scenes.Boot(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			try {
				Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e) {
				Engine.Log("cannot run '" + line + "': " + e.Message);
			}
		}
	}

	public static void Run(string[] words) {
		if (words.Length == 0) {
			return;
		}
		if (words[0] == "frames" && words.Length == 2) {
			Engine.Frames(int.Parse(words[1]));
		}
		else if (words[0] == "key" && words.Length == 2) {
			Input.Press(words[1]);
		}
		else if (words[0] == "send" && words.Length >= 3) {
			var target = GameObject.Find(words[1]);
			if (!target) {
				throw new Exception("no object " + words[1]);
			}
			if (!Engine.Send(target, words[2], words.Skip(3).Select(Parse).ToArray())) {
				throw new Exception("no method " + words[2] + " with " + (words.Length - 3) + " values on " + words[1]);
			}
			if (Engine.result != null && !(Engine.result is System.Collections.IEnumerator)) {
				Engine.Log(Show(Engine.result));
			}
		}
		else if ((words[0] == "set" || words[0] == "get") && words.Length >= 3) {
			object target;
			var valueAt = 3;
			var type = Target(words, out target, ref valueAt);
			var name = words[valueAt - 1];
			var field = type.GetField(name);
			var property = type.GetProperty(name);
			if (field == null && property == null) {
				throw new Exception("no field " + name + " on " + type.Name);
			}
			var memberType = field != null ? field.FieldType : property.PropertyType;
			if (words[0] == "set") {
				var value = Convert(string.Join(" ", words.Skip(valueAt)), memberType);
				if (field != null) {
					field.SetValue(target, value);
				}
				else {
					property.SetValue(target, value);
				}
			}
			else {
				Engine.Log(Show(field != null ? field.GetValue(target) : property.GetValue(target)));
			}
		}
		else {
			throw new Exception("unknown command");
		}
	}

	//OBJECT COMPONENT FIELD when an object of that name is there, else CLASS FIELD for a static field
	static Type Target(string[] words, out object target, ref int valueAt) {
		var obj = GameObject.Find(words[1]);
		if (obj) {
			target = obj.components.FirstOrDefault(c => c.GetType().Name == words[2]);
			if (target == null || words.Length < 4) {
				throw new Exception("no component " + words[2] + " on " + words[1]);
			}
			valueAt = 4;
			return target.GetType();
		}
		target = null;
		var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == words[1]);
		if (type == null) {
			throw new Exception("no object or class " + words[1]);
		}
		return type;
	}

	static object Parse(string word) {
		int i;
		float f;
		bool b;
		if (int.TryParse(word, out i)) {
			return i;
		}
		if (bool.TryParse(word, out b)) {
			return b;
		}
		if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) {
			return f;
		}
		return word;
	}

	static object Convert(string text, Type type) {
		if (type.IsArray) {
			var items = text == "" ? new string[0] : text.Split(',');
			var array = Array.CreateInstance(type.GetElementType(), items.Length);
			for (var i = 0; i < items.Length; i++) {
				array.SetValue(Convert(items[i], type.GetElementType()), i);
			}
			return array;
		}
		if (type == typeof(Vector3)) {
			var v = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type)) {
			return Resources.Load(text, type);
		}
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static string Show(object value) {
		if (value is Array) {
			return string.Join(",", ((Array)value).Cast<object>().Select(Show));
		}
		if (value is Vector3) {
			var v = (Vector3)value;
			return Show(v.x) + "," + Show(v.y) + "," + Show(v.z);
		}
		if (value is bool) {
			return (bool)value ? "true" : "false";
		}
		if (value is UnityEngine.Object) {
			return ((UnityEngine.Object)value).name;
		}
		return value == null ? "null" : System.Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
