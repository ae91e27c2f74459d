/*
 * Registers a first-time user. The screen collects last name, birthday, last four SSN digits and
 * email, encrypts each with its own EncryptType, and sends them with device details to the
 * VCNewUser web service. The birthday is picked in Picker_DateType and comes back through
 * OnActivityResult. Submitting starts an asynchronous call; its completion handler replaces the ds
 * field with the reply and shows the reply's Description in an AlertBox, and closing that box runs
 * Done, which ends the activity with Result.Ok. SetupOutlets must run before SetupEvents and the
 * birthday default, since both use the fields it fills.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.OS;
using Android.Widget;
using RalteLor.wsRalteLor;

namespace RalteLor.Code
{
    [Activity(Theme = "@style/Theme.NoTitle", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateAlwaysHidden)]
    public class Security_1stLogin : Activity
    {
        TextView txtPrgTop;
        TextView txtPrgBottom;
        RelativeLayout rlProgress;

        public ImageView imageBackground;
        public TextView txtLastName;
        public TextView txtLast4SSN;
        public TextView txtEmail;
        public Button btnBirthday;
        public Button btnSubmit;
        /// <summary>
        /// Used by Done to hide the keyboard for each text field before the activity finishes.
        /// </summary>
        InputMethodManager imm;
        AlertBox alert;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
            // Create your application here
            SetContentView(Resource.Layout.Security_1stLogin);
            SetupOutlets();
            SetupTheme();
            SetupEvents();

            // The default birthday is 25 years before today in the current culture's short date
            // form, and it is also handed to the picker as its starting date.
            btnBirthday.Text = DateTime.Now.AddYears(-25).ToShortDateString();

            // The progress overlay stays hidden until a submit is under way.
            rlProgress.Visibility = ViewStates.Gone;
        }

        void SendEmail()
        {
            rlProgress.Visibility = ViewStates.Gone;
        }
        void SetupOutlets()
        {
            txtPrgTop = FindViewById<TextView>(Resource.Id.txtPrgTop);
            txtPrgBottom = FindViewById<TextView>(Resource.Id.txtPrgBottom);
            rlProgress = FindViewById<RelativeLayout>(Resource.Id.rlProgress);

            imageBackground = FindViewById<ImageView>(Resource.Id.imageBackground);
            txtEmail = FindViewById<TextView>(Resource.Id.txtEmail);
            txtLast4SSN = FindViewById<TextView>(Resource.Id.txtLast4SSN);
            txtLastName = FindViewById<TextView>(Resource.Id.txtLastName);
            btnBirthday = FindViewById<Button>(Resource.Id.btnBirthday);
            btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
        }

        void SetupTheme()
        {
        }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Only Result.Ok replaces the birthday, so backing out of the picker keeps the current
            // text. The request code isn't checked; 0 from BtnBirthday_Click is the only request
            // started here.
            base.OnActivityResult(requestCode, resultCode, data);
            // returning here from picking another activity
            if (resultCode == Result.Ok)
            {
                // extract value passed from the date picker
                btnBirthday.Text = data.GetStringExtra("DateValue");
            }
        }
        void SetupEvents()
        {
            btnBirthday.Click += BtnBirthday_Click;
            btnSubmit.Click += BtnSubmit_Click;
        }

        void RemoveEvents()
        {
            btnBirthday.Click -= BtnBirthday_Click;
            btnSubmit.Click -= BtnSubmit_Click;
        }

        private void BtnBirthday_Click(object sender, EventArgs e)
        {
            Intent intent;

            intent = new Intent(this, typeof(Picker_DateType));
            // The picker gets the current button text as its starting date under DateDefault and
            // returns the chosen one as DateValue.
            intent.PutExtra("DateDefault", btnBirthday.Text);
            StartActivityForResult(intent, 0);
            OverridePendingTransition(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
        }
        /// <summary>
        /// Divides by the display density and truncates the result. For example, 1080 px at density
        /// 3.0 gives 360, and 1081 px also gives 360.
        /// </summary>
        int ConvertPixelsToDp(float pixelValue)
        {
            return (int)(pixelValue / Resources.DisplayMetrics.Density);
        }
        /// <summary>
        /// Holds the outgoing request and, once the call completes, the reply. BtnSubmit_Click
        /// rebuilds it on each tap.
        /// </summary>
        System.Data.DataSet ds = new System.Data.DataSet("FSClient");
        private void BtnSubmit_Click(object sender, EventArgs e)
        {
            ds = new System.Data.DataSet("FSClient");
            var dt = new System.Data.DataTable("VCNewUser");
            DisplayMetrics displayInfo = Resources.DisplayMetrics;

            int w = ConvertPixelsToDp(displayInfo.WidthPixels);
            int h = ConvertPixelsToDp(displayInfo.HeightPixels);

            // Each typed field is trimmed, but the birthday, which comes from the picker, is not.
            // Each value is encrypted with a different EncryptType before it becomes the column
            // default.
            dt.Columns.Add("LN", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(txtLastName.Text.Trim(), Security.clsSecurity.EncryptType.Misc1);
            dt.Columns.Add("DOB", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(btnBirthday.Text, Security.clsSecurity.EncryptType.Misc2);
            dt.Columns.Add("SSN", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(txtLast4SSN.Text.Trim(), Security.clsSecurity.EncryptType.Misc3);
            dt.Columns.Add("Email", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(txtEmail.Text.Trim(), Security.clsSecurity.EncryptType.Misc4);

            // The device fields go unencrypted: manufacturer and model joined by a colon, a fixed
            // platform name, the version codename and base OS, and the screen size in dp as width
            // x height, for example 360x640.
            dt.Columns.Add("MD", typeof(string)).DefaultValue = Build.Manufacturer + ":" + Build.Model;
            dt.Columns.Add("MO", typeof(string)).DefaultValue = "Android";
            dt.Columns.Add("MV", typeof(string)).DefaultValue = Build.VERSION.Codename + ":" + Build.VERSION.BaseOs;
            dt.Columns.Add("MR", typeof(string)).DefaultValue = w.ToString() + "x" + h.ToString();

            // NewRow fills every column from its DefaultValue, so this single row carries all
            // eight values without setting any cell directly.
            dt.Rows.Add(dt.NewRow());
            ds.Tables.Clear();
            ds.Tables.Add(dt);
            try
            {
                // The handler detaches itself on completion, so each submit attaches it once for
                // its own call.
                Globals.ws.VCNewUserCompleted += Ws_VCNewUserCompleted;
                // Timeout is in milliseconds, so 60000 allows one minute.
                Globals.ws.Timeout = 60000;
                Globals.ws.VCNewUserAsync(ds);
                txtPrgTop.Text = "Validating Login...";
                txtPrgBottom.Text = "";
                rlProgress.Visibility = ViewStates.Visible;
            }
            catch (Exception)
            {
                // Only errors thrown while starting the call land here. Errors during the call
                // reach Ws_VCNewUserCompleted through e.Error.
                RunOnUiThread(() => { rlProgress.Visibility = ViewStates.Gone; });
                alert = new AlertBox(this, "Timeout", "It seems like your are not able to connect to the Service.\r\nPlease try again later.", "OK");
            }
        }

        void Ws_VCNewUserCompleted(object sender, VCNewUserCompletedEventArgs e)
        {
            Globals.ws.VCNewUserCompleted -= Ws_VCNewUserCompleted;
            // A failed or cancelled call has no result and is reported as no connection below.
            ds = e.Error == null && !e.Cancelled ? e.Result : null;

            RunOnUiThread(() => { rlProgress.Visibility = ViewStates.Gone; });

            // Success needs a reply named FSSuccess with exactly one table of exactly one row, and
            // that row's Description column is the text shown.
            if (ds != null &&
                ds.DataSetName == "FSSuccess" &&
                ds.Tables.Count == 1 &&
                ds.Tables[0].Rows.Count == 1)
            {
                RunOnUiThread(() => {
                    alert = new AlertBox(this, "Success!", ds.Tables[0].Rows[0]["Description"].ToString(), "OK");
                    // Dismissing the alert clears the field and runs Done, so the screen closes
                    // whatever the outcome.
                    alert.AlertClick += (object sender1, AltertEventArgs button) => { alert = null; Done(); };
                });
            }
            else
            {
                // A reply that fails the success test but still has a row shows the service's own
                // Description. Only a missing or empty reply falls back to the no-connection text.
                string message = ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0
                    ? ds.Tables[0].Rows[0]["Description"].ToString()
                    : "It seems like your are not able to connect to the Service.\r\nPlease try again later.";
                RunOnUiThread(() => {
                    alert = new AlertBox(this, "Error!", message, "OK");
                    alert.AlertClick += (object sender1, AltertEventArgs button) => { alert = null; Done(); };
                });
            }
        }
        /// <summary>
        /// Both the success and error alerts lead here, so the caller gets Result.Ok either way.
        /// The method detaches the button handlers, hides the keyboard for each text field and
        /// finishes.
        /// </summary>
        void Done()
        {
            RunOnUiThread(() => {
                RemoveEvents();
                SetResult(Result.Ok);
                imm.HideSoftInputFromWindow(txtEmail.WindowToken, HideSoftInputFlags.None);
                imm.HideSoftInputFromWindow(txtLast4SSN.WindowToken, HideSoftInputFlags.None);
                imm.HideSoftInputFromWindow(txtLastName.WindowToken, HideSoftInputFlags.None);
                RemoveEvents();
                Finish();
            });
        }
    }
}
