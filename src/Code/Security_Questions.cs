/*
 * Lets the user pick three security questions and type an answer for each. OnCreate fills the
 * answers from the launching intent, shows the progress overlay and, on a thread-pool thread, asks
 * the VCCodes service for the code list named Security - Questions for the current user. The
 * completion handler filters and sorts the returned codes into the spinners and preselects the
 * questions passed in as Question1 to Question3. Submit returns the chosen questions and trimmed
 * answers with Result.Ok. A failed lookup shows an alert whose dismissal runs Done, which returns
 * Result.Canceled.
 */
using System;
using System.Data;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.App;
using Android.Content.PM;
using RalteLor.wsRalteLor;

namespace RalteLor.Code
{
    [Activity(Theme = "@style/Theme.NoTitle", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateAlwaysHidden)]
    public class Security_Questions : Activity
    {
        TextView txtPrgTop;
        TextView txtPrgBottom;
        RelativeLayout rlProgress;
        public ImageView imageBackground;
        public TextView txtAnswer1;
        public TextView txtAnswer2;
        public TextView txtAnswer3;
        public Spinner spnQuestion1;
        public Spinner spnQuestion2;
        public Spinner spnQuestion3;
        public Button btnSubmit;

        /// <summary>
        /// Holds the VCCodes reply only inside Ws_VCCodesCompleted, which disposes and clears it at
        /// the end. dv keeps the filtered view used to fill the spinners.
        /// </summary>
        DataSet ds;
        DataView dv;
        /// <summary>
        /// Built once from the first spinner's list and then set as the adapter of all three
        /// spinners.
        /// </summary>
        ArrayAdapter<string> arrQuestions;

        InputMethodManager imm;
        AlertBox alert;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
            // Create your application here
            SetContentView(Resource.Layout.Security_Questions);
            SetupOutlets();
            SetupTheme();
            SetupEvents();

            // The overlay stays up until Ws_VCCodesCompleted hides it, on either outcome.
            txtPrgTop.Text = "Retreiving Questions...";
            txtPrgBottom.Text = "";
            rlProgress.Visibility = ViewStates.Visible;

            // Answers from an earlier pass arrive in the launching intent under Answer1 to
            // Answer3.
            txtAnswer1.Text = base.Intent.GetStringExtra("Answer1");
            txtAnswer2.Text = base.Intent.GetStringExtra("Answer2");
            txtAnswer3.Text = base.Intent.GetStringExtra("Answer3");

            // The request is built and sent off the UI thread; GetQuestionsAsync touches no views,
            // and the reply is handled in Ws_VCCodesCompleted.
            ThreadPool.QueueUserWorkItem(o => GetQuestionsAsync());
        }

        void SetupOutlets()
        {
            txtPrgTop = FindViewById<TextView>(Resource.Id.txtPrgTop);
            txtPrgBottom = FindViewById<TextView>(Resource.Id.txtPrgBottom);
            rlProgress = FindViewById<RelativeLayout>(Resource.Id.rlProgress);

            imageBackground = FindViewById<ImageView>(Resource.Id.imageBackground);
            txtAnswer1 = FindViewById<TextView>(Resource.Id.txtAnswer1);
            txtAnswer2 = FindViewById<TextView>(Resource.Id.txtAnswer2);
            txtAnswer3 = FindViewById<TextView>(Resource.Id.txtAnswer3);
            spnQuestion1 = FindViewById<Spinner>(Resource.Id.spnQuestion1);
            spnQuestion2 = FindViewById<Spinner>(Resource.Id.spnQuestion2);
            spnQuestion3 = FindViewById<Spinner>(Resource.Id.spnQuestion3);
            btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
        }
        void SetupTheme()
        {
        }

