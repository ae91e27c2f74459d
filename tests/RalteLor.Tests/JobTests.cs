// One test per job of DESIGN.md, each driving the app from its screens on the console device against
// the FS.asmx stand-in.
using System;
using System.Data;
using System.IO;
using Android.App;
using Android.Emulation;
using Android.OS;
using RalteLor.Code;
using RalteLor.Security;
using Xunit;
using static RalteLor.Tests.App;

namespace RalteLor.Tests
{
	/// <summary>
	/// Joins the "app" collection, so xUnit hands every test the one shared App through the
	/// constructor and runs them in sequence; each test therefore sets up its own state with Fresh
	/// (or Device.Reset) instead of relying on what the previous test left behind.
	/// </summary>
	[Collection("app")]
	public class JobTests
	{
		/// <summary>
		/// List is the schedule list id passed to Device.Item; Sam is the e-mail that the sgarcia
		/// edits give that user and that the tests type as his login name.
		/// </summary>
		public const string List = "ScheduleMain_lstSchedule", Sam = "sam.garcia@example.com";
		/// <summary>Sam Garcia as VCNewUser leaves him: e-mail set, temporary password, no questions yet.</summary>
		public static readonly string[] SamTemporary = { "Users/sgarcia/Email=" + Sam, "Users/sgarcia/Password=TEMP2345", "Users/sgarcia/PasswordTemp=true" };
		readonly App fx;
		/// <summary>
		/// xUnit passes the collection's single App here; fx is the only per-test state.
		/// </summary>
		public JobTests(App fx) { this.fx = fx; }

		[Fact]
		public void Job01_Start_LoginOpensOverMainScreen_OldVersionGetsUpdateAlertToMarket()
		{
			// Fresh with no edits runs the service on the seed as it is, so the version check
			// passes and no dialog covers the login screen.
			fx.Fresh();
			string s = fx.Launch();
			Assert.DoesNotContain("[dialog]", s);
			// Login is opened over MainActivity, so one Back returns to MainActivity and a second
			// Back leaves the app for home.
			Assert.StartsWith("[MainActivity]", Device.Back());
			Assert.StartsWith("[home]", Device.Back());

			// The test expects the app's version to be below 2, so VersionCheck answers FSError
			// code 1000, which the app shows as the Version Update dialog.
			fx.Fresh("Settings/MinVersion/Value=2");
			fx.Launch();
			Want("[dialog] Version Update");
			s = Device.Press("OK");
			// OK on the update dialog sends a VIEW intent for the app's market page instead of
			// continuing to login.
			Assert.StartsWith("[system] android.intent.action.VIEW market://details?id=com.RalteLor.FSMobile", s);
			Assert.Empty(Device.Crashes);
		}

		[Fact]
		public void Job02_LogIn_SavesUserPrefsAndUserInfo_LoadsMessages_OpensSchedule()
		{
			fx.Fresh();
			// LogIn uses the default jdoe account and waits for "    0: ", the first row of the
			// schedule list, so the schedule has loaded when it returns.
			fx.LogIn();
			// Settle lets the work that follows the reply finish before the globals below are
			// read.
			Device.Settle();
			Assert.Equal("Schedule", Device.TopActivity);
			Assert.Equal("Jane Doe", Globals.Security.UserInfo.FullName);
			Assert.Equal("1", Globals.GetPreference("HasLoggedIn"));
			// UN and PW are stored encrypted with different types (Misc2 and Misc4), so decrypting
			// each with its own type must give back exactly what was typed.
			Assert.Equal("jdoe", Globals.Security.StringDecrypt((string)Globals.GetPreference("UN"), clsSecurity.EncryptType.Misc2));
			Assert.Equal("Sunrise24", Globals.Security.StringDecrypt((string)Globals.GetPreference("PW"), clsSecurity.EncryptType.Misc4));
			var info = new DataSet();
			info.ReadXml(Globals.XMLFilesDir + "userinfo.xml", XmlReadMode.ReadSchema);
			// userinfo.xml holds the FSUser and FSAccess tables from Login's reply; Login selects
			// Access rows by the user's GUID, so 2 is how many rows the seed has for jdoe.
			Assert.Equal("jane.doe@example.com", info.Tables["FSUser"].Rows[0]["Email"]);
			Assert.Equal(2, info.Tables["FSAccess"].Rows.Count);
			// Messages returns every FSMessages row; the clock-in confirmation is one of them,
			// with {0} left for the time.
			Assert.StartsWith("You are clocking IN at {0}.", Globals.Messages.Get(Messages.MessageID.ScheduleItem_ConfirmHoursClockIn));
			Assert.Empty(Device.Crashes);
		}

