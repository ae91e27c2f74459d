// The rules, branches and error paths the jobs rest on.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Emulation;
using RalteLor.Code;
using RalteLor.Security;
using Xunit;
using static RalteLor.Tests.App;
using static RalteLor.Tests.JobTests;
using Access = RalteLor.Security.clsSecurity.AccessType;
using Key = RalteLor.Security.clsSecurity.EncryptType;

namespace RalteLor.Tests
{
	[Collection("app")]
	public class RuleTests
	{
		readonly App fx;
		public RuleTests(App fx) { this.fx = fx; }

		/// <summary>
		/// Each row holds the value to store, the key suffix expected after the lowercased name,
		/// and the value read back. The decimal row stores 2.5m under "_d" and reads back the float
		/// 2.5f, so a decimal is kept and returned as a float, not a decimal.
		/// </summary>
		public static IEnumerable<object[]> Preferences => new[]
		{
			new object[] { true, "_b", true },
			new object[] { 2.6f, "_d", 2.6f },
			new object[] { 5000000000L, "_l", 5000000000L },
			new object[] { 2.5m, "_d", 2.5f },
			new object[] { "abc", "_s", "abc" },
		};

		[Theory, MemberData(nameof(Preferences))]
		public void Preference_KeptUnderItsTypeSuffix_ReadBackAsThatType(object value, string suffix, object readBack)
		{
			// The name comes from the runtime type, so true gives "PrefBoolean" and the key
			// checked below is "prefboolean_b"; 2.5m gives "PrefDecimal" and "prefdecimal_d".
			string name = "Pref" + value.GetType().Name;
			Globals.SetPreference(value, name);
			// Looks the key up in the settings file itself, so the test pins the stored key format
			// and not just the round trip through GetPreference.
			Assert.True(Application.Context.GetSharedPreferences(Globals.SettingsFile, FileCreationMode.Private).Contains(name.ToLower() + suffix));
			Assert.Equal(readBack, Globals.GetPreference(name));
		}

		/// <summary>
		/// Codes are "10" to "40", so in String mode "30" is row 2 and moves to 3 when the
		/// select-one entry is put first. "30.0" matches no code as text (0) but matches 30 in
		/// Numeric mode (2). A null default gives 0.
		/// </summary>
		[Theory]
		[InlineData(Globals.ComboMode.String, false, "30", 2)]
		[InlineData(Globals.ComboMode.String, true, "30", 3)]
		[InlineData(Globals.ComboMode.String, true, null, 0)]
		[InlineData(Globals.ComboMode.String, false, "30.0", 0)]
		[InlineData(Globals.ComboMode.Numeric, false, "30.0", 2)]
		[InlineData(Globals.ComboMode.Numeric, true, null, 0)]
		public void BuildCombo_DefaultIndexCountsTheSelectOneSlot(Globals.ComboMode mode, bool selectOne, string defaultCode, int index)
		{
			var t = new DataTable();
			t.Columns.Add("Code");
			t.Columns.Add("Description");
			for (int i = 1; i <= 4; i++) t.Rows.Add((i * 10).ToString(), "Item " + i);
			string[] items = Globals.BuildCombo(new DataView(t), defaultCode, mode, out int at, selectOne);
			Assert.Equal(index, at);
			// Only the descriptions come back, in row order; with selectOne the placeholder is
			// prepended, which is why the default index shifts by one.
			Assert.Equal(selectOne ? new[] { " -- Select One -- ", "Item 1", "Item 2", "Item 3", "Item 4" } : new[] { "Item 1", "Item 2", "Item 3", "Item 4" }, items);
		}

