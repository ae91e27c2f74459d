/*
 * Fetches the signed-in user's schedule from the web service, lists it newest start first, and
 * opens Schedule_Item for a tapped shift. It first checks that the tapped shift is not already
 * completed and that earlier shifts for the same client were fully clocked in and out. It also
 * uploads a timecard kept on the device as the ScheduleData XML file through VCAcceptSchedule, and
 * deletes that file once the server reports success. Each web service completion handler detaches
 * itself and sends screen changes through RunOnUiThread. Schedule_Adapter draws rows straight from
 * the static DataView dv, which item taps also index, and reuses Schedule_CellView controllers
 * through a numeric tag stored on each cell.
 */
using Android.App;
using Android.Content;
using System;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Util;
using System.Data;
using RalteLor.Security;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using RalteLor.Code;

namespace RalteLor
{

    [Activity(Theme = "@style/Theme.NoTitle", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.AdjustPan)]

    public class Schedule : Activity

    {

        TextView txtPrgTop, txtPrgBottom;
        RelativeLayout rlProgress;
        Button btnDone, btnRefresh, btnUploadTimecard;
        ImageView imageBackground;
        /// <summary>
        /// Holds the most recently created alert. Each new alert replaces it, and any click handler
        /// stays attached only to the instance it was added to.
        /// </summary>
        AlertBox alert;
        /// <summary>
        /// These fields are static, so they are shared by every instance of this screen and outlive
        /// it; the list view and its adapter are not, so they go with the screen.
        /// </summary>
        ListView lstSchedule = null;
        static byte[] byteArr;
        /// <summary>
        /// Replaced by a new adapter on every successful schedule fetch.
        /// </summary>
        Schedule_Adapter Adapter = null;

        static DataTable dtSchedule = null;
        /// <summary>
        /// Static, so it keeps the last fetched table across new instances of this screen until the
        /// next fetch replaces its Table.
        /// </summary>
        static DataView dv = new DataView();
        /// <summary>
        /// Receives both the schedule reply and the upload reply; ScheduleCompleted later reads
        /// whichever reply was stored last.
        /// </summary>
        static DataSet ds = new DataSet();
        static MemoryStream stream = null;
        static Android.Graphics.Bitmap img = null;
        /// <summary>
        /// The timecard payload for VCAcceptSchedule, loaded from the stored file. A failed call
        /// keeps it so the retry and save choices can reuse it; a completed call clears and
        /// disposes it.
        /// </summary>
        DataSet dsOut;
        DataTable dtTmpOut;
        /// <summary>
        /// Set by each Upload Timecard tap, so every successful upload from here is treated as
        /// coming from the stored file.
        /// </summary>
        bool FromStoredData = true;
        bool ErroredOnSave;
 
        #region " Layout / Data functions"

        /// <summary>
        /// The views are looked up before the theme and events use them, and the fetch starts last,
        /// once the progress overlay and list exist.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)

        {

            base.OnCreate(savedInstanceState);

            // Create your application here

            SetContentView(Resource.Layout.Schedule);

            SetupOutlets();

            SetupTheme();

            SetupLabels();

            SetupEvents();

            RefreshSchedule();

        }

        /// <summary>
        /// Shows the progress overlay and moves the request building to a thread pool thread, so
        /// the package lookup and encryption in SetupAdapter do not run on the UI thread. The
        /// completion handler hides the overlay on success.
        /// </summary>
        private void RefreshSchedule()
        {

            txtPrgTop.Text = "Retreiving Schedule...";
            txtPrgBottom.Text = "";
            rlProgress.Visibility = ViewStates.Visible;

            ThreadPool.QueueUserWorkItem(o => SetupAdapter());

        }

