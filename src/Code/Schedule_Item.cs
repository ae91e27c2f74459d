/*
 * Runs the screen where a worker views one scheduled shift and clocks in or out of it. OnCreate
 * requests the shift from the shared web service client on a pool thread. The completion handler
 * fills the labels, picks the mode from the started and ended timestamps, and may offer to upload
 * a timecard left on the device. A clock tap checks the fused location, then chains agreement,
 * optional pay-advance, facility approval, comments and signature screens through
 * StartActivityForResult, with each request code a Mode value routed back in OnActivityResult.
 * After the last signature, SaveAcceptSchedule builds a one-row request and SendData uploads it; a
 * failed upload can be retried or saved for later.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using RalteLor;
using RalteLor.Security;
using RalteLor.wsRalteLor;

namespace RalteLor.Code
{
    /// <summary>
    /// Portrait only, and the window pans rather than resizes when the keyboard opens, so the
    /// focused field stays visible.
    /// </summary>
    [Activity(Theme = "@style/Theme.NoTitle", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class Schedule_Item : Activity, GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener, ILocationListener
    {
        /// <summary>
        /// Serves both as the screen state and as the request code for every StartActivityForResult
        /// call, and OnActivityResult casts the code back to Mode to route the result. Values
        /// follow declaration order, from ClockIn at 0 to ClockInFacilitySignature at 15, and are
        /// also sent as the Mode column, so reordering or inserting members changes both.
        /// </summary>
        public enum Mode
        {
            ClockIn,
            ClockOut,
            LunchIn,
            LunchOut,
            Completed,
            ClockOutAgreement,
            ClockOutFacilityApproval,
            ClockOutFacilityComments,
            ClockOutFacilitySignature,
            ClockOutAdvancePay,
            GPSSettings,
            ApplicationSettings,
            ClockInAgreement,
            ClockInFacilityApproval,
            ClockInFacilityComments,
            ClockInFacilitySignature,
        }
        /// <summary>
        /// Sent as the Comments and ApprovedBy columns of the upload; ApprovedBy falls back to an
        /// empty string when null.
        /// </summary>
        string sApprovedBy = "";
        string sComments = "";

        /// <summary>
        /// Facility sign-off captured at clock-out from the comments and signature screens; the
        /// approval time starts as construction time and is overwritten when the signature returns.
        /// </summary>
        string FacilityComments = "";
        string FacilityApprovedBy = "";
        string FacilityTitle = "";
        DateTime FacilityApprovedDateTime = DateTime.Now;

        /// <summary>
        /// The same sign-off captured at clock-in. Both sets go into every upload, so a clock-out
        /// request still carries the clock-in values as they stand, and the reverse.
        /// </summary>
        string FacilityCommentsIn = "";
        string FacilityApprovedByIn = "";
        string FacilityTitleIn = "";
        DateTime FacilityApprovedDateTimeIn = DateTime.Now;

        private TextView txtPrgTop, txtPrgBottom;
        private RelativeLayout rlProgress;

        public ImageView imageBackground;
        public TextView lblCompany, lblAddress, lblUnit, lblDateStarts, lblDateEnds, lblNotes, lblJob, lblClockIn, lblClockOut, lblLunchIn, lblLunchOut, lblTtlHrs;
        public Button btnClockAction, btnCancel;
        public View view;

        /// <summary>
        /// The single schedule row returned by the details call; Clockhours writes the new
        /// timestamp into it, so labels and the facility text show the action being confirmed.
        /// </summary>
        public DataRow row;
        DataSet ds;

        /// <summary>
        /// True until the user picks one of the settings buttons; after that, a failed location
        /// check skips the settings dialog and only warns before continuing.
        /// </summary>
        bool GPS1stTry = true;

        /// <summary>
        /// Outgoing request, replaced by SaveAcceptSchedule or by a timecard loaded from storage;
        /// SendData uploads whichever is current, and a failed upload can save it.
        /// </summary>
        private DataSet dsOut = new DataSet("FSClient");
        private DataTable dtTmpOut = new System.Data.DataTable("VCAcceptSchedule");

        public Activity context;
        /// <summary>
        /// Chosen when details load and left unchanged through the agreement and sign-off chain;
        /// SaveAcceptSchedule uses it to decide which timestamp column gets the current time.
        /// </summary>
        private Mode mode;
        private long ScheduleID;
        /// <summary>
        /// Set only when the clock-in agreement is accepted, so on every other path it is sent as
        /// DateAcceptedTerms with the value DateTime.MinValue.
        /// </summary>
        private DateTime AcceptedTerms;
        private Comments comments;
        private string txtApprovedBy;
        private string txtComments;
        private string sMode = "";
        private bool IsPayAdvance;
        private AlertMessage AlertMessage;
        private byte[] FacilitySignature;
        private byte[] FacilitySignatureIn;

        string bestProvider;
        Location GPSLocation;

        LocationManager GPSManager;

        GoogleApiClient apiClient;
        LocationRequest locRequest;

        private AlertBox alert;
        private bool PaperOnly = false;

        /// <summary>
        /// Switch value from the clock-out agreement screen; true sends the flow through the
        /// pay-advance screen before facility approval.
        /// </summary>
        bool chkSwitch;
        private bool ErroredOnSave = false;
        /// <summary>
        /// True while a timecard restored from storage is being uploaded; it makes a retry resend
        /// that data unchanged and makes success delete the stored file.
        /// </summary>
        private bool FromStoredData = false;

        /// <summary>
        /// Wires views and handlers, shows the progress panel, then starts the details request on a
        /// pool thread. The location client is built only when Google Play Services is present;
        /// without it apiClient stays null and every clock action falls into the no-location
        /// dialog.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            FromStoredData = false;

            SetContentView(Resource.Layout.Schedule_Item);

            // The caller must pass ScheduleID as a numeric string extra; a missing extra or
            // non-numeric text throws here, before the views are wired.
            ScheduleID = Convert.ToInt64(Intent.GetStringExtra("ScheduleID").ToString());

            SetupOutlets();
            SetupTheme();
            SetupEvents();

            txtPrgBottom.Text = "";
            txtPrgTop.Text = "Loading Schedule Details...";
            rlProgress.Visibility = ViewStates.Visible;

            ThreadPool.QueueUserWorkItem(o => GetScheduleDetails());

            if (Globals.GooglePlayInstalled)
            {
                apiClient = new GoogleApiClient.Builder(this, this, this)
                        .AddApi(Android.Gms.Location.LocationServices.API)
                        .Build();
                locRequest = new LocationRequest();
            }
            else
            {
                Log.Error("OnCreate", "Google Play Services is not installed");
            }
        }

        /// <summary>
        /// Connects the location client each time the screen comes forward, including on return
        /// from the settings screens, so the next tap can read a last known position.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            if (apiClient != null)
            {
                apiClient.Connect();
            }
        }

        /// <summary>
        /// Builds a one-row request whose columns carry the encrypted user GUID and schedule ID as
        /// default values, which the added NewRow picks up. The handler is attached before the
        /// async call so the completion cannot be missed.
        /// </summary>
        private void GetScheduleDetails()
        {
            DataSet dsIn = new DataSet("FSClient");
            DataTable dtTmp = new DataTable("VCGetScheduleDetails");
            dtTmp.Columns.Add("UG", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(Globals.Security.UserInfo.UserGUID.ToString(), clsSecurity.EncryptType.Misc1);
            dtTmp.Columns.Add("SI", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(ScheduleID.ToString(), clsSecurity.EncryptType.Misc2);
            dtTmp.Rows.Add(dtTmp.NewRow());
            dsIn.Tables.Add(dtTmp);

            Globals.ws.VCGetScheduleDetailsCompleted += Ws_VCGetScheduleDetailsCompleted;
            Globals.ws.VCGetScheduleDetailsAsync(dsIn);
        }

        /// <summary>
        /// Detaches itself first because Globals.ws is shared; left attached, it would run again
        /// for later detail requests on the same client. A cancelled or failed call shows a timeout
        /// alert and closes the screen once the alert is dismissed.
        /// </summary>
        private void Ws_VCGetScheduleDetailsCompleted(object sender, VCGetScheduleDetailsCompletedEventArgs e)
        {
            Globals.ws.VCGetScheduleDetailsCompleted -= Ws_VCGetScheduleDetailsCompleted;

            if (e.Cancelled || e.Error != null)
            {
                RunOnUiThread(() => {
                    alert = new AlertBox(this, "Timed out!", "Connection to the server timed out!\r\n\r\nYour action was not saved. Please ensure that you are connected to Wi-Fi or have cellular service and try again!", "OK", null, null);
                    alert.AlertClick += (sender1, button) =>
                    {
                        RemoveAlertEvents();
                        Finish();
                    };
                });
                return;
            }

            try
            {
                // Reading Result is guarded; a throw leaves ds null, and the reply is then handled
                // as not found.
                ds = e.Result;

            }
            catch (Exception)
            {
                ds = null;
            }

            RunOnUiThread(() =>
            {
                rlProgress.Visibility = ViewStates.Gone;
            });

            // A valid reply is a data set named FSResults holding exactly one table with exactly
            // one row; anything else shows the not-found message and finishes the screen.
            if (ds != null && ds.DataSetName == "FSResults" && ds.Tables.Count == 1 && ds.Tables[0].Rows.Count == 1)
            {
                RunOnUiThread(() =>
                {
                    row = ds.Tables[0].Rows[0];
                    SetupLabels();

                    // A 1900 year is treated as unset, matching the 1/1/1900 that
                    // SaveAcceptSchedule writes. Only ClockIn, ClockOut or Completed is chosen
                    // here: no start gives ClockIn, a start gives ClockOut, and an end after 1900
                    // overrides both with Completed.
                    if (row["DateStarted"] == DBNull.Value || Convert.ToDateTime(row["DateStarted"]).Year == 1900)
                        mode = Mode.ClockIn;
                    else
                        mode = Mode.ClockOut;
                    if (row["DateEnded"] != DBNull.Value)
                        if (Convert.ToDateTime(row["DateEnded"]).Year > 1900)
                            mode = Mode.Completed;

                    RunOnUiThread(() =>
                    {
                        // A missing PaperOnly column or a zero value keeps the normal clock flow;
                        // any other value hides the clock button and shows only the paper timecard
                        // notice.
                        if (!row.Table.Columns.Contains("PaperOnly") || Convert.ToInt16(row["PaperOnly"]) == 0)
                        {
                            switch (mode)
                            {
                                case Mode.ClockIn:
                                    btnClockAction.Text = "Clock In";
                                    // Clock-in opens 30 minutes before the scheduled start. With
                                    // DateStarts at 9:00, a tap at 8:20 gives a 40-minute gap and
                                    // hides the button, while 8:35 gives 25 and keeps it. Any time
                                    // after the start gives a negative gap and is allowed.
                                    if ((Convert.ToDateTime(row["DateStarts"]) - DateTime.Now).TotalMinutes > 30)
                                    {
                                        btnClockAction.Visibility = ViewStates.Gone;
                                        alert = new AlertBox(this, "Cannot Clock In", string.Format("You cannot clock in {0:##} minute(s) before your shift.\r\nPlease try again in a few minutes.", 30), "OK", null, null);
                                    }
                                    break;

                                case Mode.ClockOut:
                                    // When Bound is false, clock-out closes 840 minutes (14 hours)
                                    // after DateEnds. With DateEnds at 19:00, a tap at 09:30 the
                                    // next day is 870 minutes late, so the button is hidden and
                                    // its text is left as it was. When Bound is true, the limit is
                                    // skipped.
                                    if (!Convert.ToBoolean(row["Bound"]))
                                    {
                                        if ((DateTime.Now - Convert.ToDateTime(row["DateEnds"])).TotalMinutes > 840)
                                        {
                                            btnClockAction.Visibility = ViewStates.Gone;
                                            alert = new AlertBox(this, "Cannot Clock Out", "You cannot clock out more than 10 hours after your shift ends.\r\nPlease contact your Staffing Manager Immediately.", "OK", null, null);
                                            break;
                                        }
                                    }
                                    btnClockAction.Text = "Clock Out";
                                    break;

                                case Mode.LunchIn:
                                    btnClockAction.Text = "Lunch In";
                                    break;

                                case Mode.LunchOut:
                                    btnClockAction.Text = "Clock Out";
                                    break;

                                case Mode.Completed:
                                    btnClockAction.Visibility = ViewStates.Gone;
                                    break;
                            }
                        }
                        else
                        {
                            PaperOnly = true;
                            btnClockAction.Visibility = ViewStates.Gone;
                            alert = new AlertBox(this, "Paper Only", string.Format("This facility REQUIRES PAPER DS ONLY!\r\nPlease make sure to have your Timecards Signed. .", 30), "OK", null, null);
                        }

                    });

                });
            }
            else
            {
                RunOnUiThread(() =>
                {
                    alert = new AlertBox(this, "NOT found!", Globals.Messages.Get(Messages.MessageID.ScheduleItem_ScheduleNotFound), "OK", null, null);
                    RemoveAlertEvents();
                    Finish();
                });
            }

            // See if there is a local file.
            dsOut = Globals.LoadDataSet(this, Globals.StorageType.ScheduleData);
            // Runs after any reply that was not cancelled or failed; a non-null set means an
            // unsent timecard is on the device. Send Now sets FromStoredData and uploads the
            // stored set as is through SendData, so retry and success handling treat it as stored
            // data.
            if (dsOut != null)
                RunOnUiThread(() =>
                {
                    alert = new AlertBox(this, "Existing Shift Data Found!", "You have a Timecard that has not been uploaded to Example Staffing previously. It MUST be sent for you to get paid.", "Send Now", "No Thanks", "Delete Data");
                    alert.AlertClick += (sender1, button) =>
                    {
                        switch (button.Button)
                        {
                            case AltertEventArgs.AlertButton.OK:
                                FromStoredData = true;
                                SendData();
                                break;

                            case AltertEventArgs.AlertButton.Cancel:
                                // "Delete Data" maps to Cancel here and deletes the stored file;
                                // "No Thanks" maps to No and keeps it.
                                File.Delete(Globals.XMLFilesDir + Globals.StorageType.ScheduleData.ToString() + ".xml");
                                break;

                            case AltertEventArgs.AlertButton.Yes:
                            case AltertEventArgs.AlertButton.No:
                                break;
                        }
                    };
                });
        }

        /// <summary>
        /// Only detaches the two button handlers; the cancel button calls it before the screen
        /// finishes.
        /// </summary>
        public void Dispose()
        {
            RemoveAlertEvents();
        }

        /// <summary>
        /// Looks up every view used later; it must run after SetContentView and before SetupEvents
        /// or SetupLabels touch the views.
        /// </summary>
        private void SetupOutlets()
        {
            txtPrgTop = FindViewById<TextView>(Resource.Id.txtProgressTop);
            txtPrgBottom = FindViewById<TextView>(Resource.Id.txtProgressBottom);
            rlProgress = FindViewById<RelativeLayout>(Resource.Id.rlProgress);

            imageBackground = FindViewById<ImageView>(Resource.Id.siImageBackground);

            lblCompany = FindViewById<TextView>(Resource.Id.lblCompany);
            lblAddress = FindViewById<TextView>(Resource.Id.lblAddress);
            lblJob = FindViewById<TextView>(Resource.Id.lblJob);
            lblUnit = FindViewById<TextView>(Resource.Id.lblUnit);
            lblDateStarts = FindViewById<TextView>(Resource.Id.lblDateStarts);
            lblDateEnds = FindViewById<TextView>(Resource.Id.lblDateEnds);
            lblNotes = FindViewById<TextView>(Resource.Id.lblNotes);
            lblClockIn = FindViewById<TextView>(Resource.Id.lblClockIn);
            lblClockOut = FindViewById<TextView>(Resource.Id.lblClockOut);
            lblLunchIn = FindViewById<TextView>(Resource.Id.lblLunchIn);
            lblLunchOut = FindViewById<TextView>(Resource.Id.lblLunchOut);
            lblTtlHrs = FindViewById<TextView>(Resource.Id.lblTtlHrs);
            btnClockAction = FindViewById<Button>(Resource.Id.btnClockAction);
            btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
        }

        private void SetupTheme()
        {
        }

        /// <summary>
        /// Fills the labels from row and must run on the UI thread after row is set. Each time
        /// field treats DBNull or a 1900 year as not recorded and shows N/A, and a zero MealHours
        /// forces both lunch labels to N/A.
        /// </summary>
        private void SetupLabels()
        {
            lblUnit.Text = "Unit: " + (row["UnitDescription"] == DBNull.Value ? "" : row["UnitDescription"].ToString());
            lblJob.Text = "Working As: " + (row["JobDescription"] == DBNull.Value ? "" : row["JobDescription"].ToString());
            lblCompany.Text = row["Name"].ToString();
            lblAddress.Text = row["AddressFull"].ToString();
            lblAddress.Click += (o, e) =>
            {
            };

            lblDateStarts.Text = "Sched Start: " + Convert.ToDateTime(row["DateStarts"]).ToString("MM/dd hh:mm tt");
            lblDateEnds.Text = "Sched End: " + Convert.ToDateTime(row["DateEnds"]).ToString("MM/dd hh:mm tt");
            // Meal length is MealHours times 60 in the ## format: 0.5 gives 30 mins and 0.75 gives
            // 45 mins. Zero shows None, because ## would print nothing for it.
            lblNotes.Text = "Important Shift Information!\r\n\r\n" + "Meal: " + (Convert.ToDouble(row["MealHours"]) == 0 ? "None" : string.Format("{0:##} mins", (60 * Convert.ToDouble(row["MealHours"])))) + "\n" + row["SpecialNotes"].ToString();
            lblClockIn.Text = "Clocked In: " + (row["DateStarted"] == DBNull.Value || Convert.ToDateTime(row["DateStarted"]).Year == 1900 ? "N/A" : Convert.ToDateTime(row["DateStarted"]).ToString("g"));
            lblClockOut.Text = "Clocked Out: " + (row["DateEnded"] == DBNull.Value || Convert.ToDateTime(row["DateEnded"]).Year == 1900 ? "N/A" : Convert.ToDateTime(row["DateEnded"]).ToString("g"));
            lblLunchOut.Text = "Lunch Out: " + (row["DateLunchStarted"] != DBNull.Value && Convert.ToDateTime(row["DateLunchStarted"]).Year != 1900 ? Convert.ToDateTime(row["DateLunchStarted"]).ToString("g") : "N/A");
            lblLunchIn.Text = "Lunch In: " + (row["DateLunchEnded"] != DBNull.Value && Convert.ToDateTime(row["DateLunchEnded"]).Year != 1900 ? Convert.ToDateTime(row["DateLunchEnded"]).ToString("g") : "N/A");
            if (Convert.ToDouble(row["MealHours"]) == 0)
            {
                lblLunchIn.Text = "Lunch In: N/A";
                lblLunchOut.Text = "Lunch Out: N/A";
            }

            // Total time is the worked span minus the lunch span, computed only once DateEnded
            // holds a real time; before that both spans stay zero and the label shows 00:00. For
            // example, in at 07:00, out at 15:30, with lunch from 12:00 to 12:30, gives 8:30 minus
            // 0:30, shown as 08:00.
            TimeSpan EConv = new TimeSpan();
            TimeSpan LConv = new TimeSpan();

            if (row["DateEnded"] != DBNull.Value)
                if (Convert.ToDateTime(row["DateEnded"]).Year != 1900)
                    EConv = (Convert.ToDateTime(row["DateEnded"]) - Convert.ToDateTime(row["DateStarted"]));
            if (row["DateEnded"] != DBNull.Value)
                if (Convert.ToDateTime(row["DateEnded"]).Year != 1900)
                    LConv = (Convert.ToDateTime(row["DateLunchEnded"]) - Convert.ToDateTime(row["DateLunchStarted"]));

            // Both lunch labels are hidden here, whatever text was set above.
            lblLunchIn.Visibility = ViewStates.Gone;
            lblLunchOut.Visibility = ViewStates.Gone;

            // The argument is already a string, so the ##.00 specifier has no effect and the hh:mm
            // text is printed as is.
            lblTtlHrs.Text = string.Format("Ttl hrs: {0:##.00}", (EConv - LConv).ToString(@"hh\:mm"));
        }

        private bool Save()
        {
            return true;
        }

        private bool Validatecontrol()
        {
            return true;
        }

        /// <summary>
        /// RemoveAlertEvents removes both handlers again, so after Done or cancel the buttons do
        /// nothing.
        /// </summary>
        private void SetupEvents()
        {
            btnClockAction.Click += BtnClockAction_Click;
            btnCancel.Click += BtnCancel_Click;
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            Dispose();
            Finish();
        }

        /// <summary>
        /// Entry point of the clock flow. With a connected client and a known position it goes
        /// straight to Clockhours. Otherwise the user is warned, and both the NO button and the
        /// repeat warning still continue to Clockhours without a position.
        /// </summary>
        private void BtnClockAction_Click(object sender, EventArgs e)
        {
            // GetLastLocation throws on a client that has not connected yet, so it is asked only once
            // connected, and may still return null; the result is stored globally so
            // SaveAcceptSchedule can read it.
            if (apiClient != null)
                Globals.GPSLocation = apiClient.IsConnected ? Android.Gms.Location.LocationServices.FusedLocationApi.GetLastLocation(apiClient) : null;

            if (apiClient != null && apiClient.IsConnected && Globals.GPSLocation != null)
            {
                Clockhours();
            }
            else
            {
                // The first failure offers the system location settings or this app's settings
                // page. Each option clears GPS1stTry and starts a settings activity under its own
                // Mode request code, so returning re-runs this handler and a second failure only
                // warns.
                if (GPS1stTry)
                {
                    AlertDialog.Builder builder = new AlertDialog.Builder(this);
                    builder.SetTitle("Location Services Not Active");
                    builder.SetMessage("Please enable Location Services and GPS.\r\nIf your GPS is enabled, then this may be a Location Permission Setting for FSMobile.");
                    builder.SetPositiveButton("GPS Settings", (s, o) =>
                    {
                        GPS1stTry = false;
                        Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        StartActivityForResult(intent, (int)Mode.GPSSettings);
                    });
                    builder.SetNeutralButton("FSMobile Settings", (s, o) =>
                    {
                        GPS1stTry = false;
                        Intent intent = new Intent(Android.Provider.Settings.ActionApplicationSettings);
                        StartActivityForResult(intent, (int)Mode.ApplicationSettings);
                    });
                    builder.SetNegativeButton("NO", (s, o) =>
                    {
                        alert = new AlertBox(this, "", "Your physical position will NOT be recorded and will cause Manager Approval for validation.", "OK", null, null);
                        alert.AlertClick += (sender1, button) =>
                        {
                            Clockhours();
                        };
                    });
                    Dialog dialog = builder.Create();
                    // Tapping outside the dialog does not dismiss it, so the user has to choose a
                    // button or back out.
                    dialog.SetCanceledOnTouchOutside(false);
                    dialog.Show();
                }
                else
                {
                    alert = new AlertBox(this, "", "Your physical position can still not be obtained!\r\nYour Manager will need to Review and Approve your location.", "OK", null, null);
                    alert.AlertClick += (sender1, button) =>
                    {
                        Clockhours();
                    };
                }
            }
        }

        /// <summary>
        /// Records the action locally before any upload: the matching timestamp goes into row and
        /// its label, and a confirmation text is built from a template with the current time. The
        /// agreement screen then opens under a request code chosen from mode, which
        /// OnActivityResult uses to continue the flow.
        /// </summary>
        private void Clockhours()
        {

            string strMsg = "";

            switch (mode)
            {
                case Mode.ClockIn:
                    sMode = "Clock In";
                    row["DateStarted"] = DateTime.Now;
                    lblClockIn.Text = "Clocked In: " + DateTime.Now.ToString();
                    strMsg = string.Format(Globals.Messages.Get(Messages.MessageID.ScheduleItem_ConfirmHoursClockIn), DateTime.Now.ToShortTimeString());
                    break;
                case Mode.ClockOut:
                    sMode = "Clock Out";
                    row["DateEnded"] = DateTime.Now;
                    lblClockOut.Text = "Clocked Out: " + DateTime.Now.ToString();
                    TimeSpan EConv = new TimeSpan();
                    TimeSpan LConv = new TimeSpan();

                    if (row["DateEnded"] != DBNull.Value)
                        if (Convert.ToDateTime(row["DateEnded"]).Year != 1900)
                            EConv = (Convert.ToDateTime(row["DateEnded"]) - Convert.ToDateTime(row["DateStarted"]));
                    if (row["DateEnded"] != DBNull.Value)
                        if (Convert.ToDateTime(row["DateEnded"]).Year != 1900)
                            LConv = (Convert.ToDateTime(row["DateLunchEnded"]) - Convert.ToDateTime(row["DateLunchStarted"]));

                    // Same worked-minus-lunch total as SetupLabels, using the end time just
                    // written into row.
                    lblTtlHrs.Text = string.Format("Ttl hrs: {0:##.00}", (EConv - LConv).ToString(@"hh\:mm"));
                    strMsg = string.Format(Globals.Messages.Get(Messages.MessageID.ScheduleItem_ConfirmHoursClockOut), DateTime.Now.ToShortTimeString());
                    break;
                case Mode.LunchIn:
                    sMode = "Clock In from Lunch";
                    row["DateLunchStarted"] = DateTime.Now;
                    lblLunchIn.Text = "Lunch Returned At: " + DateTime.Now.ToString();
                    // Lunch messages take the meal length as a second argument; for example,
                    // MealHours 0.5 becomes 30 mins.
                    strMsg = string.Format(Globals.Messages.Get(Messages.MessageID.ScheduleItem_ConfirmHoursLunchIn), DateTime.Now.ToShortTimeString(), string.Format("{0:##} mins",(60 * Convert.ToDouble(row["MealHours"]))));
                    break;
                case Mode.LunchOut:
                    sMode = "Clock Out for Lunch";
                    row["DateLunchEnded"] = DateTime.Now;
                    lblLunchOut.Text = "Lunch Left At: " + DateTime.Now.ToString();
                    strMsg = string.Format(Globals.Messages.Get(Messages.MessageID.ScheduleItem_ConfirmHoursLunchOut), DateTime.Now.ToShortTimeString(), string.Format("{0:##} mins", (60 * Convert.ToDouble(row["MealHours"]))));
                    break;
            }

            // Clock-in and clock-out map to their own agreement codes, whose reply handlers read
            // the Switch extra; other modes reuse their own value as the request code.
            Mode agreementMode;
            switch (mode)
            {
                case Mode.ClockIn:
                    agreementMode = Mode.ClockInAgreement;
                    break;

                case Mode.ClockOut:
                    agreementMode = Mode.ClockOutAgreement;
                    break;

                default:
                    agreementMode = mode;
                    break;
            }

            Intent intent = new Intent(this, typeof(AlertMessage));
            intent.PutExtra("Label", strMsg);
            intent.PutExtra("btnMiddle", "I Agree");
            intent.PutExtra("btnRight", "I Don't Agree");
            // Only the clock-out agreement gets the switch label, and only the clock-out reply
            // uses chkSwitch to decide on pay advance.
            if (mode == Mode.ClockOut)
                intent.PutExtra("lblSwitch", "Adv");

            StartActivityForResult(intent, (int)agreementMode);
        }


/// <summary>
/// Routes the reply of every screen this activity starts: the request code is cast back to Mode,
/// and each case starts the next step. Pressed falls back to Right when there is no data or no
/// Pressed extra, so a missing answer counts as a refusal.
/// </summary>
protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Did we just return from the AlertMessage activity. The settings screens return no
            // data and still go on to the retry below.
            if(data == null && requestCode != (int)Mode.GPSSettings && requestCode != (int)Mode.ApplicationSettings)
                return;
            AlertMessage.ButtonPressed Pressed = (AlertMessage.ButtonPressed)(data == null ? (int)AlertMessage.ButtonPressed.Right : data.GetIntExtra("Pressed", (int)AlertMessage.ButtonPressed.Right));
            base.OnActivityResult(requestCode, resultCode, data);

            switch ((Mode)requestCode)
            {
                case Mode.ClockIn:
                    EmployeeStartOfDay(Pressed);
                    break;

                case Mode.LunchIn:
                    EmployeeStartOfDay(Pressed);
                    break;

                case Mode.LunchOut:
                    EmployeeStartOfDay(Pressed);
                    break;

                // The guard at the top ensures data is present for agreement replies, so the
                // Switch extra can be read directly.
                case Mode.ClockOutAgreement:
                    chkSwitch = data.GetBooleanExtra("Switch", false);
                    EmployeeEndOfDay(Pressed);
                    break;

                case Mode.ClockOutAdvancePay:
                    PayAdvanceResult(Pressed);
                    break;

                case Mode.ClockOutFacilityApproval:
                    FacilityApprovalResult(Pressed);
                    break;

                case Mode.ClockOutFacilityComments:
                    // The comments are stored first; the signature step under the clock-out
                    // signature code follows whatever the comments screen returned.
                    FacilityComments = data.GetStringExtra("Comments");
                    GetFacilitySignature(Mode.ClockOutFacilitySignature);
                    break;

                // Signature, signer name and title are kept with the current time as the approval
                // time; then the clock-out request is built and sent.
                case Mode.ClockOutFacilitySignature:
                    FacilitySignature = data.GetByteArrayExtra("Signature");
                    FacilityApprovedBy = data.GetStringExtra("ApprovedBy");
                    FacilityTitle = data.GetStringExtra("Title");
                    FacilityApprovedDateTime = DateTime.Now;
                    SaveAcceptSchedule();
                    break;

                case Mode.ClockInAgreement:
                    chkSwitch = data.GetBooleanExtra("Switch", false);
                    EmployeeStartOfDay(Pressed);
                    break;

                case Mode.ClockInFacilityApproval:
                    FacilityInApprovalResult(Pressed);
                    break;

                case Mode.ClockInFacilityComments:
                    FacilityCommentsIn = data.GetStringExtra("Comments");
                    GetFacilitySignature(Mode.ClockInFacilitySignature);
                    break;

                case Mode.ClockInFacilitySignature:
                    FacilitySignatureIn = data.GetByteArrayExtra("Signature");
                    FacilityApprovedByIn = data.GetStringExtra("ApprovedBy");
                    FacilityTitleIn = data.GetStringExtra("Title");
                    FacilityApprovedDateTimeIn = DateTime.Now;
                    SaveAcceptSchedule();
                    break;

                // Returning from either settings screen re-runs the clock handler. GPS1stTry is
                // already false at this point, so a position that is still missing leads to the
                // warning and then to Clockhours.
                case Mode.GPSSettings:
                case Mode.ApplicationSettings:
                    BtnClockAction_Click(null, null);
                    if (apiClient != null)
                        apiClient.Connect();
                    break;
            }
        }
        /// <summary>
        /// Handles replies for clock-in and both lunch codes. Agreeing continues to facility
        /// sign-off only when mode is ClockIn; for other modes the flow stops here. Right shows the
        /// refusal warning naming the action in sMode, and other buttons do nothing.
        /// </summary>
        private void EmployeeStartOfDay(AlertMessage.ButtonPressed button)
        {
            switch (button)
            {
                case AlertMessage.ButtonPressed.Middle:                         // I agree to ClockIn
                    if (mode == Mode.ClockIn)
                    {
                        // This time is sent as DateAcceptedTerms in the upload.
                        AcceptedTerms = DateTime.Now;
                        FacilityInApproval();
                    }
                    break;

                case AlertMessage.ButtonPressed.Right:
                    alert = new AlertBox(this, "Warning!", string.Format(Globals.Messages.Get(Messages.MessageID.ScheduleItem_DontAgree), sMode), "OK", null, null);
                    break;
            }
        }

        /// <summary>
        /// Shows the shift for the facility to check at clock-in, filled from the scheduled start
        /// and end rather than actual times. Its only button, OK, sits in the right slot, and the
        /// reply leads to the comments screen.
        /// </summary>
        private void FacilityInApproval()
        {
            Intent intent = new Intent(this, typeof(AlertMessage));
            intent.PutExtra("Label", "Hand your device to the Charge/Manager for Shift Verification!" + "\r\n\r\n" + string.Format(Globals.Messages.Get(Messages.MessageID.ScheduleItem_FacilityInVerification), Globals.Security.UserInfo.FullName, Convert.ToDateTime(row["DateStarts"]).ToString(), Convert.ToDateTime(row["DateEnds"]).ToString(), string.Format("{0:##} mins", (60 * Convert.ToDouble(row["MealHours"]))), row["UnitDescription"].ToString(), row["JobDescription"].ToString()));
            intent.PutExtra("btnRight", "OK");

            StartActivityForResult(intent, (int)Mode.ClockInFacilityApproval);
        }

        /// <summary>
        /// Ignores which button was pressed and always opens the clock-in comments screen.
        /// </summary>
        private void FacilityInApprovalResult(AlertMessage.ButtonPressed button)
        {
            Intent intent = new Intent(this, typeof(Comments));
            intent.PutExtra("Label", Globals.Messages.Get(Messages.MessageID.ScheduleItem_FacilityInComments));
            StartActivityForResult(intent, (int)Mode.ClockInFacilityComments);
        }

        /// <summary>
        /// Agreeing goes to pay advance when the switch was on, and otherwise straight to facility
        /// sign-off; any other button shows a warning and ends the flow.
        /// </summary>
        private void EmployeeEndOfDay(AlertMessage.ButtonPressed button)
        {
            if (button == AlertMessage.ButtonPressed.Middle)                    // I agree to ClockOut
                if(chkSwitch)
                    PayAdvanceVerify();
                else
                    FacilityApproval();
            else
                alert = new AlertBox(this, "Warning!", string.Format("You will not be able to {0} and will need to contact your Manager.", sMode), "OK", null, null);
        }

        /// <summary>
        /// Asks the worker to accept the advance fee text; the reply sets IsPayAdvance.
        /// </summary>
        private void PayAdvanceVerify()
        {
            Intent intent = new Intent(this, typeof(AlertMessage));
            intent.PutExtra("Label", Globals.Messages.Get(Messages.MessageID.ScheduleItem_PayAdvanceFees));
            intent.PutExtra("btnMiddle", "I Agree");
            intent.PutExtra("btnRight", "I Don't Agree");

            StartActivityForResult(intent, (int)Mode.ClockOutAdvancePay);
        }
        /// <summary>
        /// Middle sets IsPayAdvance, Right clears it, and any other value leaves it unchanged.
        /// Facility approval follows in every case, so declining the fee still continues the
        /// clock-out.
        /// </summary>
        private void PayAdvanceResult(AlertMessage.ButtonPressed button)
        {
            if (button == AlertMessage.ButtonPressed.Middle)
                IsPayAdvance = true;
            else
            if (button == AlertMessage.ButtonPressed.Right)
                IsPayAdvance = false;

            FacilityApproval();
        }

        /// <summary>
        /// The clock-out sign-off text uses the actual DateStarted and DateEnded from row;
        /// Clockhours wrote the end time just before.
        /// </summary>
        private void FacilityApproval()
        {
            Intent intent = new Intent(this, typeof(AlertMessage));
            intent.PutExtra("Label", "Hand your device to the Charge/Manager for Shift Verification!" + "\r\n\r\n" + string.Format(Globals.Messages.Get(Messages.MessageID.ScheduleItem_FacilityVerification), Globals.Security.UserInfo.FullName, Convert.ToDateTime(row["DateStarted"]).ToString(), Convert.ToDateTime(row["DateEnded"]).ToString(), string.Format("{0:##} mins", (60 * Convert.ToDouble(row["MealHours"]))), row["UnitDescription"].ToString(), row["JobDescription"].ToString()));
            intent.PutExtra("btnRight", "OK");

            StartActivityForResult(intent, (int)Mode.ClockOutFacilityApproval);
        }
        /// <summary>
        /// Ignores which button was pressed and always opens the clock-out comments screen.
        /// </summary>
        private void FacilityApprovalResult(AlertMessage.ButtonPressed button)
        {
            Intent intent = new Intent(this, typeof(Comments));
            intent.PutExtra("Label", Globals.Messages.Get(Messages.MessageID.ScheduleItem_FacilityComments));
            StartActivityForResult(intent, (int)Mode.ClockOutFacilityComments);
        }

        /// <summary>
        /// The parameter hides the mode field and becomes the request code, so the same pad serves
        /// clock-in and clock-out and OnActivityResult stores the reply in the matching fields.
        /// </summary>
        private void GetFacilitySignature(Mode mode)
        {
            Intent intent = new Intent(this, typeof(SignaturePad));
            StartActivityForResult(intent, (int)mode);
        }

        /// <summary>
        /// Builds a fresh one-row request each time it runs, so a retry captures new times and the
        /// current position. Every value is set as a column default, and the single NewRow picks it
        /// up.
        /// </summary>
        private void SaveAcceptSchedule()
        {
            ErroredOnSave = false;

            dsOut = new DataSet("FSClient");
            dtTmpOut = new DataTable("VCAcceptSchedule");
            dtTmpOut.Columns.Add("UG", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(Globals.Security.UserInfo.UserGUID.ToString(), Security.clsSecurity.EncryptType.Misc1);
            dtTmpOut.Columns.Add("SI", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(ScheduleID.ToString(), Security.clsSecurity.EncryptType.Misc2);
            // Only the timestamp for the current mode gets the current time; the other three get
            // 1/1/1900, the value read back as unset. A clock-out therefore sends only DateEnded,
            // not the earlier start.
            dtTmpOut.Columns.Add("DateStarted", typeof(DateTime)).DefaultValue = mode == Mode.ClockIn ? DateTime.Now : Convert.ToDateTime("1/1/1900");
            dtTmpOut.Columns.Add("DateLunchStarted", typeof(DateTime)).DefaultValue = mode == Mode.LunchOut ? DateTime.Now : Convert.ToDateTime("1/1/1900");
            dtTmpOut.Columns.Add("DateEnded", typeof(DateTime)).DefaultValue = mode == Mode.ClockOut ? DateTime.Now : Convert.ToDateTime("1/1/1900");
            dtTmpOut.Columns.Add("DateLunchEnded", typeof(DateTime)).DefaultValue = mode == Mode.LunchIn ? DateTime.Now : Convert.ToDateTime("1/1/1900");
            // All eight coordinate columns get the same position from Globals.GPSLocation, or -999
            // when none is held.
            dtTmpOut.Columns.Add("GeoLatStarted", typeof(double)).DefaultValue = Globals.GPSLocation == null ? -999 : Globals.GPSLocation.Latitude;
            dtTmpOut.Columns.Add("GeoLatLunchStarted", typeof(double)).DefaultValue = Globals.GPSLocation == null ? -999 : Globals.GPSLocation.Latitude;
            dtTmpOut.Columns.Add("GeoLongStarted", typeof(double)).DefaultValue = Globals.GPSLocation == null ? -999 : Globals.GPSLocation.Longitude;
            dtTmpOut.Columns.Add("GeoLongLunchStarted", typeof(double)).DefaultValue = Globals.GPSLocation == null ? -999 : Globals.GPSLocation.Longitude;
            dtTmpOut.Columns.Add("GeoLatLunchEnded", typeof(double)).DefaultValue = Globals.GPSLocation == null ? -999 : Globals.GPSLocation.Latitude;
            dtTmpOut.Columns.Add("GeoLatEnded", typeof(double)).DefaultValue = Globals.GPSLocation == null ? -999 : Globals.GPSLocation.Latitude;
            dtTmpOut.Columns.Add("GeoLongLunchEnded", typeof(double)).DefaultValue = Globals.GPSLocation == null ? -999 : Globals.GPSLocation.Longitude;
            dtTmpOut.Columns.Add("GeoLongEnded", typeof(double)).DefaultValue = Globals.GPSLocation == null ? -999 : Globals.GPSLocation.Longitude;
            dtTmpOut.Columns.Add("Comments", typeof(string)).DefaultValue = sComments;
            dtTmpOut.Columns.Add("DateAcceptedTerms", typeof(DateTime)).DefaultValue = AcceptedTerms;
            dtTmpOut.Columns.Add("ApprovedBy", typeof(string)).DefaultValue = sApprovedBy == null ? "" : sApprovedBy;
            dtTmpOut.Columns.Add("DateApproved", typeof(DateTime)).DefaultValue = DateTime.Now;
            dtTmpOut.Columns.Add("ApprovedImage", typeof(byte[])).DefaultValue = DBNull.Value;
            dtTmpOut.Columns.Add("Mode", typeof(int)).DefaultValue = (int)mode;

            // Scheduled times, meal hours and branch are copied from row, so the request still
            // holds them when it is saved and sent later from storage.
            dtTmpOut.Columns.Add("DateStarts", typeof(DateTime)).DefaultValue = Convert.ToDateTime(row["DateStarts"]);
            dtTmpOut.Columns.Add("DateEnds", typeof(DateTime)).DefaultValue = Convert.ToDateTime(row["DateEnds"]);
            dtTmpOut.Columns.Add("MealHours", typeof(double)).DefaultValue = Convert.ToDouble(row["MealHours"]);
            dtTmpOut.Columns.Add("FacilityComments", typeof(string)).DefaultValue = FacilityComments;
            dtTmpOut.Columns.Add("FacilityApprovedBy", typeof(string)).DefaultValue = FacilityApprovedBy;
            dtTmpOut.Columns.Add("FacilityApprovedDateTime", typeof(DateTime)).DefaultValue = FacilityApprovedDateTime;
            dtTmpOut.Columns.Add("FacilitySignature", typeof(byte[])).DefaultValue = FacilitySignature;
            dtTmpOut.Columns.Add("FacilityTitle", typeof(string)).DefaultValue = FacilityTitle;
            // Pay advance is sent as 1 or 0.
            dtTmpOut.Columns.Add("PayAdvance", typeof(short)).DefaultValue = IsPayAdvance ? 1 : 0;
            dtTmpOut.Columns.Add("BranchID", typeof(string)).DefaultValue = row["BranchID"].ToString();

            dtTmpOut.Columns.Add("FacilityCommentsIn", typeof(string)).DefaultValue = FacilityCommentsIn;
            dtTmpOut.Columns.Add("FacilityApprovedByIn", typeof(string)).DefaultValue = FacilityApprovedByIn;
            dtTmpOut.Columns.Add("FacilityApprovedDateTimeIn", typeof(DateTime)).DefaultValue = FacilityApprovedDateTimeIn;
            dtTmpOut.Columns.Add("FacilitySignatureIn", typeof(byte[])).DefaultValue = FacilitySignatureIn;
            dtTmpOut.Columns.Add("FacilityTitleIn", typeof(string)).DefaultValue = FacilityTitleIn;

            dtTmpOut.Rows.Add(dtTmpOut.NewRow());
            dsOut.Tables.Add(dtTmpOut);

            SendData();
        }

        /// <summary>
        /// Shows the progress panel and uploads whatever dsOut holds; it touches views, so it must
        /// be called on the UI thread. Subscribing here pairs with the removal at the top of the
        /// completion handler, so each send gets one callback.
        /// </summary>
        private void SendData()
        {
            txtPrgBottom.Text = "Please Wait!";
            txtPrgTop.Text = "Uploading Timecard Details...";
            rlProgress.Visibility = ViewStates.Visible;

            Globals.ws.VCAcceptScheduleCompleted += Ws_VCAcceptScheduleCompleted;

            Globals.ws.VCAcceptScheduleAsync(dsOut);
        }

        /// <summary>
        /// A cancel or error keeps dsOut so it can be resent or saved. Otherwise the reply must be
        /// one table with one row; its Description is shown under Success when the table name
        /// contains FSSuccess and under Error otherwise. Any other shape shows nothing and leaves
        /// the screen open.
        /// </summary>
        private void Ws_VCAcceptScheduleCompleted(object sender, VCAcceptScheduleCompletedEventArgs e)
        {
            Globals.ws.VCAcceptScheduleCompleted -= Ws_VCAcceptScheduleCompleted;

            RunOnUiThread(() =>
            {
                rlProgress.Visibility = ViewStates.Gone;
            });

            if (e.Cancelled || e.Error != null)
            {
                ErroredOnSave = true;
                RunOnUiThread(() =>
                {
                    alert = new AlertBox(this, "Timed out!", "Connection to the server timed out!\r\n\r\nPlease try again in an area with better Internet access! Also take a screen shot of this screen and send it to Example Staffing.", "Try Again", "Try Later", "Cancel");
                    alert.AlertClick += (sender1, button) =>
                    {
                        switch (button.Button)
                        {
                            case AltertEventArgs.AlertButton.OK:
                                // Retry resends a stored timecard as it was; a fresh one is
                                // rebuilt with fresh times and the current position.
                                if (FromStoredData)
                                    SendData();
                                else
                                    SaveAcceptSchedule();
                                break;

                            // The second button, Try Later, saves dsOut for upload on a later
                            // visit; only a successful save shows the confirmation, and dismissing
                            // it closes the screen.
                            case AltertEventArgs.AlertButton.No:
                                if (Globals.SaveDataSet(this, Globals.StorageType.ScheduleData, dsOut))
                                {
                                    AlertBox alertBox = new AlertBox(this, "Shift Data Saved!", "Your shift data has been saved and can be uploaded at a later time.", "OK", null, null);
                                    alertBox.AlertClick += (sender2, button2) =>
                                    {
                                        Done();
                                    };
                                }
                                break;

                            case AltertEventArgs.AlertButton.Cancel:
                            case AltertEventArgs.AlertButton.Yes:
                                break;
                        }
                    };
                });
                return;
            }

            // The server has answered at this point, so the clock button is hidden and the request
            // disposed, whether the reply reports success or not.
            RunOnUiThread(() =>
            {
                btnClockAction.Visibility = ViewStates.Invisible;
            });

            dsOut.Tables.Clear();
            dsOut.Dispose();
            dtTmpOut.Dispose();

            try
            {
                ds = e.Result;

            }
            catch (Exception)
            {
                ds = null;
            }

            if (ds != null && ds.Tables.Count == 1 && ds.Tables[0].Rows.Count == 1)
            {
                RunOnUiThread(() =>
                {
                    alert = new AlertBox(this, ds.Tables[0].TableName.Contains("FSSuccess") ? "Success" : "Error", ds.Tables[0].Rows[0]["Description"].ToString(), "OK", null, null);
                    alert.AlertClick += (sender1, button) =>
                    {
                        ScheduleCompleted();
                        Done();
                    };
                });
            }
        }

        /// <summary>
        /// On a success reply for a stored timecard, deletes the saved file and clears
        /// FromStoredData, so the stored-data prompt does not return; for a fresh timecard, it
        /// finishes the screen. Error replies do nothing here.
        /// </summary>
        private void ScheduleCompleted()
        {
            if (ds.Tables[0].TableName.Contains("FSSuccess"))
            {
                if (FromStoredData)
                    RunOnUiThread(() =>
                    {
                        alert = new AlertBox(this, "Saved Timecard Uploaded", "You may now continue with this Schedule.", "OK", null, null);
                        File.Delete(Globals.XMLFilesDir + Globals.StorageType.ScheduleData.ToString() + ".xml");
                        FromStoredData = false;
                    });
                else
                    Done();
            }
        }

        /// <summary>
        /// Releases the request if one is present, reports Ok to the calling screen, detaches the
        /// button handlers and finishes.
        /// </summary>
        private void Done()
        {
            if (dsOut != null)
            {
                dsOut.Tables.Clear();
                dsOut.Dispose();
                dtTmpOut.Dispose();
            }
            SetResult(Result.Ok);
            RemoveAlertEvents();
            Finish();
        }

        /// <summary>
        /// Detaches both button click handlers, so taps during or after finishing start nothing.
        /// </summary>
        private void RemoveAlertEvents()
        {
            btnClockAction.Click -= BtnClockAction_Click;
            btnCancel.Click -= BtnCancel_Click;
        }

        /// <summary>
        /// Any update delivered here replaces the shared position that SaveAcceptSchedule reads.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            Globals.GPSLocation = location;
        }

        /// <summary>
        /// Empty members required by ILocationListener.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }

        /// <summary>
        /// Nothing to do on connect, because the position is read on demand in
        /// BtnClockAction_Click.
        /// </summary>
        public void OnConnected(Bundle connectionHint)
        {
        }

        /// <summary>
        /// Suspension and failure are not handled here; the click handler checks IsConnected
        /// instead, so a client that is not connected leads to the no-location path.
        /// </summary>
        public void OnConnectionSuspended(int cause)
        {
        }

        public void OnConnectionFailed(Android.Gms.Common.ConnectionResult result)
        {
        }
    }
}
