/*
 * A plain stand-in for the clinical system, a host program that can't be had here. It reads
 * ClinicalSystem.tsv in the working directory: a line "Selected<TAB>id" names the patient selected
 * in the clinical system (0 or no line: none), and every other line is one hyperlinked document:
 * patient id, comment, document type, path, file name, extension, observation date (yyyy-MM-dd).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Evmeria.Orpheus.ClinicalAPI.Interface.Data;
using Evmeria.Orpheus.ClinicalAPI.Interface.Person;

namespace Evmeria.Orpheus.ClinicalAPI.Interface
{
    public class StandInClinicalSystem : ICore
    {
        private bool loggedIn;

        private static IEnumerable<string[]> ReadData()
        {
            return File.ReadAllLines("ClinicalSystem.tsv").Where(l => l.Length > 0 && !l.StartsWith("#")).Select(l => l.Split('\t'));
        }

        public object CreatePerson(string personType)
        {
            if (personType == "IUser") return new User();
            if (personType == "IPatient") return new Patient(this);
            throw new ArgumentException("Unknown person type " + personType);
        }

        public void GetLogin(string applicationId, int windowHandle, IUser user)
        {
            loggedIn = true;
        }

        private class User : IUser
        {
        }

        private class Patient : IPatient
        {
            private readonly StandInClinicalSystem system;
            public int _iID { get; set; }

            public Patient(StandInClinicalSystem system)
            {
                this.system = system;
            }

            public void SelectPatient(IPatient patient)
            {
                if (!system.loggedIn) return;
                string[] selected = ReadData().FirstOrDefault(f => f[0] == "Selected");
                patient._iID = selected == null ? 0 : int.Parse(selected[1]);
            }

            public List<IDocument> GetNewHyperLinks(string knownHyperlinks)
            {
                HashSet<string> known = new HashSet<string>(knownHyperlinks.Split(','));
                return ReadData()
                    .Where(f => f[0] == _iID.ToString() && !known.Contains(f[4]) && !known.Contains(f[4] + f[5]))
                    .Select(f => (IDocument)new Document
                    {
                        _sComment = f[1], _sDocType = f[2], _sClinicalPath = f[3], _sClinicalFileName = f[4], _sFileExtension = f[5],
                        _dObsDate = DateTime.ParseExact(f[6], "yyyy-MM-dd", CultureInfo.InvariantCulture)
                    }).ToList();
            }
        }

        private class Document : IDocument
        {
            public string _sComment { get; set; }
            public string _sDocType { get; set; }
            public string _sClinicalPath { get; set; }
            public string _sClinicalFileName { get; set; }
            public string _sFileExtension { get; set; }
            public DateTime _dObsDate { get; set; }
        }
    }
}
