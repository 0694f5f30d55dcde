/*
 * The start: a short program that does the records system's part. It creates the document manager
 * as the records system does by its ProgId, asks for its version and capability, then opens the
 * Document Selector for one patient and prints the document list and count that come back.
 * Usage: Example.exe KEY PATIENT_ID SURNAME FORENAME DATE_OF_BIRTH SEX LOCATION
 */
using System;
using System.Globalization;
using Evmeria.Orpheus.COMInterface;

namespace Example
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            IDocumentManager manager = new SCIDocumentManager();
            Console.WriteLine("dm_getVersion: {0}", manager.dm_getVersion(args[0]));
            Console.WriteLine("dm_getCapability(dm_getDocuments): {0}", manager.dm_getCapability(args[0], "dm_getDocuments"));

            object documentList = string.Empty;
            object documentListCount = 0;
            manager.dm_getDocuments(args[0], args[1], args[2], args[3], DateTime.Parse(args[4], CultureInfo.InvariantCulture),
                                    args[5], args[6], ref documentList, ref documentListCount);
            Console.WriteLine("DocumentList: {0}", documentList);
            Console.WriteLine("DocumentListCount: {0}", documentListCount);
        }
    }
}
