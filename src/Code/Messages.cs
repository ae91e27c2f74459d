using System;
using RalteLor;
using RalteLor.Security;
using System.Data;
using Android.Content;
using Android.App;

namespace RalteLor.Code
{
    /// <summary>
    /// Wraps the server-side message texts, looked up by the name of a MessageID value.
    /// </summary>
    public class Messages
    {
        DataSet dsMessages;
        DataSet ds;

        public Messages()
        {
        }

        public void Initialize()
        {

            ds = new DataSet("FSClient");
            DataTable dt_out = new DataTable("FSMessages");

            // The request carries one row whose single column defaults to the encrypted user GUID,
            // so the added row picks it up without being set.
            dt_out.Columns.Add("U", typeof(string)).DefaultValue = Globals.Security.StringEncrypt(Globals.Security.UserInfo.UserGUID.ToString(), clsSecurity.EncryptType.Misc3);

            dt_out.Rows.Add(dt_out.NewRow());

            ds.Tables.Add(dt_out);

            Globals.ws.MessagesAsync(ds);
            // The handler is attached after the call is started and is never removed, so each
            // Initialize call adds another subscription.
            Globals.ws.MessagesCompleted += Ws_MessagesCompleted;

        }

        private void Ws_MessagesCompleted(object sender, wsRalteLor.MessagesCompletedEventArgs e)
        {

            // A failed or cancelled call has no result.
            ds = e.Error == null && !e.Cancelled ? e.Result : null;

            // Only a result named FSResults with exactly one table and at least one row replaces
            // the cached messages; anything else, a failed call included, keeps the previous set.
            if (ds != null && ds.DataSetName == "FSResults" && ds.Tables.Count == 1 && ds.Tables[0].Rows.Count > 0)
            {

                // The copy is taken now because the shared ds field is overwritten by the next
                // Initialize or completion.
                DataSet copy = ds.Copy();

                Globals.activityMain.RunOnUiThread(() =>
                {

                    dsMessages = copy;

                });           

            }

        }

        /// <summary>
        /// Returns the long description for the message, or an empty string when no row has a
        /// matching Code or no messages have been loaded yet.
        /// </summary>
        public string Get(MessageID msgID)
        {

            // The filter uses the enum member name, so renaming a MessageID member changes which
            // server row it matches.
            DataRow[] drSearch = dsMessages == null ? new DataRow[0] : dsMessages.Tables[0].Select("Code='" + Enum.GetName(typeof(MessageID), msgID) + "'");

            if (drSearch.Length == 0)
            {
                return "";
            }

            return drSearch[0]["DescriptionLong"].ToString();

        }

        public bool Set(MessageID msgID)
        {

            return true;

        }

        public enum MessageID : int
        {

            ScheduleItem_ConfirmHoursClockIn,
            ScheduleItem_ConfirmHoursClockOut,
            ScheduleItem_ConfirmHoursLunchIn,
            ScheduleItem_ConfirmHoursLunchOut,
            ScheduleItem_ScheduleNotFound,
            ScheduleItem_UnableToLaunchMaps,
            ScheduleItem_UnableToGetGPS,
            ScheduleItem_FacilityVerification,
            ScheduleItem_DontAgree,
            ScheduleItem_PayAdvanceFees,
            ScheduleItem_FacilityComments,
            ScheduleItem_FacilityInVerification,
            ScheduleItem_FacilityInComments

        }

    }
}
