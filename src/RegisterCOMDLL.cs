/*
 * An installer that the installation tooling discovers through RunInstaller(true). Install only
 * defers to the base class. Commit registers this assembly for COM by starting regasm.exe from the
 * running framework's own directory with the /codebase switch and the assembly's location, so
 * registration happens only once the install has been committed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Evmeria.Orpheus.COMInterface
{
    [RunInstaller(true)]
    public class RegisterCOMDLL : Installer
    {
        private IContainer components = null;

        public RegisterCOMDLL()
        {
            InitializeComponent();
        }

        [SecurityPermission(SecurityAction.Demand)]
        public override void Commit (IDictionary savedState)
        {
            base.Commit(savedState);
            String regasmPath=RuntimeEnvironment.GetRuntimeDirectory()+"regasm.exe";
            String location = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // The location is wrapped in quotes so that a path containing spaces reaches regasm as
            // a single argument. Process.Start returns without waiting for regasm to finish.
            Process.Start(regasmPath, "/codebase \"" + location + "\"");
        }

        [SecurityPermission(SecurityAction.Demand)]
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

    }
}