        void GetQuestionsAsync()
        {
            // This local request shadows the ds field, which receives the reply later.
            DataSet ds = new DataSet("FSClient");
            DataTable dt = new DataTable("FSCodes");

            // The user name and the code-list name each go through a different EncryptType. The
            // single row takes these values from the column defaults when NewRow is called.
            dt.Columns.Add("U", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(Globals.Security.UserInfo.UserName, Security.clsSecurity.EncryptType.general);
            dt.Columns.Add("C", typeof(string)).DefaultValue = Globals.Security.StringEncrypt("Security - Questions", Security.clsSecurity.EncryptType.Misc1);

            dt.Rows.Add(dt.NewRow());

            ds.Tables.Add(dt);
            // Attached before the call starts. The handler detaches itself, so each lookup handles
            // exactly one completion.
            Globals.ws.VCCodesCompleted += Ws_VCCodesCompleted;
            Globals.ws.VCCodesAsync(ds);
        }
        private void Ws_VCCodesCompleted(object sender, VCCodesCompletedEventArgs e)
        {
            Globals.ws.VCCodesCompleted -= Ws_VCCodesCompleted;
            // The overlay is hidden first so that both the filled spinners and the error alert can
            // be seen.
            RunOnUiThread(() => { rlProgress.Visibility = ViewStates.Gone; });

            // A failed or cancelled call has no result and is reported as no connection below.
            ds = e.Error == null && !e.Cancelled ? e.Result : null;
            // Success needs a reply named FSResults with exactly one table holding at least one
            // row.
            if (ds != null &&
                ds.DataSetName == "FSResults" &&
                ds.Tables.Count == 1 &&
                ds.Tables[0].Rows.Count > 0)
            {
                dv = new DataView(ds.Tables[0]);
                // Keeps only rows whose CodeType is Security - Questions and orders them by
                // Description, so the spinner lists are alphabetical.
                dv.RowFilter = "CodeType='Security - Questions'";
                dv.Sort = "Description";
                RunOnUiThread(() => {
                    int arraypos;
                    // BuildCombo gets the question chosen earlier, taken from the intent, plus the
                    // placeholder text, and reports through arraypos the position to select.
                    // BtnSubmit_Click treats position 0 as no question chosen.
                    string[] arr = Globals.BuildCombo(dv, Intent.GetStringExtra("Question1"), Globals.ComboMode.String, out arraypos, true, " -- Select a Question -- ");
                    // connect arr to the spinner via the adapter:
                    arrQuestions = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, arr);
                    arrQuestions.SetDropDownViewResource(Resource.Layout.Spinner_DropDown_Item);
                    spnQuestion1.Adapter = arrQuestions;
                    spnQuestion1.SetSelection(arraypos);

                    arr = Globals.BuildCombo(dv, Intent.GetStringExtra("Question2"), Globals.ComboMode.String, out arraypos, true, " -- Select a Question -- ");
                    // connect arr to the spinner via the adapter:
                    spnQuestion2.Adapter = arrQuestions;
                    spnQuestion2.SetSelection(arraypos);

                    arr = Globals.BuildCombo(dv, Intent.GetStringExtra("Question3"), Globals.ComboMode.String, out arraypos, true, " -- Select a Question -- ");
                    // connect arr to the spinner via the adapter:
                    spnQuestion3.Adapter = arrQuestions;
                    spnQuestion3.SetSelection(arraypos);
                });
            }
            else
            {
                // A reply with a row but without the success shape shows its own Description; a
                // missing or empty reply gets the no-connection text. The text is read here,
                // before ds is disposed below, so the queued alert doesn't depend on ds.
                string description = ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0
                    ? ds.Tables[0].Rows[0]["Description"].ToString()
                    : "It seems like your are not able to connect to the Service.\r\nPlease try again later.";
                RunOnUiThread(() => {
                    alert = new AlertBox(this, "Error!", description, "OK");
                    // Closing the alert leaves the screen through Done.
                    alert.AlertClick += (object sender1, AltertEventArgs button) => { Done(); };
                });
            }
            // The reply is released and the field cleared once its rows have been read or copied.
            if (ds != null)
                ds.Dispose();
            ds = null;
        }
        /// <summary>
        /// Closes the screen after an error; Canceled tells the caller that no questions were chosen.
        /// </summary>
        void Done()
        {
            RemoveEvents();
            SetResult(Result.Canceled);
            // Any of the answer fields may own the keyboard, so it is hidden for all three before
            // the activity finishes.
            imm.HideSoftInputFromWindow(txtAnswer1.WindowToken, HideSoftInputFlags.None);
            imm.HideSoftInputFromWindow(txtAnswer2.WindowToken, HideSoftInputFlags.None);
            imm.HideSoftInputFromWindow(txtAnswer3.WindowToken, HideSoftInputFlags.None);
            Finish();
        }