		/// <summary>
		/// Each key is paired with a different one, so decrypting with the wrong key must give null
		/// rather than garbled text.
		/// </summary>
		[Theory]
		[InlineData(Key.password, Key.general)]
		[InlineData(Key.general, Key.password)]
		[InlineData(Key.Misc1, Key.Misc2)]
		[InlineData(Key.Misc2, Key.Misc3)]
		[InlineData(Key.Misc3, Key.Misc4)]
		[InlineData(Key.Misc4, Key.Misc1)]
		public void Security_DecryptGivesBackWhatWasEncrypted_WrongKeyGivesNull(Key key, Key wrong)
		{
			// Both constructor arguments are null; the string encryption calls below need neither.
			var sec = new clsSecurity(null, null);
			string secret = "jane.doe@example.com", text = sec.StringEncrypt(secret, key);
			// The cipher text must not carry any readable part of the plain text.
			Assert.DoesNotContain("jane", text);
			Assert.Equal(secret, sec.StringDecrypt(text, key));
			Assert.Null(sec.StringDecrypt(text, wrong));
		}

		/// <summary>
		/// The "points" user has exactly one flag set per point. "read" still matches "Read", so
		/// point names compare without regard to case; a point with the wrong flag or no entry is
		/// refused. The administrator passes even for a point that has no entry.
		/// </summary>
		[Theory]
		[InlineData("points", "read", Access.CanRead, true)]
		[InlineData("points", "Write", Access.CanWrite, true)]
		[InlineData("points", "Create", Access.CanCreate, true)]
		[InlineData("points", "Delete", Access.CanDelete, true)]
		[InlineData("points", "Read", Access.CanWrite, false)]
		[InlineData("points", "Payroll", Access.CanRead, false)]
		[InlineData("admin", "Payroll", Access.CanDelete, true)]
		[InlineData("no points", "Read", Access.CanRead, false)]
		[InlineData("no user", "Read", Access.CanRead, false)]
		public void CheckAccess_AdministratorOrTheMatchingPointsFlag(string user, string point, Access mode, bool allowed)
		{
			var sec = new clsSecurity(null, null);
			sec.UserInfo.IsAdministrator = user == "admin";
			if (user == "points")
				sec.UserInfo.Access = new[]
				{
					new clsSecurity.SecurityPoints { Name = "Read", CanRead = true },
					new clsSecurity.SecurityPoints { Name = "Write", CanWrite = true },
					new clsSecurity.SecurityPoints { Name = "Create", CanCreate = true },
					new clsSecurity.SecurityPoints { Name = "Delete", CanDelete = true },
				};
			// Logging out after setup makes the refusal come from having no user, not from the
			// access list.
			if (user == "no user") sec.LogOut();
			Assert.Equal(allowed, sec.CheckAccess(point, mode));
		}

		/// <summary>
		/// Expected messages are joined with "|". The first row gets both question 1 messages;
		/// later rows get only the first gap. An answer of two spaces counts as missing, and
		/// question 3 is still demanded when its answer "Smith" is typed.
		/// </summary>
		[Theory]
		[InlineData(0, "", 0, "", 0, "", "You MUST Select a Question 1|You MUST Select an Answer for Question 1")]
		[InlineData(5, "Rex", 0, "Austin", 0, "", "You MUST Select a Question 2")]
		[InlineData(5, "Rex", 1, "  ", 3, "Smith", "You MUST Select an Answer for Question 2")]
		[InlineData(5, "Rex", 1, "Austin", 0, "Smith", "You MUST Select a Question 3")]
		public void SecurityQuestions_NameTheFirstQuestionMissingAChoice(int q1, string a1, int q2, string a2, int q3, string a3, string messages)
		{
			fx.Fresh();
			fx.Launch();
			Device.Start("Security_Questions");
			// Waits until the third spinner shows its placeholder at index 0, so the lists are
			// filled before any pick is made.
			Want("spnQuestion3 Spinner #0 \" -- Select a Question -- \"");
			int[] q = { q1, q2, q3 };
			string[] a = { a1, a2, a3 };
			for (int i = 0; i < 3; i++)
			{
				// Index 0 is the placeholder, so a 0 in the data leaves that question unselected;
				// the answer is typed either way, even when empty.
				if (q[i] > 0) Device.Pick("spnQuestion" + (i + 1), q[i]);
				Device.Type("txtAnswer" + (i + 1), a[i]);
			}
			string s = Device.Tap("btnSubmit");
			Assert.Contains("[dialog] Error Saving", s);
			// Only lines starting "You MUST" are compared, trimmed and in screen order, so the
			// dialog's other text does not matter.
			Assert.Equal(messages, string.Join("|", s.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("You MUST"))));
			Assert.Equal("Security_Questions", Device.TopActivity);
		}

