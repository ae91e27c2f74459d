/*
 * Lets a user set a new password once they have answered three security questions, using an email
 * and security code passed in through the intent. OnCreate hides the email and code fields and
 * shows only the questions button. That button opens Security_Questions for a result; an Ok result
 * stores the questions and answers and swaps in the submit button. Submit checks the password,
 * packs the encrypted values into a one-row DataSet and starts the asynchronous web service call.
 * The completion handler reports success or failure, and on success Done returns Ok to the caller
 * and closes the screen.
 */
using System;
using System.Data;
using Android.App;
using Android.Views;
using Android.OS;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Content;
using Android.Runtime;
using Android.Views.InputMethods;
using Android.Widget;
using Views = Android.Views;

namespace RalteLor.Code 
{
    [Activity(
        Theme = "@style/Theme.NoTitle",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
        WindowSoftInputMode = SoftInput.AdjustPan)]
    public class Security_Activation : Activity
    {
        // objects on screen
        TextView txtPrgTop;
        TextView txtPrgBottom;
        RelativeLayout rlProgress;
        public ImageView imageBackground;
        public EditText txtSecurityCode;
        public EditText txtEmail;
        public EditText txtPassword;
        public EditText txtPassword2;
        public TextView lblSecurityCode;
        public TextView lblEmail; 
        public Button btnSubmit;
        public Button btnSecurityQuestions;

        /// <summary>
        /// Holds the outgoing request DataSet, then the service response, until the completion
        /// handler disposes it.
        /// </summary>
        DataSet ds;
        Utilities.ProgressView progress;
        /// <summary>
        /// Filled only by an Ok result from Security_Questions and read by BuildQA.
        /// </summary>
        string Question1, Question2, Question3, Answer1, Answer2, Answer3;
        InputMethodManager imm;
        /// <summary>
        /// Keeps the most recent AlertBox so the success handler can attach its click callback to
        /// it.
        /// </summary>
        AlertBox alert;
        bool AskQuestons = true;

        #region setup the screen
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
            SetContentView(Resource.Layout.Security_Activation);
            SetupOutlets();
            SetupTheme();
            SetupEvents();

            // see if data has been passed to me
            txtEmail.Text = this.Intent.GetStringExtra("Email");
            // The security code arrives in the "Password" extra and is sent later as the SC
            // column.
            txtSecurityCode.Text = this.Intent.GetStringExtra("Password");

            // add the security questions to the view
            btnSubmit.Visibility = Views.ViewStates.Gone;
            btnSecurityQuestions.Visibility = Views.ViewStates.Visible;

            // hide stuff
            rlProgress.Visibility = Views.ViewStates.Gone;
            lblEmail.Visibility = Views.ViewStates.Gone;
            lblSecurityCode.Visibility = Views.ViewStates.Gone;
            txtEmail.Visibility = Views.ViewStates.Gone;
            txtSecurityCode.Visibility = Views.ViewStates.Gone;
        }
        #endregion setup the screen 

        #region setup outlets, theme and events
        private void SetupOutlets()
        {
            txtPrgTop = FindViewById<TextView>(Resource.Id.txtPrgTop);
            txtPrgBottom = FindViewById<TextView>(Resource.Id.txtPrgBottom);
            rlProgress = FindViewById<RelativeLayout>(Resource.Id.rlProgress);
            imageBackground = FindViewById<ImageView>(Resource.Id.imageBackground);
            txtEmail = FindViewById<EditText>(Resource.Id.txtEmail);
            txtSecurityCode = FindViewById<EditText>(Resource.Id.txtSecurityCode);
            txtPassword = FindViewById<EditText>(Resource.Id.txtPassword);
            txtPassword2 = FindViewById<EditText>(Resource.Id.txtPassword2);
            lblEmail = FindViewById<TextView>(Resource.Id.lblEmail);
            lblSecurityCode = FindViewById<TextView>(Resource.Id.lblSecurityCode);
            btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
            btnSecurityQuestions = FindViewById<Button>(Resource.Id.btnSecurityQuestions);
        }

        private void SetupTheme()
        {
        }

