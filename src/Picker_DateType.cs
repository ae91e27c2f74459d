/*
 * An activity that shows a date picker and hands the chosen date back to the screen that started
 * it for a result. The starting date is the "DateDefault" intent extra, or twenty-five years
 * before today when that extra is absent. Done returns Result.Ok with the date as a short date
 * string in the "DateValue" extra; Cancel returns Result.Canceled with no data. Both strings go
 * through the device culture's short date format, so the caller and this screen must read them
 * under the same culture.
 */
using Android.App;
using Android.Content;
using System;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Util;
using RalteLor.Security;

namespace RalteLor
{
    [Activity(Theme = "@style/Theme.NoTitle", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.AdjustPan)]

    public class Picker_DateType : Activity

    {

        ImageView imageBackground;
        Button buttonCancel;
        Button buttonDone;
        DatePicker datePicker;

        protected override void OnCreate(Bundle bundle)
        {

            base.OnCreate(bundle);

            // Create your application here

            SetContentView(Resource.Layout.Picker_DateType);

            // SetupOutlets has to run before SetupEvents and the date assignment below, because
            // both use the views it looks up.
            SetupOutlets();

            SetupTheme();

            SetupLabels();

            SetupEvents();

            // The default is turned into a short date string and parsed back with
            // Convert.ToDateTime. A supplied "DateDefault" must therefore parse under the device
            // culture, or creation throws here.
            datePicker.DateTime = Convert.ToDateTime((Intent.GetStringExtra("DateDefault") == null ? DateTime.Now.AddYears(-25).ToShortDateString() : Intent.GetStringExtra("DateDefault")));            

        }

        /// <summary>
        /// Only detaches the two button handlers that SetupEvents attached; nothing in this class
        /// calls it.
        /// </summary>
        public void Dispose()
        {

            RemoveEvents();

        }

        private void SetupOutlets()
        {

            imageBackground = FindViewById<ImageView>(Resource.Id.PickerDateType_Background);
            buttonCancel = FindViewById<Button>(Resource.Id.PickerDateType_buttonCancel);
            buttonDone = FindViewById<Button>(Resource.Id.PickerDateType_buttonDone);
            datePicker = FindViewById<DatePicker>(Resource.Id.PickerDateType_datePicker);

        }

        private void SetupTheme()
        {

        }

        private void SetupLabels()
        {

        }

        private bool Save()
        {

            return true;

        }

        private bool Validatecontrol()
        {
            
            return true;

        }

        private void SetupEvents()
        {
            
            buttonDone.Click += buttonDone_Click;
            buttonCancel.Click += buttonCancel_Click;

        }

        private void RemoveEvents()
        {

            buttonDone.Click -= buttonDone_Click;
            buttonCancel.Click -= buttonCancel_Click;

        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {

            SetResult(Result.Canceled);

            Finish();
            
        }
        
        private void buttonDone_Click(object sender, EventArgs e)
        {

            Intent i = new Intent();
            // The short date format drops the time of day, so only the date part reaches the
            // caller.
            i.PutExtra("DateValue", datePicker.DateTime.ToShortDateString());
            SetResult(Result.Ok, i);

            Finish();

        }

    }

}