		[Theory]
		[InlineData("Garden77", "Garden78", "The passwords don't match. Please try again!")]
		[InlineData("  abc12  ", "  abc12  ", "Passwords MUST be at least 6 characters in length")]
		[InlineData("Abc123", "Abc123", "The activation code is not valid for this account.")]     // passes both rules
		[InlineData(null, null, "You MUST Have ALL security questions filled in to proceed.")]
		public void SecurityActivation_PasswordsMustMatchAndHaveSixCharacters(string password, string again, string message)
		{
			fx.Fresh();
			fx.Launch();
			// The Password extra carries an activation code that fits no account, so a password
			// that passes both rules ends at the code check.
			fx.Open(typeof(Security_Activation), "Email", "jane.doe@example.com", "Password", "NOTACODE");
			Device.Tap("btnSecurityQuestions");
			Want("spnQuestion3 Spinner #0");
			// The null row backs out of the questions screen unanswered and expects the activation
			// screen to refuse, with the questions button still shown.
			if (password == null)
			{
				string back = Device.Back();                 // leaves the questions unanswered
				Assert.Contains(message, back);
				Assert.Contains("btnSecurityQuestions", back);
				return;
			}
			// AnswerQuestions comes from JobTests and fills in all three questions so the password
			// form is reached.
			AnswerQuestions();
			Device.Tap("btnSubmit");
			Device.Type("txtPassword", password);
			Device.Type("txtPassword2", again);
			Device.Tap("btnSubmit");
			// The message must appear on the activation screen itself, not in a separate activity.
			Assert.StartsWith("[Security_Activation]", Want(message));
		}

		[Theory]
		[InlineData(Sam, "[dialog] Success!", "A temporary password was e-mailed to " + Sam)]   // no questions yet: "1st Time" answered by itself
		[InlineData("nobody@example.com", "[dialog] Error!", "No account uses that e-mail address.")]
		public void ForgotPassword_FirstTimeAnsweredByItself_UnknownEmailRefused(string email, string title, string message)
		{
			// SamTemporary seeds the account for Sam without security questions, which is what
			// lets the temporary password go out with no question asked.
			fx.Fresh(SamTemporary);
			fx.Launch();
			Device.Tap("btnForgotPassword");
			Device.Type("txtEmail", email);
			Device.Tap("btnSendPasscode");
			string s = Want(title);
			Assert.Contains(message, s);
			// No answer field may appear in either case.
			Assert.DoesNotContain("txtAnswer", s);
			Assert.StartsWith("[Login]", Device.Press("OK"));
		}

		[Theory]
		[InlineData("Shifts/1004/DateEnded=2000-01-01T02:03:00", "", "[Schedule_Item]")]
		[InlineData("Shifts/1004/DateStarted=1900-01-01T00:00:00", "ko-KR", "You MUST Clock Out FULLY from the previous shift")]   // a device in Korea
		public void Schedule_EarlierShiftOfSameClientMustBeStartedAndEnded(string earlierShift, string culture, string shown)
		{
			// Fresh takes a "table/id/column=value" override applied to the seeded data before the
			// app starts.
			fx.Fresh(earlierShift);
			fx.LogIn();
			// Row 2 of the list is the Lakeside shift whose earlier shift the override changes.
			Assert.Contains("    2: Lakeside", Device.Screen());
			CultureInfo before = null;
			// The culture is switched on the UI thread, where the app's handlers run, and the old
			// one is saved for restoring. An empty culture leaves it alone.
			Globals.activityMain.RunOnUiThread(() => { before = Thread.CurrentThread.CurrentCulture; if (culture != "") Thread.CurrentThread.CurrentCulture = new CultureInfo(culture); });
			try
			{
				Device.Item(List, 2);
				Want(shown);
			}
			finally
			{
				// Restoring in finally keeps a failed assertion from leaking the culture into
				// later tests that share the fixture; Settle waits until the restore has run.
				Globals.activityMain.RunOnUiThread(() => Thread.CurrentThread.CurrentCulture = before);
				Device.Settle();
			}
		}

