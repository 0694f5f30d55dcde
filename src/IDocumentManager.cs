/*
 * Declares the contract that COM clients use to query the document manager for its version, its
 * capabilities and a patient's document list.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Evmeria.Orpheus.COMInterface
{
    /// <summary>
    /// The interface is exposed as IDispatch only, so COM clients reach these methods through late
    /// binding.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDocumentManager
    {
        
        string dm_getVersion(string securityKey);
        bool dm_getCapability(string securityKey, string capability);
        /// <summary>
        /// The list and its count are passed back to the COM caller through the two ref object
        /// parameters.
        /// </summary>
        void dm_getDocuments(string securityKey, string patientUniqueID, string patientSurname,
                             string patientForename, System.DateTime patientDOB, string patientSex, string locationCode,
                            ref object DocumentList, ref object DocumentListCount);
        
     }
}
