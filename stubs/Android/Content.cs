// Plain stand-in for the Android host: Context, Intent, shared preferences, package info and resources (Android.Content.*).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Emulation;

namespace Android.Content
{
	public enum FileCreationMode { Private = 0 }

	[Flags]
	public enum ActivityFlags { GrantReadUriPermission = 0x1, NewTask = 0x10000000 }

	public class ActivityNotFoundException : Exception { }

	/// <summary>The app's view of the device: storage under the data folder, preferences, package, starting screens.</summary>
	public abstract class Context : Java.Lang.Object
	{
		public const string InputMethodService = "input_method";
		public const string LocationService = "location";

		public virtual Context ApplicationContext => Android.App.Application.Context;
		public virtual string PackageName => Device.ManifestValue("package");
		public virtual PackageManager PackageManager => new PackageManager();
		public virtual Resources Resources => Resources.Shared;

		/// <summary>The private folder app_NAME under the data folder, created.</summary>
		public virtual Java.IO.File GetDir(string name, FileCreationMode mode) => new Java.IO.File(Device.Folder("app_" + name));

		/// <summary>
		/// Each call reads the file into a new instance, so an instance obtained earlier does not
		/// see later commits made through another one; Android hands out one shared instance per
		/// name.
		/// </summary>
		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => new SharedPreferences(name);

		/// <summary>
		/// Only the input method service exists here; every other name, LocationService included,
		/// gives null, while Android returns the matching manager.
		/// </summary>
		public virtual object GetSystemService(string name) =>
			name == InputMethodService ? new Android.Views.InputMethods.InputMethodManager() : null;

		public virtual void StartActivity(Intent intent) => Device.StartActivity(null, intent, -1);
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionInstallPackage = "android.intent.action.INSTALL_PACKAGE";

		readonly Dictionary<string, object> extras = new Dictionary<string, object>();
		internal Type Component;

		public Intent() { }
		public Intent(Context packageContext, Type type) { Component = type; }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }

		public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
		public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

		Intent Put(string name, object value) { extras[name] = value; return this; }
		public Intent PutExtra(string name, string value) => Put(name, value);
		public Intent PutExtra(string name, int value) => Put(name, value);
		public Intent PutExtra(string name, bool value) => Put(name, value);
		public Intent PutExtra(string name, byte[] value) => Put(name, value);

		object Get(string name) { object v; extras.TryGetValue(name, out v); return v; }
		public string GetStringExtra(string name) => Get(name) as string;
		public int GetIntExtra(string name, int defaultValue) => Get(name) is int i ? i : defaultValue;
		public bool GetBooleanExtra(string name, bool defaultValue) => Get(name) is bool b ? b : defaultValue;
		public byte[] GetByteArrayExtra(string name) => Get(name) as byte[];
	}

	public interface ISharedPreferences
	{
		bool Contains(string key);
		bool GetBoolean(string key, bool defValue);
		long GetLong(string key, long defValue);
		float GetFloat(string key, float defValue);
		string GetString(string key, string defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutLong(string key, long value);
		ISharedPreferencesEditor PutFloat(string key, float value);
		ISharedPreferencesEditor PutString(string key, string value);
		bool Commit();
	}

	/// <summary>Preferences kept as Android does, in shared_prefs/NAME.xml under the data folder.</summary>
	internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		static readonly object gate = new object();
		readonly string path;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		internal SharedPreferences(string name)
		{
			path = Path.Combine(Device.Folder("shared_prefs"), name + ".xml");
			lock (gate)
				if (File.Exists(path))
					foreach (var e in XDocument.Load(path).Root.Elements())
					{
						string key = (string)e.Attribute("name"), v = (string)e.Attribute("value");
						switch (e.Name.LocalName)
						{
							case "string": values[key] = e.Value; break;
							case "boolean": values[key] = bool.Parse(v); break;
							case "long": values[key] = long.Parse(v, CultureInfo.InvariantCulture); break;
							case "int": values[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
							case "float": values[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
						}
					}
		}

		/// <summary>
		/// Convert.ChangeType converts between stored kinds (an int read with GetLong, or a numeric
		/// string read as a number), where Android throws ClassCastException when the stored type
		/// differs.
		/// </summary>
		T Get<T>(string key, T defValue) { object v; return values.TryGetValue(key, out v) ? (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture) : defValue; }
		public bool Contains(string key) => values.ContainsKey(key);
		public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
		public long GetLong(string key, long defValue) => Get(key, defValue);
		public float GetFloat(string key, float defValue) => Get(key, defValue);
		public string GetString(string key, string defValue) => Get(key, defValue);
		public ISharedPreferencesEditor Edit() => new Editor(this);

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences prefs;
			readonly Dictionary<string, object> changes = new Dictionary<string, object>();
			internal Editor(SharedPreferences prefs) { this.prefs = prefs; }
			ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }
			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
			public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
			public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
			public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);

			public bool Commit()
			{
				lock (gate)
				{
					var current = new SharedPreferences(Path.GetFileNameWithoutExtension(prefs.path)).values;
					foreach (var c in changes) { current[c.Key] = c.Value; prefs.values[c.Key] = c.Value; }
					new XDocument(new XElement("map", current.Select(kv =>
						kv.Value is string s ? new XElement("string", new XAttribute("name", kv.Key), s)
						: new XElement(kv.Value is bool ? "boolean" : kv.Value is long ? "long" : kv.Value is int ? "int" : "float",
							new XAttribute("name", kv.Key), new XAttribute("value", Convert.ToString(kv.Value, CultureInfo.InvariantCulture).ToLowerInvariant()))))).Save(prefs.path);
				}
				// A failed save throws out of Commit instead of returning false as Android does.
				return true;
			}
		}
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
	public enum PackageInfoFlags { None = 0 }

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; internal set; }
		public int VersionCode { get; internal set; }
		public string VersionName { get; internal set; }
	}

	/// <summary>Knows only this app, from its embedded AndroidManifest.xml.</summary>
	public class PackageManager : Java.Lang.Object
	{
		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			// Android throws PackageManager.NameNotFoundException; here it is an
			// InvalidOperationException that only names it in its message, so catch blocks for
			// that type do not match.
			if (packageName != Device.ManifestValue("package")) throw new InvalidOperationException("NameNotFoundException: " + packageName);
			int code;
			int.TryParse(Device.ManifestValue("versionCode"), out code);
			return new PackageInfo { PackageName = packageName, VersionCode = code, VersionName = Device.ManifestValue("versionName") };
		}
	}
}

namespace Android.Content.Res
{
	[Flags]
	public enum ScreenLayout { SizeSmall = 1, SizeNormal = 2, SizeLarge = 3, SizeXlarge = 4, SizeMask = 15 }

	public class Configuration : Java.Lang.Object
	{
		public ScreenLayout ScreenLayout { get; set; } = ScreenLayout.SizeNormal;
		public int ScreenHeightDp { get; set; } = 640;
		public int ScreenWidthDp { get; set; } = 360;
	}

	/// <summary>The device's screen: a 1080x1920 phone at density 3.</summary>
	public class Resources : Java.Lang.Object
	{
		internal static readonly Resources Shared = new Resources();
		public Configuration Configuration { get; } = new Configuration();
		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
	}
}