		/// <summary>
		/// The comments imply the app's clock stands at 12:00 on the shift day: 12:35 is 35 minutes
		/// ahead (refused) and 12:25 is 25 (allowed, limit 30). An end at 21:50 the day before is
		/// 850 minutes back (refused), 22:10 is 830 (allowed, limit 840).
		/// </summary>
		[Theory]
		[InlineData("Shifts/1007/DateStarts=2000-01-01T12:35:00", "1007", "[dialog] Cannot Clock In")]   // starts in 35 minutes
		[InlineData("Shifts/1007/DateStarts=2000-01-01T12:25:00", "1007", "btnClockAction Button \"Clock In\"")]
		[InlineData("Shifts/1008/DateEnds=1999-12-31T21:50:00", "1008", "[dialog] Cannot Clock Out")]  // ended 850 minutes ago
		[InlineData("Shifts/1008/DateEnds=1999-12-31T22:10:00", "1008", "btnClockAction Button \"Clock Out\"")]
		[InlineData("Shifts/1008/Bound=true", "1008", "btnClockAction Button \"Clock Out\"")]     // Bound: no late limit
		[InlineData("Shifts/1006/PaperOnly=1", "1006", "[dialog] Paper Only")]
		public void ShiftDetails_ClockInFrom30MinutesBefore_ClockOutUntil840MinutesAfter_PaperOnlyNeither(string shift, string scheduleId, string shown)
		{
			fx.Fresh(shift);
			fx.LogIn();
			fx.Open(typeof(Schedule_Item), "ScheduleID", scheduleId);
			// Waits for the header, then checks that a refusal dialog and the clock button never
			// show together.
			string s = Want("Sched Start: ");
			Assert.Contains(shown, s);
			if (shown.StartsWith("[dialog]")) Assert.DoesNotContain("btnClockAction", s);
			else Assert.DoesNotContain("[dialog]", s);
		}

		[Theory]
		[InlineData("NO", "Your physical position will NOT be recorded")]
		[InlineData("FSMobile Settings", "Your physical position can still not be obtained!")]
		[InlineData("GPS Settings", null)]                                // the fix comes while in the settings
		public void ClockIn_WithoutLocation_EveryChoiceGoesOnToTheAgreement(string button, string warning)
		{
			fx.Fresh();
			fx.LogIn();
			// Row 0 opens the Maple Grove shift; no GPS fix has been given yet, so clocking in
			// raises the location dialog.
			Device.Item(List, 0);
			Want("lblCompany TextView \"Maple Grove");
			Assert.Contains("[dialog] Location Services Not Active", Device.Tap("btnClockAction"));
			string s = Device.Press(button);
			if (button.EndsWith("Settings"))
			{
				// Settings open as a system activity; Back returns to the app, which then checks
				// the location again.
				Assert.StartsWith("[system] android.settings.", s);
				// Only the "GPS Settings" row supplies a fix while away, so only it comes back
				// without a warning.
				if (warning == null) Device.Gps(41.5, -89.25);
				s = Device.Back();
			}
			if (warning != null)
			{
				Assert.Contains(warning, s);
				s = Device.Press("OK");
			}
			Assert.StartsWith("[AlertMessage]", s);
			Assert.Contains("You are clocking IN at", s);
		}