        void SetupEvents()
        {
            btnSubmit.Click += BtnSubmit_Click;
            // All three spinners share one handler that does nothing, and RemoveEvents detaches
            // the same three.
            spnQuestion1.ItemSelected += SpnQuestion1_ItemSelected;
            spnQuestion2.ItemSelected += SpnQuestion1_ItemSelected;
            spnQuestion3.ItemSelected += SpnQuestion1_ItemSelected;
        }

        private void SpnQuestion1_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
        }

        void RemoveEvents()
        {
            btnSubmit.Click -= BtnSubmit_Click;
            spnQuestion1.ItemSelected -= SpnQuestion1_ItemSelected;
            spnQuestion2.ItemSelected -= SpnQuestion1_ItemSelected;
            spnQuestion3.ItemSelected -= SpnQuestion1_ItemSelected;
        }

        /// <summary>
        /// Checks the questions in order and stops at the first one with a problem: question 2 is
        /// checked only if question 1 and its answer both pass. So with question 1 unset and answer
        /// 2 blank, only the question 1 message shows. Whitespace-only answers count as blank
        /// because of Trim, and messages are joined by \n\r.
        /// </summary>
        private void BtnSubmit_Click(object sender, EventArgs e)
        {
            String s = "";
            if (spnQuestion1.SelectedItemPosition == 0)
            {
                s += "You MUST Select a Question 1\n\r";
            }
            if (txtAnswer1.Text.Trim() == "")
            {
                s += "You MUST Select an Answer for Question 1\n\r";
            }
            if (s == "")
            {
                if (spnQuestion2.SelectedItemPosition == 0)
                {
                    s += "You MUST Select a Question 2\n\r";
                }
                if (txtAnswer2.Text.Trim() == "")
                {
                    s += "You MUST Select an Answer for Question 2\n\r";
                }
            }
            if (s == "")
            {
                if (spnQuestion3.SelectedItemPosition == 0)
                {
                    s += "You MUST Select a Question 3\n\r";
                }
                if (txtAnswer3.Text.Trim() == "")
                {
                    s += "You MUST Select an Answer for Question 3\n\r";
                }
            }
            if (s != "")
            {
                alert = new AlertBox(this, "Error Saving", s, "OK");
            }
            else
            {
                // Handlers are detached before finishing so that no further taps are handled.
                RemoveEvents();
                Intent intent = new Intent();
                // Questions go back as their spinner text under the same keys OnCreate reads, so
                // passing these extras into a new launch restores both the questions and the
                // answers.
                intent.PutExtra("Question1", spnQuestion1.SelectedItem.ToString());
                intent.PutExtra("Question2", spnQuestion2.SelectedItem.ToString());
                intent.PutExtra("Question3", spnQuestion3.SelectedItem.ToString());
                intent.PutExtra("Answer1", txtAnswer1.Text.Trim());
                intent.PutExtra("Answer2", txtAnswer2.Text.Trim());
                intent.PutExtra("Answer3", txtAnswer3.Text.Trim());
                SetResult(Result.Ok, intent);
                Finish();
            }
        }
    }
}
