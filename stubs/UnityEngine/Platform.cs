// Stand-in for the Unity engine (UnityEngine): Debug, Application, Screen, Input, SystemInfo, device (AndroidJava*) and settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public static class Debug
	{
		/// <summary>
		/// Fixed to true here, while in Unity it is true only in the editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild => true;
		/// <summary>
		/// Messages go to standard output or error instead of the Unity log, and the context
		/// argument of LogWarning is ignored.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	/// <summary>
	/// The build's player settings (Unity keeps them in ProjectSettings): identifier, version and version code, read from
	/// PlayerSettings.json next to the running assembly when present. The Android device stand-in answers from these.
	/// </summary>
	public static class PlayerSettings
	{
		public static string applicationIdentifier { get; set; } = "com.example.game";
		public static string bundleVersion { get; set; } = "1.0.0";
		public static int bundleVersionCode { get; set; } = 1;
		public static int androidSdkInt { get; set; } = 23;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		static PlayerSettings()
		{
			string f = Path.Combine(AppContext.BaseDirectory, "PlayerSettings.json");
			if (!File.Exists(f)) return;
			try
			{
				using (var doc = JsonDocument.Parse(File.ReadAllText(f)))
				{
					var r = doc.RootElement;
					if (r.TryGetProperty("applicationIdentifier", out var v)) applicationIdentifier = v.GetString();
					if (r.TryGetProperty("bundleVersion", out v)) bundleVersion = v.GetString();
					if (r.TryGetProperty("bundleVersionCode", out v)) bundleVersionCode = v.GetInt32();
					if (r.TryGetProperty("androidSdkInt", out v)) androidSdkInt = v.GetInt32();
				}
			}
			catch (Exception e) { Debug.LogWarning("PlayerSettings.json: " + e.Message); }
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }

	public static class Application
	{
		static int s_targetFrameRate = -1;
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static bool isShowingSplashScreen => false;
		/// <summary>
		/// Fixed values: the stub always reports an Android player outside the editor.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string bundleIdentifier => PlayerSettings.applicationIdentifier;
		public static string version => PlayerSettings.bundleVersion;
		public static SystemLanguage systemLanguage => PlayerSettings.systemLanguage;
		public static NetworkReachability internetReachability => PlayerSettings.internetReachability;
		public static int targetFrameRate { get => s_targetFrameRate; set => s_targetFrameRate = value; }
		public static string persistentDataPath => Dir(EngineLoop.DataRoot);
		public static string temporaryCachePath => Dir(Path.Combine(EngineLoop.DataRoot, "cache"));
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
		internal static string Dir(string d) { Directory.CreateDirectory(d); return d; }
		/// <summary>
		/// Only records and logs the URL; nothing is opened, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("Application.OpenURL: " + url); }
		public static bool isQuitting { get; private set; }
		/// <summary>
		/// Broadcasts OnApplicationQuit once, but the process keeps running, whereas Unity ends the
		/// player.
		/// </summary>
		public static void Quit()
		{
			if (isQuitting) return;
			isQuitting = true;
			EngineLoop.Broadcast("OnApplicationQuit");
		}
		internal static void ResetState() { isQuitting = false; OpenedUrls.Clear(); s_targetFrameRate = -1; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 here, not the real display size.
		/// </summary>
		public static int width { get; private set; } = 720;
		public static int height { get; private set; } = 1280;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer { get; set; } = "";
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class SystemInfo
	{
		public static string operatingSystem => "Android OS (API-" + PlayerSettings.androidSdkInt + ")";
		public static string deviceModel => "Stand-in Device";
		public static string deviceName => Environment.MachineName;
		public static string deviceUniqueIdentifier
		{
			get
			{
				string f = Path.Combine(Application.persistentDataPath, "device-id");
				// Unlike Unity, the identifier is a random GUID kept in a file under
				// persistentDataPath, so it stays the same until that file is deleted.
				if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(f).Trim();
			}
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Home = 278, Menu = 319, Mouse0 = 323 }

	/// <summary>Input: no touches or keys unless a test sets them (SetTouches / SetKey).</summary>
	public static class Input
	{
		static Touch[] s_touches = new Touch[0];
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		public static Touch[] touches => (Touch[])s_touches.Clone();
		public static int touchCount => s_touches.Length;
		public static bool GetKey(KeyCode key) => s_keys.Contains(key);
		internal static void ResetState() { s_touches = new Touch[0]; s_keys.Clear(); }
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
	public class TouchScreenKeyboard
	{
		bool m_active = true;
		public string text { get; set; }
		public bool done { get; private set; }
		public bool active { get => m_active; set { m_active = value; if (!value) done = true; } }
		/// <summary>
		/// No keyboard is shown and the type is ignored; done becomes true only when active is set
		/// to false.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) => new TouchScreenKeyboard { text = text ?? "" };
	}

	public sealed class CrashReport
	{
		public readonly DateTime time;
		public readonly string text;
		public static CrashReport[] reports => new CrashReport[0];
		public static CrashReport lastReport => null;
		public static void RemoveAll() { }
	}

	/// <summary>
	/// Stand-in of the Android device's Java side: answers the calls the game makes (UnityPlayer.currentActivity, package
	/// manager and package info from PlayerSettings, Build.VERSION.SDK_INT, intents, local notifications,
	/// StatFs free space from the real drive of the path) and records calls.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		public static readonly List<string> CallLog = new List<string>();
		internal readonly string m_class;
		internal readonly Dictionary<string, object> m_fields = new Dictionary<string, object>();
		public AndroidJavaObject(string className, params object[] args) { m_class = className; m_fields["args"] = args; }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) => (ReturnType)Convert(Invoke(methodName, args), typeof(ReturnType));
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => (ReturnType)Convert(Invoke(methodName, args), typeof(ReturnType));
		public FieldType Get<FieldType>(string fieldName) => (FieldType)Convert(Field(fieldName), typeof(FieldType));
		public FieldType GetStatic<FieldType>(string fieldName) => (FieldType)Convert(Field(fieldName), typeof(FieldType));
		/// <summary>
		/// Does nothing here, while Unity releases the Java reference.
		/// </summary>
		public void Dispose() { }

		static object Convert(object v, Type t)
		{
			if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.ToString();
			if (t.IsInstanceOfType(v)) return v;
			return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
		}

		object Field(string name)
		{
			if (m_fields.TryGetValue(name, out object v)) return v;
			switch (m_class + "." + name)
			{
				case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity");
				case "android.os.Build$VERSION.SDK_INT": return PlayerSettings.androidSdkInt;
				case "android.content.pm.PackageManager.GET_ACTIVITIES": return 1;
				case "android.content.pm.PackageInfo.versionName": return PlayerSettings.bundleVersion;
				case "android.content.pm.PackageInfo.versionCode": return PlayerSettings.bundleVersionCode;
				case "android.content.pm.PackageInfo.packageName": return PlayerSettings.applicationIdentifier;
			}
			// Unknown fields, like unknown methods in Invoke, give null, or the type's default
			// through Convert, instead of reaching the Java side as Unity does.
			return null;
		}

		object Invoke(string name, object[] args)
		{
			CallLog.Add(m_class + "." + name + "(" + string.Join(", ", args ?? new object[0]) + ")");
			switch (m_class + "." + name)
			{
				case "android.app.Activity.getApplicationContext": return this;
				case "android.app.Activity.getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
				case "android.app.Activity.getPackageName": return PlayerSettings.applicationIdentifier;
				case "android.content.pm.PackageManager.getPackageInfo":
					if (args.Length > 0 && (string)args[0] == PlayerSettings.applicationIdentifier) return new AndroidJavaObject("android.content.pm.PackageInfo");
					throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + args[0]);
				case "android.content.pm.PackageManager.getLaunchIntentForPackage": return null;
				case "android.content.Intent.setAction": m_fields["action"] = args[0]; return this;
				case "android.content.Intent.setData": m_fields["data"] = args[0]; return this;
				case "android.os.StatFs.getAvailableBlocks": return (int)Math.Min(int.MaxValue, new DriveInfo((string)((object[])m_fields["args"])[0]).AvailableFreeSpace / 4096);
				case "android.os.StatFs.getBlockSize": return 4096;
				case "android.net.Uri.parse": var u = new AndroidJavaObject("android.net.Uri"); u.m_fields["uri"] = args[0]; return u;
			}
			return null;
		}
		public override string ToString() => m_fields.TryGetValue("uri", out object u) ? (string)u : m_class;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}
}