        /// <summary>
        /// Builds an "FSClient" request with one "VCGetSchedule" table that holds three encrypted
        /// values: the user GUID, the app's version code, and the platform name, each with its own
        /// EncryptType. The local ds hides the static field, so building a request never overwrites
        /// the last stored reply.
        /// </summary>
        private void SetupAdapter()
        {
                      
            DataSet ds = new DataSet("FSClient");

            DataTable dt = new DataTable("VCGetSchedule");

            dt.Columns.Add("UG", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(Globals.Security.UserInfo.UserGUID.ToString(), clsSecurity.EncryptType.Misc1);
            dt.Columns.Add("V", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Application.Context.ApplicationContext.PackageName, 0).VersionCode.ToString(), clsSecurity.EncryptType.Misc4);
            dt.Columns.Add("O", typeof(string)).DefaultValue = Globals.Security.StringEncrypt("Android", clsSecurity.EncryptType.Misc3);

            // NewRow picks up each column's DefaultValue, so this single row carries all three
            // encrypted values.
            dt.Rows.Add(dt.NewRow());
            ds.Tables.Add(dt);

            // The handler is attached before the call starts, so it is already listening when the
            // completion is raised. It detaches itself on arrival, and each refresh attaches it
            // again.
            Globals.ws.VCGetScheduleCompleted += Ws_VCGetScheduleCompleted;
            Globals.ws.VCGetScheduleAsync(ds);

        }

        /// <summary>
        /// On a failed or cancelled call, it shows a timeout alert whose button closes the screen,
        /// and the progress overlay stays up behind that alert. On an "FSResults" reply with one
        /// table, it binds that table to the list and warns when there are no rows. On an "FSError"
        /// reply, it shows the server's description.
        /// </summary>
        private void Ws_VCGetScheduleCompleted(object sender, wsRalteLor.VCGetScheduleCompletedEventArgs e)
        {

            // Detaching first leaves exactly one handler per refresh. Without it, repeated
            // refreshes would stack handlers, and each completion would bind the list several
            // times.
            Globals.ws.VCGetScheduleCompleted -= Ws_VCGetScheduleCompleted;

            // Check to see if the connection timed out
            if(e.Cancelled || e.Error != null)
            {

                RunOnUiThread(() =>
                {

                    // Create the alert message for the system
                    // We will create a new alert so that we can set the "Click" action and have something to do after
                    alert = new AlertBox(
                                    this, 
                                    "Timed out!",
                                    "Connection to the server timed out!\r\n\r\nPlease try again in an area with better Internet access! Also take a screen shot of this screen and send it to Brightline.",
                                    "OK",
                                    null,
                                    null
                                  );

                    alert.AlertClick += (object sender1, AltertEventArgs button) =>
                    {

                        RemoveEvents();
                        Finish();

                    };

                });

                return;

            }

            // Stored in the static field, so every instance of this screen sees this reply.
            ds = e.Result;

            RunOnUiThread(() =>
            {

                rlProgress.Visibility = ViewStates.Gone;

            });

            // Any other shape, such as a null reply, another name or more than one table, only
            // hides the overlay and leaves the current list as it was.
            if (ds != null  && ds.DataSetName == "FSResults" && ds.Tables.Count == 1)
            {
                                
                // The single table is looked up by its name, "FSSchedule", not by its position.
                DataTable dtResults = ds.Tables["FSSchedule"];

                                RunOnUiThread(() =>
                {

                                        // The shared view changes here, on the UI thread, where
                                        // the list reads it.
                                        dv.Table = dtResults;
                                        // Sorts newest start first, with ties broken by Name. Item
                                        // taps index dv by list position, so the adapter must read
                                        // this same view for positions to line up with rows.
                                        dv.Sort = "DateStarts DESC, [Name]";

                                        Adapter = new Schedule_Adapter(this, dv);

                                        // Adapter.dataView is the same object as dv, so this line
                                        // applies the same sort again.
                                        Adapter.dataView.Sort = "DateStarts DESC, [Name]";

                                        lstSchedule.Adapter = Adapter;
                                    lstSchedule.ScrollBy(0, 1);

                });

                // Runs after the list has been bound and tells the user that shifts show up only
                // close to their start time.
                if (dtResults.Rows.Count == 0)
                {
                    RunOnUiThread(() =>
                    {
                        alert = new AlertBox(
                                                        this,
                                                        "CLOCK IN UNAVAILABLE!",
                                                        "Your shift will NOT SHOW in this app until right before your scheduled start time - up to 30 minutes prior!\r\n\r\nIf you are scheduled, but your shift is not showing up, OR if you need to clock in immediately, CALL BRIGHTLINE ASAP!\r\n\r\nKC # (555)010-0100\r\n24/7/365",
                                                        "OK",
                                                        null,
                                                        null
                                                    );

                    });
                }
                
            }
            else if (ds != null && ds.DataSetName == "FSError" && ds.Tables.Count == 1)
            {

                // The first row's Description column of an "FSError" reply becomes the alert text.
                RunOnUiThread(() =>
                {

                    alert = new AlertBox(
                                    this,
                                    "",
                                    ds.Tables[0].Rows[0]["Description"].ToString(),
                                    "OK",
                                    null,
                                    null
                               );

                });

            }
            
        }