		[Fact]
		public void LogIn_WrongPassword_ShowsServiceDescription_SavesNothing()
		{
			fx.Fresh();
			fx.Launch();
			Device.Type("txtUserName", "jdoe");
			// One character off: Login compares passwords with a case-sensitive !=, so it returns
			// the FSError "incorrect" description, which the app shows unchanged.
			Device.Type("txtPassword", "Sunrise25");
			Device.Tap("btnLogin");
			Want("The user name or password is incorrect.");
			Assert.Equal("Login", Device.TopActivity);
			// Fresh reset the device, so a UN preference here could only have been saved by this
			// failed login.
			Assert.Null(Globals.GetPreference("UN"));
		}

		[Fact]
		public void LogIn_TappedTwiceBeforeTheReply_OpensOneSchedule()
		{
			fx.Fresh();
			fx.Launch();
			Device.Type("txtUserName", "jdoe");
			Device.Type("txtPassword", "Sunrise24");
			// Hold stops the service process, so the first login request gets no reply until after
			// the second tap; without it the reply could come back between the taps.
			fx.Hold(true);
			Device.Tap("btnLogin");
			Device.Tap("btnLogin");
			fx.Hold(false);
			Want("    0: ");
			Device.Settle();
			// A single Back reaches MainActivity; if the second tap had opened a second Schedule,
			// Back would land on that one instead.
			Assert.StartsWith("[MainActivity]", Device.Back());
			Assert.Empty(Device.Crashes);
		}

		[Fact]
		public void LogIn_NextUserWithoutAccessRows_KeepsNoneOfTheLastUsersAccess()
		{
			// The edits give sgarcia a GUID, an e-mail and a permanent password; the test relies
			// on that GUID having no Access rows, so Login returns an empty FSAccess table for
			// him.
			fx.Fresh("Usygl/dpyvcuj/CzqcPJES=3b0351l9-5u97-91b3-8n5m-3503s69v0687", "Users/sgarcia/Email=" + Sam, "Users/sgarcia/Password=Garden77");
			fx.LogIn();
			// jdoe's Access rows grant write access on Timecard, which the next login must clear.
			Assert.True(Globals.Security.CheckAccess("Timecard", clsSecurity.AccessType.CanWrite));
			// Start opens Login over the current screens without a reset, so Globals.Security
			// still holds jdoe's access rights when the second login runs.
			Device.Start("Login");
			Device.Type("txtUserName", Sam);
			Device.Type("txtPassword", "Garden77");
			Device.Tap("btnLogin");
			Want("[dialog] CLOCK IN UNAVAILABLE!");
			Assert.Equal("Sam Garcia", Globals.Security.UserInfo.FullName);
			// Write access must be gone, so the check reads the new, empty access table rather
			// than what the previous user left.
			Assert.False(Globals.Security.CheckAccess("Timecard", clsSecurity.AccessType.CanWrite));
		}

		[Fact]
		public void Job03_SavedLogIn_LaterStartFillsLoginFromEncryptedPrefs()
		{
			fx.Fresh();
			fx.LogIn();
			// The shared preferences file is named after Globals.SettingsFile; neither the user
			// name nor the password may appear in it as plain text.
			string prefs = File.ReadAllText(Path.Combine(Device.DataFolder, "shared_prefs", Globals.SettingsFile + ".xml"));
			Assert.DoesNotContain("jdoe", prefs);
			Assert.DoesNotContain("Sunrise24", prefs);
			// Unlike Fresh, Reset leaves the device data folder in place, so the saved preferences
			// are still there for the next launch.
			Device.Reset();
			string s = fx.Launch();
			Assert.Contains("txtUserName EditText \"jdoe\"", s);
			Assert.Contains("txtPassword EditText \"Sunrise24\"", s);
			Assert.Empty(Device.Crashes);
		}

