/*
 * Reads three strings from the SCIResources resource set in a separate assembly loaded by name,
 * once, in the constructor, and exposes them as public fields. isInitialised becomes true only
 * after LoadResources returns, so a failure to load the assembly throws out of the constructor
 * instead of leaving a half-filled handler. A key that is absent from the resources leaves its
 * field null, because GetString returns null for unknown names.
 */
using System.Reflection;
using System.Resources;

namespace Evmeria.Orpheus.COMInterface
{
    public class SCIResourceHandler
    {
        // Place local string declarations here.
        //
        public bool isInitialised = false;
        
        public string SCI_Security_Key = string.Empty;
        public string SCI_Interface_Version = string.Empty;
        public string SCI_Error_BadSecurityKey = string.Empty;


        #region "Constructor"

        // Run when we instantiate the handler
        //
        public SCIResourceHandler()
        {
            LoadResources();
            isInitialised = true;
        }

        #endregion


        #region "Private"

        private void LoadResources()
        {
            // Load the Resource Assembly
            //
            Assembly resource = Assembly.Load("Evmeria.Orpheus.COMInterface.Resources");

            // Create the Resource Manager and bind it to the Assembly it is loaded from.
            //
            ResourceManager rm = new ResourceManager("Evmeria.Orpheus.COMInterface.Resources.SCIResources", resource);


            // Map the values in the Resource Manager to string variables.
            //
            SCI_Security_Key = rm.GetString(@"SCI_Security_Key");
            SCI_Interface_Version = rm.GetString(@"SCI_Interface_Version");
            SCI_Error_BadSecurityKey = rm.GetString(@"SCI_Error_BadSecurityKey");
        }

        #endregion
    }
}
