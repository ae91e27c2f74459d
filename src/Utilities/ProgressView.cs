/*
 * Full-screen progress screen whose top and bottom texts come from the txtTop and txtBottom
 * extras. OnCreate stores the instance in Globals.Progress so other code can close it later.
 * NoHistory keeps it out of the back stack.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.PM;

namespace RalteLor.Utilities
{
	[Activity(Theme = "@style/Theme.NoTitle", NoHistory = true, WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait)]
	public class ProgressView : Activity
	{
        private TextView txtTop;
        private TextView txtBottom;
        private ProgressBar prgProgress;

		/// <summary>
		/// Passed to Globals.ProgressView; the login code passes Unload to close a shown view.
		/// </summary>
		public enum Mode
		{
			Spinner,
			Bar,
			Unload,
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.ProgressView);
			Globals.Progress = this;
			SetupOutlets();
			prgProgress.Animate();
			txtBottom.Text = Intent.GetStringExtra("txtBottom");
			txtTop.Text = Intent.GetStringExtra("txtTop");
		}

		private void SetupOutlets()
		{
			prgProgress = FindViewById<ProgressBar>(Resource.Id.prgProgress);
			txtTop = FindViewById<TextView>(Resource.Id.txtTop);
            txtBottom = FindViewById<TextView>(Resource.Id.txtBottom);
		}

		/// <summary>
		/// Posts Finish to the UI thread, so it can be called from any thread.
		/// </summary>
		public void Unload()
		{
			RunOnUiThread(() =>
			{
				Finish();
			});
		}
	}
}