		[Fact]
		public void Job04_CreateAccount_AgreementFormDatePicker_MailsTemporaryPassword_BackToLogin()
		{
			fx.Fresh();
			fx.Launch();
			// Create Account shows the agreement before the form, and Agree opens
			// Security_1stLogin.
			Assert.Contains("[Agree]", Device.Tap("btnCreateAccount"));
			Assert.StartsWith("[Security_1stLogin]", Device.Press("Agree"));
			Device.Type("txtLastName", "Garcia");
			Assert.StartsWith("[Picker_DateType]", Device.Tap("btnBirthday"));
			Device.Date("PickerDateType_datePicker", "1990-07-21");
			string s = Device.Tap("PickerDateType_buttonDone");
			// The button shows the picked date in the current culture's short form, so the
			// expected text is built the same way instead of being written out.
			Assert.Contains("btnBirthday Button \"" + new DateTime(1990, 7, 21).ToShortDateString() + "\"", s);
			// VCNewUser needs last name, birth date and last 4 SSN digits to match a single Users
			// row; this is the sgarcia row, whose empty Email lets the account be created.
			Device.Type("txtLast4SSN", "4321");
			Device.Type("txtEmail", Sam);
			Device.Tap("btnSubmit");
			s = Want("[dialog] Success!");
			Assert.Contains("A temporary password was e-mailed to " + Sam, s);
			Assert.StartsWith("[Login]", Device.Press("OK"));
			// The outbox records each mail with a "To:" line.
			Assert.Contains("To: " + Sam, File.ReadAllText(fx.Outbox));
			DataRow sam = fx.Row("Users", "UserName='sgarcia'");
			// SetTemporaryPassword stores the same 8 characters it mails and sets PasswordTemp, so
			// the stored password must equal the one in the last mail.
			Assert.Equal(fx.LastTemporaryPassword(), sam["Password"]);
			Assert.True((bool)sam["PasswordTemp"]);
			Assert.Empty(Device.Crashes);
		}

		[Fact]
		public void CreateAccount_NoMatchingEmployee_ShowsServiceError_BackToLogin()
		{
			fx.Fresh();
			fx.Launch();
			Device.Tap("btnCreateAccount");
			Device.Press("Agree");
			Device.Type("txtLastName", "Garcia");
			// No birth date is picked and the SSN digits differ, so no row matches and VCNewUser
			// answers with an Error.
			Device.Type("txtLast4SSN", "9999");
			Device.Type("txtEmail", Sam);
			Device.Tap("btnSubmit");
			Assert.Contains("No employee matches", Want("[dialog] Error!"));
			Assert.StartsWith("[Login]", Device.Press("OK"));
			// Fresh removed the whole folder, so an outbox file here could only come from this
			// request.
			Assert.False(File.Exists(fx.Outbox));
		}