		[Theory]
		[InlineData(0, "Because you did not agree, you will not be able to Clock In.")]
		[InlineData(3, "You will not be able to Clock Out and will need to contact your Manager.")]
		public void ClockAction_NotAgreeing_WarnsAndSendsNothing(int row, string warning)
		{
			fx.Fresh();
			fx.LogIn();
			Device.Item(List, row);
			Want("lblCompany");
			// A fix is given first so the location dialog is skipped and the agreement comes up
			// directly.
			Device.Gps(41.5, -89.25);
			Device.Tap("btnClockAction");
			// btnRight is the choice that does not agree; afterwards the Timecards table must
			// still be empty.
			string s = Device.Tap("btnRight");
			Assert.StartsWith("[Schedule_Item]", s);
			Assert.Contains(warning, s);
			Assert.Equal(0, fx.Store().Tables["Timecards"].Rows.Count);
		}

		[Theory]
		[InlineData("Send Now", true)]
		[InlineData("Delete Data", false)]
		public void StoredTimecard_OfferedOnShiftScreen_SendNowOrDelete(string button, bool sent)
		{
			// ClockInOffline, from JobTests, clocks in to shift 1001 while the service is
			// unreachable; "Try Later" keeps the timecard stored on the device.
			ClockInOffline(fx);
			Device.Press("Try Later");
			Device.Press("OK");
			// Restarting the service before opening a shift lets the stored clock-in be offered
			// and sent.
			fx.Start();
			Device.Item(List, 0);
			Want("[dialog] Existing Shift Data Found!");
			Device.Press(button);
			if (sent)
			{
				Assert.Contains("Clock In at", Want("[dialog] Success"));
				Assert.StartsWith("[Schedule]", Device.Press("OK"));
			}
			// The local timecard file goes away whether it was sent or deleted.
			Assert.False(File.Exists(fx.Timecard));
			// The stored clock-in shows as a ScheduleID 1001 row with Mode 0 only when it was
			// sent.
			Assert.Equal(sent ? 1 : 0, fx.Store().Tables["Timecards"].Select("ScheduleID=1001 AND Mode=0").Length);
		}

		[Fact]
		public void StoredTimecard_SendNowFails_TryAgainResendsTheStoredTimecard()
		{
			ClockInOffline(fx);
			Device.Press("Try Later");
			Device.Press("OK");
			fx.Start();
			Device.Item(List, 3);                           // another shift's screen offers the stored clock-in of 1001
			Want("[dialog] Existing Shift Data Found!");
			// Stopping the service just before "Send Now" makes the send time out; it is started
			// again before "Try Again".
			fx.Stop();
			Device.Press("Send Now");
			Want("[dialog] Timed out!");
			fx.Start();
			Device.Press("Try Again");
			Assert.Contains("Clock In at", Want("[dialog] Success"));
			DataTable cards = fx.Store().Tables["Timecards"];
			// Exactly one row: the timed-out attempt recorded nothing and the retry sent it once.
			// Shift 1002 gets no row.
			Assert.Single(cards.Select("ScheduleID=1001 AND Mode=0"));
			Assert.Empty(cards.Select("ScheduleID=1002"));
		}

