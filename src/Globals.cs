/*
 * Holds the app-wide state and helpers that activities share: a web-service client, a security
 * object, stored settings and file paths. Initialize sets these up and must run before the members
 * that use them. VersionCheck sends the encrypted app version to the service and keeps the overlay
 * views in static fields; its completion handler hides the overlay and, on an update-required
 * error, sends the user to the store listing. Data sets are saved to and loaded from XML files
 * under XMLFilesDir, and settings go to shared preferences under keys with a type suffix.
 * BuildCombo turns a code/description view into spinner text.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;
using Stream = System.IO.Stream;
using System.Drawing.Drawing2D;
using System.Json;
using System.Net;
using System.Text;
using System.ComponentModel;
using System.Linq;
using System.Data;

using Android.Content;
using Android.Content.Res;
using Android.Locations;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Views;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.App;
using Android.Gms.Common;

using RalteLor.Security;
using RalteLor.Code;
using static RalteLor.Code.AlertBox;
using RalteLor.Utilities;

namespace RalteLor
{
	public static class Globals
	{
		/// <summary>
		/// One client shared by the app; Initialize sets its address and timeout, and VersionCheck
		/// subscribes to its completion event.
		/// </summary>
		public static wsRalteLor.FS ws = new wsRalteLor.FS();
		public enum DeviceType{iPad,iPhone,Tablet}
		public static DeviceType deviceType ;
		public static RectangleF screenSize;
		public static dataStore DataStore = new dataStore();
		public static Logs logs = new Logs();
		public static int Version = 0;
		public static Guid GUIDNull = new Guid("00000000-0000-0000-0000-000000000000");
		public static Drawable ImageBackground;
		public static Activity activityMain = null;
		public static bool GooglePlayInstalled = false;
		public const double IMPERIALMULTIPLIER = 3.2808399200439453;
		public static string AgreementDialogText = "By continuing you agree to the terms & conditions and privacy policies outlined by Brightline Care Group. Documents can be obtained by contacting your Account Manager.";
		public static Drawable ImageBackgroundGeneralList = null;
		public static Messages Messages = null;
		public static string wsURL = "https://raltelor.example/FSMobile/FS.asmx";
		public static Context context;
		private static AlertDialog.Builder alert;
		private static AlertBox alert1;
		public static LocationManager locMgr;
		public static Location GPSLocation;
		/// <summary>
		/// Initialize sets this to a private app folder path ending in a slash, so file names are
		/// appended directly.
		/// </summary>
		public static string XMLFilesDir = "";

		public static ProgressView Progress = null;
		public static Security.clsSecurity Security = null;
		/// <summary>
		/// Call once from the first activity. It stores the main activity used for UI-thread work,
		/// creates the XML folder, builds the security object over DataStore, and sets the service
		/// URL and timeout and the Google Play flag.
		/// </summary>
		public static void Initialize(Activity activity)
		{
			activityMain = activity;

			// GetDir returns the private "base" folder; the XML subfolder is created on first run
			// and kept afterwards.
			XMLFilesDir = Android.App.Application.Context.GetDir("base", FileCreationMode.Private).AbsolutePath + "/XMLFiles/";
			if (!Directory.Exists(XMLFilesDir)) { Directory.CreateDirectory(XMLFilesDir); }

			Security = new Security.clsSecurity(DataStore, activityMain);
			ScreenLayout screenLayout = activity.Resources.Configuration.ScreenLayout & ScreenLayout.SizeMask;
			int heightDpi = activity.Resources.Configuration.ScreenHeightDp;
			int widthDpi = activity.Resources.Configuration.ScreenWidthDp;

			// When the RALTELOR_WS_URL environment variable is set it replaces the built-in
			// address; otherwise the default stays.
			wsURL = System.Environment.GetEnvironmentVariable("RALTELOR_WS_URL") ?? wsURL;
			Globals.ws.Url = wsURL;
			Globals.ws.Timeout = 60000; //ONE MINUTE

			Globals.DataStore.SQLServer = "localhost";
			Globals.DataStore.SQLDatabase = "RalteLor";
			Globals.DataStore.SQLUsername = "FSDeveloper";
			Globals.DataStore.SQLPassword = "<SQL_PASSWORD>";

			Globals.Messages = new Messages();

			Globals.GooglePlayInstalled = IsGooglePlayServicesInstalled(activity);
		}

		private static bool IsGooglePlayServicesInstalled(Activity activity)
		{
			// Checked once here and cached; any result other than Success counts as not installed.
			int queryResult = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(activity);
			if (queryResult == ConnectionResult.Success)
			{
				return true;
			}
			GoogleApiAvailability.Instance.IsUserResolvableError(queryResult);
			return false;
		}
		#region Progress View
		/// <summary>
		/// In Unload mode, when a global Progress is loaded, it is hidden on the UI thread and
		/// progress comes back null. Other calls start the ProgressView activity, passing the top
		/// and bottom texts as the "txtTop" and "txtBottom" extras.
		/// </summary>
		public static void ProgressView(Context context, RalteLor.Utilities.ProgressView.Mode mode, out RalteLor.Utilities.ProgressView progress, string TopText = "", string BottomText = "")
		{
			progress = null;
			if (mode == RalteLor.Utilities.ProgressView.Mode.Unload && Progress != null)
			{
				((Activity)context).RunOnUiThread(() =>
				{
					Globals.Progress.Unload();
				});
				return;
			}

		    RalteLor.Utilities.ProgressView Progress1 = null;
			((Activity)context).RunOnUiThread(() => { Progress1 = new RalteLor.Utilities.ProgressView(); Intent intent = new Intent(context, typeof(RalteLor.Utilities.ProgressView)); intent.PutExtra("txtBottom", BottomText); intent.PutExtra("txtTop", TopText); ((Activity)context).StartActivity(intent); });
			progress = Progress1;
		}
		#endregion Progress View


		#region Version Check
		/// <summary>
		/// VersionCheck keeps the overlay and its labels here, so the completion and download
		/// handlers, which receive no views, can update them.
		/// </summary>
		private static RelativeLayout rl = null;
		private static TextView lblTop = null;
		private static TextView lblBottom = null;
		private static Context VersionContext = null;
		/// <summary>
		/// Needs Initialize first, because the request fields are encrypted through
		/// Globals.Security. It shows the overlay, starts the request and returns at once; the
		/// answer arrives in Ws_VersionCheckCompleted.
		/// </summary>
		public static void VersionCheck(Context context, ref RelativeLayout rl, ref TextView lblTop, ref TextView lblBottom)
		{
			VersionContext = context;
			Globals.rl = rl;
			Globals.lblTop = lblTop;
			Globals.lblBottom = lblBottom;

			Globals.rl.Visibility = ViewStates.Visible;
			Globals.lblBottom.Text = "";
			Globals.lblTop.Text = "Verifying Version...";

			DataSet ds = new DataSet("FSClient");
			DataTable dt = new DataTable("FSVersionCheck");

			string version = Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionCode.ToString();
			// The encrypted values go in as column defaults, so the single row made by NewRow
			// below carries them without fields being set.
			dt.Columns.Add("V", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(version, RalteLor.Security.clsSecurity.EncryptType.Misc4);
			dt.Columns.Add("O", typeof(string)).DefaultValue = Globals.Security.StringEncrypt("Android", RalteLor.Security.clsSecurity.EncryptType.Misc3);
			dt.Rows.Add(dt.NewRow());
			ds.Tables.Add(dt);

			// Removed before it is added, so however often this is called each response runs the
			// handler once.
			Globals.ws.VersionCheckCompleted -= Ws_VersionCheckCompleted;
			Globals.ws.VersionCheckCompleted += Ws_VersionCheckCompleted;
			Globals.ws.VersionCheckAsync(ds);
		}

		/// <summary>
		/// Can run off the UI thread, so view changes are posted through the main activity. The
		/// overlay is hidden in every case. A cancelled or failed call shows a timeout alert. Only
		/// an FSError set with one table whose first row has ErrorCode "1000" shows the update
		/// prompt; any other result ends here.
		/// </summary>
		private static void Ws_VersionCheckCompleted(object sender, wsRalteLor.VersionCheckCompletedEventArgs e)
		{
			Globals.activityMain.RunOnUiThread(() => { rl.Visibility = ViewStates.Gone; });

			if (e.Cancelled || e.Error != null)
			{
				Globals.activityMain.RunOnUiThread(() => 
				{ 
					Globals.alert1 = new AlertBox(VersionContext, "Timed out!", "Connection to the server timed out!\r\n\r\n" +
					"Please try again in an area with better Internet access!" +
					" Also take a screen shot of this screen and send it to Brightline.",
					"OK", null, null);
					Globals.alert1.AlertClick += delegate (object sender1, AltertEventArgs button) { };
				});
				return;
			}

			DataSet ds = e.Result;
			if (ds != null && ds.DataSetName == "FSError" && ds.Tables.Count == 1 && ds.Tables[0].Rows[0]["ErrorCode"].ToString() == "1000")
			{
				Globals.alert1 = new AlertBox(VersionContext, "Version Update", "There is a new version available. Before you proceeed, you MUST update to the latest version.\r\n Please exit the application and follow the link to a place where you can update to the latest version.", "OK", null, null);
				// Any button opens the store listing for this app's own package name.
				Globals.alert1.AlertClick += delegate (object sender1, AltertEventArgs button) 
				{
					Globals.activityMain.RunOnUiThread(() =>
					{
					Intent intent;
					string appPackageName = Android.App.Application.Context.PackageName;
					// Without a store app StartActivity throws ActivityNotFoundException, and the
					// store's web page is opened instead.
					try
					{
						intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + appPackageName));
						intent.AddFlags(ActivityFlags.NewTask);
						Globals.activityMain.StartActivity(intent);
					}
					catch (ActivityNotFoundException)
					{
						intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=" + appPackageName));
						intent.AddFlags(ActivityFlags.NewTask);
						Globals.activityMain.StartActivity(intent);
					}
				});
			};
			}
		}
		#endregion Version Check
		#region Save and Loading XML DataSets
		/// <summary>
		/// Save either Schedule Data or Visits Data to a xml file.
		/// </summary>
		/// <param name="mode">
		/// Globals.StorageType.ScheduleData
		/// </param>
		/// <param name="ds"></param>
		/// <returns>bool Success</returns>
		public static bool SaveDataSet(Context context, StorageType mode, DataSet ds)
		{
			// For StorageType.ScheduleData the file is XMLFilesDir + "ScheduleData.xml"; a later
			// save overwrites it.
			string path = XMLFilesDir + mode.ToString() + ".xml";
			// The write exception is not caught, so failure throws rather than returning false;
			// true is the only value returned. The schema goes in with the data for LoadDataSet.
			ds.WriteXml(path, XmlWriteMode.WriteSchema);
			alert1 = new AlertBox(context, "", "Information Saved!", "OK", null, null);
			return true;
		}
		/// <summary>
		/// Load Either Schedule Data or Visits Data from a xml File.
		/// </summary>
		/// <param name="mode">
		/// Globals.StorageType.ScheduleData
		/// </param>
		/// <returns>DataSet dsData</returns>
		public static DataSet LoadDataSet(Context context, StorageType mode)
		{
			// Reads the file SaveDataSet wrote for the same mode, and ReadSchema restores the
			// tables and column types saved with the data. A missing file shows an alert and
			// returns null, so callers must check for null.
			DataSet ds = new DataSet();
			string path = RalteLor.Globals.XMLFilesDir + mode.ToString() + ".xml";

			if (File.Exists(path))
			{
				ds.ReadXml(path, XmlReadMode.ReadSchema);
				return ds;
			}
			else
			{
				alert1 = new AlertBox(context, "", "No File Found!", "OK", null, null);
			}
			return null;
		}
		#region Enums
		public enum StorageType { ScheduleData }
		#endregion
		#endregion
		#region .APK Update Download
		/// <summary>
		/// Download state shared by UpdateAPK and its two event handlers.
		/// </summary>
		private static WebClient webClient = null;
		private static string FilnameUpdate = "";
		/// <summary>
		/// Uses rl, lblTop and VersionContext, which only VersionCheck assigns, so VersionCheck
		/// must have run first. Any earlier APK at the target path is deleted before the download
		/// starts.
		/// </summary>
		private static void UpdateAPK()
		{
			rl.Visibility = ViewStates.Visible;
			lblTop.Text = "Downloading Update";
			FilnameUpdate = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath,Android.OS.Environment.DirectoryDownloads);
			FilnameUpdate = System.IO.Path.Combine(FilnameUpdate, "com.RalteLor.FSMobile.apk");

			if (File.Exists(FilnameUpdate)) { File.Delete(FilnameUpdate); }

			webClient = new WebClient();
			webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
			webClient.DownloadFileAsync(new System.Uri("https://raltelor.example/FSMobile/Test/com.RalteLor.FSMobile.apk"), FilnameUpdate);
			webClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;
		}


		/// <summary>
		/// For example, a report at 37 percent shows "37% Complete" on the lower overlay label.
		/// </summary>
		private static void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			lblBottom.Text = string.Format("{0}% Complete", e.ProgressPercentage);
		}

		/// <summary>
		/// Hides the overlay, detaches both handlers from the finished client and opens the
		/// installer for the downloaded file. API level 24 and above use the install-package
		/// action; older levels use a view action with the APK MIME type.
		/// </summary>
		private static void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			rl.Visibility = ViewStates.Gone;
			webClient.DownloadProgressChanged -= WebClient_DownloadProgressChanged;
			webClient.DownloadFileCompleted -= WebClient_DownloadFileCompleted;

			Intent promptInstallCompleted;
			if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
			{
				promptInstallCompleted = new Intent(Intent.ActionInstallPackage);
				promptInstallCompleted.SetData(Android.Net.Uri.Parse("file://" + FilnameUpdate));
				promptInstallCompleted.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);
				VersionContext.StartActivity(promptInstallCompleted);
			}
			else
			{
				promptInstallCompleted = new Intent(Intent.ActionView);
				promptInstallCompleted.SetDataAndType(Android.Net.Uri.Parse("file://" + FilnameUpdate), "application/vnd.android.package-archive");
				promptInstallCompleted.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);
				VersionContext.StartActivity(promptInstallCompleted);
			}
		}
		#endregion

		#region Preferences
		public static string SettingsFile = "UserPrefs";

		/// <summary>
		/// SetPreference stores names lower-cased with a type suffix, so this tries "name_b", "_i",
		/// "_l", "_d" and "_s" in that order and returns the first key present, or null if none
		/// exists. For example, after SetPreference("abc", "UN"), GetPreference("UN") finds "un_s"
		/// and returns "abc".
		/// </summary>
		public static Object GetPreference(string prefName)
		{
			ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences(SettingsFile, FileCreationMode.Private);
			string[] sTypes = new string[] { "_b", "_i", "_l", "_d", "_s" };
			Object o = new Object();

			foreach (string s in sTypes)
			{
				if (prefs.Contains(prefName.ToLower() + s))
				{
					switch (s)
					{
						case "_b":
							o = prefs.GetBoolean(prefName.ToLower() + s, false);
							break;
						// Values under _i come back as a long, the same width SetPreference writes
						// them with.
						case "_i":
							o = prefs.GetLong(prefName.ToLower() + s, -1);
							break;
						case "_l":
							o = prefs.GetLong(prefName.ToLower() + s, -1);
							break;
						// Decimal and double values were narrowed to float when stored, so any
						// precision beyond float is gone.
						case "_d":
							o = prefs.GetFloat(prefName.ToLower() + s, 0.0F);
							break;
						case "_s":
							o = prefs.GetString(prefName.ToLower() + s, "");
							break;
					}
					return o;
				}
			}
			return null;
		}
		/// <summary>
		/// Writes and commits one key per call, using the suffix GetPreference looks for. For
		/// example, an int 5 named "Count" is stored as a long under "count_l", a short under
		/// "count_i", and anything unmatched as its ToString() text under "_s". A key stored
		/// earlier with another suffix stays, and GetPreference's order decides which one is read.
		/// A null value throws at GetType.
		/// </summary>
		public static void SetPreference(object value, string prefName)
		{
			ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences(SettingsFile, FileCreationMode.Private);
			ISharedPreferencesEditor editor = prefs.Edit();

			// Dispatch uses the runtime type name. "system.int" and "system.float" never occur as
			// type names; single and double go to the _d branch with decimal.
			switch (value.GetType().ToString().ToLower())
			{
				case "system.boolean":
					editor.PutBoolean(prefName.ToLower() + "_b", Convert.ToBoolean(value)).Commit();
					break;
				case "system.int":
				case "system.int16":
					editor.PutLong(prefName.ToLower() + "_i", Convert.ToInt32(value)).Commit();
					break;
				case "system.int32":
				case "system.int64":
					// Kept as a long, so Int64 values outside the int range fit.
					editor.PutLong(prefName.ToLower() + "_l", Convert.ToInt64(value)).Commit();
					break;
				case "system.decimal":
				case "system.single":
				case "system.double":
				case "system.float":
					editor.PutFloat(prefName.ToLower() + "_d", (float)Convert.ToDouble(value)).Commit();
					break;
				default:
					editor.PutString(prefName.ToLower() + "_s", value.ToString()).Commit();
					break;
			}
		}
		#endregion
		#region Drop Down Combo Boxes
		/// <summary>
		/// The view needs Description and Code columns. It returns each row's Description in view
		/// order, after an optional placeholder at index 0, and sets defaultIndex to the array
		/// position of the row whose Code matches defaultValue. For example, three rows with
		/// ShowSelectOne give four entries, and a match on row 1 gives defaultIndex 2. With no
		/// match it stays 0; with several, the last wins.
		/// </summary>
		public static string[] BuildCombo(DataView dv, string defaultValue, ComboMode mode, out int defaultIndex, bool ShowSelectOne = false, string SelectOneText = null)
		{
			string[] values = new string[dv.Count + (ShowSelectOne ? 1 : 0)];
			defaultIndex = 0;
			defaultValue = defaultValue == null ? "" : defaultValue;
			if (ShowSelectOne)
			{
				values[0] = SelectOneText == null ? " -- Select One -- " : SelectOneText;
			}
			for (int i = 0; i < dv.Count; i++)
			{
				values[i + (ShowSelectOne ? 1 : 0)] = dv[i]["Description"].ToString();
				if (mode == ComboMode.String)
				{
					// String mode compares case-insensitively.
					if (defaultValue.ToLower() == dv[i]["Code"].ToString().ToLower()) { defaultIndex = i + (ShowSelectOne ? 1 : 0); }
				}
				else
				{
					// Numeric mode parses both sides, so a non-numeric default or Code throws
					// FormatException; an empty (or null) default matches no row.
					if (defaultValue != "" && Convert.ToDouble(defaultValue) == Convert.ToDouble(dv[i]["Code"].ToString())) { defaultIndex = i + (ShowSelectOne ? 1 : 0); }
				}
			}
			return values;
		}
		public enum ComboMode
		{
			String,
			Numeric,
		}
		#endregion
		#region Location
		public static string[] measurements;
		public enum Measurements
		{
			Miles,
			Yards,
			Feet,
			Kilometers,
			Meters,
			Centimeters,
			MilesAbbr,
			YardsAbbr,
			FeetAbbr,
			KilometersAbbr,
			MetersAbbr,
			CentimetersAbbr
		}
		#endregion
	}
	/// <summary>
	/// Initialize hands this same instance to the security object before it fills in these
	/// connection fields.
	/// </summary>
	public class dataStore
	{
		public string SQLServer;
		public string SQLDatabase;
		public string SQLUsername;
		public string SQLPassword;
		#region Hidden Member Variables
		public void Dispose()
		{
		}
		#endregion
	}
	public class Logs
	{
		public void WriteLog(Exception ex)
		{
		}
	}
}
