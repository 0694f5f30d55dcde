/*
 * Shows one patient's documents in a grid with a leading Attach checkbox column, previews a row's
 * file on double-click and sends the checked rows on. The constructor resolves the clinical ID,
 * fills the name labels, then binds the grid and inserts the checkbox column at index 0; every
 * later lookup of the "Selected" column depends on that order. Preview first tries to decrypt the
 * file to a temporary copy through a library loaded by reflection, and opens the stored file
 * instead if decryption throws. Sending turns the checked rows into SCIDocument records, hands
 * them to FileManager and copies its document list and count back into this form's fields.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace Evmeria.Orpheus.COMInterface.UI
{
    public partial class SCIDocumentSelector : Form
    {
        #region "Globals"

        // Create a global list for storing docs
        //
        internal int DocumentListCount = 0;
        /// <summary>
        /// These two fields only change in SendFiles: they are filled from the FileManager after a
        /// send and reset when the user declines a partial result. The constructor's parameters
        /// with the same names are never copied into them.
        /// </summary>
        internal string DocumentList = string.Empty;

        // Create a boolean to track whether preview is locked
        //
        private bool previewIsLocked = false;

        // Decrypted preview copies written so far, deleted in Dispose
        //
        private readonly HashSet<string> previewFiles = new HashSet<string>();

        #endregion

        #region "Constructors"

        /// <summary>
        /// The clinical ID is stored on the same patient object before the labels and grid are
        /// filled, so the later DataManager calls receive a patient that already carries it.
        /// </summary>
        internal SCIDocumentSelector(SCIPatient patient, string DocumentList, int DocumentListCount)
        {
            InitializeComponent();

            // Get the clinical ID for the patient
            //
            string clinicalID = DataManager.GetClinicalID(patient, this);

            // A null ID shows the message and asks the application to exit. Application.Exit
            // returns to this method, so PopulateLabels and PopulateDataGrid below still run
            // afterwards.
            if (clinicalID == null)
            {
                MessageBox.Show("Could not access your Clinical System.\r\nThe application will now close.");
                Application.Exit();
            }
            else
            {
                patient.patientClinicalID = clinicalID;
                this.Focus();
            }

            PopulateLabels(patient);
            PopulateDataGrid(patient);

            this.Focus();
        }


        #endregion

        #region "Data Methods"

        /// <summary>
        /// The bound data must contain columns named Forename, Surname, Clinical Ref, File Path,
        /// File Name and File Extension. The Columns indexer returns null for an unknown name, so a
        /// missing column throws here or later when a row is previewed or sent.
        /// </summary>
        private void PopulateDataGrid(SCIPatient patient)
        {
            // Shove the queried dataset into the grid, and then add a checkbox to the front of it
            //
            patient.patientID = DataManager.GetPatientID(patient);
            // patientID is assigned first so that it is already on the patient object passed to
            // GetDocumentData.
            uiDocumentDataGrid.DataSource = DataManager.GetDocumentData(patient);

            // Hide the Forename, Surname and Clinical Ref columns
            //
            uiDocumentDataGrid.Columns["Forename"].Visible = false;
            uiDocumentDataGrid.Columns["Surname"].Visible = false;
            uiDocumentDataGrid.Columns["Clinical Ref"].Visible = false;

            // Add a checkbox to the grid to mark as selected
            //
            DataGridViewCheckBoxColumn checkBoxColumn = new DataGridViewCheckBoxColumn();
            // "Selected" is the key that SetAllCheckedValues, GetCountOfCheckedRows and
            // GetDocCollection use to read or write the checkbox, so renaming it breaks all three.
            checkBoxColumn.Name = "Selected";
            checkBoxColumn.HeaderText = "Attach";
            checkBoxColumn.ReadOnly = false;
            // The column is inserted after binding, so it is unbound and its ticks live only in
            // the grid rows. Index 0 is what the read-only loop below and the tooltip in
            // CellFormatting rely on.
            uiDocumentDataGrid.Columns.Insert(0, checkBoxColumn);

            // Make all columns except for the checkboxes readonly
            //
            foreach (DataGridViewColumn column in uiDocumentDataGrid.Columns)
                if (column.Index > 0)
                    column.ReadOnly = true;

            uiDocumentDataGrid.Refresh();

            // Toggle tooltips for the grid
            //
            uiDocumentDataGrid.ShowCellToolTips = true;
            
            // Handle a null set of results
            //
            if (uiDocumentDataGrid.RowCount == 0)
            {
                // With no rows there is nothing to tick or send, so the three buttons that act on
                // the checkbox are disabled and the red notice is shown. The Exit button stays
                // enabled.
                uiSendButton.Enabled = false;
                uiDeselectAllButton.Enabled = false;
                uiSelectAllButton.Enabled = false;
                uiNoDocumentsFoundLabel.Visible = true;
            }


            this.Focus();
        }

        #endregion

        #region "Form Utilities"

        /// <summary>
        /// Writes the same boolean into every row's Selected cell; on an empty grid the loop does
        /// nothing.
        /// </summary>
        private void SetAllCheckedValues(bool value)
        {
            // Used by the Select and Deselect all buttons
            //
            foreach (DataGridViewRow row in uiDocumentDataGrid.Rows)
                row.Cells["Selected"].Value = value;
            
        }

        private long GetCountOfCheckedRows()
        {
            // Check the grid to see if there are any ticked boxes in the grid
            //

            long checkedCount = 0;

            // Untouched checkbox cells hold null, and Convert.ToBoolean(null) is false, so they
            // count as unticked. For example, three rows holding true, null and false give a count
            // of 1.
            for (int loopCounter = 0; loopCounter < uiDocumentDataGrid.RowCount; loopCounter++)
                if (Convert.ToBoolean(uiDocumentDataGrid.Rows[loopCounter].Cells["Selected"].Value))
                    checkedCount++;

            return checkedCount;
        }

        private void PopulateLabels(SCIPatient patient)
        {
            // Fill the Patient Name and Patient ID fields
            //
            uiNameValueLabel.Text = String.Format("{0} {1}", patient.patientForename, patient.patientSurname);
            uiPatientIDValueLabel.Text = patient.patientNationalID;

            this.Focus();
        }

        /// <summary>
        /// Builds path + backslash + name + extension; the extension is appended directly, so it
        /// must carry its own dot. For example, path C:\Docs, name Letter and extension .pdf give
        /// C:\Docs\Letter.pdf. A null cell throws on ToString.
        /// </summary>
        private string ConstructFullFilePath(int rowindex)
        {
            // Construct a full file path name from the Filepath, Filename and File Extension columns
            //
            StringBuilder fullFilePath = new StringBuilder(String.Empty);

            fullFilePath.AppendFormat("{0}", uiDocumentDataGrid.Rows[rowindex].Cells["File Path"].Value.ToString());
            fullFilePath.Append(@"\");
            fullFilePath.AppendFormat("{0}", uiDocumentDataGrid.Rows[rowindex].Cells["File Name"].Value.ToString());
            fullFilePath.AppendFormat("{0}", uiDocumentDataGrid.Rows[rowindex].Cells["File Extension"].Value.ToString());

            return fullFilePath.ToString();
        }

        /// <summary>
        /// Returns the raw extension cell, dot included, and throws if that cell is null.
        /// </summary>
        private string GetFileExtension(int rowindex)
        {
            // Returns the file extension from the grid
            //
            string fileExtension = uiDocumentDataGrid.Rows[rowindex].Cells["File Extension"].Value.ToString();
            return fileExtension;
        }

        /// <summary>
        /// Returns the raw file name cell, without the extension, and throws if that cell is null.
        /// </summary>
        private string GetFileName(int rowindex)
        {
            // Returns the file name from the grid
            //
            string fileName = uiDocumentDataGrid.Rows[rowindex].Cells["File Name"].Value.ToString();
            return fileName;
        }

        /// <summary>
        /// The folder search and executable.First() run inside the try block, so a missing folder
        /// or Encryption.dll ends in the preview error message.
        /// </summary>
        private void PreviewFile(string filePath, string fileName, string fileExtension)
        {
            // First, backup a copy of the original filepath, then strip the file extension from the path.
            //
            string backupFilePath = filePath.Clone().ToString();
            // Cuts at the last dot, so C:\Docs\Letter.pdf becomes C:\Docs\Letter; that
            // extensionless path is what DecryptFile receives, while backupFilePath keeps the full
            // one.
            int lastFileExtIndex = filePath.LastIndexOf(".");
            if (lastFileExtIndex >= 0)
                filePath = filePath.Substring(0, lastFileExtIndex);

            // It should now be possible to hand over a filepath and let OS sort out the program to show it in.
            //

            // Build our temporary file name for preview
            //
            String filePart = String.Format("SCIPreviewTemp{0}", fileExtension);

            // We need to invoke the Evmeria Encryption method for decrypting the file here.
            //
            try
            {
                // Search the scanning application's install folder, where its Encryption.dll is installed
                //
                DirectoryInfo directory = new DirectoryInfo(@"C:\EvmeriaScan2\");

                // Find the encryption library anywhere below that folder
                //
                FileInfo[] executable = directory.GetFiles("Encryption.dll", SearchOption.AllDirectories);

                // Nail a reference into the executable
                //
                Assembly encryptionAssembly = Assembly.LoadFrom(executable.First().FullName);

                // Load the Encryption Evmeria Library
                //
                Type encrypt = encryptionAssembly.GetType("Evmeria.Library.Encryption");

                // The plaintext copy is deleted when this form is disposed.
                previewFiles.Add(Path.GetFullPath(filePart));

                // Invoke the Encryption library's DecryptFile Method
                //
                // It handles any errors itself
                //
                // DecryptFile is called as a static method (null target) with the extensionless
                // source path and a relative target such as SCIPreviewTemp.pdf. DoPreview then
                // opens that same relative name, so both calls resolve it against the process's
                // current directory.
                encrypt.InvokeMember("DecryptFile",
                                   BindingFlags.InvokeMethod,
                                   null,
                                   null,
                                   new object[] { filePath, filePart });

                // Try to preview now.
                DoPreview(filePart);
            }
            catch (TargetInvocationException)
            {
                // Try normal preview of encrypted file as fallback
                try
                {
                    // Only an exception thrown inside DecryptFile, surfacing as
                    // TargetInvocationException, falls back to opening the stored file unchanged.
                    // Other failures, such as GetType returning null so that InvokeMember throws
                    // NullReferenceException, go straight to the error message.
                    DoPreview(backupFilePath);
                }
                catch (Exception)
                {
                    MessageBox.Show("Unable to preview file at filepath.  Check the file exists at the path shown", "Preview Error");
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to preview file at filepath.  Check the file exists at the path shown", "Preview Error");
            }
        }


        /// <summary>
        /// The lock is held only while Process.Start hands the file to its associated program. The
        /// finally block always releases it and re-enables the form, whether the launch succeeded
        /// or threw, so it does not cover the time the user spends in the viewer.
        /// </summary>
        void DoPreview(String fileToShow)
        {
            if (!previewIsLocked)
            {
                PreviewLoadingForm loading = new PreviewLoadingForm();

                try
                {
                    previewIsLocked = true;

                    // Disable this form, we need to get to the preview form that appears next
                    //
                    this.Enabled = false;

                    // Show the Please Wait form so we dont have two instances of the file previewing
                    //
                    loading.StartPosition = FormStartPosition.CenterScreen;
                    loading.Show(Form.ActiveForm);

                    // Call the windows file preview
                    //
                    System.Diagnostics.Process.Start(fileToShow);
                    
                }
                catch (Exception ex)
                {
                    // Launch errors, such as no program being registered for the extension, are
                    // reported here and not rethrown. PreviewFile's catch blocks therefore never
                    // see them.
                    MessageBox.Show(ex.Message, "Error previewing file");
                }
                finally
                {
                    // reenable this form
                    //
                    previewIsLocked = false;
                    this.Enabled = true;

                    // Kill the loading form, the preview form should be in front of us, focus
                    //
                    loading.Hide();
                    loading.Dispose();

                    this.Focus();
                }
            }
            else
            {
                // Display a message to the user about how to close the form currently in preview first
                //
                MessageBox.Show("Please wait until the current preview operation has finished");

                this.Focus();
            }
        }

        #endregion

        #region "File Send Methods"

        /// <summary>
        /// Walks the rows in grid order and copies the four file fields of each ticked row;
        /// untouched cells count as unticked, as in GetCountOfCheckedRows. uiSendButton_Click
        /// checks the count first, so this method is never called with nothing ticked.
        /// </summary>
        private List<SCIDocument> GetDocCollection()
        {
            // Builds a collection of selected files for the File Manager to use
            //
            List<SCIDocument> collOfDocs = new List<SCIDocument>();
            SCIDocument doc;

            foreach (DataGridViewRow row in uiDocumentDataGrid.Rows)
            {
                if (Convert.ToBoolean(row.Cells["Selected"].Value))
                {
                    doc = new SCIDocument();
                    doc.docFilePath = row.Cells["File Path"].Value.ToString();
                    doc.docFileName = row.Cells["File Name"].Value.ToString();
                    doc.docFileExtension = row.Cells["File Extension"].Value.ToString();
                    doc.docFullFilePath = ConstructFullFilePath(row.Index);
                    collOfDocs.Add(doc);
                }
            }

            this.Focus();

            return collOfDocs;
        }

        private void SendFiles()
        {
            // Attempt to shunt the files into our internal storage based on the current location of the end of the document list
            //

            // Tracks whether all files were successful
            //
            bool allSuccessful = false;

            // This is our File Manager
            //
            FileManager manager = new FileManager();

            // Get the collection of documents
            //
            List<SCIDocument> collOfDocs = GetDocCollection();
            
            // A new FileManager is created on every send, so the list and count copied below
            // reflect only this attempt.
            allSuccessful = manager.AttachFiles(collOfDocs);

            // Return the Lists
            //
            DocumentList = manager.DocumentList;
            // Both fields are overwritten from the manager whatever the outcome. They are cleared
            // only when the user answers No below.
            DocumentListCount = (int)manager.DocumentListCount;

            if (allSuccessful)
            {
                MessageBox.Show("The selected files were sent successfully.\r\nThis form will now close.");
                
                // Close this form
                //
                Close();
            }
            else
            {
                // Yes closes this form and keeps the partial list and count; No clears them and
                // leaves the form open with its ticks unchanged, so the user can change the
                // selection and send again.
                DialogResult result = MessageBox.Show("Not all selected files were sent successfully.\r\nExit and submit the successful files to the SCI Gateway?", "Ignore unsuccessful files?", MessageBoxButtons.YesNo);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    Close();
                }
                else
                {
                    // We don't want to send any files cached - they might skew the next inquiry
                    //
                    DocumentList = string.Empty;
                    DocumentListCount = 0;

                    // Focus this form again
                    //
                    this.Focus();
                }
            }
        }

        #endregion

        #region "Event Handlers"

        private void uiSelectAllButton_Click(object sender, EventArgs e)
        {
            SetAllCheckedValues(true);
        }

        private void uiDeselectAllButton_Click(object sender, EventArgs e)
        {
            SetAllCheckedValues(false);
        }

        /// <summary>
        /// Uses Application.Exit, so this ends the whole application rather than just closing this
        /// form as SendFiles does. The confirmation is only asked when at least one row is ticked.
        /// </summary>
        private void uiExitButton_Click(object sender, EventArgs e)
        {
            // Check for any checkmarks before closing
            //
            if (GetCountOfCheckedRows() > 0)
            {
                DialogResult result = MessageBox.Show("You have checked documents which have not been submitted.  Are you sure you would like to exit?", "Unsubmitted documents", MessageBoxButtons.OKCancel);
                if (result == System.Windows.Forms.DialogResult.OK)
                    Application.Exit();
                else
                    this.Focus();
            }
            else
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// Refuses to send when nothing is ticked, so SendFiles always receives at least one
        /// document.
        /// </summary>
        private void uiSendButton_Click(object sender, EventArgs e)
        {
            // Ask for clarification if none of the boxes are ticked
            //
            if (GetCountOfCheckedRows() == 0)
            {
                MessageBox.Show("No documents have been selected for sending.");
                this.Focus();
            }
            else
            {
                SendFiles();
                this.Focus();
            }
        }

        #endregion

        /// <summary>
        /// Wired to the form's Load event; all setup runs in the constructor, so this handler does
        /// nothing.
        /// </summary>
        private void SCIDocumentSelector_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Header clicks give index -1 and are ignored. Any other cell in a row, the checkbox
        /// included, previews that row's file.
        /// </summary>
        private void uiDocumentDataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // We need to handle double-clicking anywhere on the grid to show the file preview
            //
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                // Extract full filename + path from our string builder method
                //
                int rowIndex = e.RowIndex;
                string fullFilePath = ConstructFullFilePath(rowIndex);
                string fileExtension = GetFileExtension(rowIndex);
                string fileName = GetFileName(rowIndex);

                PreviewFile(fullFilePath, fileName, fileExtension);
                this.Focus();
            }
        }

        /// <summary>
        /// Column 0 is the inserted checkbox column. Its tooltip is set on each formatting pass,
        /// and the ShowCellToolTips setting in PopulateDataGrid makes it visible.
        /// </summary>
        private void uiDocumentDataGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {

            if (e.ColumnIndex == 0)
            {
                DataGridViewCell cell = uiDocumentDataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                cell.ToolTipText = "Check this box to select this document.";
            }

        }
    }
}
