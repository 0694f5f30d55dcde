/*
 * Stand-in for the clinical system's API assembly, which can't be had here: a small replacement
 * holding only the members the document manager calls. clsLoader finds the plug-in that the "API"
 * setting names among this assembly's ICore classes; StandInClinicalSystem is the only one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evmeria.Orpheus.ClinicalAPI.Interface.Data;
using Evmeria.Orpheus.ClinicalAPI.Interface.Person;

namespace Evmeria.Orpheus.ClinicalAPI.Interface
{
    public interface ICore
    {
        /// <summary>Gives the object for "IUser" or "IPatient".</summary>
        object CreatePerson(string personType);
        void GetLogin(string applicationId, int windowHandle, IUser user);
    }

    public static class clsLoader
    {
        /// <summary>Throws when no plug-in has the given name.</summary>
        public static ICore LoadPlugin(string api)
        {
            Type plugin = typeof(ICore).Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == api && typeof(ICore).IsAssignableFrom(t) && !t.IsInterface);
            if (plugin == null)
                throw new ArgumentException(string.Format("No clinical plug-in is named \"{0}\".", api));
            return (ICore)Activator.CreateInstance(plugin);
        }
    }
}

namespace Evmeria.Orpheus.ClinicalAPI.Interface.Person
{
    public interface IUser
    {
    }

    public interface IPatient
    {
        int _iID { get; set; }
        /// <summary>Fills the given patient with the patient selected in the clinical system.</summary>
        void SelectPatient(IPatient patient);
        /// <summary>The patient's hyperlinked documents, less those named in the comma-separated list.</summary>
        List<IDocument> GetNewHyperLinks(string knownHyperlinks);
    }
}

namespace Evmeria.Orpheus.ClinicalAPI.Interface.Data
{
    public interface IDocument
    {
        string _sComment { get; }
        string _sDocType { get; }
        string _sClinicalPath { get; }
        string _sClinicalFileName { get; }
        string _sFileExtension { get; }
        DateTime _dObsDate { get; }
    }
}
