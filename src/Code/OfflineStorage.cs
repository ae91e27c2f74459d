/*
 * Stores a schedule as an XML file named Schedule.xml, either under the app's private "base"
 * directory or in a directory the caller passes in, and creates that directory when it is first
 * built. CheckOfflineSchedule and GetOfflineScheduleFromXML both look for that file. The reader
 * loads the file, together with its schema, into a new DataSet that it keeps in a field and
 * returns. SaveDataSetToXML raises a three-choice alert when a file is already stored, sends the
 * choice to Alert_AlertClick, and returns true whichever path it takes.
 */
using Android.App;
using Android.Content;
using System.Data;
using System.IO;

namespace RalteLor.Code
{
    class OfflineStorage
    {

        DataTable dtData;
        DataSet dsData;
        string StorageLocation = "";

        /// <summary>
        /// With no argument, the path is built from the app's private "base" directory and ends
        /// with a slash. A caller-supplied path is used exactly as given, so it needs its own
        /// trailing separator, because every file name is joined to it by plain string
        /// concatenation.
        /// </summary>
        public OfflineStorage(string StorageLocation = null)
        {

            if (StorageLocation == null)
            {

                this.StorageLocation = Application.Context.GetDir("base", FileCreationMode.Private).AbsolutePath + "/OfflineStorage/";

            }
            else
            {

                this.StorageLocation = StorageLocation;

            }

            if (!Directory.Exists(this.StorageLocation))
            {

                Directory.CreateDirectory(this.StorageLocation);

            }

            CheckOfflineSchedule();

        }
         
        public bool CheckOfflineSchedule()
        {

            if(File.Exists(StorageLocation + "Schedule.xml"))
            {
                return true;
            }

            return false;

        }

        public DataSet GetOfflineScheduleFromXML()
        {

            if (File.Exists(StorageLocation + "Schedule.xml"))
            {

                dsData = new DataSet();

                // ReadSchema makes the file's inline schema define the tables and column types
                // before the rows load, so typed columns come back with their stored types.
                dsData.ReadXml(StorageLocation + "Schedule.xml", XmlReadMode.ReadSchema);

                return dsData;

            }

            // A null result, not an empty set, tells the caller that no stored schedule exists.
            return null;

        }

        public bool SaveDataSetToXML(Context context, DataSet dsData)
        {

            if (File.Exists(StorageLocation + "Schedule.xml"))
            {
                
                // The prompt appears only when a stored file already exists. The user's choice
                // arrives later in Alert_AlertClick, after this method has already returned true.
                AlertBox alert = new AlertBox(
                                               context,
                                               "",
                                               "There is a schedule stored already. Select what you would like to do.",
                                               "Overwrite",
                                               "Upload Now",
                                               "Cancel"
                                              );

                alert.AlertClick += Alert_AlertClick;

            }

            return true;

        }

        private void Alert_AlertClick(object sender, AltertEventArgs e)
        {

            // Every case breaks at once, so no choice on the prompt changes the stored file from
            // here.
            switch (e.Button)
            {

                case AltertEventArgs.AlertButton.OK:

                    break;           

                case AltertEventArgs.AlertButton.Cancel:

                    break;

                case AltertEventArgs.AlertButton.Yes:

                    break;

                case AltertEventArgs.AlertButton.No:

                    break;

            }

        }
        
    }

}