		[Fact]
		public void Job05_ActivateAccount_QuestionsAndNewPassword_ThenNewPasswordLogsIn()
		{
			// SamTemporary leaves sgarcia in the state VCNewUser produces, so this test starts at
			// activation.
			fx.Fresh(SamTemporary);
			fx.Launch();
			Device.Type("txtUserName", Sam);
			Device.Type("txtPassword", "TEMP2345");
			Device.Tap("btnLogin");
			// A temporary password makes Login answer FSSuccess code 2000 instead of the user
			// tables, and the app then moves to activation.
			Want("You logged in with a temporary password.");
			Assert.StartsWith("[Security_Activation]", Device.Press("OK"));
			Device.Tap("btnSecurityQuestions");
			// Waits until the first spinner has been filled, with its placeholder at index 0.
			Want("spnQuestion1 Spinner #0 \" -- Select a Question -- \"");
			AnswerQuestions();
			string s = Device.Tap("btnSubmit");
			// After the questions are submitted, the same screen switches to the password step:
			// the button now reads Activate and the questions button is gone.
			Assert.Contains("btnSubmit Button \"Activate\"", s);
			Assert.DoesNotContain("btnSecurityQuestions", s);
			Device.Type("txtPassword", "Garden77");
			Device.Type("txtPassword2", "Garden77");
			// VCUserValidate takes the temporary password as the activation code (matched ignoring
			// case), a new password of at least 6 characters, and exactly three complete question
			// and answer pairs.
			Device.Tap("btnSubmit");
			Assert.Contains("Your account is activated.", Want("[dialog] Success!"));
			Assert.StartsWith("[Login]", Device.Press("OK"));
			// The service stores the Questions string as it arrives, so the missing spaces around
			// the second answer show that the app trims the answers before sending them.
			Assert.Equal("What was the name of your first pet?||Rex~~In what city were you born?||Austin~~What is your mother's maiden name?||Smith",
				fx.Row("Users", "UserName='sgarcia'")["Questions"]);
			Device.Type("txtUserName", Sam);
			Device.Type("txtPassword", "Garden77");
			Device.Tap("btnLogin");
			Want("[dialog] CLOCK IN UNAVAILABLE!");        // Sam has no shifts: the empty schedule's alert
			Assert.Equal("Schedule", Device.TopActivity);
			Assert.Empty(Device.Crashes);
		}

		/// <summary>Questions (sorted by text, after the placeholder): 5 first pet, 1 city born, 3 mother's maiden name.</summary>
		internal static void AnswerQuestions()
		{
			Device.Pick("spnQuestion1", 5);
			Device.Type("txtAnswer1", "Rex");
			Device.Pick("spnQuestion2", 1);
			// The spaces around this answer check the trimming asserted in Job05.
			Device.Type("txtAnswer2", " Austin ");
			Device.Pick("spnQuestion3", 3);
			Device.Type("txtAnswer3", "Smith");
		}

		[Fact]
		public void Job06_PasswordExpired_AlertThenFreshLoginScreen()
		{
			fx.Fresh();
			fx.Launch();
			// rlee's seeded PasswordExpires has a year after 1900 and is already past, so Login
			// answers code 700 with the expired message.
			Device.Type("txtUserName", "rlee");
			Device.Type("txtPassword", "Winter23");
			Device.Tap("btnLogin");
			Want("Your password has expired.");
			Device.Press("OK");
			// After OK the login screen is shown again with an empty user field and no dialog left
			// on it.
			string s = Want("txtUserName EditText \"\"");
			Assert.StartsWith("[Login]", s);
			Assert.DoesNotContain("[dialog]", s);
			Assert.Empty(Device.Crashes);
		}

		[Fact]
		public void Job07_ForgotPassword_WrongAnswersCountDown_RightAnswerMailsTemporaryPassword()
		{
			fx.Fresh();
			fx.Launch();
			Device.Tap("btnForgotPassword");
			Device.Type("txtEmail", "jane.doe@example.com");
			Device.Tap("btnSendPasscode");
			// The first request has no A column, so the service returns the first question,
			// encrypted twice, with I=1; the app shows it decrypted and the button's text changes.
			Assert.Contains("btnSendPasscode Button \"Send Temporary Password\"", Want("txtQuestion TextView \"What was the name of your first pet?\""));
			Device.Type("txtAnswer", "Rex");
			Device.Tap("btnSendPasscode");
			// The service's code 200 reply says only that the answer is incorrect; the countdown
			// of tries is added by the app.
			Want("The answer is incorrect. You have 2 more tries!");
			Device.Press("OK");
			Device.Type("txtAnswer", "Max");
			Device.Tap("btnSendPasscode");
			Want("The answer is incorrect. You have 1 more tries!");
			Device.Press("OK");
			// Same trims both sides and ignores case, so this padded answer still matches the
			// first question's answer.
			Device.Type("txtAnswer", " biscuit ");
			Device.Tap("btnSendPasscode");
			Assert.Contains("A temporary password was e-mailed to jane.doe@example.com.", Want("[dialog] Success!"));
			Assert.StartsWith("[Login]", Device.Press("OK"));
			DataRow jane = fx.Row("Users", "UserName='jdoe'");
			Assert.Equal(fx.LastTemporaryPassword(), jane["Password"]);
			Assert.True((bool)jane["PasswordTemp"]);
			Assert.Empty(Device.Crashes);
		}