        public void Dispose()
        {

            RemoveEvents();

        }
        
        /// <summary>
        /// The done button and background image are looked up by PickerDateType ids, so the
        /// Schedule layout must hold views with those ids. Otherwise SetupTheme and SetupEvents
        /// fail on a null view.
        /// </summary>
        private void SetupOutlets()
        {

            txtPrgTop = FindViewById<TextView>(Resource.Id.SchedulePrg_txtTop);
            txtPrgBottom = FindViewById<TextView>(Resource.Id.SchedulePrg_txtBottom);
            rlProgress = FindViewById<RelativeLayout>(Resource.Id.Schedule_rlProgress);
            btnDone = FindViewById<Button>(Resource.Id.PickerDateType_buttonDone);

            btnRefresh = FindViewById<Button>(Resource.Id.ScheduleMain_buttonRefresh);
            btnUploadTimecard = FindViewById<Button>(Resource.Id.ScheduleMain_buttonUploadTimecard);
            
            lstSchedule = FindViewById<ListView>(Resource.Id.ScheduleMain_lstSchedule);

            imageBackground = FindViewById<ImageView>(Resource.Id.PickerDateType_Background);

            // The upload button is shown only while the stored ScheduleData XML file exists.
            // OnActivityResult repeats this check, so the button follows the file after each
            // return from Schedule_Item.
            if (System.IO.File.Exists(Globals.XMLFilesDir + Globals.StorageType.ScheduleData.ToString() + ".xml"))
            {
                btnUploadTimecard.Visibility = ViewStates.Visible;
            }
            else
            {
                btnUploadTimecard.Visibility = ViewStates.Invisible;
            }

        }

        private void SetupTheme()
        {
            
            imageBackground.SetBackgroundDrawable(Globals.ImageBackground);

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
            
            btnDone.Click += btnDone_Click;

            btnRefresh.Click += BtnRefresh_Click;
            btnUploadTimecard.Click += BtnUploadTimecard_Click;

            lstSchedule.Scroll += lstSchedule_Scroll;
            lstSchedule.ItemClick += lstSchedule_ItemClick;
            lstSchedule.ScrollStateChanged += lstSchedule_ScrollStateChanged;

        }

        /// <summary>
        /// A null result from Globals.LoadDataSet means nothing was loaded, and the tap does
        /// nothing.
        /// </summary>
        private void BtnUploadTimecard_Click(object sender, EventArgs e)
        {

            dsOut = Globals.LoadDataSet(this, Globals.StorageType.ScheduleData);

            if (dsOut != null)
            {

                FromStoredData = true;
                SendData();

            }

        }

        private void BtnRefresh_Click(object sender, EventArgs e)
        {

            RefreshSchedule();

        }

