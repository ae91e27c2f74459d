/*
 * Shows one text box under a heading taken from the "Label" extra. On Save, it returns the entered
 * text to the caller as the "Comments" extra with Result.Ok and closes.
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
	public class Comments : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			SetContentView (Resource.Layout.Comments);

			SetupOutlets ();
			SetupTheme ();
			SetupLabels ();
			SetupEvents ();

			lblComments.Text = Intent.GetStringExtra ("Label");
		}

		/// <summary>
		/// Hides the inherited Dispose with new, so a call made through this type only detaches the
		/// Save handler.
		/// </summary>
		public new void Dispose ()
		{
			RemoveEvents ();
		}

		void SetupOutlets ()
		{
			btnSave = FindViewById<Button> (Resource.Id.btnSave);
			txtComments = FindViewById<TextView> (Resource.Id.txtComments);
			lblComments = FindViewById<TextView> (Resource.Id.lblComments);
		}

		void SetupTheme ()
		{
		}

		void SetupLabels ()	
		{		
		}		

		void SetupEvents ()	
		{
			btnSave.Click += BtnSave_Click;
		}	

		void BtnSave_Click (object sender, EventArgs e)
		{
			var intent = new Intent ();
			// Keeps at most 256 characters: a 300-character entry comes back as its first 256, and
			// a 40-character entry comes back unchanged.
			intent.PutExtra ("Comments", txtComments.Text.Length > 256 ? txtComments.Text.Substring (0, 256) : txtComments.Text);
			SetResult (Result.Ok, intent);
			Dispose ();
			Finish ();
		}

		void RemoveEvents ()	
		{
			btnSave.Click -= BtnSave_Click;
		}

		TextView lblComments;
		TextView txtComments;
		Button btnSave;
	}
}
