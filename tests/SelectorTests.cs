/*
 * Drives the Document Selector through dm_getDocuments, with InRunFolder given 1001 or 1003 and
 * scripted UI steps. Each test then checks the messages shown, the returned list and count, or the
 * grid. GetDocuments passes the steps to User and returns the two ref outputs. DoubleClickRow
 * calls the grid's non-public OnCellDoubleClick by reflection to open a preview.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Evmeria.Orpheus.COMInterface.UI;
using Xunit;

namespace Evmeria.Orpheus.COMInterface.Tests
{
    /// <summary>The Document Selector's jobs, with the stand-ins running, as the records system reaches them.</summary>
    public class SelectorTests
    {
        private static object[] GetDocuments(string key, params Action<Form>[] steps)
        {
            // The outputs start as an empty string and 0, the values that the wrong-key and
            // nothing-sent tests expect back unchanged in the count.
            object documentList = string.Empty;
            object documentListCount = 0;
            using (new User(steps))
                new SCIDocumentManager().dm_getDocuments(key, "NHS1234567", "Example", "Ann", new DateTime(1970, 1, 1), "F", "LOC1",
                                                         ref documentList, ref documentListCount);
            return new[] { documentList, documentListCount };
        }

        [Fact]
        public void GridListsStoredDocumentsAndNewHyperlinkBehindAnAttachColumn()
        {
            User.InRunFolder("1001");
            SCIPatient patient = new SCIPatient { patientNationalID = "NHS1234567", patientForename = "Ann", patientSurname = "Example" };
            using (new User())
            using (SCIDocumentSelector selector = new SCIDocumentSelector(patient, string.Empty, 0))
            {
                DataGridView grid = (DataGridView)User.Find(selector, "uiDocumentDataGrid");
                Assert.Equal("Ann Example", User.Find(selector, "uiNameValueLabel").Text);
                Assert.Equal("NHS1234567", User.Find(selector, "uiPatientIDValueLabel").Text);
                // Column 0 holds the Attach tick boxes. The rows are the two stored documents in
                // stored order, then the new discharge-summary hyperlink.
                Assert.Equal("Attach", grid.Columns[0].HeaderText);
                Assert.Equal(new object[] { "Clinic letter", "Referral (encrypted)", "Discharge summary" },
                    grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Description"].Value));
                // These three columns are loaded but hidden, in this order.
                Assert.Equal(new[] { "Clinical Ref", "Forename", "Surname" },
                    grid.Columns.Cast<DataGridViewColumn>().Where(c => !c.Visible).Select(c => c.Name));
                Assert.False(User.Find(selector, "uiNoDocumentsFoundLabel").Visible);
            }
            Assert.Empty(User.Messages);
        }

        [Fact]
        public void SelectAllThenSendReturnsTheTempFilesAndCount()
        {
            User.InRunFolder("1001");
            // The steps run in order: tick all, send, then OK on the success message. A count of 3
            // covers both stored documents and the hyperlink, and the '|'-separated paths follow
            // grid order.
            object[] result = GetDocuments(InterfaceTests.Key,
                User.Click("uiSelectAllButton"), User.Click("uiSendButton"), User.Answer(DialogResult.OK));
            Assert.Equal(new[] { "The selected files were sent successfully.\r\nThis form will now close." }, User.Messages);
            Assert.Equal(3, result[1]);
            Assert.Equal(new[] { "Clinic letter for Ann Example.\n", "Referral letter for Ann Example.\n", "Discharge summary for Ann Example.\n" },
                ((string)result[0]).Split('|').Select(File.ReadAllText));
        }

        [Fact]
        public void DeselectAllLeavesNothingToSend()
        {
            User.InRunFolder("1001");
            object[] result = GetDocuments(InterfaceTests.Key,
                User.Click("uiSelectAllButton"), User.Click("uiDeselectAllButton"), User.Click("uiSendButton"),
                User.Answer(DialogResult.OK), f => f.Close());
            Assert.Equal(new[] { "No documents have been selected for sending." }, User.Messages);
            Assert.Equal(new object[] { string.Empty, 0 }, result);
        }

        [Fact]
        public void ExitWithTickedRowsAsksFirst()
        {
            User.InRunFolder("1001");
            bool stayedOpen = false;
            GetDocuments(InterfaceTests.Key,
                User.Click("uiSelectAllButton"), User.Click("uiExitButton"), User.Answer(DialogResult.Cancel),
                f => { stayedOpen = f is SCIDocumentSelector; f.Close(); });
            Assert.Equal(new[] { "You have checked documents which have not been submitted.  Are you sure you would like to exit?" }, User.Messages);
            Assert.True(stayedOpen);
        }

        [Fact]
        public void PatientWithoutDocumentsGetsTheNoticeAndNothingToSelectOrSend()
        {
            User.InRunFolder("1003");
            bool[] state = null;
            // For 1003 the notice comes before the selector and needs OK. Afterwards the notice
            // label is visible, and Send, Select All and Deselect All are all disabled.
            GetDocuments(InterfaceTests.Key, User.Answer(DialogResult.OK), f =>
            {
                state = new[]
                {
                    User.Find(f, "uiNoDocumentsFoundLabel").Visible, User.Find(f, "uiSendButton").Enabled,
                    User.Find(f, "uiSelectAllButton").Enabled, User.Find(f, "uiDeselectAllButton").Enabled
                };
                f.Close();
            });
            Assert.Equal(new[] { "No unknown clinical documents found.\r\nAll documents already exist in EvmeriaScan 2" }, User.Messages);
            Assert.Equal(new[] { true, false, false, false }, state);
        }

        [Fact]
        public void WrongKeyReturnsTheBadKeyTextWithoutADialog()
        {
            User.InRunFolder("1001");
            // With no steps, a wrong key puts the bad-key text in the list and 0 in the count, and
            // no dialog is shown.
            object[] result = GetDocuments("wrong");
            Assert.Empty(User.Messages);
            Assert.Equal(new object[] { new SCIResourceHandler().SCI_Error_BadSecurityKey, 0 }, result);
        }

        private static void DoubleClickRow(Form form, int row)
        {
            // The event arguments carry column 1 and the given row. Row 1 is the encrypted
            // referral and row 0 the clinic letter.
            typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(User.Find(form, "uiDocumentDataGrid"), new object[] { new DataGridViewCellEventArgs(1, row) });
        }

        [Fact]
        public void PreviewDecryptsTheStoredFileBeforeHandingItToTheViewerAndDeletesTheCopyAfterwards()
        {
            User.InRunFolder("1001");
            string preview = null;
            // Double-clicks the encrypted document's row; Mono then refuses the hand-off to a viewer.
            GetDocuments(InterfaceTests.Key, f => DoubleClickRow(f, 1), User.Answer(DialogResult.OK),
                f => { preview = File.ReadAllText("SCIPreviewTemp.txt"); f.Close(); });
            Assert.Single(User.Messages);
            Assert.Equal("Referral letter for Ann Example.\n", preview);
            Assert.False(File.Exists("SCIPreviewTemp.txt"));
        }

        [Fact]
        public void PreviewWithoutTheEncryptionLibraryShowsThePreviewError()
        {
            User.InRunFolder("1001");
            string library = "C:/EvmeriaScan2/Program/Encryption.dll";
            // Moving Encryption.dll aside makes even the row-0 preview fail. The finally block
            // moves it back so that later tests still find it.
            File.Move(library, library + ".absent");
            try
            {
                GetDocuments(InterfaceTests.Key, f => DoubleClickRow(f, 0), User.Answer(DialogResult.OK), f => f.Close());
            }
            finally
            {
                File.Move(library + ".absent", library);
            }
            Assert.Equal(new[] { "Unable to preview file at filepath.  Check the file exists at the path shown" }, User.Messages);
        }
    }
}