        /// <summary>
        /// Detaches the handlers before reporting Canceled and closing the screen.
        /// </summary>
        private void btnDone_Click(object sender, EventArgs e)
        {
            
            Dispose();

            SetResult(Result.Canceled);

            Finish();
            
        }       
        
        protected override void OnResume()
        {
            
            base.OnResume();

        }

        /// <summary>
        /// The empty catch swallows any failure while detaching, so callers always go on to Finish.
        /// </summary>
        private void RemoveEvents()
        {

            try
            {

                btnRefresh.Click -= BtnRefresh_Click;
                btnDone.Click -= btnDone_Click;
                lstSchedule.Scroll -= lstSchedule_Scroll;
                lstSchedule.ItemClick -= lstSchedule_ItemClick;
                lstSchedule.ScrollStateChanged -= lstSchedule_ScrollStateChanged;

            }
            catch { }
            
        }

        #endregion

        private void lstSchedule_Scroll(object sender, AbsListView.ScrollEventArgs e)
        {
            
        }

        private void lstSchedule_ScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
        {

        }

        /// <summary>
        /// e.Position indexes the shared dv directly; this works because the adapter draws its rows
        /// from that same view in the same order.
        /// </summary>
        private void lstSchedule_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            DataRow row = dv[e.Position].Row;

            // Check to see if the record has been submitted already
            if (row["DateEnded"] != DBNull.Value)
            {
                
                // A DateEnded that is DBNull or falls in year 1900 counts as not completed. Any
                // other value blocks a new clock-in.
                if (Convert.ToDateTime(row["DateEnded"]).Year != 1900)
                {

                    alert = new AlertBox(this, "", "This Scheduled Item has already been Completed!\nPlease contact your Manager to have them adjust this record as needed.", "OK", null, null);

                    // The completed shift still opens, in Completed mode, but only after the user
                    // taps the notice.
                    alert.AlertClick += (object sender1, AltertEventArgs button) =>
                    {
                                                    
                        Intent i = new Intent(this, typeof(Schedule_Item));

                        i.PutExtra("ScheduleID", row["ScheduleID"].ToString());
                        i.PutExtra("Mode", (int)Schedule_Item.Mode.Completed);

                        StartActivityForResult(i, 0);

                    };

                    return;

                }

            }

            // Determine if they clocked out of the previous schedule with the same client
            DataView dvResults = new DataView(dv.Table);

            // Finds earlier shifts for the same client that end at or before this one starts;
            // quotes in the client id are doubled to keep the filter valid, and the date is written
            // in the invariant form that the filter reads whatever the device's culture.
            dvResults.RowFilter = "CltID='" + row["CltID"].ToString().Replace("'", "''") + "' AND DateEnds<=#" + Convert.ToDateTime(row["DateStarts"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + "#";
            // Orders the earlier shifts latest-ending first, so the nearest earlier shift is
            // checked first.
            dvResults.Sort = "DateEnds DESC";


            // An earlier shift passes only when both DateStarted and DateEnded are non-null and
            // not in year 1900. For example, a row with a real DateStarted and a DBNull DateEnded
            // falls through every check to the alert. A shift never started blocks in the same
            // way.
            for (int i = 0; i < dvResults.Count; i++)
            {

                if(dvResults[i].Row["DateStarted"] != DBNull.Value)
                {

                    if (Convert.ToDateTime(dvResults[i].Row["DateStarted"]).Year != 1900)
                    {

                        if (dvResults[i].Row["DateEnded"] != DBNull.Value)
                        {

                            if (Convert.ToDateTime(dvResults[i].Row["DateEnded"]).Year != 1900)
                            {

                                continue;

                            }

                        }

                    }

                }

                alert = new AlertBox(
                                        this, 
                                        "",
                                        "You MUST Clock Out FULLY from the previous shift before clocking into this one\r\n\r\nPlease MAKE SURE to click \"Refresh\" to get the latest shift data and try again.",
                                        "OK", 
                                        null, 
                                        null
                                    );

                return;

            }

            // Reached only when no earlier shift for the client blocked the tap. No Mode extra is
            // sent, so Schedule_Item uses its own default.
            Intent intent = new Intent(this, typeof(Schedule_Item));

            intent.PutExtra("ScheduleID", row["ScheduleID"].ToString());

            StartActivityForResult(intent, 0);

        }
              
        /// <summary>
        /// Both screens started from here use request code 0. Any return, whatever its result code,
        /// re-checks the stored file for the upload button, but the schedule list is not fetched
        /// again.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {

            base.OnActivityResult(requestCode, resultCode, data);

            if (System.IO.File.Exists(Globals.XMLFilesDir + Globals.StorageType.ScheduleData.ToString() + ".xml"))
            {
                btnUploadTimecard.Visibility = ViewStates.Visible;
            }
            else
            {
                 btnUploadTimecard.Visibility = ViewStates.Invisible;
            }

        }
        
