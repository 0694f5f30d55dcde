/*
 * Finds the clinical system's selected patient and matches it to a row in the scanning database.
 * It also returns one table with the patient's stored documents plus any clinical hyperlinks not
 * yet imported. GetClinicalID and GetClinicalDocumentData load the clinical plugin named by the
 * API app setting in the scanning application's config file. GetPatientID and GetAS2DocumentData
 * call stored procedures through the connection string in that same file. GetDocumentData first
 * lists the stored documents and sends their names to the plugin so it can skip them, then merges
 * the plugin's rows into the stored-document table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Evmeria.Orpheus.ClinicalAPI.Interface;
using Evmeria.Orpheus.ClinicalAPI.Interface.Person;
using Evmeria.Orpheus.ClinicalAPI.Interface.Data;


namespace Evmeria.Orpheus.COMInterface
{
    /// <summary>
    /// This class is the main entry point for out managed code. 
    /// It provides functions to obtain data from the Clinical System 
    /// and EvmeriaScan 2
    /// </summary>
    internal class DataManager
    {
        /// <summary>
        /// The patient argument is not read here. The result is null when the plugin fails to load,
        /// and otherwise the _iID of the patient filled in by the clinical API, as a string.
        /// GetPatientID treats the value "0" as no patient selected.
        /// </summary>
        static internal string GetClinicalID(SCIPatient patient, Form form)
        {            
            // ask the Clinical PC what the patient's ClinicalID is
            ICore clinicalInterface = null;
            IPatient currentPatient = null;
            IUser oCurrentUser = null;            
            Configuration appConfig = ConfigurationManager.OpenExeConfiguration(@"C:\EvmeriaScan2\Program\EvmeriaScan2.exe");
            AppSettingsSection appSettings = (AppSettingsSection)appConfig.GetSection("appSettings");
            // This config read sits outside the try below, so a missing file, section or API
            // setting throws to the caller instead of showing a message box.
            string sAPI = appSettings.Settings["API"].Value;
            string clinicalId = null;

            // load the Interface and Patient Selector
            try
            {
                clinicalInterface = clsLoader.LoadPlugin(sAPI);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("GetClinicalID Ex: {0}", ex.ToString()));
            }

                // if clinical interface has been found successfully
            if (clinicalInterface != null)
            {
                // create a new instance of the current logged on user and patient
                oCurrentUser = clinicalInterface.CreatePerson("IUser") as IUser;
                currentPatient = clinicalInterface.CreatePerson("IPatient") as IPatient;

                // log in the current user
                clinicalInterface.GetLogin("{A0A8EBA7-32CC-4d52-92D9-0EDB2B9EB436}", int.Parse(form.Handle.ToString()), oCurrentUser);                

                // After login, the API fills currentPatient with the selected patient, and its
                // _iID becomes the returned clinical ID.
                currentPatient.SelectPatient(currentPatient);
                
                // return this value back to EvmeriaScan 2
                clinicalId = currentPatient._iID.ToString();
            }
            
            return clinicalId;
        }
        static internal int GetPatientID(SCIPatient patient)
        {
            // read db connection strings from the AppConfig
            string connectionString=string.Empty;
            
            // Try and read EvmeriaScan2.exe.Config but otherwise use default ConnectionString        
            
            
            try
            {
                // The config had to be read in order to allow it to be modified post-install 
                Configuration appConfig = ConfigurationManager.OpenExeConfiguration(@"C:\EvmeriaScan2\Program\EvmeriaScan2.exe");                
                // If this read fails, the message is shown and connectionString stays empty.
                // sqlConnection.Open then throws, and the outer catch reports it as a database
                // error and returns 0.
                connectionString = appConfig.ConnectionStrings.ConnectionStrings["Evmeria.Orpheus.Presentation.Properties.Settings.orpheusMainDataStore"].ConnectionString;
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error reading config ex: {0}", ex.ToString()));
            }

            string commandText = "SCIGetPatientIDFromClinicalRef";
            SqlConnection sqlConnection = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand(commandText, sqlConnection);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@PatientClinicalID", patient.patientClinicalID);
            // A null clinical ID skips the query and the messages entirely and falls through to
            // return 0.
            if (patient.patientClinicalID != null)
            {
                try
                {
                    // Ready to go - open the connection and check to see if the patient exists in EvmeriaScan2
                    sqlConnection.Open();
                    int patientID = 0;
                    try
                    {
                        // Every failed lookup leaves patientID at 0. No row makes ExecuteScalar
                        // return null, so ToString throws. A DBNull or non-numeric value makes
                        // int.Parse throw. A database error goes on to the outer catch.
                        patientID = int.Parse(cmd.ExecuteScalar().ToString());
                    }
                    catch (Exception exception) when (!(exception is SqlException))
                    { }
                    if (patientID == 0)
                    {
                        // The clinical ID "0" is treated as no patient selected in the clinical
                        // system.
                        if (patient.patientClinicalID == "0")
                        {
                            MessageBox.Show ("No patient was selected in the clinical system.");
                        }
                        else
                        {
                            MessageBox.Show(String.Format("The patient with Clinical Reference ({0}) does not exist in the EvmeriaScan2 database.", patient.patientClinicalID));
                        }
                    }

                    // The finally block still closes the connection after this return.
                    return patientID;
                }
                catch (Exception exception)
                {
                    // Display the error to bring it to the user's attention
                    MessageBox.Show("There was an error accessing the EvmeriaScan2 Database: " + exception.Message, "Database Error");
                    return 0;
                }
                finally
                {
                    // close the connection properly
                    sqlConnection.Close();
                }
            }
            return 0;
        }
        
        
        /// <summary>
        /// The result combines the stored-document rows with the clinical rows from
        /// GetClinicalDocumentData. Exceptions from either step, such as a failed connection or a
        /// non-numeric clinical ID, are not caught here and reach the caller.
        /// </summary>
        static internal DataTable GetDocumentData(SCIPatient patient)
        {
            DataTable returnTable = new DataTable();
            DataTable AS2DocumentData = new DataTable();
            DataTable ClinicalDocumentData = new DataTable();

            AS2DocumentData = GetAS2DocumentData(patient);

            string allDocumentsString = string.Empty;
            // The list is only built when rows exist, so the builder is never empty when its
            // trailing comma is removed. Example: a row with Clinical File Name "A1" and File
            // Extension ".pdf" adds "A1,A1.pdf,", and one such row yields "A1,A1.pdf".
            if (AS2DocumentData.Rows.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach(DataRow row in AS2DocumentData.Rows)
                {
                    // add them to SB
                    // we presume they have the same filename and extension as in EvmeriaScan 2
                    // we can't pass the original unique filename because hyperlink documents don't
                    // have unique filenames
                    sb.AppendFormat("{0},{1}{2},", row["Clinical File Name"],row["Clinical File Name"],row["File Extension"]);
                }
                // remove the last char which will be a ','
                allDocumentsString = sb.ToString().Remove(sb.Length - 1, 1);
            }

            // then we go and ask the Clinical PC for known/unknown hyperlinks
            // we will send some sort of string to the plugin to identify these
            ClinicalDocumentData = GetClinicalDocumentData(patient, allDocumentsString);

            // This assigns a reference, not a copy, so the merge below adds rows to the table
            // returned by GetAS2DocumentData.
            returnTable = AS2DocumentData;
            
            // Merge won't work if ClinicalDocumentData.Rows.Count is 0            
            if (ClinicalDocumentData.Rows.Count > 0)
            {
                try
                {
                    // Merge matches columns by name. Clinical columns missing from the database
                    // table are added to it, and a column whose type conflicts throws, which is
                    // shown and caught here.
                    returnTable.Merge(ClinicalDocumentData);
                }
                catch (Exception)
                {
                    MessageBox.Show("Unable to merge AS2 and Clinical DataTables");
                }
            }
            else
            {
                // The stored-document rows are still returned when the clinical side yields
                // nothing, including when the plugin failed to load.
                MessageBox.Show("No unknown clinical documents found.\r\nAll documents already exist in EvmeriaScan 2");
            }


            return returnTable;

        }

        /// <summary>
        /// This method gets a list of documents associated
        /// with the patient passed to the DLL from EvmeriaScan 2
        /// </summary>
        private static DataTable GetAS2DocumentData(SCIPatient patient)
        {
                        
            // read db connection strings from the AppConfig
            string connectionString=string.Empty;
            
            // Try and read EvmeriaScan2.exe.Config but otherwise use default ConnectionString        
            try
            {
                // The config had to be read in order to allow it to be modified post-install 
                Configuration appConfig = ConfigurationManager.OpenExeConfiguration(@"C:\EvmeriaScan2\Program\EvmeriaScan2.exe");                
                // If the config read fails, connectionString stays empty, and sqlConnection.Open
                // below throws to the caller because this method has no catch.
                connectionString = appConfig.ConnectionStrings.ConnectionStrings["Evmeria.Orpheus.Presentation.Properties.Settings.orpheusMainDataStore"].ConnectionString;
            }
            catch (Exception)
            {
                MessageBox.Show("Failed to read config");
            }            

            string commandText = "SCIGetDocumentsByPatient";
            SqlConnection sqlConnection = new SqlConnection(connectionString);

            SqlCommand cmd = new SqlCommand(commandText, sqlConnection);
            cmd.CommandType = CommandType.StoredProcedure;            
            
            cmd.Parameters.AddWithValue("@PatientClinicalID", patient.patientClinicalID);
            // The connection is closed even when the procedure or the load throws.
            using (sqlConnection)
            {
                sqlConnection.Open();

                // The table's columns come from the stored procedure's result set. GetDocumentData
                // relies on it returning "Clinical File Name" and "File Extension".
                SqlDataReader sqlReader = cmd.ExecuteReader();
                DataTable returnTable = new DataTable();
                using (sqlReader)
                {
                    returnTable.Load(sqlReader);
                }
                sqlReader.Close();
                sqlConnection.Close();
                return returnTable;
            }
        }
                
        /// <summary>
        /// This method contacts Trust's Clinical PC to obtain a list of documents associated
        /// with the patient passed to the DLL from EvmeriaScan 2
        /// </summary>
        private static DataTable GetClinicalDocumentData(SCIPatient patient, string knownHyperlinks)
        {
            ICore clinicalInterface = null;
            IPatient currentPatient = null;
            // construct the "empty" DataTable structure
            DataTable documentTable = ConstructClinicalDataTable();
            

            Configuration appConfig = ConfigurationManager.OpenExeConfiguration(@"C:\EvmeriaScan2\Program\EvmeriaScan2.exe");
            AppSettingsSection appSettings = (AppSettingsSection)appConfig.GetSection("appSettings");
            

            // Unlike GetPatientID, this method has no fallback here: a missing setting throws to
            // the caller.
            string sAPI = appSettings.Settings["API"].Value;
            try
            {
                clinicalInterface = clsLoader.LoadPlugin(sAPI);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("GetClinicalDocumentData Ex: {0}", ex.ToString()));
            }


            // On failure, the empty table built by ConstructClinicalDataTable is returned, so the
            // caller sees zero rows. When the plugin loads, patientClinicalID must parse as an int
            // or the exception reaches the caller.
            if (clinicalInterface == null)
            {
                MessageBox.Show("Could not access Clinical API");
            }
            else
            {
                // create the current user instance
                // this creates a new User object but we don't need it
                // to get at current hyperlinks
                clinicalInterface.CreatePerson("IUser");
                
                // create the currentPatient instance
                currentPatient = clinicalInterface.CreatePerson("IPatient") as IPatient;

                // set the currentPatient ID to the value passed to us by EvmeriaScan                
                currentPatient._iID = int.Parse(patient.patientClinicalID);

                // get the list of Clinical Hyperlinks - pass it a list of documents to return known ones
                List<IDocument> clinicalDocuments = currentPatient.GetNewHyperLinks(knownHyperlinks);
                // Each IDocument returned for the patient becomes one row, with patient fields
                // taken from the SCIPatient argument rather than from the clinical API.
                DataRow newRow;
                
                // for each clinical hyperlink found, insert it into the "empty" datatable
                foreach (IDocument cDoc in clinicalDocuments)
                {
                    // Insert a new row into table                    
                    newRow = documentTable.NewRow();
                    newRow["Clinical Ref"] = patient.patientClinicalID;
                    // set up some default data for standard EvmeriaScan document data
                    newRow["Forename"] = patient.patientForename;
                    newRow["Surname"] = patient.patientSurname;
                    newRow["Description"] = cDoc._sComment;
                    // The origin columns get the fixed text <UNKNOWN>, since no value for them is
                    // read from the clinical document.
                    newRow["Org. From"] = "<UNKNOWN>";
                    newRow["Dept. From"] = "<UNKNOWN>";
                     
                    newRow["Document Type"] = cDoc._sDocType;

                    newRow["File Path"] = cDoc._sClinicalPath;
                    newRow["File Name"] = cDoc._sClinicalFileName;
                    newRow["File Extension"] = cDoc._sFileExtension;

                    // The value is converted through its string form with the current culture, so
                    // it must format as text that DateTime.Parse can read back, or a
                    // FormatException reaches the caller.
                    newRow["Date Inserted"] = DateTime.Parse(cDoc._dObsDate.ToString());
                    
                    
                    documentTable.Rows.Add(newRow);
                }
            }

            return documentTable;
        }
        
        /// <summary>
        /// Create an empty datatable ready to be populated
        /// with DOCUMENT data of the patient.
        /// </summary>
        /// <returns></returns>
        private static DataTable ConstructClinicalDataTable()
        {
            // This should match the Stored Procedure which gets the DataTable of Doc Info
            DataTable documentTable = new DataTable();
            // Columns added without a type default to string. Date Inserted is retyped to DateTime
            // while the table is still empty. The column names must match the document stored
            // procedure's result, so Merge lines rows up instead of adding columns.
            documentTable.Columns.Add("Date Inserted");
            documentTable.Columns["Date Inserted"].DataType = Type.GetType("System.DateTime");
            documentTable.Columns.Add("Clinical Ref");
            documentTable.Columns.Add("Forename");
            documentTable.Columns.Add("Surname");
            documentTable.Columns.Add("Description");            
            documentTable.Columns.Add("Org. From");
            documentTable.Columns.Add("Dept. From");
            
            documentTable.Columns.Add("Document Type");            
            
            // Path and the document name
            documentTable.Columns.Add("File Path");
            documentTable.Columns.Add("File Name");
            documentTable.Columns.Add("File Extension");
            return documentTable;

        }
       
        /// <summary>
        /// Only the forenames are compared, with case-sensitive ordinal equality, so two null
        /// forenames also count as a match.
        /// </summary>
        static internal bool PatientDetailsMatch(SCIPatient patientToCheck, SCIPatient patientFromDB)
        {
            if (patientToCheck.patientForename == patientFromDB.patientForename)
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }
    }
}
