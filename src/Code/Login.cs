/*
 * Signs a user in: the typed name and password are encrypted and sent to Globals.ws with a
 * description of the device, and the reply decides what happens next. A full user reply fills
 * Globals.Security.UserInfo, stores preferences and a userinfo.xml copy, and moves on to Schedule.
 * A status reply either returns a mode to the caller (password expired or account activation) or
 * does nothing, and anything else shows an alert. The request is built on a thread-pool thread,
 * while view changes are posted through RunOnUiThread.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Threading;
using System.Data;
using RalteLor.wsRalteLor;
using RalteLor.Security;
using Java.Lang;
using RalteLor;
using RalteLor.Utilities;
using Android.Views.InputMethods;

namespace RalteLor.Code
{
	[Activity (Theme="@style/Theme.NoTitle", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]			
	public class Login : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			SetContentView (Resource.Layout.Login);
			imm = (InputMethodManager)GetSystemService (Context.InputMethodService);

			SetupOutlets ();
			SetupTheme ();
			SetupLabels ();
			SetupEvents ();

			Globals.VersionCheck (this, ref rlProgress, ref txtPrgTop, ref txtPrgBottom);

			// The "UN" and "PW" extras, when present, prefill the fields; OnActivityResult below
			// relaunches this screen with them.
			if (Intent.GetStringExtra ("UN") != null)
				txtUserName.Text = Intent.GetStringExtra ("UN");

			if (Intent.GetStringExtra ("PW") != null)
				txtPassword.Text = Intent.GetStringExtra ("PW");
		}

		public new void Dispose ()
		{
			RemoveEvents ();
		}

		void SetupOutlets ()
		{
			txtPrgTop = FindViewById<TextView> (Resource.Id.txtPrgTop);
			txtPrgBottom = FindViewById<TextView> (Resource.Id.txtPrgBottom);
			rlProgress = FindViewById<RelativeLayout> (Resource.Id.rlProgress);
			txtUserName = FindViewById<TextView> (Resource.Id.txtUserName);
			txtPassword = FindViewById<TextView> (Resource.Id.txtPassword);
			btnLogin = FindViewById<Button> (Resource.Id.btnLogin);
			btnForgotPassword = FindViewById<Button> (Resource.Id.btnForgotPassword);
			btnCreateAccount = FindViewById<Button> (Resource.Id.btnCreateAccount);
			imageBackground = FindViewById<ImageView> (Resource.Id.imageBackground);
		}

		void SetupTheme ()
		{
		}

		void SetupLabels ()	
		{		
		}		

		void SetupEvents ()	
		{
			btnLogin.Click += btnLogin_Click;
			btnForgotPassword.Click += BtnForgotPassword_Click;
			btnCreateAccount.Click += BtnCreateAccount_Click;
		}

		void BtnCreateAccount_Click (object sender, EventArgs e)
		{
			// Account creation starts only after the agreement text is accepted: OK and Yes open
			// Security_1stLogin, while No and Cancel just close the dialog.
			alert = new AlertBox (this, "", Globals.AgreementDialogText, "Agree", "No", null);
			alert.AlertClick += delegate(object sender1, AltertEventArgs button) {
				switch (button.Button)
				{
					case AltertEventArgs.AlertButton.OK:
					case AltertEventArgs.AlertButton.Yes:
						var intent = new Intent (this, typeof (Security_1stLogin));
						StartActivity (intent);
						break;
					case AltertEventArgs.AlertButton.Cancel:
					case AltertEventArgs.AlertButton.No:
						break;
				}
			};
		}

		void BtnForgotPassword_Click (object sender, EventArgs e)
		{
			var intent = new Intent (this, typeof (ForgotPassword));
			StartActivity (intent);
		}

		void btnLogin_Click (object sender, EventArgs e)
		{
			txtPrgTop.Text = "Contacting Cascade...";
			rlProgress.Visibility = ViewStates.Visible;
			// The overlay is shown on the UI thread first; the request is then built and sent from
			// a pool thread, so the tap returns at once.
			ThreadPool.QueueUserWorkItem (o => LoginAsync ());
		}

		void LoginAsync ()
		{
			try
			{
				// The request is one table with one row whose values are all column defaults, so
				// every DefaultValue must be set before NewRow is called.
				DataSet dsUP = new DataSet ("FSClient");
				DataTable dtTable = new DataTable ("FSLogin");
				dtTable.Columns.Add ("U", typeof (string)).DefaultValue = Globals.Security.StringEncrypt (txtUserName.Text.Trim (), clsSecurity.EncryptType.general);
				dtTable.Columns.Add ("P", typeof (string)).DefaultValue = Globals.Security.StringEncrypt (txtPassword.Text.Trim (), clsSecurity.EncryptType.password);
				// MD is the manufacturer and model joined by a hyphen; MV is the codename and
				// release joined by "|".
				dtTable.Columns.Add ("MD", typeof (string)).DefaultValue = Android.OS.Build.Manufacturer + "-" + Android.OS.Build.Model;
				dtTable.Columns.Add ("MO", typeof (string)).DefaultValue = "Android";
				dtTable.Columns.Add ("MV", typeof (string)).DefaultValue = Android.OS.Build.VERSION.Codename + "|" + Android.OS.Build.VERSION.Release;
				// MR is the screen size in density-independent units: 1080 by 1920 pixels at
				// density 3.0 is sent as "360x640".
				dtTable.Columns.Add ("MR", typeof (string)).DefaultValue = ((double)Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density).ToString () + "x" + ((double)Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density).ToString ();
				dtTable.Rows.Add (dtTable.NewRow ());
				dsUP.Tables.Add (dtTable);

				// Attached once, before the call: however often Log In is tapped, one reply is read.
				Globals.ws.LoginCompleted -= ws_LoginCompleted;
				Globals.ws.LoginCompleted += ws_LoginCompleted;
				Globals.ws.LoginAsync (dsUP);
			}
			catch (System.Exception)
			{
				// Any exception while building or sending the request hides the overlay again and
				// is shown as a lost-connection warning.
				RunOnUiThread (() => {
					rlProgress.Visibility = ViewStates.Gone;
					alert = new AlertBox (this, "WARNING!", "You are NOT connected to the Internet!\r\nPlease correct and try again.", "OK", null, null);
				});
			}
		}

		void ws_LoginCompleted (object sender, LoginCompletedEventArgs e)
		{
			RunOnUiThread (() => {
				rlProgress.Visibility = ViewStates.Gone;
			});
			// Detached as soon as the reply arrives, so later calls on the shared client do not
			// come back here.
			Globals.ws.LoginCompleted -= ws_LoginCompleted;
			// A failed call has no result: it is reported as no connection.
			SaveUserInfo (e.Error == null && !e.Cancelled ? e.Result : null);
		}

		/// <summary>
		/// The reply types are told apart by DataSetName. SaveDataset only controls whether the
		/// reply is written to userinfo.xml, and the caller here uses the default, true.
		/// </summary>
		void SaveUserInfo (DataSet dsResults, bool SaveDataset = true)
		{
			// A successful sign-in is "FSResults" with exactly two tables: "FSUser" (only its
			// first row is read) and "FSAccess" (one entry per row).
			if (dsResults != null && dsResults.DataSetName == "FSResults" && dsResults.Tables.Count == 2)
			{
				Globals.Security.UserInfo.UserName = dsResults.Tables ["FSUser"].Rows [0] ["UserName"].ToString ();
				Globals.Security.UserInfo.UserGUID = Guid.Parse (dsResults.Tables ["FSUser"].Rows [0] ["UserGUID"].ToString ());
				Globals.Security.UserInfo.SecurityLevel = Convert.ToInt16 (dsResults.Tables ["FSUser"].Rows [0] ["SecurityLevel"]);
				Globals.Security.UserInfo.FullName = dsResults.Tables ["FSUser"].Rows [0] ["FullName"].ToString ();
				Globals.Security.UserInfo.Email = dsResults.Tables ["FSUser"].Rows [0] ["Email"].ToString ();
				Globals.Security.UserInfo.Misc1 = dsResults.Tables ["FSUser"].Rows [0] ["Misc1"].ToString ();
				Globals.Security.UserInfo.Misc2 = dsResults.Tables ["FSUser"].Rows [0] ["Misc2"].ToString ();
				Globals.Security.UserInfo.Misc3 = dsResults.Tables ["FSUser"].Rows [0] ["Misc3"].ToString ();
				Globals.Security.UserInfo.Misc4 = dsResults.Tables ["FSUser"].Rows [0] ["Misc4"].ToString ();

				// Access is reset first, so a user with no access rows ends up with null rather
				// than the previous user's array.
				Globals.Security.UserInfo.Access = null;
				if (dsResults.Tables ["FSAccess"].Rows.Count > 0)
				{
					Globals.Security.UserInfo.Access = new clsSecurity.SecurityPoints[dsResults.Tables ["FSAccess"].Rows.Count];

					for (int i = 0; i < dsResults.Tables ["FSAccess"].Rows.Count; i ++)
					{
						Globals.Security.UserInfo.Access [i] = new clsSecurity.SecurityPoints ();
						// CompanyGUID is left empty for every entry.
						Globals.Security.UserInfo.Access [i].CompanyGUID = "";
						Globals.Security.UserInfo.Access [i].Name = dsResults.Tables ["FSAccess"].Rows [i] ["SecurityPointCode"].ToString ();
						Globals.Security.UserInfo.Access [i].CanCreate = Convert.ToBoolean (dsResults.Tables ["FSAccess"].Rows [i] ["CanCreate"]);
						Globals.Security.UserInfo.Access [i].CanRead = Convert.ToBoolean (dsResults.Tables ["FSAccess"].Rows [i] ["CanRead"]);
						Globals.Security.UserInfo.Access [i].CanWrite = Convert.ToBoolean (dsResults.Tables ["FSAccess"].Rows [i] ["CanWrite"]);
						Globals.Security.UserInfo.Access [i].CanDelete = Convert.ToBoolean (dsResults.Tables ["FSAccess"].Rows [i] ["CanDelete"]);
					}
				}
				// The preferences keep a signed-in flag, the name from the reply encrypted with
				// Misc2 and the typed password encrypted with Misc4. OnActivityResult here and in
				// MainMenu decrypt them with the same types.
				Globals.SetPreference ("1", "HasLoggedIn");
				Globals.SetPreference (Globals.Security.StringEncrypt (Globals.Security.UserInfo.UserName, clsSecurity.EncryptType.Misc2), "UN");
				Globals.SetPreference (Globals.Security.StringEncrypt (txtPassword.Text, clsSecurity.EncryptType.Misc4), "PW");

				if (SaveDataset)
				{
					dsResults.WriteXml (Globals.XMLFilesDir + "userinfo.xml", XmlWriteMode.WriteSchema);
				}
				// Messages are initialised and Schedule is started on the UI thread before this
				// screen finishes.
				RunOnUiThread (() => {
					Globals.Messages.Initialize ();
					var intent = new Intent (this, typeof (Schedule));
					StartActivityForResult (intent, 100);
					Finish ();
				});
			}
			else if (dsResults != null && dsResults.DataSetName == "FSSuccess")
			{
				// A status reply is only acted on when it has exactly one row. Codes other than
				// 700 and 2000 show nothing, and the overlay is already hidden by then.
				if (dsResults.Tables [0].Rows.Count == 1)
				{
					switch (dsResults.Tables [0].Rows [0] ["SuccessCode"].ToString ())
					{
						case "700":
							RunOnUiThread (() => {
								alert = new AlertBox (this, "", dsResults.Tables [0].Rows [0] ["Description"].ToString (), "OK", null, null);
								alert.AlertClick += delegate(object sender1, AltertEventArgs button) {
									LoginError ();
								};
							});
							break;
						case "2000":
							RunOnUiThread (() => {
								alert = new AlertBox (this, "", dsResults.Tables [0].Rows [0] ["Description"].ToString (), "OK", null, null);
								alert.AlertClick += delegate(object sender1, AltertEventArgs button) {
									SecurityActivation ();
								};
							});
							break;
					}
				}
			}
			else
			{
				// Shows the first row's Description when there is one; otherwise, including for a
				// null result, shows the fixed offline message.
				string message = dsResults != null && dsResults.Tables.Count > 0 && dsResults.Tables [0].Rows.Count > 0
					? dsResults.Tables [0].Rows [0] ["Description"].ToString ()
					: "You are NOT connected to the Internet!\r\nPlease correct and try again.";
				RunOnUiThread (() => {
					alert = new AlertBox (this, "", message, "OK", null, null);
				});
			}
		}

		/// <summary>
		/// Hands the typed email and password back to the caller with the AccountActivation mode,
		/// then closes.
		/// </summary>
		void SecurityActivation ()
		{
			var intent = new Intent ();
			intent.PutExtra ("Result", (int)MainActivity.Mode.AccountActivation);
			intent.PutExtra ("Email", txtUserName.Text);
			intent.PutExtra ("Password", txtPassword.Text);
			SetResult (Result.Ok, intent);
			imm.HideSoftInputFromWindow (txtUserName.WindowToken, HideSoftInputFlags.None);
			imm.HideSoftInputFromWindow (txtPassword.WindowToken, HideSoftInputFlags.None);
			Finish ();
		}

		/// <summary>
		/// Returns the PasswordExpired mode to the caller and closes.
		/// </summary>
		void LoginError ()
		{
			RemoveEvents ();
			var intent = new Intent ();
			intent.PutExtra ("Result", (int)MainActivity.Mode.PasswordExpired);
			SetResult (Result.Ok, intent);
			imm.HideSoftInputFromWindow (txtUserName.WindowToken, HideSoftInputFlags.None);
			imm.HideSoftInputFromWindow (txtPassword.WindowToken, HideSoftInputFlags.None);
			Finish ();
		}

		void RemoveEvents ()	
		{
			btnLogin.Click -= btnLogin_Click;
		}

		protected override void OnActivityResult (int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
			// On return from request 100, the screen reopens itself prefilled when the saved flag
			// and name exist and the name decrypts to a non-null value. The password is added only
			// if one was saved.
			if (requestCode == 100)
			{
				if (Globals.GetPreference ("HasLoggedIn") != null && Globals.GetPreference ("UN") != null && Globals.Security.StringDecrypt (Globals.GetPreference ("UN").ToString (), clsSecurity.EncryptType.Misc2) != null)
				{
					var intent = new Intent (this, typeof (Login));
					intent.PutExtra ("UN", Globals.Security.StringDecrypt (Globals.GetPreference ("UN").ToString (), clsSecurity.EncryptType.Misc2));
					if (Globals.GetPreference ("PW") != null)
					{
						intent.PutExtra ("PW", Globals.Security.StringDecrypt (Globals.GetPreference ("PW").ToString (), clsSecurity.EncryptType.Misc4));
					}
					StartActivityForResult (intent, (int)MainActivity.Mode.LoggedInAlready);
				}
			}
		}

		TextView txtPrgTop;
		TextView txtPrgBottom;
		RelativeLayout rlProgress;
		TextView txtUserName;
		TextView txtPassword;
		Button btnLogin;
		Button btnForgotPassword;
		Button btnCreateAccount;
		ImageView imageBackground;
		InputMethodManager imm;
		string SavedUserName;
		AlertBox alert;
		RalteLor.Utilities.ProgressView progress;
	}
}