        #region "Save Data to Web"

        /// <summary>
        /// Runs on the UI thread, because its callers are the upload button tap and the retry
        /// alert. It shows the overlay, attaches the completion handler, and sends dsOut.
        /// </summary>
        private void SendData()
        {

            txtPrgBottom.Text = "Please Wait!";
            txtPrgTop.Text = "Uploading Timecard Details...";

            rlProgress.Visibility = ViewStates.Visible;

            Globals.ws.VCAcceptScheduleCompleted += Ws_VCAcceptScheduleCompleted;
            Globals.ws.VCAcceptScheduleAsync(dsOut);

        }

        private void Ws_VCAcceptScheduleCompleted(object sender, wsRalteLor.VCAcceptScheduleCompletedEventArgs e)
        {

            // Detaching here means a retry through SendData attaches exactly one handler again.
            Globals.ws.VCAcceptScheduleCompleted -= Ws_VCAcceptScheduleCompleted;

            RunOnUiThread(() =>
            {
                rlProgress.Visibility = ViewStates.Gone;
            });

            // Check to see if the connection timed out
            if (e.Cancelled || e.Error != null)
            {

                ErroredOnSave = true;

                RunOnUiThread(() =>
                {
                    
                    // Create the alert message for the system
                    // We will create a new alert so that we can set the "Click" action and have something to do after
                    alert = new AlertBox(
                                    this,
                                    "Timed out!",
                                    "Connection to the server timed out!\r\n\r\nPlease try again in an area with better Internet access! Also take a screen shot of this screen and send it to Brightline.",
                                    "Try Again",
                                    "Try Later",
                                    "Cancel"
                                  );
                    
                    // The OK button resends the same dsOut. No saves dsOut through
                    // Globals.SaveDataSet and, after a confirmation tap, closes the screen through
                    // Done. Any other button only dismisses the alert and leaves dsOut in place.
                    alert.AlertClick += (object sender1, AltertEventArgs button) =>
                    {

                        switch (button.Button)
                        {

                            case AltertEventArgs.AlertButton.OK:

                                SendData();

                                break;

                            case AltertEventArgs.AlertButton.No:
                                                                
                                if (Globals.SaveDataSet(this, Globals.StorageType.ScheduleData, dsOut))
                                {

                                    AlertBox alert = new AlertBox(
                                                                    this, 
                                                                    "Shift Data Saved!", 
                                                                    "Your shift data has been saved and can be uploaded at a later time.", 
                                                                    "OK", 
                                                                    null, 
                                                                    null
                                                                  );
                                    alert.AlertClick += (object sender2, AltertEventArgs button2) =>
                                    {

                                        Done();

                                    };

                                }

                                break;

                            default:

                                break;

                        }

                    };

                });

                return;

            }

            // Reached only when the call completed, so the payload is cleared and released
            // whatever the server answered.
            dsOut.Tables.Clear();
            dsOut.Dispose();
            dsOut = null;
            if (dtTmpOut != null)
            {
                dtTmpOut.Dispose();
            }

            // Reading Result throws when the call faulted. The catch turns any such throw into a
            // null reply, so nothing further is shown.
            try
            {
                ds = e.Result;
            }
            catch
            {
                ds = null;
            }

            // Only a reply with one table and one row is shown. Its title is "Success" when the
            // table name contains "FSSuccess", and "Error" otherwise. Any other shape ends with
            // the overlay hidden and no message.
            if (ds != null && ds.Tables.Count == 1 && ds.Tables[0].Rows.Count == 1)
            {

                RunOnUiThread(() =>
                {

                    alert = new AlertBox(
                                            this,
                                            (ds.Tables[0].TableName.Contains("FSSuccess")) ? "Success" : "Error",
                                            ds.Tables[0].Rows[0]["Description"].ToString(),
                                            "OK",
                                            null,
                                            null
                                          );

                    alert.AlertClick += (object sender1, AltertEventArgs button) =>
                    {

                        ScheduleCompleted();

                    };

                });
                
            }

        }

