/*
 * Holds the signed-in user's profile and permissions, and the string encryption used for
 * credentials. Login stores the credentials, shows a spinner and queues LoginAsync on the thread
 * pool, which sends the encrypted user name and password to the web service. ws_LoginCompleted
 * closes the spinner and either shows an alert or lets SaveUserInfo copy the returned FSUser and
 * FSAccess tables into UserInfo. CheckAccess answers permission questions from UserInfo until
 * LogOut clears it. StringEncrypt and StringDecrypt pick a key pair through SetKeys, which
 * overwrites shared fields before each use.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Android.App;
using RalteLor;
using System.Data;
using RalteLor.Code;
using RalteLor.Utilities;
using RalteLor.Common.Utilities.Encryption;

namespace RalteLor.Security
{
	public class clsSecurity
	{
		/// <summary>
		/// Filled by SaveUserInfo from the first FSUser row; nullable columns arrive as null or
		/// false, and FullName as an empty string.
		/// </summary>
		public class UserData
		{
			public string UserName;
			public string Email;
            public Guid UserGUID;
            /// <summary>
            /// One entry per FSAccess row, or null when that table has no rows; CheckAccess
            /// searches it by Name.
            /// </summary>
            public SecurityPoints[] Access;
            public int SecurityLevel;
            public string EULAAccepted;
            public string Misc1;
            public string Misc2;
            public string Misc3;
            public string Misc4;
            public string Initials;
            public bool ForceChangePassword;
            public string LDAPAccount;
            public bool IsAdministrator;
            public string FullName;
		}

		/// <summary>
		/// Name holds the SecurityPointCode column, and the four flags are cast directly from
		/// boolean columns.
		/// </summary>
		public class SecurityPoints
		{
            public string CompanyGUID;
            public string Name;
            public bool CanRead;
            public bool CanWrite;
            public bool CanDelete;
            public bool CanCreate;
		}

        /// <summary>
        /// Rebuilt on every StringEncrypt or StringDecrypt call from whatever SetKeys left in
        /// passPhrase and initVector.
        /// </summary>
        private RijndaelEnhanced encryption;

		private DataTable dt;
		public UserData UserInfo;

        private string Password;
        private string UserName;
        private AlertBox alert;
        private ProgressView progress;
        private Activity activity;

        private string passPhrase = "PASSWORD_KEY";		
		private string initVector = "PASSWORD_IV_0000";

        public enum EncryptType
        {
            password,
            general,
            Misc1,
            Misc2,
            Misc3,
            Misc4,
        }

        public enum AccessType
        {
        	CanRead,
	        CanWrite,
    	    CanDelete,
        	CanCreate,
        }

        /// <summary>
        /// Each mode has its own pass phrase and vector, so text must be decrypted with the same
        /// mode that encrypted it. A value outside the enum leaves the previous pair in place.
        /// </summary>
        private void SetKeys(EncryptType enc)
        {
            switch (enc)
            {
                case EncryptType.password:
                    passPhrase = "PASSWORD_KEY";
		            initVector = "PASSWORD_IV_0000";
                    break;
                case EncryptType.general:
                    passPhrase = "GENERAL_KEY0";
                    initVector = "GENERAL_IV_00000";
                    break;
                case EncryptType.Misc1:
                    passPhrase = "MISC1_KEY_00";
                    initVector = "MISC1_IV_0000000";
                    break;
                case EncryptType.Misc2:
                    passPhrase = "MISC2_KEY_00";
		            initVector = "MISC2_IV_0000000";
                    break;
                case EncryptType.Misc3:
                    passPhrase = "MISC3_KEY_00";
                    initVector = "MISC3_IV_0000000";
                    break;
                case EncryptType.Misc4:
                    passPhrase = "MISC4_KEY_00";
                    initVector = "MISC4_IV_0000000";
                    break;
            }
        }

		/// <summary>
		/// Keeps the activity so the login callbacks can reach the UI thread, and starts with an
		/// empty UserData.
		/// </summary>
		public clsSecurity(dataStore DataStore, Activity activity)
        {
            this.activity = activity;

			try
			{
				UserInfo = new UserData();
				
			}
			catch (Exception ex)
			{
				Globals.logs.WriteLog(ex);
			}
		}

        public string[] GetSecurityQuestion(string UserName)
        {
            try
            {
                return (null);
            }
            catch (Exception ex)
            {
				Globals.logs.WriteLog(ex);
                return (null);
            }
        }

        public bool LoginLDAP()
        {
            return false;
        }

		/// <summary>
		/// Returns true as soon as the check is queued, not when the credentials are accepted. It
		/// returns false only if showing the spinner or queuing throws; the outcome arrives later
		/// in ws_LoginCompleted.
		/// </summary>
		public bool Login(string UserName, string Password)
		{
			try
			{
                this.UserName = UserName;
                this.Password = Password;

                // LogOut sets UserInfo to null, so a new login needs a fresh object before
                // SaveUserInfo writes into it.
                if (UserInfo == null)
                    UserInfo = new UserData();

                Globals.ProgressView(Globals.activityMain, ProgressView.Mode.Spinner, out progress, "Verifying...", "");
                System.Threading.ThreadPool.QueueUserWorkItem(o => LoginAsync());
                return (true);
            }
			catch (Exception ex)
			{
				return (false);
			}
		}

        /// <summary>
        /// Sends one FSLogin row inside an FSClient DataSet. The columns U and P hold the encrypted
        /// values as defaults, so the row made by NewRow carries them without any field being set.
        /// </summary>
        private void LoginAsync()
        {
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet("FSClient");
                System.Data.DataTable dt = new System.Data.DataTable("FSLogin");
                // The user name is encrypted with the general key pair and the password with the
                // password pair.
                dt.Columns.Add("U", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(UserName, EncryptType.general);
                dt.Columns.Add("P", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(Password, EncryptType.password);
                dt.Rows.Add(dt.NewRow());
                ds.Tables.Add(dt);

                // The handler is hooked before the call starts and removed when it completes, so
                // one handler answers each login.
                Globals.ws.LoginCompleted += new wsRalteLor.LoginCompletedEventHandler(ws_LoginCompleted);
                Globals.ws.LoginAsync(ds);
            }
            catch (Exception)
            {
                // This runs on a pool thread: the spinner and the alert are handled on the UI thread.
                activity.RunOnUiThread(() =>
                {
                    Globals.ProgressView(activity, ProgressView.Mode.Unload, out progress);
                    alert = new AlertBox(activity, "WARNING!", "You are NOT connected to the Internet!\r\nPlease correct and try again.", "OK", null, null);
                });
            }
        }

        /// <summary>
        /// Runs when the service call finishes; closing the spinner is posted to the UI thread
        /// before the result is checked.
        /// </summary>
        private void ws_LoginCompleted(object sender, wsRalteLor.LoginCompletedEventArgs e)
        {
            activity.RunOnUiThread(() =>
            {
                Globals.ProgressView(activity, ProgressView.Mode.Unload, out progress);
            });

            // Unhooked here so that a later Login does not run this handler twice.
            Globals.ws.LoginCompleted -= ws_LoginCompleted;
            // Login only starts the check, so a failed call or a refused login is told to the user here.
            if (e.Error != null || e.Cancelled)
                activity.RunOnUiThread(() => { alert = new AlertBox(activity, "WARNING!", "You are NOT connected to the Internet!\r\nPlease correct and try again.", "OK", null, null); });
            else if (!SaveUserInfo(e.Result))
                activity.RunOnUiThread(() => { alert = new AlertBox(activity, "WARNING!", "The user name or password is incorrect.", "OK", null, null); });
        }

        /// <summary>
        /// Returns true and fills UserInfo when FSUser has at least one row, reading only row 0.
        /// Example: Level 3 with IsAdministrator DBNull gives SecurityLevel 3 and IsAdministrator
        /// false.
        /// </summary>
        private bool SaveUserInfo(System.Data.DataSet ds)
        {
            // The service checks the password and sends FSUser only for a login it accepts.
            dt = ds.Tables["FSUser"];
            if (dt != null && dt.Rows.Count > 0)
            {
                UserInfo.SecurityLevel = Convert.ToInt32(dt.Rows[0]["Level"]);
                UserInfo.UserGUID = (Guid)dt.Rows[0]["GUID"];
                UserInfo.UserName = UserName;
                UserInfo.Email = dt.Rows[0]["Email"].ToString();
                UserInfo.EULAAccepted = dt.Rows[0]["EULAAccepted"] == DBNull.Value ? null : dt.Rows[0]["EULAAccepted"].ToString();
                UserInfo.Misc1 = dt.Rows[0]["Misc1"] == DBNull.Value ? null : dt.Rows[0]["Misc1"].ToString();
                UserInfo.Misc2 = dt.Rows[0]["Misc2"] == DBNull.Value ? null : dt.Rows[0]["Misc2"].ToString();
                UserInfo.Misc3 = dt.Rows[0]["Misc3"] == DBNull.Value ? null : dt.Rows[0]["Misc3"].ToString();
                UserInfo.Misc4 = dt.Rows[0]["Misc4"] == DBNull.Value ? null : dt.Rows[0]["Misc4"].ToString();
                UserInfo.Initials = dt.Rows[0]["Initials"] == DBNull.Value ? null : dt.Rows[0]["Initials"].ToString();
                // The value goes through ToString, so Convert.ToBoolean parses the text "True" or
                // "False" whether the column stores a bool or a string.
                UserInfo.ForceChangePassword = dt.Rows[0]["ForceChangePassword"] == DBNull.Value ? false : Convert.ToBoolean(dt.Rows[0]["ForceChangePassword"].ToString());
                // A blank or whitespace-only LDAPAccount counts as none and becomes null.
                UserInfo.LDAPAccount = dt.Rows[0]["LDAPAccount"] == DBNull.Value || dt.Rows[0]["LDAPAccount"].ToString().Trim() == "" ? null : dt.Rows[0]["LDAPAccount"].ToString();
                UserInfo.IsAdministrator = dt.Rows[0]["IsAdministrator"] == DBNull.Value ? false : Convert.ToBoolean(dt.Rows[0]["IsAdministrator"]);
                UserInfo.FullName = dt.Rows[0]["FullName"] == DBNull.Value ? "" : dt.Rows[0]["FullName"].ToString();

                dt = ds.Tables["FSAccess"];
                // Access is cleared first, so a user with no FSAccess rows keeps no rights left
                // from an earlier login.
                UserInfo.Access = null;
                if (dt.Rows.Count > 0)
                {
                    UserInfo.Access = new SecurityPoints[dt.Rows.Count];

                    for (var n = 0; n < dt.Rows.Count; n++)
                    {
                        UserInfo.Access[n] = new SecurityPoints();
                        UserInfo.Access[n].CanCreate = (bool)dt.Rows[n]["CanCreate"];
                        UserInfo.Access[n].CanDelete = (bool)dt.Rows[n]["CanDelete"];
                        UserInfo.Access[n].CanRead = (bool)dt.Rows[n]["CanRead"];
                        UserInfo.Access[n].CanWrite = (bool)dt.Rows[n]["CanWrite"];
                        UserInfo.Access[n].Name = dt.Rows[n]["SecurityPointCode"].ToString();
                    }
                }

                // This disposes the FSAccess table; on the false path below the FSUser table is
                // disposed instead.
                dt.Dispose();
                return (true);
            }

            if (dt != null)
                dt.Dispose();
            return (false);
        }

        /// <summary>
        /// Afterwards CheckAccess returns false for every code until a login succeeds again.
        /// </summary>
        public bool LogOut()
        {
            UserInfo = null;

            return (true);
        }

        /// <summary>
        /// Returns null when Decrypt throws, so callers check the result for null rather than
        /// catching.
        /// </summary>
        public string StringDecrypt(string String, EncryptType mode)
        {
            SetKeys(mode);

            string sourceString = null;
            encryption = new RijndaelEnhanced(passPhrase, initVector);

            try
            {
                sourceString = encryption.Decrypt(String);
            }
            catch
            {
            }

            return (sourceString);
        }

        /// <summary>
        /// Picks its key pair the same way as StringDecrypt; null comes back when Encrypt throws.
        /// </summary>
        public string StringEncrypt(string String, EncryptType mode)
        {
            SetKeys(mode);

            string sourceString = null;
            encryption = new RijndaelEnhanced(passPhrase, initVector);

            try
            {
                sourceString = encryption.Encrypt(String);
            }
            catch
            {
            }

            return (sourceString);
        }

        /// <summary>
        /// Checks in order: no user gives false, an administrator gets true for any code and mode,
        /// then the first Access entry whose Name matches case-insensitively decides. Example: an
        /// entry Orders with CanRead true makes CheckAccess("ORDERS", AccessType.CanRead) true. A
        /// code with no entry gives false, and any exception is logged and gives false.
        /// </summary>
        public bool CheckAccess(string SecurityPointCode, AccessType mode)
        {
            try
            {
                if (UserInfo == null)
                    return (false);

                if (UserInfo.IsAdministrator == true)
                    return (true);

                if (UserInfo.Access == null)
                    return (false);

                for (var n = 0; n < UserInfo.Access.Length; n++)
                {
                    if (UserInfo.Access[n].Name.ToLower() == SecurityPointCode.ToLower())
                    {
                        switch (mode)
                        {
                            case AccessType.CanCreate:
                                return (UserInfo.Access[n].CanCreate);
                            case AccessType.CanDelete:
                                return (UserInfo.Access[n].CanDelete);
                            case AccessType.CanRead:
                                return (UserInfo.Access[n].CanRead);
                            case AccessType.CanWrite:
                                return (UserInfo.Access[n].CanWrite);
                            default:
                                return (false);
                        }
                    }
                }

                return (false);
            }
            catch (Exception ex)
            {
                Globals.logs.WriteLog(ex);

                return (false);
            }
        }

        /// <summary>
        /// Reads four random bytes as an unsigned int and keeps the remainder, giving 0 to
        /// maxExclusive - 1. maxExclusive must be positive; zero throws DivideByZeroException.
        /// </summary>
        private static int NextRandom(RandomNumberGenerator rng, int maxExclusive)
        {
            var bytes = new byte[4];
            rng.GetBytes(bytes);
            return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)maxExclusive);
        }

        /// <summary>
        /// Builds Length characters: Length - NonAlphaNumericChars from the alphanumeric set and
        /// the rest from the symbol set, then reorders them through intArray. It throws
        /// ArgumentOutOfRangeException when Length is not positive, or when NonAlphaNumericChars is
        /// negative or larger than Length. Example: (8, 2) gives six alphanumerics and two symbols.
        /// </summary>
        public string GeneratePassword(int Length, int NonAlphaNumericChars)
        {
            const string alphaCharacters = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNOPQRSTUVWXYZ0123456789";
            const string allCharacters = "!@#$%^&*()_-+=[{]};:<>|./?";

            var rd = RandomNumberGenerator.Create();

            if (NonAlphaNumericChars > Length || Length <= 0 || NonAlphaNumericChars < 0)
                throw new ArgumentOutOfRangeException();

            var pass = new char[Length];

            //This way we generate a list of random numbers
            //that we will use to choose a random char from
            //the alphaCharacters and allCharacters strings
            //and skip numbers already used so we don't repeat.
            var intArray = new int[Length];
            int charLoc;
            int counter = 0;
            int charCount = 0;
            int numCount = 0;
            bool exit = false;

            // Unfilled slots hold zero and every slot is compared, so a draw of 0 is always
            // rejected. Slots 0 to Length - 2 therefore get the values 1 to Length - 1 in random
            // order, and the last slot keeps 0; e.g. Length 4 can give {3, 1, 2, 0}.
            while (counter < Length - 1)
            {
                charLoc = 0;
                exit = false;

                charCount = NextRandom(rd, Length);
                charLoc = 0;

                while (charLoc < Length)
                {
                    if (charCount == intArray[charLoc])
                    {
                        exit = true;
                        charLoc = Length;
                    }

                    charLoc++;
                }

                if (exit == false)
                {
                    intArray[counter] = charCount;
                    counter++;
                }
            }

            //This time we will store our chars chosen in the char array pass
            for (counter = 0; counter < Length - NonAlphaNumericChars; counter++)
            {
                pass[counter] = alphaCharacters[NextRandom(rd, alphaCharacters.Length)];
            }

            for (counter = (Length - NonAlphaNumericChars); counter < Length; counter++)
            {
                pass[counter] = allCharacters[NextRandom(rd, allCharacters.Length)];
            }

            //Now we scramble the password based on the intArray random numbers list.
            char[] newPass = new char[Length];

            // Each index 0 to Length - 1 appears once in intArray, so every chosen character is
            // used exactly once. For example, {3, 1, 2, 0} yields pass[3], pass[1], pass[2],
            // pass[0].
            for (counter = 0; counter < Length; counter++)
            {
                newPass[counter] = pass[intArray[counter]];
            }

            return new string(newPass);
        }
    }
}
