/*
 * Checks DataManager and FileManager against the SQL Server data files, the clinical system's
 * tab-separated file and the stored documents. A clinical reference must become a database ID, or
 * 0 with a message. Document data must add only the hyperlinks not already stored. AttachFiles
 * must put readable copies in the temp folder, joined by '|', and report any failure in a dialog
 * while keeping the rest.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Evmeria.Orpheus.COMInterface.Tests
{
    /// <summary>DataManager against the stand-in SQL Server and clinical system; FileManager on the stand-in install.</summary>
    public class ManagerTests
    {
        /// <summary>
        /// Doc builds every path under this folder with a ".txt" extension. For example,
        /// Doc("DOC0001") gives docFullFilePath C:\EvmeriaScan2\Documents\DOC0001.txt.
        /// </summary>
        private const string Documents = @"C:\EvmeriaScan2\Documents";

        private static SCIDocument Doc(string name)
        {
            return new SCIDocument { docFilePath = Documents, docFileName = name, docFileExtension = ".txt", docFullFilePath = Documents + @"\" + name + ".txt" };
        }

        [Fact]
        public void PatientLookupGivesTheDatabaseIDOrZeroWithItsMessage()
        {
            User.InRunFolder();
            // Two OK answers are queued because two of the three lookups show a message. "1004"
            // has no database row, and "0" means no patient is selected.
            using (new User(User.Answer(DialogResult.OK), User.Answer(DialogResult.OK)))
            {
                Assert.Equal(1, DataManager.GetPatientID(new SCIPatient { patientClinicalID = "1001" }));
                Assert.Equal(0, DataManager.GetPatientID(new SCIPatient { patientClinicalID = "1004" }));
                Assert.Equal(0, DataManager.GetPatientID(new SCIPatient { patientClinicalID = "0" }));
            }
            Assert.Equal(new[]
            {
                "The patient with Clinical Reference (1004) does not exist in the EvmeriaScan2 database.",
                "No patient was selected in the clinical system."
            }, User.Messages);
        }

        [Fact]
        public void DocumentDataMergesStoredRowsWithNewClinicalHyperlinksOnly()
        {
            User.InRunFolder();
            DataTable table;
            using (new User())
                table = DataManager.GetDocumentData(new SCIPatient { patientClinicalID = "1001", patientForename = "Ann", patientSurname = "Example" });
            Assert.Empty(User.Messages);
            // The two stored rows come first, and the clinical hyperlink "Discharge" is added
            // after them. Its Org. From, which the clinical data doesn't supply, reads
            // "<UNKNOWN>".
            Assert.Equal(new object[] { "DOC0001", "DOC0002", "Discharge" }, table.Rows.Cast<DataRow>().Select(r => r["File Name"]));
            Assert.Equal(new object[] { "Discharge summary", "<UNKNOWN>", "Ann", @"C:\EvmeriaScan2\Clinical" },
                new[] { "Description", "Org. From", "Forename", "File Path" }.Select(c => table.Rows[2][c]));
        }

        [Fact]
        public void AttachFilesDecryptsOrCopiesEachDocumentToTemp()
        {
            User.InRunFolder();
            FileManager manager = new FileManager();
            Assert.True(manager.AttachFiles(new List<SCIDocument> { Doc("DOC0002"), Doc("DOC0001") }));
            string[] files = manager.DocumentList.Split('|');
            Assert.Equal(2, manager.DocumentListCount);
            Assert.All(files, f => Assert.StartsWith(Path.GetTempPath(), f));
            // The contents follow the order of the list passed in, DOC0002 before DOC0001.
            // DOC0002's referral letter comes back as plain text.
            Assert.Equal(new[] { "Referral letter for Ann Example.\n", "Clinic letter for Ann Example.\n" }, files.Select(File.ReadAllText));

            // An empty list still succeeds and resets both outputs, so nothing from the previous
            // call carries over.
            Assert.True(manager.AttachFiles(new List<SCIDocument>()));
            Assert.Equal(string.Empty, manager.DocumentList);
            Assert.Equal(0, manager.DocumentListCount);
        }

        [Fact]
        public void AttachFilesReportsAMissingDocumentAndKeepsTheRest()
        {
            User.InRunFolder();
            FileManager manager = new FileManager();
            bool allSent;
            using (new User(User.Answer(DialogResult.OK)))
                allSent = manager.AttachFiles(new List<SCIDocument> { Doc("MISSING"), Doc("DOC0001") });
            Assert.False(allSent);
            // The message names only the file name and extension. The other document is still
            // copied, so the count is 1 and DocumentList is a single path with no '|'.
            Assert.Equal(new[] { "Failed File: MISSING.txt\r\n\r\nCheck the files exist and can be accessed." }, User.Messages);
            Assert.Equal(1, manager.DocumentListCount);
            Assert.Equal("Clinic letter for Ann Example.\n", File.ReadAllText(manager.DocumentList));
        }
    }
}
