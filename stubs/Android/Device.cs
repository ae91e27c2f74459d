// Plain stand-in for the Android host: the console device - activity stack, dialogs, system screens, storage folder, the screen dump and the commands that tests and the console use.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Views;
using Android.Widget;
using Xamarin.Controls;

namespace Android.Emulation
{
	/// <summary>A command the device cannot carry out (unknown id, no dialog, ...); not a crash of the app.</summary>
	public class DeviceException : Exception { public DeviceException(string message) : base(message) { } }

	/// <summary>The screen shown for an Intent with an action and no class (market link, settings, installer). Back closes it.</summary>
	internal sealed class SystemScreen : Activity { }

	public static class Device
	{
		internal static Assembly App;
		internal static Location Fix;
		internal static readonly List<Activity> Stack = new List<Activity>();
		internal static readonly List<Dialog> Dialogs = new List<Dialog>();
		static string dataDir;
		static int generation;
		static readonly List<string> crashes = new List<string>();
		static readonly Dictionary<string, Dictionary<string, int>> resources = new Dictionary<string, Dictionary<string, int>>();
		static int nextId = 0x7f200000;

		#region Boot and state

		/// <summary>Starts the UI thread; the app assembly gives the manifest, layouts and ids. Data folder: DEVICE_DATA or ./device-data.</summary>
		public static void Boot(Assembly app)
		{
			App = app;
			manifest = null;
			dataDir = null;
			Directory.CreateDirectory(DataFolder);
			if (!booted)
			{
				booted = true;
				// App code that throws on a pool thread would end the process; it is logged as a crash and its thread parked, so the device runs on.
				AppDomain.CurrentDomain.UnhandledException += (s, e) =>
				{
					Crash(e.ExceptionObject as Exception, Thread.CurrentThread.Name ?? "pool");
					if (Thread.CurrentThread.IsThreadPoolThread) Thread.Sleep(Timeout.Infinite);
				};
			}
			Looper.Start();
		}
		static bool booted;

		/// <summary>Closes every activity, dialog and system screen and clears the gps fix.</summary>
		public static void Reset()
		{
			Booted();
			Interlocked.Increment(ref generation);
			Looper.Invoke(() =>
			{
				foreach (var a in Stack) a.Finishing = a.Destroyed = true;
				Stack.Clear();
				Dialogs.Clear();
				Fix = null;
				lock (crashes) crashes.Clear();
				return 0;
			});
		}

