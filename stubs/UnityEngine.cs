// Stand-in for the Unity engine (namespace UnityEngine), which is not on these machines: only the
// members this project calls, written here from their callers. It runs the scripts with a frame loop
// of simulated time (1/60 s a frame) and prints, as text lines, what a player would see and hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	//the stand-in's own loop: objects, frames, coroutines, invokes, destroys and level loading
	public static class Engine {
		public static TextWriter output = Console.Out;
		public static string[] levels = new string[0];
		public static Action<string> buildLevel;
		public static bool quit;
		public static int frameCount;
		public static object result; //what the last message's method returned
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> pendingAwake; //set while a level is built: Awake waits for the whole scene
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Coroutine> invokes = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;

		public static void Reset() {
			foreach (var o in objects.ToList()) {
				o.Kill();
			}
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			pendingLevel = null;
			quit = false;
			frameCount = 0;
			Time.Reset();
			Input.Reset();
			Application.loadedLevelName = "";
			AudioListener.volume = 1;
			Social.Reset();
		}

		public static void Log(string line) {
			output.WriteLine(line);
		}

		public static void Frames(int count) {
			for (var i = 0; i < count && !quit; i++) {
				Frame();
			}
		}

		public static void Frame() {
			frameCount++;
			Time.Advance();
			Input.NextFrame();
			if (pendingLevel != null) {
				Load();
			}
			foreach (var b in Behaviours()) {
				if (b.enabled && !b.started) {
					b.started = true;
					Call(b, "Start", new object[0]);
				}
			}
			foreach (var b in Behaviours()) {
				if (b.enabled && b) {
					Call(b, "Update", new object[0]);
				}
			}
			foreach (var co in coroutines.ToList()) {
				if (!co.owner) {
					coroutines.Remove(co);
				}
				else if (co.startFrame < frameCount && Time.time >= co.resumeAt && !Step(co)) {
					coroutines.Remove(co);
				}
			}
			foreach (var inv in invokes.ToList()) {
				if (inv.owner && Time.time >= inv.resumeAt) {
					inv.resumeAt += inv.rate;
					Call(inv.owner, inv.method, new object[0]);
				}
			}
			foreach (var o in objects.ToList()) {
				foreach (var c in o.components.ToList()) {
					c.Tick();
				}
			}
			foreach (var b in Behaviours()) {
				if (b.enabled && b) {
					Call(b, "LateUpdate", new object[0]);
				}
			}
			foreach (var d in destroys.ToList()) {
				if (Time.time >= d.Value) {
					destroys.Remove(d);
					d.Key.Kill();
				}
			}
		}

		static List<MonoBehaviour> Behaviours() {
			return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		//loads the level asked for (the start loads its first scene before the first frame)
		public static void Load() {
			var level = pendingLevel;
			pendingLevel = null;
			foreach (var o in objects.ToList()) {
				if (!o.kept) {
					o.Kill();
				}
			}
			Application.loadedLevelName = level;
			Log("level " + level + " loaded");
			pendingAwake = new List<Component>();
			buildLevel(level);
			var awake = pendingAwake;
			pendingAwake = null;
			foreach (var c in awake) {
				Call(c, "Awake", new object[0]);
			}
			foreach (var b in Behaviours()) {
				Call(b, "OnLevelWasLoaded", new object[] { Array.IndexOf(levels, level) });
			}
		}

		//a message to every behaviour of an object, as the engine, a plug-in or a menu button sends it
		public static bool Send(GameObject target, string method, object[] args) {
			var found = false;
			result = null;
			foreach (var c in target.components.ToList()) {
				found |= Call(c, method, args);
			}
			return found;
		}

		public static bool Call(Component c, string method, object[] args) {
			var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null || !(c is MonoBehaviour)) {
				return false;
			}
			try {
				var parameters = m.GetParameters();
				var values = args.Select((a, i) => Convert(a, parameters[i].ParameterType)).ToArray();
				result = m.Invoke(c, values);
				if (result is IEnumerator) {
					((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
				}
			}
			catch (Exception e) {
				var error = e.InnerException ?? e;
				Log(error.GetType().Name + ": " + error.Message + " (" + c.GetType().Name + "." + method + ")");
			}
			return true;
		}

		static object Convert(object value, Type type) {
			if (value is string && typeof(Object).IsAssignableFrom(type)) {
				return Resources.Load((string)value, type);
			}
			if (value == null || type.IsInstanceOfType(value)) {
				return value;
			}
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal static bool Step(Coroutine co) {
			try {
				if (!co.routine.MoveNext()) {
					return false;
				}
			}
			catch (Exception e) {
				Log(e.GetType().Name + ": " + e.Message + " (coroutine of " + co.owner.GetType().Name + ")");
				return false;
			}
			var wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = wait != null ? Time.time + wait.seconds : 0;
			return true;
		}
	}

	public class Object {
		internal bool destroyed;
		private string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o) {
			return o != null && !o.destroyed;
		}

		internal virtual void Kill() {
			destroyed = true;
		}

		public static void Destroy(Object obj, float t = 0f) {
			Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target) {
			var go = target as GameObject ?? ((Component)target).gameObject;
			go.kept = true;
		}

		public static Object FindObjectOfType(Type type) {
			return Engine.objects.SelectMany(o => o.components).FirstOrDefault(c => type.IsInstanceOfType(c) && c);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			transform = (Transform)AddComponent(typeof(Transform));
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o);
		}

		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c);
		}

		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			//as the engine's serializer does: public arrays and strings are never null
			foreach (var f in type.GetFields().Where(f => f.GetValue(c) == null)) {
				if (f.FieldType.IsArray) {
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
				else if (f.FieldType == typeof(string)) {
					f.SetValue(c, "");
				}
			}
			components.Add(c);
			if (Engine.pendingAwake != null) {
				Engine.pendingAwake.Add(c);
			}
			else {
				Engine.Call(c, "Awake", new object[0]);
			}
			return c;
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			if (!Engine.Send(this, methodName, new object[0]) && options == SendMessageOptions.RequireReceiver) {
				Engine.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal override void Kill() {
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (var c in components) {
				c.destroyed = true;
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type) {
			return gameObject.GetComponent(type);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			gameObject.SendMessage(methodName, options);
		}

		internal virtual void Tick() {
		}

		internal override void Kill() {
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal float resumeAt;
		internal float rate;
		internal int startFrame;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public static void print(object message) {
			Engine.Log(message == null ? "Null" : message.ToString());
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			var co = new Coroutine { owner = this, routine = routine, startFrame = Engine.frameCount };
			if (Engine.Step(co)) {
				Engine.coroutines.Add(co);
			}
			return co;
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Coroutine { owner = this, method = methodName, resumeAt = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName) {
			Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Transform parent;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public enum WrapMode { Default, Once }

	public class AnimationState {
		public int layer;
		public WrapMode wrapMode;
		public float speed = 1;
		public float time;
		public float length = 1; //every clip here is a blank placeholder one second long
		internal bool playing;
	}

	public class Animation : Behaviour {
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] {
			get {
				if (!states.ContainsKey(name)) {
					states[name] = new AnimationState();
				}
				return states[name];
			}
		}

		public void Play(string animation) {
			var state = this[animation];
			foreach (var other in states.Values.Where(s => s.layer == state.layer && s != state)) {
				other.playing = false;
			}
			if (!state.playing) {
				state.playing = true;
				state.time = 0;
				Engine.Log(name + " animation " + animation);
			}
		}

		public void CrossFade(string animation, float fadeLength) {
			Play(animation);
		}

		public void Stop() {
			foreach (var s in states.Values) {
				s.playing = false;
				s.time = 0;
			}
		}

		public void Rewind(string animation) {
			this[animation].time = 0;
		}

		public bool IsPlaying(string animation) {
			return this[animation].playing;
		}

		internal override void Tick() {
			foreach (var s in states.Values.Where(s => s.playing)) {
				s.time += Time.deltaTime * s.speed;
				if (s.wrapMode == WrapMode.Once && s.time >= s.length) {
					s.playing = false;
				}
			}
		}
	}

	public class Texture2D : Object {
	}

	public class AudioClip : Object {
		public float length;
	}

	public class Material {
		internal Renderer renderer;
		private Texture2D texture;

		public Texture2D mainTexture {
			get { return texture; }
			set {
				if (value != texture) {
					Engine.Log(renderer.name + " texture " + (value ? value.name : "none"));
				}
				texture = value;
			}
		}
	}

	public class Renderer : Component {
		public Material material;

		public Renderer() {
			material = new Material { renderer = this };
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;

		public void Play() {
			Engine.Log("sound " + (clip ? clip.name : "none") + " (volume " + volume + ", pitch " + pitch + ") on " + name);
		}

		public void Stop() {
			Engine.Log("sound stops on " + name);
		}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public enum RenderingPath { UsePlayerSettings, VertexLit, Forward }

	public class Camera : Behaviour {
		public RenderingPath renderingPath;

		public static Camera main {
			get { return Object.FindObjectOfType(typeof(Camera)) as Camera; }
		}
	}

	public static class QualitySettings {
		public static int level;

		public static void SetQualityLevel(int index) {
			level = index;
		}
	}

	public static class Application {
		public static int targetFrameRate;
		public static bool isEditor = false;
		public static string loadedLevelName = "";

		public static void LoadLevel(string name) {
			if (Array.IndexOf(Engine.levels, name) == -1) {
				Engine.Log("Level '" + name + "' couldn't be loaded");
				return;
			}
			Engine.pendingLevel = name;
		}

		public static void Quit() {
			Engine.Log("application quit");
			Engine.quit = true;
		}
	}

	public struct Resolution {
		public int width;
		public int height;
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
		public static Resolution[] resolutions = { new Resolution { width = 1280, height = 720 } };
		public static int sleepTimeout = SleepTimeout.SystemSetting;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo {
		public static string deviceModel = "Stand-in Device";
		public static bool supportsShadows = true;
	}

	//kept in a plain text file, a key and its value a line, so progress survives a restart
	public static class PlayerPrefs {
		private static string filePath = "PlayerPrefs.txt";
		private static Dictionary<string, string> values;

		public static string path {
			get { return filePath; }
			set {
				filePath = value;
				values = null;
			}
		}

		private static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(filePath)) {
						foreach (var line in File.ReadAllLines(filePath).Where(l => l.Contains("\t"))) {
							values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) {
			int value;
			return int.TryParse(GetString(key, ""), out value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") {
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			SetString(key, value.ToString());
		}

		public static void SetString(string key, string value) {
			Values[key] = value;
			File.WriteAllLines(filePath, Values.Select(v => v.Key + "\t" + v.Value));
		}
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float realtimeSinceStartup;
		public static float timeScale = 1;

		internal static void Reset() {
			time = deltaTime = realtimeSinceStartup = 0;
			timeScale = 1;
		}

		internal static void Advance() {
			realtimeSinceStartup += 1f / 60;
			deltaTime = timeScale / 60;
			time += deltaTime;
		}
	}

	//placeholder art from the resources folder: .wav files are sounds, the rest textures
	public static class Resources {
		public static string folder = Path.Combine(AppContext.BaseDirectory, "resources");

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance) {
			foreach (var file in Directory.GetFiles(folder).Where(f => Path.GetFileNameWithoutExtension(f) == path)) {
				var bytes = File.ReadAllBytes(file);
				Object asset = Path.GetExtension(file) == ".wav"
					? new AudioClip { length = (bytes.Length - 44f) / BitConverter.ToInt32(bytes, 28) }
					: (Object)new Texture2D();
				asset.name = path;
				if (systemTypeInstance.IsInstanceOfType(asset)) {
					return asset;
				}
			}
			return null;
		}
	}

	public enum KeyCode { Pause }

	//a key named with the start's `key` command is down in the next frame
	public static class Input {
		private static HashSet<string> next = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private static HashSet<string> down = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		public static void Press(string key) {
			next.Add(key);
		}

		internal static void NextFrame() {
			down = next;
			next = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		}

		internal static void Reset() {
			next.Clear();
			down.Clear();
		}

		public static bool GetKeyDown(string name) {
			return down.Contains(name);
		}

		public static bool GetKeyDown(KeyCode key) {
			return GetKeyDown(key.ToString());
		}
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) {
			return Math.Max(min, Math.Min(max, value));
		}

		public static float Round(float f) {
			return (float)Math.Round(f);
		}
	}

	public static class Random {
		private static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			MonoBehaviour.print(message);
		}
	}

	//Game Center: the player is signed in at once, achievement progress is kept
	public class LocalUser {
		public void Authenticate(Action<bool> callback) {
			callback(true);
		}
	}

	public static class Social {
		public static LocalUser localUser = new LocalUser();
		public static Dictionary<string, double> progress = new Dictionary<string, double>();

		internal static void Reset() {
			progress.Clear();
		}

		public static void ShowLeaderboardUI() {
			Engine.Log("Game Center leaderboards shown");
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			double last;
			if (!Social.progress.TryGetValue(achievementID, out last) || last != progress) {
				Engine.Log("Game Center achievement " + achievementID + " at " + progress + "%");
			}
			Social.progress[achievementID] = progress;
			callback(true);
		}
	}
}
