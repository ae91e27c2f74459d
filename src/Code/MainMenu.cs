/*
 * Offers one View Schedule button that opens Schedule. When Schedule returns, it opens Login,
 * prefilled from saved preferences when a signed-in user was stored and empty otherwise.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RalteLor.wsRalteLor;
using RalteLor.Security;
using Java.Lang;

namespace RalteLor.Code
{
	[Activity (Theme="@style/Theme.NoTitle", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]			
	public class MainMenu : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			SetContentView (Resource.Layout.MainMenu);

			SetupOutlets ();
			SetupTheme ();
			SetupLabels ();
			SetupEvents ();
		}

		/// <summary>
		/// Hides the inherited Dispose with new, so a call through this type only detaches the
		/// button handler.
		/// </summary>
		public new void Dispose ()
		{
			RemoveEvents ();
		}

		void SetupOutlets ()
		{
			txtPrgTop = FindViewById<TextView> (Resource.Id.txtPrgTop);
			txtPrgBottom = FindViewById<TextView> (Resource.Id.txtPrgBottom);
			rlProgress = FindViewById<RelativeLayout> (Resource.Id.rlProgress);
			btnViewSchedule = FindViewById<Button> (Resource.Id.btnViewSchedule);
		}

		void SetupTheme ()
		{
		}

		void SetupLabels ()	
		{		
		}		

		void SetupEvents ()	
		{
			btnViewSchedule.Click += btnViewSchedule_Click;
		}	

		void RemoveEvents ()	
		{
			btnViewSchedule.Click -= btnViewSchedule_Click;
		}

		void btnViewSchedule_Click (object sender, EventArgs e)
		{
			var intent = new Intent (this, typeof (Schedule));
			// Request code 100 is the value OnActivityResult below checks for.
			StartActivityForResult (intent, 100);
		}

		protected override void OnActivityResult (int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
			if (requestCode == 100)
			{
				// The saved name must exist and decrypt with Misc2 to a non-null value. The
				// password is passed on only if one was saved, and Login is started with the
				// LoggedInAlready mode as its request code.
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
				else
				{
					// With no usable saved name, Login opens empty under the Login mode.
					var intent = new Intent (this, typeof (Login));
					StartActivityForResult (intent, (int)MainActivity.Mode.Login);
				}
			}
		}

		TextView txtPrgTop;
		TextView txtPrgBottom;
		RelativeLayout rlProgress;
		Button btnViewSchedule;
		ImageView imageBackground;
	}
}