        private void SetupEvents()
        {
            btnSubmit.Click += BtnSubmit_Click;
            btnSecurityQuestions.Click += BtnSecurityQuestions_Click;
        }

        /// <summary>
        /// Called from Done so that clicks arriving while the activity finishes do nothing.
        /// </summary>
        private void RemoveEvents()
        {
            btnSubmit.Click -= BtnSubmit_Click;
            btnSecurityQuestions.Click -= BtnSecurityQuestions_Click;
        }
        #endregion setup outlets, theme and events

        #region events

        private void BtnSecurityQuestions_Click(object sender, EventArgs e)
        {
            // fire an activity result, to ask security questions
            Intent iSQ = new Intent(this, typeof(RalteLor.Code.Security_Questions));
            // Request code 100 is passed, but OnActivityResult does not check it; any Ok result is
            // treated as the questions result.
            StartActivityForResult(iSQ, 100);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == Result.Ok)
            {
                Question1 = data.GetStringExtra("Question1");
                Question2 = data.GetStringExtra("Question2");
                Question3 = data.GetStringExtra("Question3");
                Answer1 = data.GetStringExtra("Answer1");
                Answer2 = data.GetStringExtra("Answer2");
                Answer3 = data.GetStringExtra("Answer3");

                // From here on the user can submit but cannot reopen the questions screen.
                btnSubmit.Visibility = Views.ViewStates.Visible;
                btnSecurityQuestions.Visibility = Views.ViewStates.Gone;
            }
            else
            {
                // see if there was an error
                if (data == null || data.GetStringExtra("Question1") == null)
                {
                    // A non-Ok result that still carries Question1 shows no alert and leaves the
                    // screen unchanged.
                    alert = new AlertBox(this, "Error!", "You MUST Have ALL security questions filled in to proceed.", "OK");
                }
            }
        }

        private void BtnSubmit_Click(object sender, EventArgs e)
        {
            // make sure the password matches
            if (txtPassword.Text != txtPassword2.Text)
            {
                alert = new AlertBox(this, "Password Error!", "The passwords don't match. Please try again!", "OK");
                return;
            }
            // Example: "  abc12 " trims to "abc12", length 5, so it is rejected; only length is
            // enforced, not the uppercase or digit rule the message mentions.
            if (txtPassword.Text.Trim().Length < 6)
            {
                alert = new AlertBox(this, "Password Error!", "Passwords MUST be at least 6 characters in length ands " +
                    "should contain at least 1 Uppercase letter and 1 number. Please try again!", "OK");
                return;
            }

            // build identifier
            ds = new DataSet("FSClient");
            DataTable table = new DataTable("VCUserValidate");
            DataColumn colUN = table.Columns.Add("UN", typeof(string)); // Username or Email
            DataColumn colSC = table.Columns.Add("SC", typeof(string)); // SecurityCode
            DataColumn colNP = table.Columns.Add("NP", typeof(string)); // New Password
            DataColumn colSQ = table.Columns.Add("SQ", typeof(string)); // Security Questions

            // The email is trimmed; the security code is uppercased but not trimmed.
            colUN.DefaultValue = Globals.Security.StringEncrypt(txtEmail.Text.Trim(), Security.clsSecurity.EncryptType.Misc1);
            colSC.DefaultValue = Globals.Security.StringEncrypt(txtSecurityCode.Text.ToUpper(), Security.clsSecurity.EncryptType.password);
            colNP.DefaultValue = Globals.Security.StringEncrypt(txtPassword.Text.Trim(), Security.clsSecurity.EncryptType.Misc4);
            colSQ.DefaultValue = Globals.Security.StringEncrypt(BuildQA(), Security.clsSecurity.EncryptType.Misc4);
            // NewRow takes each column's DefaultValue, so the table ends up with one row holding
            // the four encrypted values.
            table.Rows.Add(table.NewRow());

            ds.Tables.Clear();
            ds.Tables.Add(table);

            try
            {
                // submit to Web service
                Globals.ws.VCUserValidateCompleted += Ws_VCUserValidateCompleted;
                // The timeout is 60000 ms, that is 60 seconds.
                Globals.ws.Timeout = 60000;
                Globals.ws.VCUserValidateAsync(ds);

                // tell operator this may take a while         
                txtPrgTop.Text = "Validating Passocde...";
                txtPrgBottom.Text = "";
                rlProgress.Visibility = Views.ViewStates.Visible;
            }
            catch (Exception)
            {
                // Only exceptions thrown while starting the call reach this catch; failures
                // reported by the completed event are handled in Ws_VCUserValidateCompleted.
                RunOnUiThread(() =>
                {
                    rlProgress.Visibility = Views.ViewStates.Gone;
                    alert = new AlertBox(this, "Timeout", "It seems like your are not able to connect to the Service." +
                        "\r\nPlease try again later.", "OK");
                    return;
                });
            }
        }

        private string BuildQA()
        {
            // Joins each question and its trimmed answer with "||" and separates the pairs with
            // "~~". Example: questions A, B, C with answers " x ", "y", "z" give
            // "A||x~~B||y~~C||z".
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(Question1 + "||");
            sb.Append(Answer1.Trim() + "~~");
            sb.Append(Question2 + "||");
            sb.Append(Answer2.Trim() + "~~");
            sb.Append(Question3 + "||");
            sb.Append(Answer3.Trim());

            return sb.ToString();
        }

        void Ws_VCUserValidateCompleted(object sender, wsRalteLor.VCUserValidateCompletedEventArgs e)
        {
            Globals.ws.VCUserValidateCompleted -= Ws_VCUserValidateCompleted;
            // The completion can arrive off the UI thread, so every view change is marshalled with
            // RunOnUiThread.
            RunOnUiThread(() =>
            {
                rlProgress.Visibility = Views.ViewStates.Gone;
            });

            // A result counts only when there is no error and the call was not cancelled;
            // otherwise ds is null and the generic connection message is shown.
            ds = e.Error == null && !e.Cancelled ? e.Result : null;
            // Success needs a DataSet named "FSSuccess" with exactly one table holding exactly one
            // row.
            if (ds != null && ds.DataSetName == "FSSuccess" && ds.Tables.Count == 1 && ds.Tables[0].Rows.Count == 1)
            {
                // Read now: ds is disposed and set to null below, which may come before the UI work.
                string description = ds.Tables[0].Rows[0]["Description"].ToString();
                RunOnUiThread(() =>
                {
                    alert = new AlertBox(this, "Success!", description,
                        "OK");
                    // Done runs only after the user dismisses the success alert, so the screen
                    // stays open until then.
                    alert.AlertClick += (sender1, button) =>
                    {
                        // move on to the next step
                        // or Logon
                        Done();
                        return;
                    };
                });
            }
            else
            {
                // On failure the server's Description is shown when the first table has a row;
                // otherwise a generic connection message is used.
                string message = ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0
                    ? ds.Tables[0].Rows[0]["Description"].ToString()
                    : "It seems like your are not able to connect to the Service.\r\nPlease try again later.";
                RunOnUiThread(() =>
                {
                    alert = new AlertBox(this, "Error!", message,
                        "OK");
                });
            }
            // Both UI lambdas capture plain strings rather than ds, so disposing it here does not
            // affect text they have yet to show.
            if (ds != null)
                ds.Dispose();
            ds = null;
        }
        #endregion events

        #region Methods

        /// <summary>
        /// Unhooks the buttons, reports Ok to the activity that started this one, hides the soft
        /// keyboard for each input field, then finishes.
        /// </summary>
        private void Done()
        {
            RemoveEvents();
            SetResult(Result.Ok);

            imm.HideSoftInputFromWindow(txtPassword.WindowToken, HideSoftInputFlags.None);
            imm.HideSoftInputFromWindow(txtPassword2.WindowToken, HideSoftInputFlags.None);
            imm.HideSoftInputFromWindow(txtSecurityCode.WindowToken, HideSoftInputFlags.None);
            imm.HideSoftInputFromWindow(txtEmail.WindowToken, HideSoftInputFlags.None);

            Finish();
        }
        #endregion Methods
    }
}
