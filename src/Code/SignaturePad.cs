/*
 * Collects a drawn signature with a name and a title and returns them to the caller. Save first
 * checks that all three are present. Then the signature is rendered to a PNG byte array and
 * returned under Signature, with the name under ApprovedBy and the title under Title, and the
 * activity finishes with Result.Ok.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.OS;
using Android.Widget;

namespace RalteLor.Code
{
    [Activity(Theme = "@style/Theme.NoTitle", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode=SoftInput.StateAlwaysHidden)]
    public class SignaturePad : Activity
    {
        EditText txtInitials;
        EditText txtTitle;
        Button btnSave;

        Xamarin.Controls.SignaturePadView Signature;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView (Resource.Layout.SignaturePad);
            SetupOutlets();
            SetupTheme();
            SetupLabels();
            SetupEvents();
            txtTitle.Text = "";
            txtInitials.Text = "";
        }

        /// <summary>
        /// This is not the IDisposable pattern; it only detaches the Save handler and is called
        /// just before Finish.
        /// </summary>
        public void Dispose ()
        {
            RemoveEvents();
        }

        void SetupOutlets()
        {
            btnSave = FindViewById<Button> (Resource.Id.btnSave);
            txtInitials = FindViewById<EditText>(Resource.Id.txtInitials);
            txtTitle = FindViewById<EditText>(Resource.Id.txtTitle);
            Signature = FindViewById<Xamarin.Controls.SignaturePadView>(Resource.Id.signatureView);
        }

        void SetupTheme(){
        }

        void SetupLabels(){
        }

        void SetupEvents(){
            btnSave.Click +=  BtnSave_Click;
        }

        void BtnSave_Click (object sender, EventArgs e)
        {
            // Trim makes a whitespace-only name or title count as empty. A failing check shows a
            // dialog and keeps the screen open.
            if (Signature.IsBlank || txtInitials.Text.Trim() == "" || txtTitle.Text.Trim() == "")
            {
                Android.App.AlertDialog.Builder dlg;
                dlg = new AlertDialog.Builder(this);
                dlg.SetMessage("A Signature, Name and Title are required to save.");
                dlg.SetNeutralButton("OK", delegate { });
                dlg.Create().Show();
            }
            else
            {
                byte[] imgArray;

                using (var stream = new MemoryStream())
                {
                    // PNG is lossless, so Android ignores the quality value of 0.
                    Signature.GetImage(true, true).Compress(Bitmap.CompressFormat.Png, 0, stream);
                    imgArray = stream.ToArray();
                }
                Intent intent = new Intent();
                intent.PutExtra("Signature", imgArray);
                // The returned name and title are untrimmed, although the check above used trimmed
                // text.
                intent.PutExtra("ApprovedBy", txtInitials.Text);
                intent.PutExtra("Title", txtTitle.Text);
                SetResult(Result.Ok, intent);
                Dispose();
                Finish();
            }
        }
        void RemoveEvents(){
            btnSave.Click -=  BtnSave_Click;
        }
    }
}
