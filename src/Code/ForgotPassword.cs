/*
 * Walks a user through a two-step password recovery against the shared client in Globals.ws. The
 * first tap of the single button sends the encrypted email and receives a security question plus
 * an index. The button's Tag then changes from 0 to 1, so the next tap sends the email, the
 * encrypted answer and that index. One completion handler serves both steps, branching on the
 * returned DataSet's name and SuccessCode. Done closes the screen with Result.Ok, and Tries counts
 * the wrong answers still allowed.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Data;
using RalteLor.wsRalteLor;
using RalteLor.Security;
using Java.Lang;
using RalteLor;
using RalteLor.Utilities;
using Android.Views.InputMethods;

namespace RalteLor.Code
{
	[Activity (Theme="@style/Theme.NoTitle", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]			
	public class ForgotPassword : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			imm = (InputMethodManager)GetSystemService (Context.InputMethodService);

			SetContentView (Resource.Layout.ForgotPassword);

			SetupOutlets ();
			SetupTheme ();
			SetupEvents ();

			// Starts at step 0: the answer row is hidden, the button offers the question lookup,
			// and the progress overlay stays hidden until a request is sent.
			RL3.Visibility = ViewStates.Gone;
			btnSendPasscode.Text = "Forgot Password";
			btnSendPasscode.Tag = 0;

			txtPrgTop.Text = "Verifying...";
			txtPrgBottom.Text = "";
			rlProgress.Visibility = ViewStates.Gone;
		}

		void SetupOutlets ()
		{
			txtPrgTop = FindViewById<TextView> (Resource.Id.txtPrgTop);
			txtPrgBottom = FindViewById<TextView> (Resource.Id.txtPrgBottom);
			rlProgress = FindViewById<RelativeLayout> (Resource.Id.rlProgress);
			imageBackground = FindViewById<ImageView> (Resource.Id.imageBackground);
			txtEmail = FindViewById<TextView> (Resource.Id.txtEmail);
			txtQuestion = FindViewById<TextView> (Resource.Id.txtQuestion);
			txtAnswer = FindViewById<TextView> (Resource.Id.txtAnswer);
			RL3 = FindViewById<RelativeLayout> (Resource.Id.RL3);
			btnSendPasscode = FindViewById<Button> (Resource.Id.btnSendPasscode);
		}

		void SetupTheme ()
		{
		}

		void SetupEvents ()	
		{
			btnSendPasscode.Click += BtnSendPasscode_Click;
		}

		void RemoveEvents ()	
		{
			btnSendPasscode.Click -= BtnSendPasscode_Click;
		}

		void BtnSendPasscode_Click (object sender, EventArgs e)
		{
			// The email box is locked on the first tap, so the address sent with the answer is the
			// one the question was fetched for.
			txtEmail.Enabled = false;

			// Tag holds the current step: "0" fetches the question and "1" submits the answer. It
			// is compared through ToString because the tag comes back as an object.
			if (btnSendPasscode.Tag.ToString () == "0")
			{
				txtPrgTop.Text = "Retreiving Questions...";
				rlProgress.Visibility = ViewStates.Visible;

				// The request is one table with one row whose values all come from the column
				// defaults, so each DefaultValue is set before NewRow is added.
				DataSet dsNP = new DataSet ("FSClient");
				DataTable dtTable = new DataTable ("FSForgotPassword");
				dtTable.Columns.Add ("E", typeof (string)).DefaultValue = Globals.Security.StringEncrypt (txtEmail.Text, clsSecurity.EncryptType.general);
				dtTable.Rows.Add (dtTable.NewRow ());
				dsNP.Tables.Add (dtTable);

				// Attached for each request and detached at the start of the completion, so the
				// shared client does not keep calling this screen back after its reply.
				Globals.ws.VCForgotPasswordCompleted += Ws_VCForgotPasswordCompleted;
				Globals.ws.VCForgotPasswordAsync (dsNP);
			}
			else if (btnSendPasscode.Tag.ToString () == "1")
			{
				txtPrgTop.Text = "Validating Answer...";
				rlProgress.Visibility = ViewStates.Visible;
				DataSet dsNP = new DataSet ("FSClient");
				DataTable dtTable = new DataTable ("FSForgotPassword");
				dtTable.Columns.Add ("E", typeof (string)).DefaultValue = Globals.Security.StringEncrypt (txtEmail.Text.Trim (), clsSecurity.EncryptType.general);
				dtTable.Columns.Add ("A", typeof (string)).DefaultValue = Globals.Security.StringEncrypt (txtAnswer.Text.Trim (), clsSecurity.EncryptType.Misc4); 
				// sIndex is the "I" value that came back with the question, sent back unchanged
				// with the answer.
				dtTable.Columns.Add ("I", typeof (string)).DefaultValue = sIndex;
				dtTable.Rows.Add (dtTable.NewRow ());
				dsNP.Tables.Add (dtTable);

				Globals.ws.VCForgotPasswordCompleted += Ws_VCForgotPasswordCompleted;
				Globals.ws.VCForgotPasswordAsync (dsNP);
			}
		}

		void Ws_VCForgotPasswordCompleted (object sender, VCForgotPasswordCompletedEventArgs e)
		{
			Globals.ws.VCForgotPasswordCompleted -= Ws_VCForgotPasswordCompleted;

			RunOnUiThread (() => {
				rlProgress.Visibility = ViewStates.Gone;
				imm.HideSoftInputFromWindow (txtAnswer.WindowToken, HideSoftInputFlags.None);
				imm.HideSoftInputFromWindow (txtEmail.WindowToken, HideSoftInputFlags.None);
				imm.HideSoftInputFromWindow (txtQuestion.WindowToken, HideSoftInputFlags.None);
			});

			// A failed or cancelled call has no result and is reported as no connection below.
			ds = e.Error == null && !e.Cancelled ? e.Result : null;

			// "FSResults" carries either the question (a "Question" column) or an answer verdict
			// in SuccessCode, and "FSSuccess" carries only a verdict. Anything else, including a
			// null from a failed call, ends in an error alert.
			if (ds != null && ds.DataSetName == "FSResults" && ds.Tables.Count == 1 && ds.Tables [0].Rows.Count > 0)
			{
				RunOnUiThread (() => {
					if (ds.Tables [0].Columns.Contains ("Question"))
					{
						// The question arrives encrypted twice with Misc1, so it is decrypted
						// twice.
						txtQuestion.Text = Globals.Security.StringDecrypt (Globals.Security.StringDecrypt (ds.Tables [0].Rows [0] ["Question"].ToString (), clsSecurity.EncryptType.Misc1), clsSecurity.EncryptType.Misc1);
						btnSendPasscode.Tag = 1;
						btnSendPasscode.Text = "Send Temporary Password";
						sIndex = ds.Tables [0].Rows [0] ["I"].ToString ();
						// A "1st time" question needs no answer: the row stays hidden, the answer
						// is filled in and the click handler runs again at once. Because Tag was
						// set to 1 just above, that call takes the answer branch.
						if (Globals.Security.StringDecrypt (Globals.Security.StringDecrypt (ds.Tables [0].Rows [0] ["Question"].ToString (), clsSecurity.EncryptType.Misc1), clsSecurity.EncryptType.Misc1).ToLower () == "1st time")
						{
							RL3.Visibility = ViewStates.Gone;
							txtAnswer.Text = "1st Time";
							BtnSendPasscode_Click (null, null);
						}
						else
						{
							RL3.Visibility = ViewStates.Visible;
						}
					}
					else
					{
						switch (ds.Tables [0].Rows [0] ["SuccessCode"].ToString ())
						{
							case "200":
								// Tries starts at 2: the first wrong answer reports 2 more tries
								// and the second reports 1. The third, with Tries at 0, closes the
								// screen through Done without a message.
								if (Tries != 0)
								{
									alert = new AlertBox (this, "Invalid", "The answer is incorrect. You have " + Tries.ToString () + " more tries!", "OK", null, null);
									alert.AlertClick += delegate (object sender1, AltertEventArgs button) {
										alert = null;
									};
									Tries--;
								}
								else
								{
									RunOnUiThread (() => {
										Done ();
									});
								}
								;
								break;
							case "201":
								// Code 201 shows the service's description and closes the screen
								// once the alert is dismissed.
								alert = new AlertBox (this, "Success!", ds.Tables [0].Rows [0] ["Description"].ToString (), "OK", null, null);
								alert.AlertClick += delegate (object sender1, AltertEventArgs button) {
									alert = null;
									Done ();
								};
								break;
						}
					}
				});
			}
			else if (ds != null && ds.DataSetName == "FSSuccess")
			{
				RunOnUiThread (() => {
					switch (ds.Tables [0].Rows [0] ["SuccessCode"].ToString ())
					{
						case "200":
							if (Tries != 0)
							{
								alert = new AlertBox (this, "Invalid", "The answer is incorrect. You have " + Tries.ToString () + " more tries!", "OK", null, null);
								alert.AlertClick += delegate (object sender1, AltertEventArgs button) {
									alert = null;
								};
								Tries--;
							}
							else
							{
								Done ();
							}
							;
							break;
						// Codes 1 and 202 are handled like 201 above.
						case "1":
						case "202":
							alert = new AlertBox (this, "Success!", ds.Tables [0].Rows [0] ["Description"].ToString (), "OK", null, null);
							alert.AlertClick += delegate (object sender1, AltertEventArgs button) {
								alert = null;
								Done ();
							};
							break;
					}
				});
			}
			else
			{
				// A reply that has a first row shows its Description; only a reply with no rows,
				// or a null result, gets the fixed connection message.
				string message = ds != null && ds.Tables.Count > 0 && ds.Tables [0].Rows.Count > 0
					? ds.Tables [0].Rows [0] ["Description"].ToString ()
					: "It seems like your are not able to connect to the Service.\r\nPlease try again later.";
				RunOnUiThread (() => {
					alert = new AlertBox (this, "Error!", message, "OK", null, null);
					alert.AlertClick += delegate (object sender1, AltertEventArgs button) {
						alert = null;
						Done ();
					};
				});
			}

			if (ds != null)
				ds.Dispose ();
			ds = null;
		}

		/// <summary>
		/// Closes with Result.Ok whatever the outcome, after detaching the button handler and
		/// hiding the keyboard. It is wrapped in RunOnUiThread so it can be called from inside or
		/// outside the UI thread.
		/// </summary>
		void Done ()
		{
			RunOnUiThread (() => {
				RemoveEvents ();
				SetResult (Result.Ok);
				imm.HideSoftInputFromWindow (txtAnswer.WindowToken, HideSoftInputFlags.None);
				imm.HideSoftInputFromWindow (txtEmail.WindowToken, HideSoftInputFlags.None);
				imm.HideSoftInputFromWindow (txtQuestion.WindowToken, HideSoftInputFlags.None);
				Finish ();
			});
		}

		/// <summary>
		/// Wrong answers still allowed before the screen closes; see the "200" branches.
		/// </summary>
		int Tries = 2;
		TextView txtPrgTop;
		TextView txtPrgBottom;
		RelativeLayout rlProgress;
		public ImageView imageBackground;
		public TextView txtEmail;
		public TextView txtQuestion;
		public TextView txtAnswer;
		public Button btnSendPasscode;
		public RelativeLayout RL3;
		DataSet ds;
		DataView dv;
		RalteLor.Utilities.ProgressView progress;
		InputMethodManager imm;
		string sIndex = "";
		AlertBox alert;
	}
}
