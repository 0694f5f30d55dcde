/*
 * COM-visible entry point that an external records system creates through its ProgId. Each public
 * method first checks the caller's key with SecurityKeyIsOk, which compares the key to the
 * resource handler's value after stripping braces. dm_getDocuments builds an SCIPatient from the
 * caller's data and shows SCIDocumentSelector modally with the incoming list and count. When that
 * dialog closes, it writes the dialog's list and count back through the ref parameters. Exceptions
 * are caught and turned into fallback return values or a message box showing the exception text.
 */
using System;
using System.Windows.Forms;
using Evmeria.Orpheus.ClinicalAPI.Interface;

namespace Evmeria.Orpheus.COMInterface
{
    /// <summary>
    /// SCI Library 
    /// Description: COM-Visible interface implementation
    /// </summary>
    [System.Runtime.InteropServices.Guid("62EC4C0F-E2FC-4356-969A-783823DF5E5A")]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ProgId("Evmeria.SCIDocumentManager")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class SCIDocumentManager : IDocumentManager
    {
        private SCIResourceHandler resourceHandler = new SCIResourceHandler();

        /// <summary>
        /// Capability names are matched by exact name, so only the string "dm_getDocuments" makes
        /// dm_getCapability return true.
        /// </summary>
        private enum Capabilities
        {
            dm_getDocuments
        }

        public string dm_getVersion(string securityKey)
        {
            try
            {
                if (SecurityKeyIsOk(securityKey))
                {
                    return resourceHandler.SCI_Interface_Version;
                }
                return resourceHandler.SCI_Error_BadSecurityKey;
            }
            catch (Exception)
            {
                // Reached when the key check throws, for example when a null key makes Replace
                // fail.
                return "0.0";
            }
        }

        public bool dm_getCapability(string securityKey, string capability)
        {
            try
            {
                if (SecurityKeyIsOk(securityKey))
                {
                    // A string argument is compared with the enum's member names case-sensitively.
                    // A null capability throws, which the outer catch turns into false.
                    if (Enum.IsDefined(typeof(Capabilities), capability))
                    {
                        return true;

                    }
                    return false;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void dm_getDocuments(string securityKey, string patientUniqueID, string patientSurname, string patientForename, DateTime patientDOB,
                                string patientSex,  string locationCode, ref object DocumentList, ref object DocumentListCount)
        {
            

            try
            {
                if (SecurityKeyIsOk(securityKey))
                {
                    // Manually set the config file used by our Path getters to the expected default location                    
                    AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", @"C:\EvmeriaScan2\Program\EvmeriaScan2.exe.config");

                    // The incoming DocumentList and DocumentListCount are converted below. A null
                    // value or a count that is not an integer throws, and the outer catch then
                    // empties both outputs.
                    SCIPatient currentPatient = new SCIPatient();
                    currentPatient.patientID = null;
                    currentPatient.patientClinicalID = null;
                    currentPatient.patientNationalID = patientUniqueID;
                    currentPatient.patientForename = patientForename;
                    currentPatient.patientSurname = patientSurname;
                    currentPatient.patientDoB = patientDOB;
                    currentPatient.patientGender = patientSex;
                    currentPatient.locationCode = locationCode;


                    // Call the document manager UI passing the current patient, and 
                    // a collection of files as already read in by EvmeriaScan.                    
                    UI.SCIDocumentSelector frmDocSelector = new UI.SCIDocumentSelector(currentPatient, DocumentList.ToString(), int.Parse(DocumentListCount.ToString()));
                    try
                    {
                        // Retrieve the list of files as currently determined by the form.
                        // A file has been added / removed / left alone. Any changes are now put back into the
                        // input collection for EvmeriaScan to deal with : transfer to ascii
                        frmDocSelector.ShowDialog();
                        // The ref outputs are replaced only after the modal dialog has closed.
                        DocumentList = frmDocSelector.DocumentList;
                        DocumentListCount = frmDocSelector.DocumentListCount;
                    }
                    catch (Exception ex)
                    {
                        // On this path the ref parameters keep the values the caller passed in.
                        MessageBox.Show(ex.ToString());
                    }
                    finally
                    {
                        // A modal form is not disposed when it closes.
                        frmDocSelector.Dispose();
                    }
                }
                else
                {
                    // Bad Security Key
                    DocumentList = resourceHandler.SCI_Error_BadSecurityKey;
                    // With a bad key the list output carries the resource handler's error text
                    // rather than file paths.
                    DocumentListCount = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                DocumentList = string.Empty;                
                DocumentListCount = 0;
            }             
        }

      
        /// <summary>
        /// Braces are removed anywhere in the key, so "{ABC}" and "ABC" are treated the same. A
        /// null key throws here, and each public method catches that.
        /// </summary>
        private bool SecurityKeyIsOk(string securityKey)
        {
            securityKey = securityKey.Replace("{","");
            securityKey = securityKey.Replace("}","");            
            if (securityKey == resourceHandler.SCI_Security_Key)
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