		[Fact]
		public void Job08_ScheduleList_NewestFirst_Refresh_CompletedReadOnly_OpenEarlierShiftBlocks_Done()
		{
			fx.Fresh();
			fx.LogIn();
			string s = Device.Screen();
			// The expected order is newest first; the same facility name can appear on two rows
			// because they are two different shifts.
			string[] order = { "Maple Grove", "Cedar Park", "Lakeside", "Riverside", "Lakeside", "Oak Hill", "Pine Ridge" };
			for (int i = 0; i < order.Length; i++) Assert.Contains($"    {i}: {order[i]}", s);
			Assert.Contains("7 row(s)", s);

			fx.Stop();                                      // the office renames a shift meanwhile
			// The store is edited on disk while the service is stopped, written back with its
			// schema, and reloaded by Start.
			DataSet store = fx.Store();
			store.Tables["Shifts"].Select("ScheduleID=1001")[0]["Name"] = "Maple Grove Annex";
			store.WriteXml(fx.StorePath, XmlWriteMode.WriteSchema);
			fx.Start();
			// Refresh requests the schedule again, so row 0 must show the new name; a cached list
			// would still show the old one.
			Device.Tap("ScheduleMain_buttonRefresh");
			Want("    0: Maple Grove Annex");

			// Row 5 is a shift that has already ended; after the alert it opens read-only, with no
			// clock button.
			Assert.Contains("has already been Completed!", Device.Item(List, 5));
			Device.Press("OK");
			s = Want("lblCompany TextView \"Oak Hill Rehab\"");
			Assert.DoesNotContain("Clocked Out: N/A", s);
			Assert.DoesNotContain("btnClockAction", s);
			Assert.StartsWith("[Schedule]", Device.Tap("btnCancel"));

			// Row 2 is blocked because an earlier shift, row 3, is clocked in but not out (see
			// Job09).
			Assert.Contains("You MUST Clock Out FULLY from the previous shift", Device.Item(List, 2));
			Assert.StartsWith("[Schedule]", Device.Press("OK"));

			// Done on the schedule leaves it for MainActivity.
			Device.Tap("PickerDateType_buttonDone");
			Assert.Equal("MainActivity", Device.TopActivity);
			Assert.Empty(Device.Crashes);
		}

		[Fact]
		public void Job09_ShiftDetails_LabelsAndClockInOrClockOut()
		{
			fx.Fresh();
			fx.LogIn();
			Device.Item(List, 0);
			string s = Want("lblCompany TextView \"Maple Grove Care Center\"");
			// The expected label is built from the stored start time in the screen's format, so
			// the test does not depend on the seed's dates.
			var starts = (DateTime)fx.Row("Shifts", "ScheduleID=1001")["DateStarts"];
			Assert.Contains("lblAddress TextView \"120 Maple Ave, Springfield, IL 62701\"", s);
			Assert.Contains("lblJob TextView \"Working As: CNA\"", s);
			Assert.Contains("lblUnit TextView \"Unit: 2 West\"", s);
			Assert.Contains("lblDateStarts TextView \"Sched Start: " + starts.ToString("MM/dd hh:mm tt") + "\"", s);
			// "\\n" is the newline as the screen dump escapes it: meal time and special notes
			// share one label.
			Assert.Contains("Meal: 30 mins\\nPark in the rear lot", s);
			Assert.Contains("lblClockIn TextView \"Clocked In: N/A\"", s);
			Assert.Contains("btnClockAction Button \"Clock In\"", s);
			Assert.DoesNotContain("[dialog]", s);
			Device.Tap("btnCancel");

			Device.Item(List, 3);
			s = Want("lblCompany TextView \"Riverside Health\"");
			// ScheduleID 1002 already has DateStarted set, so its button reads Clock Out.
			var started = (DateTime)fx.Row("Shifts", "ScheduleID=1002")["DateStarted"];
			Assert.Contains("lblClockIn TextView \"Clocked In: " + started.ToString("g") + "\"", s);
			Assert.Contains("btnClockAction Button \"Clock Out\"", s);
			Assert.Empty(Device.Crashes);
		}