		/// <summary>Starts the activity marked [Activity(MainLauncher = true)].</summary>
		public static void Launch()
		{
			Booted();
			var t = App.GetTypes().FirstOrDefault(x => typeof(Activity).IsAssignableFrom(x) && x.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
				?? throw new DeviceException("no activity has MainLauncher = true");
			StartActivity(null, new Intent(Application.Context, t), -1);
		}

		public static string DataFolder => dataDir ?? (dataDir = Path.GetFullPath(Environment.GetEnvironmentVariable("DEVICE_DATA") ?? "device-data"));
		public static string TopActivity => Looper.Invoke(() => Top?.GetType().Name);
		public static string[] Crashes { get { lock (crashes) return crashes.ToArray(); } }

		/// <summary>Waits until the UI queue is empty, no async operation started on the UI thread is pending and nothing ran for 300 ms (at most 10 s).</summary>
		public static void Settle()
		{
			if (Looper.IsUiThread) return;
			var clock = Stopwatch.StartNew();
			while (clock.ElapsedMilliseconds < 10000 && !Looper.Idle(300)) Thread.Sleep(20);
		}

		/// <summary>Polls the screen until it contains the text.</summary>
		public static bool WaitFor(string text, int timeoutMs = 15000)
		{
			var clock = Stopwatch.StartNew();
			while (true)
			{
				if (Screen().Contains(text)) return true;
				if (clock.ElapsedMilliseconds > timeoutMs) return false;
				Thread.Sleep(100);
			}
		}

		#endregion

		#region Operations

		public static string Look() => Op(() => { });

		public static string Type(string id, string text) => Op(() =>
		{
			var v = Find<TextView>(id, true);
			if (!(v is EditText)) throw new DeviceException($"'{id}' is a {Kind(v)}; only an EditText takes typing");
			v.Text = text ?? "";
		});

		public static string Tap(string id) => Op(() =>
		{
			var v = Find<View>(id, true);
			if (v is CheckBox c) c.Checked = !c.Checked;
			Guard(v.PerformClick);
		});

		public static string Check(string id) => Op(() =>
		{
			var c = Find<CheckBox>(id, true);
			c.Checked = !c.Checked;
			Guard(c.PerformClick);
		});

		public static string Press(string buttonText) => Op(() =>
		{
			var d = FrontDialog() ?? throw new DeviceException("no dialog is open");
			var b = d.Buttons.FirstOrDefault(x => x.Key == buttonText);
			if (b.Key == null) b = d.Buttons.FirstOrDefault(x => string.Equals(x.Key, buttonText?.Trim(), StringComparison.OrdinalIgnoreCase));
			if (b.Key == null) throw new DeviceException($"the dialog has no button '{buttonText}' (buttons: {string.Join(", ", d.Buttons.Select(x => x.Key))})");
			// The dialog is removed before its handler runs, whereas Android calls the handler
			// first and dismisses the dialog afterwards.
			Dialogs.Remove(d);
			Guard(() => b.Value(d, null));
		});

		public static string Pick(string id, int n) => Op(() =>
		{
			var s = Find<Spinner>(id, true);
			Range(id, n, s.Adapter);
			Guard(() => s.Select(n));
		});

		public static string Item(string id, int n) => Op(() =>
		{
			var l = Find<AbsListView>(id, true);
			Range(id, n, l.Adapter);
			Guard(() => l.PerformItemClick(n));
		});

		public static string Date(string id, string yyyy_MM_dd) => Op(() =>
		{
			var p = Find<DatePicker>(id, true);
			DateTime d;
			if (!DateTime.TryParseExact(yyyy_MM_dd, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
				throw new DeviceException($"'{yyyy_MM_dd}' is not a date YYYY-MM-DD");
			p.DateTime = d;
		});

		public static string Sign(string id, params string[] points) => Op(() =>
		{
			var pad = Find<SignaturePadView>(id, true);
			var stroke = points.Select(p =>
			{
				var xy = p.Split(',');
				float x, y;
				if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
					throw new DeviceException($"'{p}' is not a point X,Y");
				return new System.Drawing.PointF(x, y);
			}).ToList();
			if (stroke.Count == 0) throw new DeviceException("sign needs at least one point X,Y");
			pad.AddStroke(stroke);
		});

		public static string Gps(double lat, double lon) => Op(() => Fix = new Location("gps") { Latitude = lat, Longitude = lon });

		/// <summary>Back: cancels a cancelable dialog, else finishes the top screen with Canceled and no data.</summary>
		public static string Back() => Op(() =>
		{
			var d = FrontDialog();
			if (d != null) { if (d.Cancelable) Dialogs.Remove(d); return; }
			var top = Top ?? throw new DeviceException("no screen is open");
			Guard(top.OnBackPressed);
		});

		/// <summary>Opens an activity by its short or full class name, as `am start` does.</summary>
		public static string Start(string className) => Op(() =>
		{
			var t = App.GetTypes().Where(x => typeof(Activity).IsAssignableFrom(x) && !x.IsAbstract)
				.FirstOrDefault(x => string.Equals(x.FullName, className, StringComparison.OrdinalIgnoreCase) || string.Equals(x.Name, className, StringComparison.OrdinalIgnoreCase))
				?? throw new DeviceException($"no activity class '{className}'");
			StartActivity(null, new Intent(Application.Context, t), -1);
		});

		/// <summary>One console line: look, type ID TEXT, tap ID, press TEXT, pick ID N, item ID N, check ID, date ID YYYY-MM-DD, sign ID X,Y ..., gps LAT LON, back, start CLASS, quit.</summary>
		public static string Run(string commandLine)
		{
			var line = (commandLine ?? "").Trim();
			int sp = line.IndexOf(' ');
			string cmd = (sp < 0 ? line : line.Substring(0, sp)).ToLowerInvariant(), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			var words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string Word(int i) => i < words.Length ? words[i] : throw new DeviceException($"usage: {cmd} needs more arguments");
			int Int(int i) => int.TryParse(Word(i), out var n) ? n : throw new DeviceException($"'{Word(i)}' is not a number");
			double Num(int i) => double.TryParse(Word(i), NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : throw new DeviceException($"'{Word(i)}' is not a number");
			try
			{
				switch (cmd)
				{
					case "look": return Look();
					case "type": { int s2 = rest.IndexOf(' '); return Type(Word(0), s2 < 0 ? "" : rest.Substring(s2 + 1)); }
					case "tap": return Tap(Word(0));
					case "press": return Press(rest);
					case "pick": return Pick(Word(0), Int(1));
					case "item": return Item(Word(0), Int(1));
					case "check": return Check(Word(0));
					case "date": return Date(Word(0), Word(1));
					case "sign": return Sign(Word(0), words.Skip(1).ToArray());
					case "gps": return Gps(Num(0), Num(1));
					case "back": return Back();
					case "start": return Start(Word(0));
					case "quit": case "": return "";
					default: throw new DeviceException($"unknown command '{cmd}' (look, type, tap, press, pick, item, check, date, sign, gps, back, start, quit)");
				}
			}
			catch (Exception e) { return "error: " + (e is DeviceException ? e.Message : e.GetType().Name + ": " + e.Message); }
		}

		static string Op(Action body)
		{
			Booted();
			Looper.Invoke(() => { body(); return 0; });
			Settle();
			return Screen();
		}

		static void Booted() { if (App == null) throw new InvalidOperationException("call Device.Boot(appAssembly) first"); }

		static void Range(string id, int n, BaseAdapter adapter)
		{
			int count = adapter?.Count ?? 0;
			if (n < 0 || n >= count) throw new DeviceException($"'{id}' has no row {n} ({count} rows)");
		}

		/// <summary>A shown view of the top screen by its id name; with a dialog open the screen beneath takes no input.</summary>
		static T Find<T>(string id, bool forInput) where T : View
		{
			var top = Top ?? throw new DeviceException("no screen is open");
			var v = All(top.Content).FirstOrDefault(x => IdName(x.Id) == id) ?? throw new DeviceException($"no view '{id}' on {top.GetType().Name}");
			if (!(v is T)) throw new DeviceException($"'{id}' is a {Kind(v)}, not a {typeof(T).Name}");
			for (var p = v; p != null; p = p.Parent)
				if (p.Visibility != ViewStates.Visible) throw new DeviceException($"'{id}' is not shown");
			if (forInput && !v.Enabled) throw new DeviceException($"'{id}' is disabled");
			if (forInput && FrontDialog() != null) throw new DeviceException("a dialog is open: press one of its buttons (or back) first");
			return (T)v;
		}

		static IEnumerable<View> All(View v) => v == null ? Enumerable.Empty<View>() : new[] { v }.Concat(v.Children.SelectMany(All));
		static string Kind(View v) => v.Kind ?? v.GetType().Name;

		#endregion

		#region Activities and dialogs (UI thread)

		static Activity Top => Stack.Count == 0 ? null : Stack[Stack.Count - 1];

		internal static void StartActivity(Context from, Intent intent, int requestCode)
		{
			int g = Volatile.Read(ref generation);
			// Opening is posted to the UI queue, so an ActivityNotFoundException or an exception
			// thrown by the activity's constructor surfaces later on the UI thread rather than out
			// of StartActivity as on Android; a Reset in between drops the start because the
			// generation no longer matches.
			Looper.Post(() => { if (g == Volatile.Read(ref generation)) Open(intent, from as Activity, requestCode); });
		}

		static void Open(Intent intent, Activity caller, int requestCode)
		{
			// An Intent with an action but no class always opens a SystemScreen, so an action that
			// no installed app handles never gives ActivityNotFoundException here as it does on
			// Android.
			Activity a;
			if (intent.Component != null)
				try { a = (Activity)Activator.CreateInstance(intent.Component); }
				catch (TargetInvocationException e) { throw e.InnerException; }
			else if (intent.Action != null) a = new SystemScreen();
			else throw new ActivityNotFoundException();
			a.Intent = intent; a.Caller = caller; a.RequestCode = requestCode;
			var below = Top;
			Stack.Add(a);
			if (below != null && below.NoHistory && !below.Finishing) { below.Finishing = true; Finished(below); }
			a.OnCreate(null);
			// Only OnCreate and OnResume are called; Android also calls OnStart in between and
			// pauses and stops the screen left below, and here no pause, stop or destroy callback
			// runs when a screen is covered or finished.
			if (!a.Finishing && Top == a) a.OnResume();
		}

		/// <summary>Removes a finished activity, hands its result to the activity that asked (if still open), resumes the new top.</summary>
		internal static void Finished(Activity a)
		{
			int i = Stack.IndexOf(a);
			if (i < 0) return;
			bool wasTop = i == Stack.Count - 1;
			Stack.RemoveAt(i);
			a.Destroyed = true;
			Dialogs.RemoveAll(d => d.Owner == a);
			var caller = a.Caller;
			if (a.RequestCode >= 0 && caller != null && Stack.Contains(caller))
				Guard(() => caller.OnActivityResult(a.RequestCode, a.ResultCode, a.ResultData));
			var top = Top;
			if (wasTop && top != null && !top.Finishing) Guard(top.OnResume);
		}

		internal static void CheckLooper()
		{
			// Android throws a RuntimeException with this message; here the type is
			// InvalidOperationException.
			if (!Looper.IsUiThread) throw new InvalidOperationException("Can't create handler inside thread that has not called Looper.prepare()");
		}

		internal static void ShowDialog(Dialog d)
		{
			// Android throws WindowManager.BadTokenException; here it is an
			// InvalidOperationException that carries the name only in its message.
			if (d.Owner != null && d.Owner.Destroyed) throw new InvalidOperationException("BadTokenException: Unable to add window -- is your activity running?");
			if (!Dialogs.Contains(d)) Dialogs.Add(d);
		}

		/// <summary>Dialogs of the top screen (or of the app context), front-most last.</summary>
		static List<Dialog> ShownDialogs() => Dialogs.Where(d => d.Owner == null || d.Owner == Top).ToList();
		static Dialog FrontDialog() => ShownDialogs().LastOrDefault();

		static void Guard(Action appCode)
		{
			try { appCode(); }
			catch (Exception e) { Crash(e); }
		}

		internal static void Crash(Exception e, string thread = "main")
		{
			var line = $"E/AndroidRuntime: FATAL EXCEPTION: {thread}: {e?.GetType().FullName}: {e?.Message?.Replace('\n', ' ').Replace("\r", "")}";
			lock (crashes) crashes.Add(line);
			Console.Error.WriteLine(line);
			foreach (var s in (e?.ToString() ?? "").Split('\n').Skip(1)) if (s.Trim() != "") Console.Error.WriteLine("E/AndroidRuntime:   " + s.Trim());
		}

		#endregion

		#region Screen

		/// <summary>The top screen: its class, each shown view (id, kind, text, state, rows), then its open dialogs with their buttons.</summary>
		public static string Screen()
		{
			Booted();
			try { return Looper.Invoke(Draw, 3000); }
			catch (TimeoutException) { try { return Draw(); } catch (InvalidOperationException) { return "[busy]"; } }
		}

		static string Draw()
		{
			var sb = new StringBuilder();
			var top = Top;
			if (top == null) sb.AppendLine("[home]");
			else if (top is SystemScreen) sb.AppendLine("[system] " + top.Intent.Action + (top.Intent.Data != null ? " " + top.Intent.Data : ""));
			else
			{
				sb.AppendLine("[" + top.GetType().Name + "]");
				Dump(top.Content, sb);
			}
			foreach (var d in ShownDialogs())
			{
				sb.AppendLine("[dialog]" + (string.IsNullOrEmpty(d.Title) ? "" : " " + d.Title));
				foreach (var line in (d.Message ?? "").Replace("\r", "").TrimEnd().Split('\n')) sb.AppendLine("  " + line);
				sb.AppendLine("  " + string.Join(" ", d.Buttons.Select(b => "[" + b.Key + "]")));
			}
			return sb.ToString().TrimEnd();
		}

		static void Dump(View v, StringBuilder sb)
		{
			if (v == null || v.Visibility != ViewStates.Visible) return;
			string id = IdName(v.Id), text = null;
			switch (v)
			{
				case CheckBox c: text = Quote(c.Text) + (c.Checked ? " [x]" : " [ ]"); break;
				case TextView t: text = id == null && t.Text == "" ? null : Quote(t.Text); break;
				case DatePicker p: text = p.DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); break;
				case SignaturePadView s: text = s.IsBlank ? "blank" : s.Strokes.Count + " stroke(s)"; break;
				case Spinner s: text = "#" + s.SelectedItemPosition + " " + Quote(Guarded(() => s.SelectedItem?.ToString())); break;
				case AdapterView l: text = (l.Adapter?.Count ?? 0) + " row(s)"; break;
			}
			if (id != null || text != null)
				sb.AppendLine("  " + (id ?? "-") + " " + Kind(v) + (text == null ? "" : " " + text) + (v.Enabled ? "" : " (disabled)"));
			if (v is AdapterView av && av.Adapter != null)
				for (int i = 0; i < Guarded(() => av.Adapter.Count); i++)
				{
					int n = i;
					sb.AppendLine($"    {n}: " + Guarded(() => string.Join(" | ", All(av.RowView(n)).Where(Shown).OfType<TextView>().Select(t => Flat(t.Text)).Where(t => t != ""))));
				}
			if (!(v is AdapterView))
				foreach (var c in v.Children) Dump(c, sb);
		}

		static bool Shown(View v) { for (; v != null; v = v.Parent) if (v.Visibility != ViewStates.Visible) return false; return true; }
		static string Flat(string s) => (s ?? "").Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\\n");
		static string Quote(string s) => "\"" + Flat(s) + "\"";
		static T Guarded<T>(Func<T> appCode) { try { return appCode(); } catch (Exception e) { Crash(e); return default(T); } }

		#endregion

		#region Resources, manifest, storage

		/// <summary>The name of the app's Resource.KIND constant with that value (layout or id).</summary>
		internal static string ResourceName(Assembly app, string kind, int value) => Names(app, kind).FirstOrDefault(kv => kv.Value == value).Key;

		/// <summary>Resource.Id.NAME; an id the designer lacks gets a fresh value.</summary>
		internal static int IdOf(Assembly app, string name)
		{
			var ids = Names(app, "Id");
			lock (ids)
			{
				int v;
				if (!ids.TryGetValue(name, out v)) ids[name] = v = Interlocked.Increment(ref nextId);
				return v;
			}
		}

		internal static string IdName(int id)
		{
			if (id == 0 || App == null) return null;
			var ids = Names(App, "Id");
			lock (ids) return ids.FirstOrDefault(kv => kv.Value == id).Key;
		}

		static Dictionary<string, int> Names(Assembly app, string kind)
		{
			lock (resources)
			{
				Dictionary<string, int> map;
				if (resources.TryGetValue(app.FullName + kind, out map)) return map;
				var t = app.GetTypes().FirstOrDefault(x => x.Name == kind && x.DeclaringType?.Name == "Resource" && x.DeclaringType.Namespace == app.GetName().Name)
					?? app.GetTypes().FirstOrDefault(x => x.Name == kind && x.DeclaringType?.Name == "Resource");
				map = new Dictionary<string, int>();
				if (t != null)
					foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int) && !map.ContainsKey(f.Name)))
						map[f.Name] = (int)f.GetValue(null);
				return resources[app.FullName + kind] = map;
			}
		}

		/// <summary>An attribute of the app's embedded AndroidManifest.xml root (package, versionCode, versionName).</summary>
		internal static string ManifestValue(string name)
		{
			if (manifest == null && App != null)
				using (var s = App.GetManifestResourceStream("AndroidManifest.xml"))
					manifest = s == null ? new XElement("manifest") : XDocument.Load(s).Root;
			return (string)manifest?.Attributes().FirstOrDefault(a => a.Name.LocalName == name);
		}
		static XElement manifest;

		/// <summary>A folder under the device's data folder, created.</summary>
		internal static string Folder(string name)
		{
			var path = Path.Combine(DataFolder, name);
			Directory.CreateDirectory(path);
			return path;
		}

		#endregion
	}
}
