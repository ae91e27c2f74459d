// Stand-in for the company's FS.asmx SOAP service (not the real service): its web methods.
// Each takes the app's one-row request DataSet (fields encrypted with the app's own clsSecurity)
// and answers with the DataSet shapes the app's callers read (see DESIGN.md's table).
// Program holds the store's lock while a method runs; every change is written back at once.
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using RalteLor.Security;
using E = RalteLor.Security.clsSecurity.EncryptType;

namespace FSService
{
	public class Service
	{
		/// <summary>Thrown for a request the service cannot read; answered as an FSError.</summary>
		public class Refusal : Exception { public Refusal(string m) : base(m) { } }

		static readonly DateTime Unset = new DateTime(1900, 1, 1);
		static readonly string[] ScheduleCols = { "ScheduleID", "CltID", "Name", "AddressFull", "JobDescription", "UnitDescription", "DateStarts", "DateEnds", "DateStarted", "DateEnded" };
		static readonly string[] DetailCols = ScheduleCols.Concat(new[] { "DateLunchStarted", "DateLunchEnded", "MealHours", "SpecialNotes", "PaperOnly", "Bound", "BranchID" }).ToArray();
		static readonly string[] Steps = { "Clock In", "Clock Out", "Lunch In", "Lunch Out" };
		// The shift column each Mode sets, as the app's SaveAcceptSchedule fills them.
		static readonly string[] StepCols = { "DateStarted", "DateEnded", "DateLunchEnded", "DateLunchStarted" };

		readonly Store store;
		readonly clsSecurity sec = new clsSecurity(null, null);
		readonly Random random = new Random();

		public Service(Store store) { this.store = store; }

		public DataSet VersionCheck(DataSet ds)
		{
			DataRow r = Req(ds, "FSVersionCheck");
			int v, min = int.Parse(store.Setting("MinVersion"));
			int.TryParse(Str(r, "V", E.Misc4), out v);
			if (v < min)
				return One("FSError", "ErrorCode", "1000", "Description", "Version " + v + " is no longer supported; please update to version " + min + " or later.");
			return Success("Version " + v + " is current.");
		}

		public DataSet Login(DataSet ds)
		{
			DataRow r = Req(ds, "FSLogin");
			DataRow u = User(Str(r, "U", E.general));
			string password = Str(r, "P", E.password);
			if (u == null || u["Password"].ToString() == "" || u["Password"].ToString() != password)
				return Error("The user name or password is incorrect.");
			if ((bool)u["PasswordTemp"])
				return One("FSSuccess", "SuccessCode", "2000", "Description", "You logged in with a temporary password. Please choose your security questions and a new password to activate your account.");
			DateTime expires = (DateTime)u["PasswordExpires"];
			if (expires.Year > 1900 && expires < DateTime.Now)
				return One("FSSuccess", "SuccessCode", "700", "Description", "Your password has expired. Please use Forgot Password to get a temporary password.");
			string g = Q(u["UserGUID"].ToString());
			var res = new DataSet("FSResults");
			res.Tables.Add(Rows("Users", "UserGUID=" + g, "FSUser", "UserName", "UserGUID", "SecurityLevel", "FullName", "Email", "Misc1", "Misc2", "Misc3", "Misc4"));
			res.Tables.Add(Rows("Access", "UserGUID=" + g, "FSAccess", "SecurityPointCode", "CanCreate", "CanRead", "CanWrite", "CanDelete"));
			return res;
		}

		public DataSet Messages(DataSet ds)
		{
			var res = new DataSet("FSResults");
			res.Tables.Add(Rows("Messages", "", "FSMessages", "Code", "DescriptionLong"));
			return res;
		}

		public DataSet VCCodes(DataSet ds)
		{
			string type = Str(Req(ds, "FSCodes"), "C", E.Misc1);
			DataTable t = Rows("Codes", "CodeType=" + Q(type), "FSCodes", "CodeType", "Code", "Description");
			if (t.Rows.Count == 0) return Error("There are no codes of type \"" + type + "\".");
			var res = new DataSet("FSResults");
			res.Tables.Add(t);
			return res;
		}