		[Fact]
		public void Job10_ClockIn_AgreementVerificationCommentsSignature_Uploaded()
		{
			fx.Fresh();
			fx.LogIn();
			Device.Item(List, 0);
			Want("lblCompany TextView \"Maple Grove");
			// The latitude set here is the one expected in GeoLatStarted in the uploaded request.
			Device.Gps(41.5, -89.25);
			Assert.Contains("You are clocking IN at", Device.Tap("btnClockAction"));
			string s = Device.Tap("btnMiddle");
			Assert.Contains("Employee: Jane Doe", s);
			Assert.Contains("Please confirm this employee is starting this shift.", s);
			Assert.Contains("any comments at clock in?", Device.Tap("btnRight"));
			Device.Type("txtComments", "On time");
			Assert.StartsWith("[SignaturePad]", Device.Tap("btnSave"));
			// Saving without a signature is refused with this message, and the pad stays open for
			// the retry.
			Assert.Contains("A Signature, Name and Title are required to save.", Device.Tap("btnSave"));
			Device.Press("OK");
			Device.Sign("signatureView", "10,10", "80,40");
			Device.Type("txtInitials", "Mary Kay");
			Device.Type("txtTitle", "Charge Nurse");
			Device.Tap("btnSave");
			Assert.Contains("recorded for Maple Grove Care Center.", Want("[dialog] Success"));
			Assert.StartsWith("[Schedule]", Device.Press("OK"));

			// Mode 0 sets DateStarted to the time sent, or to now if none was sent; either way the
			// 1900 default is gone.
			Assert.NotEqual(1900, ((DateTime)fx.Row("Shifts", "ScheduleID=1001")["DateStarted"]).Year);
			// VCAcceptSchedule keeps the whole request XML in Timecards, with Mode 0 for the clock
			// in.
			string request = (string)fx.Row("Timecards", "ScheduleID=1001 AND Mode=0")["Request"];
			Assert.Contains("<GeoLatStarted>41.5</GeoLatStarted>", request);
			Assert.Contains("<FacilityCommentsIn>On time</FacilityCommentsIn>", request);
			Assert.Contains("<FacilityApprovedByIn>Mary Kay</FacilityApprovedByIn>", request);
			Assert.Contains("<FacilitySignatureIn>iVBORw0KGgo", request);    // a PNG
			Assert.Empty(Device.Crashes);
		}

		[Fact]
		public void Job11_ClockOut_PayAdvanceSwitchAndAgreement_Uploaded()
		{
			fx.Fresh();
			fx.LogIn();
			Device.Item(List, 3);
			Want("lblCompany TextView \"Riverside Health\"");
			Device.Gps(41.5, -89.25);
			string s = Device.Tap("btnClockAction");
			Assert.Contains("You are clocking OUT at", s);
			// Adv starts unchecked; checking it adds the fee page, so btnMiddle is tapped twice,
			// as ClockFlow does when payAdvance is set.
			Assert.Contains("chkSwitch CheckBox \"Adv\" [ ]", s);
			Assert.Contains("chkSwitch CheckBox \"Adv\" [x]", Device.Check("chkSwitch"));
			Assert.Contains("A $5.00 fee", Device.Tap("btnMiddle"));
			Assert.Contains("Please confirm these hours are correct.", Device.Tap("btnMiddle"));
			Assert.Contains("any comments on this shift?", Device.Tap("btnRight"));
			Device.Type("txtComments", "Busy night");
			Device.Tap("btnSave");
			Device.Sign("signatureView", "10,10", "80,40");
			Device.Type("txtInitials", "Mary Kay");
			Device.Type("txtTitle", "Charge Nurse");
			Device.Tap("btnSave");
			Assert.Contains("Clock Out at", Want("[dialog] Success"));
			Assert.StartsWith("[Schedule]", Device.Press("OK"));

			// Mode 1 sets DateEnded on shift 1002.
			Assert.NotEqual(1900, ((DateTime)fx.Row("Shifts", "ScheduleID=1002")["DateEnded"]).Year);
			string request = (string)fx.Row("Timecards", "ScheduleID=1002 AND Mode=1")["Request"];
			Assert.Contains("<PayAdvance>1</PayAdvance>", request);
			Assert.Contains("<FacilityComments>Busy night</FacilityComments>", request);
			Assert.Empty(Device.Crashes);
		}