        /// <summary>
        /// Runs when the user taps the result alert and reads the static ds, so it relies on ds
        /// still holding this upload's reply. An "FSSuccess" reply with FromStoredData set deletes
        /// the stored file, hides the upload button and keeps the screen open. Otherwise a success
        /// closes the screen through Done, and an error does nothing more.
        /// </summary>
        private void ScheduleCompleted()
        {

            if (ds.Tables[0].TableName.Contains("FSSuccess"))
            {

                // Check to see if this data was from a stored file
                if (FromStoredData)
                {

                    RunOnUiThread(() =>
                    {

                        alert = new AlertBox(
                                                this, 
                                                "Saved Timecard Uploaded", 
                                                "You may now continue with this Schedule.", 
                                                "OK", 
                                                null, 
                                                null
                                            );

                        // The file is deleted only after the server reports success, so a failed
                        // upload leaves it in place for another try.
                        System.IO.File.Delete(Globals.XMLFilesDir + Globals.StorageType.ScheduleData.ToString() + ".xml");
                        btnUploadTimecard.Visibility = ViewStates.Invisible;
                        FromStoredData = false;

                    });

                    return;

                }

                Done();

            }

        }

        /// <summary>
        /// Releases any payload that is still held, reports Ok to the caller, detaches the handlers
        /// and closes the screen.
        /// </summary>
        private void Done()
        {

            if (dsOut != null)
            {

                dsOut.Tables.Clear();
                dsOut.Dispose();
                if (dtTmpOut != null)
                {
                    dtTmpOut.Dispose();
                }

            }

            SetResult(Result.Ok);

            RemoveEvents();

            Finish();

        }

        #endregion

    }

    /// <summary>
    /// Serves rows straight from the DataView it is given, with no copy of its own, so Count and
    /// each position follow that view's current sort and filter.
    /// </summary>
    class Schedule_Adapter : BaseAdapter<DataRow>
    {

        /// <summary>
        /// Keys are assigned in creation order: 0, 1, 2 and so on. Each key is also stored as the
        /// Tag of its cell's background image. For example, the first three calls with no
        /// convertView create keys 0, 1 and 2, and a recycled view whose image Tag is 1 maps back
        /// to controller 1.
        /// </summary>
        Dictionary<int, Schedule_CellView> controllers;
        Activity context = null;

        public DataView dataView;

        public Schedule_Adapter(Activity context, DataView dataView) : base()
        {

            this.context = context;
            this.dataView = dataView;
            this.controllers = new Dictionary<int, Schedule_CellView>();

        }

        public override long GetItemId(int position)
        {

            return position;

        }

        public override DataRow this[int position]
        {

            get { return dataView[position].Row; }

        }