		public DataSet VCNewUser(DataSet ds)
		{
			DataRow r = Req(ds, "VCNewUser");
			string last = Str(r, "LN", E.Misc1), ssn = Str(r, "SSN", E.Misc3), email = Str(r, "Email", E.Misc4);
			DateTime dob;
			if (!DateTime.TryParse(Str(r, "DOB", E.Misc2), CultureInfo.CurrentCulture, DateTimeStyles.None, out dob)) dob = Unset;
			DataRow u = T("Users").Rows.Cast<DataRow>().FirstOrDefault(x => Same(x["LastName"], last) && ((DateTime)x["BirthDate"]).Date == dob.Date && Same(x["SSN4"], ssn));
			if (u == null || last == "" || ssn == "")
				return Error("No employee matches that last name, birth date and last 4 digits. Please check them or call your Staffing Manager.");
			if (u["Email"].ToString() != "")
				return Error("An account already exists for this employee. Please log in, or use Forgot Password.");
			if (!email.Contains("@") || User(email) != null)
				return Error("Please enter a valid e-mail address that is not used by another account.");
			u["Email"] = email;
			string temp = SetTemporaryPassword(u);
			store.Save();
			store.Mail(email, "Your FSMobile account", "Hello " + u["FullName"] + ",\r\n\r\nYour account has been created. Your temporary password is: " + temp + "\r\nLog in with your e-mail address and this password to activate your account.");
			return Success("Your account has been created. A temporary password was e-mailed to " + email + ". Log in with it to activate your account.");
		}

		public DataSet VCUserValidate(DataSet ds)
		{
			DataRow r = Req(ds, "VCUserValidate");
			DataRow u = User(Str(r, "UN", E.Misc1));
			string code = Str(r, "SC", E.password), password = Str(r, "NP", E.Misc4), qa = Str(r, "SQ", E.Misc4);
			if (u == null || !(bool)u["PasswordTemp"] || code == "" || !string.Equals(code, u["Password"].ToString(), StringComparison.OrdinalIgnoreCase))
				return Error("The activation code is not valid for this account.");
			if (password.Length < 6)
				return Error("The new password must be at least 6 characters long.");
			if (Questions(qa).Length != 3)
				return Error("Please choose and answer three security questions.");
			u["Password"] = password;
			u["PasswordTemp"] = false;
			u["PasswordExpires"] = Unset;
			u["Questions"] = qa;
			store.Save();
			return Success("Your account is activated. Please log in with your new password.");
		}

		public DataSet VCForgotPassword(DataSet ds)
		{
			DataRow r = Req(ds, "FSForgotPassword");
			DataRow u = User(Str(r, "E", E.general));
			if (u == null || u["Email"].ToString() == "")
				return Error("No account uses that e-mail address.");
			string[][] qa = Questions(u["Questions"].ToString());
			if (!r.Table.Columns.Contains("A"))
			{
				// First call: always asks the first question (I is its 1-based index); an account
				// without questions yet gets "1st Time", which the app answers by itself.
				string q = qa.Length == 0 ? "1st Time" : qa[0][0];
				var res = new DataSet("FSResults");
				DataTable t = res.Tables.Add("FSResults");
				t.Columns.Add("Question");
				t.Columns.Add("I");
				t.Rows.Add(sec.StringEncrypt(sec.StringEncrypt(q, E.Misc1), E.Misc1), qa.Length == 0 ? "0" : "1");
				return res;
			}
			string answer = Str(r, "A", E.Misc4);
			int i;
			int.TryParse(Str(r, "I", null), out i);
			bool right = qa.Length == 0 ? Same(answer, "1st Time") : i >= 1 && i <= qa.Length && Same(answer, qa[i - 1][1]);
			if (!right)
				return One("FSResults", "SuccessCode", "200", "Description", "The answer is incorrect.");
			string temp = SetTemporaryPassword(u);
			store.Save();
			store.Mail(u["Email"].ToString(), "Your FSMobile temporary password", "Hello " + u["FullName"] + ",\r\n\r\nYour temporary password is: " + temp + "\r\nLog in with it to choose a new password.");
			return One("FSResults", "SuccessCode", "201", "Description", "A temporary password was e-mailed to " + u["Email"] + ".");
		}

		public DataSet VCGetSchedule(DataSet ds)
		{
			string g = Str(Req(ds, "VCGetSchedule"), "UG", E.Misc1);
			if (UserByGuid(g) == null) return Error("Your account was not found. Please log in again.");
			DateTime now = DateTime.Now;
			var res = new DataSet("FSResults");
			res.Tables.Add(Rows("Shifts", "UserGUID=" + Q(g) + " AND DateStarts >= " + D(now.AddHours(-24)) + " AND DateStarts <= " + D(now.AddMinutes(30)), "FSSchedule", ScheduleCols));
			return res;
		}

		public DataSet VCGetScheduleDetails(DataSet ds)
		{
			DataRow r = Req(ds, "VCGetScheduleDetails");
			DataTable t = Rows("Shifts", ShiftFilter(r), "FSScheduleDetails", DetailCols);
			if (t.Rows.Count != 1) return Error("This shift could not be found.");
			var res = new DataSet("FSResults");
			res.Tables.Add(t);
			return res;
		}