		/// <summary>Logs in, opens shift 1001 and clocks in with the service stopped; returns the "Timed out!" screen.</summary>
		internal static string ClockInOffline(App fx)
		{
			fx.Fresh();
			fx.LogIn();
			Device.Item(List, 0);
			Want("lblCompany TextView \"Maple Grove");
			Device.Gps(41.5, -89.25);
			// The service is stopped after the shift details have loaded, so only the upload fails
			// and ends in Timed out!.
			fx.Stop();
			ClockFlow();
			return Want("[dialog] Timed out!");
		}

		[Fact]
		public void Job12_UploadFails_TryAgainCancelTryLater_StoredTimecardSentFromSchedule()
		{
			ClockInOffline(fx);
			// The service is still down, so Try Again leads to the same dialog.
			Assert.Contains("[dialog] Timed out!", Device.Press("Try Again"));
			string s = Device.Press("Cancel");
			Assert.StartsWith("[Schedule_Item]", s);
			Assert.DoesNotContain("[dialog]", s);
			// Cancel discards the attempt: back on the shift screen with no stored timecard file.
			Assert.False(File.Exists(fx.Timecard));

			ClockFlow();
			s = Want("[dialog] Timed out!");
			// Try Later saves the request to the timecard file and returns to the schedule with
			// the Upload Timecard button shown.
			s = Device.Press("Try Later");
			Assert.Contains("Information Saved!", s);
			Assert.Contains("[dialog] Shift Data Saved!", s);
			s = Device.Press("OK");
			Assert.StartsWith("[Schedule]", s);
			Assert.Contains("ScheduleMain_buttonUploadTimecard Button \"Upload Timecard\"", s);
			Assert.True(File.Exists(fx.Timecard));

			fx.Start();                                     // same store
			Device.Item(List, 0);
			Want("[dialog] Existing Shift Data Found!");
			// Opening the shift with stored data asks first; No Thanks leaves the stored file in
			// place.
			Device.Press("No Thanks");
			Assert.True(File.Exists(fx.Timecard));
			Device.Tap("btnCancel");
			// Uploading from the schedule sends the stored request; after both dialogs the button
			// is gone and the file has been removed.
			Device.Tap("ScheduleMain_buttonUploadTimecard");
			Assert.Contains("Clock In at", Want("[dialog] Success"));
			Assert.Contains("[dialog] Saved Timecard Uploaded", Device.Press("OK"));
			s = Device.Press("OK");
			Assert.DoesNotContain("Upload Timecard", s);
			Assert.False(File.Exists(fx.Timecard));
			Assert.NotEqual(1900, ((DateTime)fx.Row("Shifts", "ScheduleID=1001")["DateStarted"]).Year);
			// The comment typed in ClockFlow for the stored attempt must be what reached the
			// service.
			Assert.Contains("<FacilityCommentsIn>All good</FacilityCommentsIn>", (string)fx.Row("Timecards", "ScheduleID=1001 AND Mode=0")["Request"]);

			Device.Item(List, 3);                           // a second stored timecard, sent from the same screen
			Want("lblCompany TextView \"Riverside Health\"");
			// A second stored timecard, this time for clocking out of shift 1002.
			fx.Stop();
			ClockFlow();
			Want("[dialog] Timed out!");
			Device.Press("Try Later");
			Assert.StartsWith("[Schedule]", Device.Press("OK"));
			fx.Start();
			Device.Tap("ScheduleMain_buttonUploadTimecard");
			Assert.Contains("Clock Out at", Want("[dialog] Success"));
			Assert.Contains("[dialog] Saved Timecard Uploaded", Device.Press("OK"));
			Assert.False(File.Exists(fx.Timecard));
			Assert.Empty(Device.Crashes);
		}