        public override int Count
        {

            get { return dataView.Count ; }

        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            
            DataRow row = dataView[position].Row;

            Schedule_CellView controller;

            if (convertView == null)
            {

                controller = new Schedule_CellView(context, row);
                controller.imageBackground.Tag = controllers.Count;
                controllers.Add(controllers.Count, controller);

            }
            else
            {

                // A recycled view is expected to come from this adapter. If its tag is not a known
                // key, TryGetValue leaves controller null.
                controllers.TryGetValue(Convert.ToInt32(convertView.FindViewById<ImageView>(Resource.Id.PickerDateType_Background).Tag), out controller);

            }
            
            // Any failure while formatting a row, such as a missing column or a date that does not
            // parse, blanks all six labels and logs the exception instead of breaking the list.
            try
            {

                controller.lblJob.Text = "Working As: " + ((row["JobDescription"] == DBNull.Value) ? "" : row["JobDescription"].ToString());
                controller.lblAddress.Text = ((row["AddressFull"] == DBNull.Value) ? "" : row["AddressFull"].ToString());
                controller.lblCompany.Text = ((row["Name"] == DBNull.Value) ? "" : row["Name"].ToString());
                // The date is turned into a string and parsed back under the current culture, then
                // written with "g", the short date and short time pattern.
                controller.lblDateEnds.Text = "Ends: " + ((row["DateEnds"] == DBNull.Value) ? "" : Convert.ToDateTime(row["DateEnds"].ToString()).ToString("g"));
                controller.lblDateStarts.Text = "Starts: " + ((row["DateStarts"] == DBNull.Value) ? "" : Convert.ToDateTime(row["DateStarts"].ToString()).ToString("g"));
                controller.lblUnit.Text = "Unit: " + ((row["UnitDescription"] == DBNull.Value) ? "" : row["UnitDescription"].ToString());

            }
            catch (Exception ex)
            {

                controller.lblJob.Text = "";
                controller.lblAddress.Text = "";
                controller.lblCompany.Text = "";
                controller.lblDateEnds.Text = "";
                controller.lblDateStarts.Text = "";
                controller.lblUnit.Text = "";

                System.Console.WriteLine(ex);

            }

            return controller.view; 

        }

    }

    class Schedule_AdapterViewHolder : Java.Lang.Object
    {

    }

    /// <summary>
    /// Inflates one schedule cell and holds its label views for the adapter to fill in. The row
    /// passed at creation is kept in dr, but a reused controller shows other rows, so the adapter
    /// writes the labels from the current row every time.
    /// </summary>
    class Schedule_CellView
    {

        public ImageView imageBackground;
        public TextView lblCompany, lblAddress, lblJob, lblDateStarts, lblDateEnds, lblUnit;
        public View view;
        public DataRow dr;
        public Activity context;

        public Schedule_CellView(Activity context, DataRow row)
        {

            this.context = context;

            // Inflating with a null parent means the root's layout parameters are not applied
            // against any parent at this point.
            this.view = context.LayoutInflater.Inflate(Resource.Layout.Schedule_CellView, null);

            this.dr = row;
            SetupOutlets();

            SetupTheme();

            SetupLabels();

            SetupEvents();

        }

        public void Dispose()
        {

            RemoveEvents();

        }

        private void SetupOutlets()
        {
            
            this.imageBackground = view.FindViewById<ImageView>(Resource.Id.PickerDateType_Background);
            
            this.lblCompany = view.FindViewById<TextView>(Resource.Id.ScheduleItem_lblCompany);
            this.lblAddress = view.FindViewById<TextView>(Resource.Id.ScheduleItem_lblAddress);
            this.lblJob = view.FindViewById<TextView>(Resource.Id.ScheduleItem_lblJob);
            this.lblDateStarts = view.FindViewById<TextView>(Resource.Id.ScheduleItem_lblDateStarts);
            this.lblDateEnds = view.FindViewById<TextView>(Resource.Id.ScheduleItem_lblDateEnds);
            this.lblUnit = view.FindViewById<TextView>(Resource.Id.ScheduleItem_lblUnit);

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

        }

        private void buttonSelectTrex_Click(object sender, EventArgs e)
        {
                        
        }

        private void RemoveEvents()
        {

        }
        
    }

}
