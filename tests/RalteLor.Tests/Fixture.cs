// The app on the console device against the FS.asmx stand-in, shared by every test (the app's statics
// are shared, so all tests run one after another in one collection).
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Emulation;
using RalteLor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalteLor.Tests
{
	[CollectionDefinition("app", DisableParallelization = true)]
	public class AppCollection : ICollectionFixture<App> { }

	public sealed class App : IDisposable
	{
		public readonly string Dir, Bin;
		public readonly int Port;
		Process service;

		public string StorePath => Path.Combine(Dir, "fs", "store.xml");
		public string Outbox => Path.Combine(Dir, "fs", "outbox.txt");
		public string Timecard => Globals.XMLFilesDir + "ScheduleData.xml";

		public App()
		{
			Bin = Path.GetDirectoryName(new Uri(typeof(App).Assembly.CodeBase).LocalPath);
			Dir = Path.Combine(Path.GetTempPath(), "raltelor-tests-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			Port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			Environment.SetEnvironmentVariable("DEVICE_DATA", Path.Combine(Dir, "device"));
			Environment.SetEnvironmentVariable("RALTELOR_WS_URL", $"http://127.0.0.1:{Port}/FSMobile/FS.asmx");
			Device.Boot(typeof(Globals).Assembly);
		}

		/// <summary>Clean device (no screens, no data) and a service on a new store made from the seed with
		/// the edits "Table/Key/Field=Value" (Key: the row's first field, e.g. Users/jdoe, Shifts/1004, Settings/MinVersion).</summary>
		public void Fresh(params string[] edits)
		{
			Device.Reset();
			Stop();
			Device.Settle();
			if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
			Directory.CreateDirectory(Path.Combine(Dir, "fs"));
			Directory.CreateDirectory(Device.DataFolder);
			var seed = XDocument.Load(Path.Combine(Bin, "seed.xml"));
			foreach (var e in edits)
			{
				string[] kv = e.Split(new[] { '=' }, 2), p = kv[0].Split('/');
				var row = seed.Root.Elements(p[0]).Single(r => (string)r.Elements().First() == p[1]);
				row.Element(p[2]).Value = kv[1];
			}
			seed.Save(Path.Combine(Dir, "seed.xml"));
			Start();
		}

		/// <summary>Starts the service on the current store (made from the prepared seed when missing).</summary>
		public void Start()
		{
			var psi = new ProcessStartInfo("mono", $"\"{Path.Combine(Bin, "FSService.exe")}\" --prefix http://127.0.0.1:{Port}/FSMobile/ --store \"{StorePath}\" --seed \"{Path.Combine(Dir, "seed.xml")}\"")
			{ UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			service = Process.Start(psi);
			service.OutputDataReceived += (s, e) => { };
			service.ErrorDataReceived += (s, e) => { };
			service.BeginOutputReadLine();
			service.BeginErrorReadLine();
			var clock = Stopwatch.StartNew();
			while (true)
			{
				try { using (var c = new TcpClient()) { c.Connect(IPAddress.Loopback, Port); return; } }
				catch (SocketException) when (clock.ElapsedMilliseconds < 20000 && !service.HasExited) { Thread.Sleep(50); }
			}
		}

		public void Stop()
		{
			if (service == null) return;
			try { if (!service.HasExited) { service.Kill(); service.WaitForExit(5000); } } catch (InvalidOperationException) { }
			service.Dispose();
			service = null;
		}

		/// <summary>Holds the service (SIGSTOP) or lets it go on (SIGCONT): requests sent meanwhile wait for their replies.</summary>
		public void Hold(bool hold) => Process.Start("kill", (hold ? "-STOP " : "-CONT ") + service.Id).WaitForExit();

		public void Dispose()
		{
			Device.Reset();
			Stop();
			try { Directory.Delete(Dir, true); } catch (IOException) { }
		}

		/// <summary>The service's store as it is on disk now.</summary>
		public DataSet Store()
		{
			var ds = new DataSet();
			ds.ReadXml(StorePath, XmlReadMode.ReadSchema);
			return ds;
		}

		public DataRow Row(string table, string filter) => Store().Tables[table].Select(filter).Single();

		/// <summary>The last temporary password mailed by the service.</summary>
		public string LastTemporaryPassword()
		{
			const string mark = "Your temporary password is: ";
			string text = File.ReadAllText(Outbox);
			return text.Substring(text.LastIndexOf(mark) + mark.Length, 8);
		}

		/// <summary>Starts the app and waits for its login screen.</summary>
		public string Launch()
		{
			Device.Launch();
			Want("[Login]");
			return Device.Screen();
		}

		/// <summary>Launches the app and logs in; waits for the schedule list.</summary>
		public void LogIn(string user = "jdoe", string password = "Sunrise24")
		{
			Launch();
			Device.Type("txtUserName", user);
			Device.Type("txtPassword", password);
			Device.Tap("btnLogin");
			Want("    0: ");
		}

		/// <summary>Opens an activity of the app with string extras (name, value, ...), as another screen would.</summary>
		public string Open(Type activity, params string[] extras)
		{
			var intent = new Intent(Application.Context, activity);
			for (int i = 0; i < extras.Length; i += 2) intent.PutExtra(extras[i], extras[i + 1]);
			Application.Context.StartActivity(intent);
			Device.Settle();
			return Device.Screen();
		}

		/// <summary>Waits for the text on the screen; fails with the screen shown.</summary>
		public static string Want(string text, int timeoutMs = 15000)
		{
			Assert.True(Device.WaitFor(text, timeoutMs), "waited for: " + text + "\n" + Device.Screen());
			return Device.Screen();
		}

		/// <summary>From a shift screen with the fix set: agreement (with the Adv switch), facility verification,
		/// comments and signature; returns the screen after the upload.</summary>
		public static string ClockFlow(bool payAdvance = false)
		{
			Device.Tap("btnClockAction");
			if (payAdvance) Device.Check("chkSwitch");
			Device.Tap("btnMiddle");
			if (payAdvance) Device.Tap("btnMiddle");
			Device.Tap("btnRight");
			Device.Type("txtComments", "All good");
			Device.Tap("btnSave");
			Device.Sign("signatureView", "10,10", "80,40", "150,20");
			Device.Type("txtInitials", "Mary Kay");
			Device.Type("txtTitle", "Charge Nurse");
			return Device.Tap("btnSave");
		}
	}
}
