/*
 * Acts as the launch screen: it sets up the shared globals, wires the two buttons and opens the
 * login screen straight away. Each next screen is started with a request code from Mode.
 * OnActivityResult routes each successful result to the next step: account creation leads to
 * login, and a login result can ask for account activation or a fresh login.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using RalteLor.Code;

using static RalteLor.Code.AlertBox;
using DatePicker = Android.Widget.DatePicker;

namespace RalteLor
{
	[Activity(Theme = "@style/Theme.NoTitle", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
	public class MainActivity : Activity
	{
		TextView txtPrgTop;
		TextView txtPrgBottom;
		RelativeLayout rlProgress;
		AlertBox alert;
		ImageView imageBackground;
		Button btnLogin;

		Button btnCreateAccount;
		private bool _isGooglePlayServicesInstalled;

		/// <summary>
		/// The numbers serve both as request codes and as the int "Result" extra that Login
		/// returns, so values are cast between int and Mode in both directions.
		/// </summary>
		public enum Mode { CreateAccount = 1, Login = 2, AccountActivation = 3, LoggedInAlready = 4, PasswordExpired = 5, SecurityActivation = 6 }

		/// <summary>
		/// Globals.Initialize must come before BtnLogin_Click, which decrypts stored credentials
		/// through Globals.Security. The login screen opens without a button press, and the
		/// progress overlay is then hidden.
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// Set our view from the "main" layout resource
			SetContentView(Resource.Layout.MainActivity);
			Globals.Initialize(this);
			SetupOutlets();
			SetupTheme();
			SetupEvents();

			BtnLogin_Click(null, null);

			rlProgress.Visibility = ViewStates.Gone;
		}
		private void SetupOutlets()
		{
			txtPrgTop = FindViewById<TextView>(Resource.Id.txtPrgTop);
			txtPrgBottom = FindViewById<TextView>(Resource.Id.txtPrgBottom);
			rlProgress = FindViewById<RelativeLayout>(Resource.Id.rlProgress);

			btnCreateAccount = FindViewById<Button>(Resource.Id.btnCreateAccount);
			btnLogin = FindViewById<Button>(Resource.Id.btnLogin);
		}

		void SetupTheme()
		{
		}
		void SetupEvents()
		{
			btnLogin.Click += new EventHandler(BtnLogin_Click);
			btnCreateAccount.Click += new EventHandler(BtnCreateAccount_Click);
		}

		#region Public Event Handlers
		private void BtnCreateAccount_Click(object sender, EventArgs e)
		{
			// Only Agree (OK or Yes) goes on to the first-login screen under the CreateAccount
			// code; No or Cancel leaves this screen as it is.
			alert = new AlertBox(this, "", Globals.AgreementDialogText, "Agree", "No", null);
			alert.AlertClick += delegate (object sender1, AltertEventArgs button)
			{
				switch (button.Button)
				{
					case AltertEventArgs.AlertButton.Cancel:
					case AltertEventArgs.AlertButton.No:
						break;
					case AltertEventArgs.AlertButton.OK:
					case AltertEventArgs.AlertButton.Yes:
						var intent = new Intent(this, typeof(Security_1stLogin));
						StartActivityForResult(intent, (int)Mode.CreateAccount);
						break;
					default:
						return;
				}
			};
		}
		/// <summary>
		/// Stored credentials are used only when HasLoggedIn and UN exist and UN decrypts to
		/// non-null. Then the decrypted user name, and the password if one is stored, go to Login
		/// under LoggedInAlready; otherwise Login opens empty under the Login code.
		/// </summary>
		private void BtnLogin_Click(object sender, EventArgs e)
		{
			if (Globals.GetPreference("HasLoggedIn") != null && Globals.GetPreference("UN") != null && Globals.Security.StringDecrypt(Globals.GetPreference("UN").ToString(), RalteLor.Security.clsSecurity.EncryptType.Misc2) != null)
			{
				Intent intent = new Intent(this, typeof(Login));
				intent.PutExtra("UN", Globals.Security.StringDecrypt(Globals.GetPreference("UN").ToString(), RalteLor.Security.clsSecurity.EncryptType.Misc2));
				if (Globals.GetPreference("PW") != null)
					intent.PutExtra("PW", Globals.Security.StringDecrypt(Globals.GetPreference("PW").ToString(), RalteLor.Security.clsSecurity.EncryptType.Misc4));
				StartActivityForResult(intent, (int)Mode.LoggedInAlready);
			}
			else
			{
				var intent = new Intent(this, typeof(Login));
				StartActivityForResult(intent, (int)Mode.Login);
			}
		}
        #endregion Public Event Handlers


        /// <summary>
        /// Results other than Ok are ignored. After account creation or activation, the login
        /// screen is shown again.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (resultCode == Result.Ok)
			{
				switch ((Mode)requestCode)
				{
					case Mode.CreateAccount:
						RunOnUiThread(() =>
						{
							var intent = new Intent(this, typeof(Login));
							this.StartActivityForResult(intent, (int)Mode.Login);
						});
						break;
					case Mode.Login:
					case Mode.LoggedInAlready:
						// A missing "Result" extra gives -1, which matches no Mode, so nothing
						// happens. AccountActivation forwards the returned Email and Password to
						// the activation screen, and PasswordExpired reopens Login.
						switch ((Mode)data.GetIntExtra("Result", -1))
						{
							case Mode.AccountActivation:
								RunOnUiThread(() =>
								{
									var intent = new Intent(this, typeof(Security_Activation));
									intent.PutExtra("Email", data.GetStringExtra("Email"));
									intent.PutExtra("Password", data.GetStringExtra("Password"));
									StartActivityForResult(intent, (int)Mode.AccountActivation);
								});
								break;
							case Mode.PasswordExpired:
								RunOnUiThread(() =>
								{
									var intent = new Intent(this, typeof(Login));
									this.StartActivityForResult(intent, (int)Mode.Login);
								});
								break;
						}
						break;
					case Mode.AccountActivation:
						RunOnUiThread(() =>
						{
							var intent = new Intent(this, typeof(Login));
							this.StartActivityForResult(intent, (int)Mode.Login);
						});
						break;
				}
			}
		}
	}
}
