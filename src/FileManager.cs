/*
 * Copies a list of stored documents into the temp folder and records the resulting paths and count
 * in DocumentList and DocumentListCount. Each document is first passed to a DecryptFile method
 * loaded by reflection from an external assembly; when that method throws, the stored file is
 * copied as it is instead. Per-file failures are collected into one message box, and the return
 * value says whether every document succeeded. Callers read the two fields after AttachFiles
 * returns; a call where no file succeeds leaves the previous values in place.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Evmeria.Orpheus.COMInterface
{
    /// <summary>
    /// Manages files so that they can be prepared to be shown in a document management
    /// interface.
    /// </summary>
    class FileManager
    {        
        /// <summary>
        /// Number of documents written to temp files by the last call that produced at least one.
        /// </summary>
        internal long DocumentListCount = 0;    
        /// <summary>
        /// Pipe-separated full temp paths with no trailing separator, e.g.
        /// "C:\Temp\101502a.pdf|C:\Temp\101503b.pdf".
        /// </summary>
        internal string DocumentList = string.Empty;

        /// <summary>
        /// Attaches a file or files for SCI to ASCII reading
        /// </summary>
        internal bool AttachFiles(List<SCIDocument> docCollection)
        {
            // An empty list skips all file work, clears both outputs and reports success.
            if (docCollection.Count > 0)
            {
                string docFileName;

                string tempFilePath = Path.GetTempPath();
                long numberOfFilesValid = 0;
                long numberOfFilesInvalid = 0;
                StringBuilder sb = new StringBuilder();
                StringBuilder sbFileList = new StringBuilder();

                foreach (SCIDocument sciDoc in docCollection)
                {
                    // The temp name is the current long time with colons removed, followed by the
                    // document's name and extension, so 10:15:02 gives the prefix "101502".
                    docFileName = string.Format("{0}{1}{2}", DateTime.Now.ToLongTimeString().Replace(":", ""), sciDoc.docFileName, sciDoc.docFileExtension);

                    try
                    {
                        // Keeps the full original path, extension included, for the copy fallback,
                        // because the lines below shorten docFullFilePath on the caller's own
                        // object.
                        string SCIfilePath = sciDoc.docFullFilePath.Clone().ToString();
                        // Strip off the file extension, leave that to the COM procedures
                        int lastFileExtIndex = sciDoc.docFullFilePath.LastIndexOf(".");
                        // Only the part after the last dot is removed, and a path with no dot is
                        // passed on unchanged.
                        if (lastFileExtIndex >= 0)
                        {
                            sciDoc.docFullFilePath = sciDoc.docFullFilePath.Substring(0, lastFileExtIndex);
                        }

                        try
                        {
                            // Invoke the decryption service, decrypting the locally stored file and storing it to a local temp file
                            Assembly EncryptObj = Assembly.LoadFrom(@"C:\EvmeriaScan2\Program\Encryption.dll");
                            Type EncryptionType = EncryptObj.GetType("Evmeria.Library.Encryption");
                            // The static method is invoked with a null target. An exception thrown
                            // inside DecryptFile arrives wrapped as TargetInvocationException and
                            // triggers the plain copy, which overwrites any temp file of the same
                            // name. A failure to load the assembly or find the type throws some
                            // other exception, which reaches the outer catch and counts the file
                            // as failed.
                            EncryptionType.InvokeMember("DecryptFile", BindingFlags.InvokeMethod, null, null, new object[] { sciDoc.docFullFilePath, (tempFilePath + docFileName) });
                        }
                        catch (TargetInvocationException)
                        {
                            // If decryption failed, it is an invalid file, or a file in plain text, just copy it into a temp location
                            File.Copy(SCIfilePath, tempFilePath + docFileName, true);
                        }

                        // Every entry ends with a pipe; the final one is removed when DocumentList
                        // is built.
                        sbFileList.AppendFormat("{0}{1}|", tempFilePath, docFileName);

                        numberOfFilesValid++;

                    }
                    catch (Exception)
                    {
                        // Only failed files reach here; their names are gathered for the single
                        // summary message shown after the loop.
                        sb.AppendFormat("Failed File: {0}{1}\r\n", sciDoc.docFileName.ToString(), sciDoc.docFileExtension.ToString());
                        numberOfFilesInvalid++;
                    }
                }
                {
                    // Produce an error box to alert user as to the reason for failing a file move
                    // Only do this if total files is > 0 else the user will be greeted by a blank
                    // message box.
                    if (numberOfFilesInvalid > 0)
                    {
                        sb.Append("\r\nCheck the files exist and can be accessed.");
                        // With 2 failures out of 5 documents the title reads "There were errors in
                        // copying 2/5 files.".
                        string errorHeader = string.Format("There were errors in copying {0}/{1} files.", numberOfFilesInvalid.ToString(), docCollection.Count.ToString());
                        string errorDetail = sb.ToString();
                        MessageBox.Show(errorDetail, errorHeader);
                    }

                    // Set the output data - a list of the files attached for access to ASCII, and the file count                     
                    if (sbFileList.Length > 0)
                    {
                        // Drops the trailing pipe left by the last entry.
                        DocumentList = sbFileList.ToString().Remove(sbFileList.Length - 1, 1);
                        DocumentListCount = numberOfFilesValid;
                    }
                    // Any failure returns false, even though the files that did succeed are still
                    // listed in the outputs.
                    if (numberOfFilesInvalid > 0)
                    {
                        // Failed files
                        return false;
                    }
                    else
                    {
                        // Success
                        return true;
                    }
                }
            }
            else
            {
                // Empty list
                DocumentList = string.Empty;
                DocumentListCount = 0;
                return true;
            }
        }
    }
}