		[Fact]
		public void ServiceDown_SignInScreensSaySo_AndGoOn()
		{
			const string NoService = "It seems like your are not able to connect to the Service.";
			fx.Fresh();
			fx.Launch();
			// Stopping only after Settle lets the version check succeed, so just the later calls
			// meet the stopped service.
			Device.Settle();                                // the version check is answered first
			fx.Stop();
			Device.Type("txtUserName", "jdoe");
			Device.Type("txtPassword", "Sunrise24");
			Device.Tap("btnLogin");
			// The login must report no connection without leaving the progress bar on screen.
			Assert.DoesNotContain("txtPrgTop", Want("You are NOT connected to the Internet!"));
			Device.Press("OK");

			Device.Tap("btnCreateAccount");
			Device.Press("Agree");
			Device.Type("txtLastName", "Garcia");
			Device.Tap("btnSubmit");
			Assert.Contains(NoService, Want("[dialog] Error!"));
			Assert.StartsWith("[Login]", Device.Press("OK"));

			Device.Tap("btnForgotPassword");
			Device.Type("txtEmail", "jane.doe@example.com");
			Device.Tap("btnSendPasscode");
			Assert.Contains(NoService, Want("[dialog] Error!"));
			Assert.StartsWith("[Login]", Device.Press("OK"));

			fx.Open(typeof(Security_Activation), "Email", "jane.doe@example.com", "Password", "NOTACODE");
			Device.Tap("btnSecurityQuestions");
			Assert.Contains(NoService, Want("[dialog] Error!"));
			// Pressing OK goes back to the activation screen, which then refuses because no
			// questions were loaded.
			Assert.Contains("You MUST Have ALL security questions filled in to proceed.", Device.Press("OK"));
			Assert.Equal("Security_Activation", Device.TopActivity);
			Assert.Empty(Device.Crashes);
		}

		[Fact]
		public void Messages_EmptyBeforeLoading_FailedReloadKeepsTheLoadedTexts()
		{
			// A Messages instance that was never initialized returns an empty string rather than
			// failing.
			Assert.Equal("", new Messages().Get(Messages.MessageID.ScheduleItem_ScheduleNotFound));
			fx.Fresh();
			fx.LogIn();
			Device.Settle();
			string text = Globals.Messages.Get(Messages.MessageID.ScheduleItem_ConfirmHoursClockIn);
			Assert.StartsWith("You are clocking IN at", text);
			fx.Stop();
			// Initialize is run on the UI thread while the service is down; the texts loaded at
			// login must survive the failed reload.
			Globals.activityMain.RunOnUiThread(Globals.Messages.Initialize);
			Device.Settle();
			Assert.Equal(text, Globals.Messages.Get(Messages.MessageID.ScheduleItem_ConfirmHoursClockIn));
			Assert.Empty(Device.Crashes);
		}

		[Fact]
		public void StoredTimecard_SaveThenLoad_KeepsTheRowAndItsColumnTypes()
		{
			fx.Fresh();
			fx.Launch();
			// The set and table names match what the app stores as schedule data, including short
			// and byte[] columns, so their types must survive the save.
			var ds = new DataSet("FSClient");
			DataTable t = ds.Tables.Add("VCAcceptSchedule");
			t.Columns.Add("SI", typeof(string));
			t.Columns.Add("DateStarted", typeof(DateTime));
			t.Columns.Add("GeoLatStarted", typeof(double));
			t.Columns.Add("Mode", typeof(int));
			t.Columns.Add("PayAdvance", typeof(short));
			t.Columns.Add("FacilitySignatureIn", typeof(byte[]));
			// The time carries seconds, so the stored form must keep second precision.
			t.Rows.Add("x1", new DateTime(2026, 5, 4, 7, 30, 15), 41.5, 1, (short)1, new byte[] { 137, 80, 78, 71 });
			Assert.True(Globals.SaveDataSet(Application.Context, Globals.StorageType.ScheduleData, ds));
			DataTable back = Globals.LoadDataSet(Application.Context, Globals.StorageType.ScheduleData).Tables["VCAcceptSchedule"];
			Assert.Single(back.Rows);
			foreach (DataColumn c in t.Columns)
			{
				Assert.Equal(c.DataType, back.Columns[c.ColumnName].DataType);
				Assert.Equal(t.Rows[0][c], back.Rows[0][c.ColumnName]);
			}
			// fx.Timecard is the file behind ScheduleData; once it is deleted, LoadDataSet returns
			// null instead of an empty set.
			File.Delete(fx.Timecard);
			Assert.Null(Globals.LoadDataSet(Application.Context, Globals.StorageType.ScheduleData));
		}
	}
}
