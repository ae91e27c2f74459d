/*
 * Asks the user where a photo should come from and returns the choice to the calling activity as
 * the integer extra Selected: 0 to pick an existing photo, 1 to take one, -1 for Cancel. Each
 * button sets the result and finishes the activity at once.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace RalteLor.Code
{
    [Activity(Theme = "@style/Theme.NoTitle", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateAlwaysHidden)]
    public class SelectMedia : Activity
    {
        private Button btnSelectPhoto, btnTakePhoto, btnCancel;
        private ImageView imageBackground;
        protected override void OnCreate(Bundle bundle)
        {

            base.OnCreate(bundle);

            // Create your application here 
            SetContentView(Resource.Layout.SelectMedia);
            SetupOutlets();
            SetupTheme();
            SetupLabels();
            SetupEvents();
        }
        private void SetupOutlets()
        {
            btnSelectPhoto = FindViewById<Button>(Resource.Id.btnSelectPhoto);
            btnTakePhoto = FindViewById<Button>(Resource.Id.btnTakePhoto);
            btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
            imageBackground = FindViewById<ImageView>(Resource.Id.imageBackground);
        }
        private void SetupTheme()
        {
            // The background comes from the shared Globals.ImageBackground drawable.
            imageBackground.SetBackgroundDrawable(Globals.ImageBackground);
        }
        private void SetupLabels()
        {
        }
        private void SetupEvents()
        {
            btnCancel.Click += btnCancel_Click;
            btnSelectPhoto.Click += btnSelectPhoto_Click;
            btnTakePhoto.Click += btnTakePhoto_Click;
        }
        private void btnTakePhoto_Click(object sender, EventArgs e)
        {
            ReturnSelected(1);
        }
        private void btnSelectPhoto_Click(object sender, EventArgs e)
        {
            ReturnSelected(0);
        }
        /// <summary>
        /// Returns the chosen source the way Cancel returns -1: 0 selects a photo, 1 takes one.
        /// </summary>
        private void ReturnSelected(int selected)
        {
            Intent intent = new Intent();
            intent.PutExtra("Selected", selected);
            SetResult(Result.Ok, intent);
            Finish();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            // Cancel still returns Result.Ok, so the caller can tell it apart only by Selected
            // being -1. Leaving with the back button sets no result, which Android reports as
            // Result.Canceled with no data.
            intent.PutExtra("Selected", -1);
            SetResult(Result.Ok, intent);
            Finish();
        }
    }
}
