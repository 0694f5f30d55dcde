/*
 * Installs and then commits the registration installer, waits for the registration to finish
 * writing, and expects registry.tsv to hold exactly one line: the manager's ProgId, its CLSID and
 * the path of its assembly.
 */
using System.Collections;
using System.IO;
using System.Threading;
using Xunit;

namespace Evmeria.Orpheus.COMInterface.Tests
{
    public class InstallTests
    {
        [Fact]
        public void CommitRegistersTheComponentThroughRegasm()
        {
            User.InRunFolder();
            // Registration appends to registry.tsv, so a line left by an earlier run would break
            // the Trim comparison below.
            File.Delete("registry.tsv");
            Hashtable state = new Hashtable();
            using (RegisterCOMDLL installer = new RegisterCOMDLL())
            {
                installer.Install(state);
                installer.Commit(state);
            }
            // Commit starts regasm without waiting for it.
            for (int i = 0; i < 100 && !(File.Exists("registry.tsv") && File.ReadAllText("registry.tsv").EndsWith("\n")); i++)
                Thread.Sleep(100);
            Assert.Equal("Evmeria.SCIDocumentManager\t{62EC4C0F-E2FC-4356-969A-783823DF5E5A}\t" + typeof(SCIDocumentManager).Assembly.Location,
                File.ReadAllText("registry.tsv").Trim());
        }
    }
}
