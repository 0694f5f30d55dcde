/*
 * Carries patient details between the COM entry points and DataManager. DataManager reads
 * patientClinicalID as a string and, for the clinical API, parses it as an int. The value "0"
 * means no patient is selected.
 */
using System;

namespace Evmeria.Orpheus.COMInterface
{
    /// <summary>
    /// This class contains all relevant SCI Patient properties
    /// </summary>
    public class SCIPatient
    {
        /// <summary>
        /// Nullable, so no database ID can be distinguished from an ID of 0.
        /// </summary>
        private int? _patientID;       
        private string _patientClinicalID;
        private string _patientNationalID;
        private string _patientSurname;
        private string _patientForename;
        private string _patientGender;
        /// <summary>
        /// As a non-nullable DateTime, it holds DateTime.MinValue until set.
        /// </summary>
        private DateTime _patientDoB;
        private string _locationCode;

        public int? patientID
        {
            get { return _patientID; }
            set { _patientID = value; }
        }
        public string patientClinicalID
        {
            get { return _patientClinicalID; }
            set { _patientClinicalID = value; }
        }
        public string patientNationalID
        {
            get { return _patientNationalID; }
            set { _patientNationalID = value; }
        }
        public string patientSurname
        {
            get { return _patientSurname; }
            set { _patientSurname = value; }
        }
        public string patientForename
        {
            get { return _patientForename; }
            set { _patientForename = value; }
        }
        public string patientGender
        {
            get { return _patientGender; }
            set { _patientGender = value; }
        }
        public DateTime patientDoB
        {
            get { return _patientDoB; }
            set { _patientDoB = value; }
        }
        public string locationCode
        {
            get { return _locationCode; }
            set { _locationCode = value; }
        }
    }
}