		[Fact]
		public void Job13_MainMenu_ViewSchedule_DoneReopensLoginFromSavedPrefs()
		{
			fx.Fresh();
			fx.LogIn();
			// Start opens MainMenu over the schedule without resetting the device.
			Assert.Contains("btnViewSchedule Button \"View Schedule\"", Device.Start("MainMenu"));
			Device.Tap("btnViewSchedule");
			Want("    6: Pine Ridge");
			// Done on a schedule opened from the menu goes back to Login, filled from the saved
			// preferences.
			Device.Tap("PickerDateType_buttonDone");
			Assert.StartsWith("[Login]", Want("txtUserName EditText \"jdoe\""));
			Assert.Empty(Device.Crashes);
		}

		/// <summary>Asks SelectMedia for a choice as a caller would and keeps what comes back.</summary>
		public class MediaCaller : Activity
		{
			/// <summary>
			/// Static, so the test can read it after the activity has finished; each case sets it
			/// to null first.
			/// </summary>
			public static int? Selected;
			/// <summary>
			/// Request code 7 is checked again when the result comes back.
			/// </summary>
			protected override void OnCreate(Bundle savedInstanceState) => StartActivityForResult(new Android.Content.Intent(this, typeof(SelectMedia)), 7);
			/// <summary>
			/// -98 marks a wrong request code or a result other than Ok, and -99 a missing extra,
			/// so neither can be mistaken for 0, 1 or -1.
			/// </summary>
			protected override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data) =>
				Selected = requestCode == 7 && resultCode == Result.Ok ? data.GetIntExtra("Selected", -99) : -98;
		}

		/// <summary>
		/// An expected -1 can only come through the Ok branch, so Cancel must also finish with
		/// Result.Ok and Selected set to -1.
		/// </summary>
		[Theory]
		[InlineData("btnSelectPhoto", 0)]
		[InlineData("btnTakePhoto", 1)]
		[InlineData("btnCancel", -1)]
		public void Job13_SelectMedia_ReturnsChoiceInSelected(string button, int selected)
		{
			// Reset without Fresh, because this case needs no service.
			Device.Reset();
			MediaCaller.Selected = null;
			Assert.StartsWith("[SelectMedia]", fx.Open(typeof(MediaCaller)));
			Assert.StartsWith("[MediaCaller]", Device.Tap(button));
			Assert.Equal(selected, MediaCaller.Selected);
			Assert.Empty(Device.Crashes);
		}

		[Fact]
		public void Job13_ProgressViewShowsTextsUntilUnloaded_PickerListViewOpens()
		{
			fx.Fresh();
			fx.Launch();
			// Spinner mode shows the top and bottom texts over the current screen; the value from
			// the out parameter is discarded.
			Globals.ProgressView(Globals.activityMain, Utilities.ProgressView.Mode.Spinner, out _, "Loading Shifts", "Please Wait");
			Device.Settle();
			string s = Device.Screen();
			Assert.Contains("txtTop TextView \"Loading Shifts\"", s);
			Assert.Contains("txtBottom TextView \"Please Wait\"", s);
			// Unload removes the progress view and leaves Login on top.
			Globals.ProgressView(Globals.activityMain, Utilities.ProgressView.Mode.Unload, out _);
			Device.Settle();
			Assert.Equal("Login", Device.TopActivity);
			// Picker_ListView opens on its own, and Back returns to Login.
			Assert.StartsWith("[Picker_ListView]", Device.Start("Picker_ListView"));
			Assert.StartsWith("[Login]", Device.Back());
			Assert.Empty(Device.Crashes);
		}
	}
}