		public DataSet VCAcceptSchedule(DataSet ds)
		{
			DataRow r = Req(ds, "VCAcceptSchedule");
			DataRow[] found = T("Shifts").Select(ShiftFilter(r));
			if (found.Length != 1) return Error("This shift could not be found.");
			DataRow s = found[0];
			int mode = r.Table.Columns.Contains("Mode") && r["Mode"] != DBNull.Value ? Convert.ToInt32(r["Mode"]) : -1;
			if (mode < 0 || mode > 3) return Error("Unknown clock action.");
			if (Date(s, "DateEnded").Year > 1900)
				return Error("You already clocked out of this shift at " + Date(s, "DateEnded").ToString("g") + ".");
			if (mode == 0 && Date(s, "DateStarted").Year > 1900)
				return Error("You already clocked in to this shift at " + Date(s, "DateStarted").ToString("g") + ".");
			if (mode != 0 && Date(s, "DateStarted").Year <= 1900)
				return Error("You have not clocked in to this shift.");
			DateTime when = Date(r, StepCols[mode]);
			s[StepCols[mode]] = when.Year > 1900 ? when : DateTime.Now;
			// The whole request (comments, names, titles, signatures, positions, pay advance) is
			// kept as its XML beside the step it recorded.
			T("Timecards").Rows.Add(s["ScheduleID"], s["UserGUID"], mode, DateTime.Now, ds.GetXml());
			store.Save();
			return Success(Steps[mode] + " at " + ((DateTime)s[StepCols[mode]]).ToString("g") + " recorded for " + s["Name"] + ".");
		}

		// ---- helpers ----

		public static DataSet Error(string description) { return One("FSError", "Description", description); }
		static DataSet Success(string description) { return One("FSSuccess", "Description", description); }

		/// <summary>A DataSet and its one table both named <paramref name="name"/>, one row of string columns.</summary>
		static DataSet One(string name, params string[] pairs)
		{
			var res = new DataSet(name);
			DataTable t = res.Tables.Add(name);
			for (int i = 0; i < pairs.Length; i += 2) t.Columns.Add(pairs[i]);
			DataRow row = t.NewRow();
			for (int i = 0; i < pairs.Length; i += 2) row[pairs[i]] = pairs[i + 1];
			t.Rows.Add(row);
			return res;
		}

		DataTable T(string name) { return store.Data.Tables[name]; }

		DataTable Rows(string table, string filter, string name, params string[] cols)
		{
			return new DataView(T(table)) { RowFilter = filter }.ToTable(name, false, cols);
		}

		static DataRow Req(DataSet ds, string table)
		{
			DataTable t = ds == null ? null : ds.Tables.Contains(table) ? ds.Tables[table] : ds.Tables.Count > 0 ? ds.Tables[0] : null;
			if (t == null || t.Rows.Count == 0) throw new Refusal("The request holds no " + table + " row.");
			return t.Rows[0];
		}

		/// <summary>A request field, decrypted with <paramref name="enc"/> when given; "" when missing or undecryptable.</summary>
		string Str(DataRow r, string col, E? enc)
		{
			if (!r.Table.Columns.Contains(col) || r[col] == DBNull.Value) return "";
			string v = r[col].ToString();
			return ((enc == null ? v : sec.StringDecrypt(v, enc.Value)) ?? "").Trim();
		}

		static DateTime Date(DataRow r, string col)
		{
			return r.Table.Columns.Contains(col) && r[col] != DBNull.Value ? Convert.ToDateTime(r[col]) : Unset;
		}

		string ShiftFilter(DataRow r)
		{
			long id;
			long.TryParse(Str(r, "SI", E.Misc2), out id);
			return "UserGUID=" + Q(Str(r, "UG", E.Misc1)) + " AND ScheduleID=" + id;
		}

		DataRow User(string key)
		{
			return key == "" ? null : T("Users").Rows.Cast<DataRow>().FirstOrDefault(u => Same(u["UserName"], key) || Same(u["Email"], key));
		}

		DataRow UserByGuid(string guid)
		{
			return guid == "" ? null : T("Users").Rows.Cast<DataRow>().FirstOrDefault(u => Same(u["UserGUID"], guid));
		}

		string SetTemporaryPassword(DataRow u)
		{
			const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
			string temp = new string(Enumerable.Range(0, 8).Select(i => chars[random.Next(chars.Length)]).ToArray());
			u["Password"] = temp;
			u["PasswordTemp"] = true;
			return temp;
		}

		/// <summary>"Q1||A1~~Q2||A2~~Q3||A3" as pairs; only complete pairs count.</summary>
		static string[][] Questions(string qa)
		{
			return qa.Split(new[] { "~~" }, StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split(new[] { "||" }, StringSplitOptions.None).Select(x => x.Trim()).ToArray())
				.Where(p => p.Length == 2 && p[0] != "" && p[1] != "").ToArray();
		}

		static bool Same(object a, string b) { return string.Equals(a.ToString().Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase); }
		static string Q(string s) { return "'" + s.Replace("'", "''") + "'"; }
		static string D(DateTime d) { return "#" + d.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#"; }
	}
}
