/*
 * Checks the manager's key gate and the copy-error dialog. dm_getVersion and dm_getCapability
 * answer normally only for Key. The form must show both of its texts and hide when OK is clicked.
 */
using System.Windows.Forms;
using Evmeria.Orpheus.COMInterface.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evmeria.Orpheus.COMInterface.Tests
{
    public class InterfaceTests
    {
        /// <summary>
        /// SelectorTests reuses this value through InterfaceTests.Key.
        /// </summary>
        internal const string Key = "B18472E7-F586-481E-815A-82A75292A584";

        [Fact]
        public void VersionNeedsTheKeyWithOrWithoutBraces()
        {
            IDocumentManager manager = new SCIDocumentManager();
            var resources = new SCIResourceHandler();
            Assert.Equal("1.0", manager.dm_getVersion(Key));
            // The key is accepted with or without surrounding braces. A null key gets "0.0", not
            // the bad-key text that a different key gets.
            Assert.Equal("1.0", manager.dm_getVersion("{" + Key + "}"));
            Assert.Equal(resources.SCI_Error_BadSecurityKey, manager.dm_getVersion("{00000000-0000-0000-0000-000000000000}"));
            Assert.Equal("0.0", manager.dm_getVersion(null));
        }

        [Fact]
        public void OnlyGetDocumentsIsACapabilityAndOnlyWithTheKey()
        {
            IDocumentManager manager = new SCIDocumentManager();
            Assert.True(manager.dm_getCapability(Key, "dm_getDocuments"));
            Assert.False(manager.dm_getCapability("wrong", "dm_getDocuments"));
            // Only "dm_getDocuments" is reported as a capability. Even dm_getVersion, which does
            // answer, gives false, and a null name gives false rather than throwing.
            Assert.False(manager.dm_getCapability(Key, "dm_getVersion"));
            Assert.False(manager.dm_getCapability(Key, null));
        }

        [Fact]
        public void CopyErrorFormShowsHeaderAndDetailAndClosesOnOk()
        {
            using (var form = new CopyErrorForm("There were errors in copying 1/2 files.", "Failed File: A.pdf"))
            {
                form.Show();
                Assert.Equal("There were errors in copying 1/2 files.", User.Find(form, "uiCopyErrorLabel").Text);
                var detail = (TextBox)User.Find(form, "uiCopyErrorDetailTextBox");
                Assert.Equal("Failed File: A.pdf", detail.Text);
                // OK must then hide the form, which the Visible check below proves.
                Assert.Equal(ScrollBars.Vertical, detail.ScrollBars);
                ((Button)User.Find(form, "uiErrorsOkayButton")).PerformClick();
                Assert.False(form.Visible);
            }
        }
    }
}
