/*
 * Holds the path, name, extension and combined full path of one document chosen in the selector.
 * GetDocCollection fills one record per ticked row, and the resulting list is passed to
 * FileManager.AttachFiles. The full path is stored as given and is not rebuilt when the other
 * three fields change.
 */
namespace Evmeria.Orpheus.COMInterface
{
    class SCIDocument
    {
        // Stores a collection of variables to pass back to the form for file sending
        //
        private string _docFilePath;
        private string _docFileName;
        private string _docFileExtension;
        private string _docFullFilePath;

        #region "Properties"

        public string docFilePath
        {
            get {return _docFilePath;}
            set {_docFilePath = value;}
        }


        public string docFileName
        {
            get {return _docFileName;}
            set {_docFileName = value;}
        }

        public string docFileExtension
        {
            get {return _docFileExtension;}
            set {_docFileExtension = value;}
        }

        public string docFullFilePath
        {
            get {return _docFullFilePath;}
            set {_docFullFilePath = value;}
        }

        #endregion
    }
}
