using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using System.Xml;
using calravia.common.Exceptions;
using calravia.common.ResManager;

using ICSharpCode.SharpZipLib.Zip;
using System.Text;

namespace calravia.common.utils
{
    public class BTUtil
    {
        #region members

		internal static Hashtable guiResources = new Hashtable();
        #endregion


        #region native methods
        [DllImport("BTTool.Dll")]
        public static extern Int64 GetPOSIX_CRC_FromFile([In] string file); //Calcola il CRC posix ed il numero di bytes di un file.
        #endregion

        public enum DeleteOptions
        {
            filesOnly = 0,
            directoryAndFiles = 1,
            filesAndSubdirectories = 2
        }

        public enum XMLSupportedEncoding
        {
            ISO_8859_1_Latin1Encoding,
            UTF8
        }

        public enum CheckResult
        {
            undefined = -1,
            gt = 0,
            lt = 1,
            eq = 2
        }

        public enum PrecisionRequired
        {
            v = 0,
            vr = 1,
            vrb = 2
        }

        public class MyZipEntry
        {
            private string _inputFileAbsolutePath;
            private string _zipEntryRelativePath;
            private bool _mandatory;

            public string InputFileAbsolutePath
            {
                get { return _inputFileAbsolutePath; }
                set { _inputFileAbsolutePath = value; }
            }

            public string ZipEntryRelativePath
            {
                get { return _zipEntryRelativePath; }
                set { _zipEntryRelativePath = value; }
            }

            public bool Mandatory
            {
                get { return _mandatory; }
            }

            public MyZipEntry(string fileToZipAbsolutePath, string zipRelativePath)
            {
                _zipEntryRelativePath = zipRelativePath;
                _inputFileAbsolutePath = fileToZipAbsolutePath;
                _mandatory = false;
            }
        }

        #region event handler

		public static event ZipEventHandler ZipEvent = null;
        #endregion
        /// <summary>
        /// Check if pwd is correct for given file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static bool IsZipPwdCorrect(string fileName, string pwd)
        {
            return IsZipPwdCorrect(fileName, pwd, null);
        }
        /// <summary>
        /// Check if pwd is correct for given file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static bool IsZipPwdCorrect(string fileName, string pwd, string fileToCheck)
        {
            // decompress the file in a temp folder
            // and remove all decompressed file
            string curTempSubDir = (new Random()).Next().ToString();
            // The folder is deleted in the finally block whether the extraction succeeded or not.
            string decompFolder = Path.Combine(Environment.CurrentDirectory, curTempSubDir);
            try
            {
                if (string.IsNullOrEmpty(fileToCheck))
                {
                    BTUtil.UnzipAll(fileName, pwd, decompFolder);
                }
                else
                {
                    BTUtil.UnzipSingleFile(fileName, pwd, decompFolder, fileToCheck);
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                BTUtil.SafeDeleteDirectory(decompFolder);
            }

            return true;
        }

        /// <summary>
        /// Zip a file/list of files
        /// </summary>
        /// <param name="zipFileFullPath"></param>
        /// <param name="zipPassword"></param>
        /// <param name="filesToZip"></param>
        public static void Zip(string zipFileFullPath, string zipPassword, List<string> filesToZip)
        {
            List<MyZipEntry> filesToZipList = new List<MyZipEntry>();

            foreach (string fileToZip in filesToZip)
            {
                MyZipEntry entry = new MyZipEntry(fileToZip, string.Empty);
                filesToZipList.Add(entry);
            }

            Zip(zipFileFullPath, zipPassword, filesToZipList);
        }

        /// <summary>
        /// Each file is read whole into memory and stored under ZipEntryRelativePath + "/" + its
        /// file name, or only its file name when the relative path is empty. Missing files are
        /// skipped unless Mandatory is set, which raises fileNotFound.
        /// </summary>
        public static void Zip(string zipFileFullPath, string zipPassword, List<MyZipEntry> filesToZip)
        {
            try
            {
                //eventually creo la directory che dovrebbe contenere il file zippato
                string zipFileDirectory = Path.GetDirectoryName(zipFileFullPath);
                // Path.GetDirectoryName returns an empty string for a bare file name, and
                // Directory.CreateDirectory throws on an empty string, so zipFileFullPath needs a
                // folder part.
                if (!Directory.Exists(zipFileDirectory))
                {
                    Directory.CreateDirectory(zipFileDirectory);
                }

                using (ZipOutputStream s = new ZipOutputStream(File.Create(zipFileFullPath)))
                {
                    s.Password = zipPassword;

                    foreach (MyZipEntry zipEntryInfo in filesToZip)
                    {

                        //tolleranza per la presenza dei file
                        if (!File.Exists(zipEntryInfo.InputFileAbsolutePath))
                        {
                            if (zipEntryInfo.Mandatory)
                            {
                                // The path is passed so the error message can name the missing
                                // file.
                                throw new BTException((int)ErrorCodes.fileNotFound, zipEntryInfo.InputFileAbsolutePath, typeof(ErrorCodes));
                            }
                            else
                            {
                                //andiamo alla prossima entry
                                continue;
                            }
                        }

                        ZipEntry entry = null;
                        byte[] buffer;

                        //diciamo all'oggetto zip che avremo una nuova voce
                        using (FileStream fs = File.OpenRead(zipEntryInfo.InputFileAbsolutePath))
                        {
                            buffer = new byte[fs.Length];
                            //leggiamo il contenuto del file
                            fs.Read(buffer, 0, buffer.Length);

                            //assegno all'entry lo stesso nome del file reale          
                            entry = new ZipEntry((string.IsNullOrEmpty(zipEntryInfo.ZipEntryRelativePath) ? "" : zipEntryInfo.ZipEntryRelativePath + "/") + Path.GetFileName(zipEntryInfo.InputFileAbsolutePath));

                            //diamo la entry all'oggetto zip
                            s.PutNextEntry(entry);

                            //scrive il buffer
                            s.Write(buffer, 0, buffer.Length);

                            s.Flush();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // A BTException raised for a mandatory file is rethrown unchanged; any other
                // failure becomes unableToZipFile.
                if (exc is BTException)
                {
                    throw;
                }
                throw new BTException((int)ErrorCodes.unableToZipFile, exc.StackTrace);
            }
        }

        /// <summary>
        /// searchPattern holds file masks separated by ';', e.g. "*.xml;*.txt". Subfolders are
        /// written first and sourceFolder itself last; each subfolder also gets an explicit
        /// directory entry, so empty folders survive in the archive.
        /// </summary>
        public static void Zip(string zipFileFullPath, string zipPassword, string sourceFolder, string searchPattern)
        {
            try
            {
                //creo lo stream
                using (ZipOutputStream s = new ZipOutputStream(File.Create(zipFileFullPath)))
                {
                    s.Password = zipPassword;
                    //carico le directory, comprese le subdirectories
                    string[] folders = Directory.GetDirectories(sourceFolder, "*.*", SearchOption.AllDirectories);

                    //aggiungo alla fine dell'array la directory corrente
                    //in pratica verrano prima scritti tutti i file non contenuti nelle subdirectories
                    folders = (string[])ReDimPreserve(folders, folders.Length + 1);
                    folders[folders.Length - 1] = sourceFolder;

                    foreach (string dir in folders)
                    {
                        ZipEntry entry = null;

                        //creo la directory vuota, evitando la path della directory corrente
                        if (!dir.Equals(sourceFolder))
                        {
                            string ZipdirName = GetZipDirName(dir, sourceFolder);
                            entry = new ZipEntry(ZipdirName + "/");
                            s.PutNextEntry(entry);
                        }

                        // A folder with no files at all gets only its directory entry; files are
                        // not searched for.
                        if (Directory.GetFiles(dir).Length == 0)
                        {
                            continue;
                        }

                        List<string> files = new List<string>();

                        //carico tutti i files che rispondono ad uno qualsiasi dei criteri espressi nel search pattern
                        string[] temp = searchPattern.Split(';');

                        foreach (string e in temp)
                        {
                            string[] ff = Directory.GetFiles(dir, e);

                            //aggiungo alla lista solo i file diversi dal file da zippare, altrimenti avremo un wrong format
                            foreach (string f in ff)
                            {
                                // Skipping the archive being written avoids reading a file that is
                                // still open for writing into itself.
                                if (!f.Equals(zipFileFullPath))
                                {
                                    files.Add(f);
                                }
                            }
                        }

                        //per ogni file
                        foreach (string file in files)
                        {
                            //scrivo gli stream binari
                            using (FileStream fs = File.OpenRead(file))
                            {
                                byte[] buffer = new byte[fs.Length];
                                //leggiamo il contenuto del file
                                fs.Read(buffer, 0, buffer.Length);

                                //in caso di file contenuti in una sottodirectory, la creo
                                if (!Path.GetDirectoryName(file).Equals(sourceFolder))
                                {
                                    // The entry path comes from the folder being walked;
                                    // GetZipDirName removes the sourceFolder prefix, e.g.
                                    // "C:\src\a\b" under "C:\src" gives "a/b".
                                    string ZipdirName = GetZipDirName(dir, sourceFolder);
                                    entry = new ZipEntry(ZipdirName + "/" + Path.GetFileName(file));
                                }
                                else
                                {
                                    entry = new ZipEntry(Path.GetFileName(file));
                                }

                                //diamo la entry all'oggetto zip
                                s.PutNextEntry(entry);

                                //scrive il buffer
                                s.Write(buffer, 0, buffer.Length);

                                s.Flush();
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {
                throw new BTException((int)ErrorCodes.unableToZipFile, typeof(ErrorCodes));
            }
        }

        /// <summary>
        /// Relies on curDir starting with baseDir followed by the directory separator; baseDir must
        /// not end with a separator, or the prefix is not removed.
        /// </summary>
        private static string GetZipDirName(string curDir, string baseDir)
        {
            string ZipdirName = curDir.Replace(baseDir + Path.DirectorySeparatorChar, "");

            //cribbio 9 ore a capire che ZIP nn mangia i \ e vuole /
            ZipdirName = ZipdirName.Replace("\\", "/");
            return ZipdirName;
        }

        /// <summary>
        /// Check if a given file is included in the zip file
        /// </summary>
        /// <param name="zipFileFullPath"></param>
        /// <param name="zipPassword"></param>
        /// <param name="fileToFind"></param>
        /// <returns></returns>
        public static bool ZipContainsFile(string zipFileFullPath, string zipPassword, string fileToCheck)
        {
            bool isIncluded = false;
            // decompress the file in a temp folder
            // and remove all decompressed file
            string tempDir = Path.GetTempPath();
            string curTempSubDir = (new Random()).Next().ToString();
            string decompFolder = Path.Combine(tempDir, curTempSubDir);
            try
            {
                UnzipSingleFile(zipFileFullPath, zipPassword, decompFolder, fileToCheck, false, true);
                // Extraction uses useFolderName = false, so the file lands directly in
                // decompFolder and only a bare file name in fileToCheck can be found.
                if (File.Exists(Path.Combine(decompFolder, fileToCheck)))
                {
                    isIncluded = true;
                }
                else
                {
                    isIncluded = false;
                }
            }
            catch (Exception)
            {
                isIncluded = false;
            }
            finally
            {
                BTUtil.SafeDeleteDirectory(decompFolder); 
            }

            return isIncluded;
        }

        public static void UnzipSingleFile(string zipFileFullPath, string zipPassword, string destinationFolder, string destinationFilename, bool useFolderName, bool removeIfExist)
        {
            Unzip(zipFileFullPath, zipPassword, destinationFolder, destinationFilename, useFolderName, removeIfExist);
        }

        public static void UnzipSingleFile(string zipFileFullPath, string zipPassword, string destinationFolder, string destinationFilename, bool removeIfExist)
        {
            Unzip(zipFileFullPath, zipPassword, destinationFolder, destinationFilename, true, removeIfExist);
        }

        public static void UnzipSingleFile(string zipFileFullPath, string zipPassword, string destinationFolder, string destinationFilename)
        {
            Unzip(zipFileFullPath, zipPassword, destinationFolder, destinationFilename, true, false);
        }

        /// <summary>
        /// ENTRIES are extracted preserving folder structure 
        /// </summary>
        /// <param name="zipFileFullPath"></param>
        /// <param name="zipPassword"></param>
        /// <param name="destinationFolder"></param>
        public static void UnzipAll(string zipFileFullPath, string zipPassword, string destinationFolder)
        {
            Unzip(zipFileFullPath, zipPassword, destinationFolder, string.Empty, true, false);
        }

        /// <summary>
        /// ENTRIES are extracted preserving/not folder structure 
        /// </summary>
        /// <param name="zipFileFullPath"></param>
        /// <param name="zipPassword"></param>
        /// <param name="destinationFolder"></param>
        public static void UnzipAll(string zipFileFullPath, string zipPassword, string destinationFolder, bool useFolderName)
        {
            Unzip(zipFileFullPath, zipPassword, destinationFolder, string.Empty, useFolderName, false);
        }

        /// <summary>
        /// ENTRIES are extracted preserving/not folder structure 
        /// </summary>
        /// <param name="zipFileFullPath"></param>
        /// <param name="zipPassword"></param>
        /// <param name="destinationFolder"></param>
        public static void UnzipAll(string zipFileFullPath, string zipPassword, string destinationFolder, bool useFolderName, bool removeIfExist)
        {
            Unzip(zipFileFullPath, zipPassword, destinationFolder, string.Empty, useFolderName, removeIfExist);
        }

        /// <summary>
        /// Extracts every entry, or only the one named destinationFilename, without deleting
        /// existing files first.
        /// </summary>
        public static void Unzip(string zipFileFullPath, string zipPassword, string destinationFolder, string destinationFilename, bool useFolderName)
        {
            Unzip(zipFileFullPath, zipPassword, destinationFolder, destinationFilename, useFolderName, false);
        }

        /// <summary>
        /// Extracts every entry, or only the entry whose file name equals destinationFilename. With
        /// useFolderName the relative folders of the archive are recreated under destinationFolder;
        /// without it every file lands directly in destinationFolder and later files with the same
        /// name replace earlier ones.
        /// </summary>
        public static void Unzip(string zipFileFullPath, string zipPassword, string destinationFolder, string destinationFilename, bool useFolderName, bool removeIfExist)
        {
            try
            {
                ZipEntry theEntry;
                //boolean that tell us if we are extracting single file
                bool extractedSingleFile = (destinationFilename != string.Empty);
                bool hasExrtacted = false;

                //verifico l'esistenza del file da scompattare
                if (!File.Exists(zipFileFullPath))
                {
                    throw new BTException((int)ErrorCodes.fileNotFound, typeof(ErrorCodes));
                }

                //verifico l'esistenza della directory di destinazione
                if (!Directory.Exists(destinationFolder))
                {
                    Directory.CreateDirectory(destinationFolder);
                }

                using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipFileFullPath)))
                {
                    s.Password = zipPassword;
                    string tmpEntry = string.Empty;

                    while (true)
                    {
                        theEntry = null;

                        // A null entry ends the loop.
                        theEntry = s.GetNextEntry();

                        if (theEntry == null)
                        {
                            break;
                        }

                        // Entry names use '/', which is turned into '\' and stripped of one
                        // leading separator so that Path.Combine treats the name as relative
                        // to the destination folder.
                        string tmp = theEntry.Name.Replace('/', '\\');

                        if (tmp.StartsWith("\\"))
                        {
                            tmp = tmp.Substring(1, tmp.Length - 1);
                        }

                        string directoryName = "";
                        string fileName = tmp;

                        string fileToUnzip = Path.Combine(destinationFolder, tmp);

                        //l'entry deve restare all'interno della directory di destinazione
                        if (useFolderName && !IsPathInsideFolder(destinationFolder, fileToUnzip))
                        {
                            throw new BTException((int)ErrorCodes.unableToExtractFile, typeof(ErrorCodes));
                        }

                        directoryName = Path.GetDirectoryName(fileToUnzip);
                        fileName = Path.GetFileName(fileToUnzip);

                        //fire unzip event
						if (ZipEvent != null)
							ZipEvent((IZippable)null, fileName);

                        //filtro sul nome del file da estrarre
                        if (extractedSingleFile)
                        {
                            // The match is on file name only, after the folder part is cut
                            // away, so "a\x.txt" and "b\x.txt" both match "x.txt".
                            if (fileName != destinationFilename)
                            {
                                continue;
                            }
                        }

                        if (extractedSingleFile)
                        {
                            //il file singolo estratto è presente in questo packet
                            hasExrtacted = true;
                        }

                        //gestione directory
                        if (theEntry.IsDirectory)
                        {
                            if (useFolderName)
                            {
                                string newDir = Path.Combine(destinationFolder, tmp);
                                Directory.CreateDirectory(newDir);
                            }
                            continue;
                        }
                        else
                        {

                            //solo se presente nel file xchè se è un singolo file nn vogliamo per forza la directory root
                            if (useFolderName && directoryName != "")
                            {
                                if (!Directory.Exists(directoryName))
                                {
                                    Directory.CreateDirectory(directoryName);
                                    System.Console.WriteLine("[BTUtil][Unzip] create dir = {0}", directoryName);
                                }
                            }
                        }

                        string completeFilename = string.Empty;

                        if (useFolderName)
                        {
                            //in caso di estrazione in una directory
                            completeFilename = fileToUnzip;
                        }
                        else
                        {
                            completeFilename = Path.Combine(destinationFolder, fileName);
                        }

                        System.Console.WriteLine("[BTUtil][Unzip] file to create = {0}", completeFilename);

                        FileStream streamWriter = null;

                        try
                        {
                            // With removeIfExist the existing file goes through
                            // SafeDeleteFile, which can clear a read-only attribute;
                            // File.Create alone would overwrite a writable file but fail on a
                            // read-only one.
                            if (removeIfExist)
                            {
                                if (File.Exists(completeFilename))
                                {
                                    SafeDeleteFile(completeFilename);
                                }
                            }
                            streamWriter = File.Create(completeFilename);
                        }
                        catch (Exception)
                        {
                            // Any failure to delete or create the target file is reported as
                            // unableToCreateFile, not as the general unableToExtractFile.
                            throw new BTException((int)ErrorCodes.unableToCreateFile, typeof(ErrorCodes));
                        }
                        using (streamWriter)
                        {
                            int size;
                            long bytesRead = 0;
                            byte[] data = new byte[2048];

                            long expectedSize = s.Length;
                            do
                            {
                                // Reads in 2048-byte chunks until the stream returns 0, which
                                // marks the end of the current entry, not of the archive.
                                size = s.Read(data, 0, data.Length);

                                //aggiorna il numero di byte letti
                                bytesRead = bytesRead + size;

                                if (size > 0)
                                {
                                    // Stops the copy with unableToWriteToStream as soon as more bytes
                                    // arrive than the entry header declared, so a mismatched
                                    // entry never writes past its stated size.
                                    if (bytesRead > expectedSize)
                                    {
                                        throw new BTException((int)ErrorCodes.unableToWriteToStream, typeof(ErrorCodes));
                                    }

                                    try
                                    {
                                        streamWriter.Write(data, 0, size);
                                        streamWriter.Flush();
                                    }
                                    catch (Exception)
                                    {
                                        throw new BTException((int)ErrorCodes.unableToWriteToStream, typeof(ErrorCodes));
                                    }
                                }
                            }
                            while (size > 0);
                        }

                        // In single-file mode the loop ends after the first matching entry, so
                        // a later entry with the same file name in another folder is never
                        // extracted.
                        if (extractedSingleFile)
                        {
                            if (hasExrtacted)
                            {//extracted done
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // BTExceptions raised inside keep their own code; anything else becomes
                // unableToExtractFile.
                if (exc is BTException)
                {
                    throw;
                }
                throw new BTException((int)ErrorCodes.unableToExtractFile, typeof(ErrorCodes));
            }
        }


        private static bool IsPathInsideFolder(string baseFolder, string path)
        {
            // The base path gets exactly one trailing separator so that "C:\data" does not count
            // as containing "C:\data2\x"; the comparison ignores case to match Windows paths.
            string baseFull = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Sposta o copia tutti i file nella directory
        /// </summary>
        /// <param name="d"></param>
        /// <param name="dest"></param>
        private static void CopyMoveFolder(System.IO.DirectoryInfo d, string dest, bool source, bool moveIfEmpty)
        {
            System.IO.FileInfo[] fis = d.GetFiles();
            if (fis.Length > 0 || moveIfEmpty)
            {
                System.IO.Directory.CreateDirectory(dest);
            }

            foreach (System.IO.FileInfo fi in fis)
            {
                fi.CopyTo(dest + @"\" + fi.Name, true);
                if (source)
                {
                    fi.Delete();
                }
            }


            //ora scorre le directories
            System.IO.DirectoryInfo[] dis = d.GetDirectories();
            foreach (System.IO.DirectoryInfo di in dis)
            {
                CopyMoveFolder(di, dest + @"\" + di.Name, source, moveIfEmpty);
            }

            if (source)
            {
                d.Delete();
            }

        }



        public static void CopyFolder(string source, string dest)
        {
            try
            {
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(source);
                CopyMoveFolder(di, dest, false, false);

            }
            catch (Exception)
            {
                throw new BTException((int)ErrorCodes.unableToCopyFolder, typeof(ErrorCodes));
            }
        }

        public static void MoveFolder(string source, string dest)
        {
            try
            {
                // Directory.Move fails with IOException across volumes or when the target exists;
                // that case falls back to copying and deleting, which overwrites files already at
                // the target.
                System.IO.Directory.Move(source, dest);
            }
            catch (IOException)
            {

                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(source);
                CopyMoveFolder(di, dest, true, false);

            }
        }
        public static void Copy(Stream source, String destinationPath)
        {
            // The FileStream created here is closed by the Copy overload it is passed to.
            Copy(source, new FileStream(destinationPath, FileMode.Create));
        }
        /// <summary>
        /// Both streams are disposed when the copy ends, including the caller's source stream.
        /// </summary>
        public static void Copy(Stream source, Stream target)
        {
            byte[] buffer = new byte[64*1024];
            int bytes;

            using (source)
            {
                using (target)
                {
                    while ((bytes = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        target.Write(buffer, 0, bytes);
                    }

                    target.Flush();
                }
            }
        }

        public static void CreateFolder(string dir)
        {
            try
            {
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
            catch (Exception)
            {
                throw new BTException((int)ErrorCodes.cantCreateDir, typeof(ErrorCodes));
            }
        }

        /// <summary>
        /// Pulisce la directory passata come argomento con specificate opzioni 
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="options"></param>
        public static void ClearFolder(string dir, DeleteOptions options)
        {
            try
            {
                //se non esiste esci
                if (!Directory.Exists(dir))
                {
                    return;
                }

                // directoryAndFiles removes dir itself; filesOnly leaves subfolders untouched;
                // filesAndSubdirectories empties dir but keeps it.
                if (options == DeleteOptions.directoryAndFiles)
                {
                    if (Directory.Exists(dir))
                    {
                        SafeDeleteDirectory(dir);
                    }
                }
                else if (options == DeleteOptions.filesOnly)
                {
                    string[] files = Directory.GetFiles(dir);
                    foreach (string item in files)
                    {
                        SafeDeleteFile(item);
                    }
                }
                else if (options == DeleteOptions.filesAndSubdirectories)
                {
                    string[] files = Directory.GetFiles(dir);
                    foreach (string item in files)
                    {
                        SafeDeleteFile(item);
                    }

                    string[] subDir = Directory.GetDirectories(dir);
                    foreach (string item in subDir)
                    {
                        SafeDeleteDirectory(item);
                    }
                }
            }
            catch (Exception)
            {
                throw new BTException((int)ErrorCodes.cantDeleteDir, typeof(ErrorCodes));
            }
        }

        public static void MoveFiles(string sourcePath, string destPath, string filter)
        {
            //creo l'oggetto directory Info la quale contiene un array di files info realtivi al contenuto della directory source
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(sourcePath);

            //prende i file che rispondono al criterio filter
            System.IO.FileInfo[] files = di.GetFiles(filter);

            foreach (System.IO.FileInfo fi in files)
            {

                System.IO.File.Move(Path.Combine(sourcePath, fi.Name), Path.Combine(destPath, fi.Name));
            }

        }

        /// <summary>
        /// copia un direcotry senza specificare nessun filtro
        /// </summary>
        /// <param name="Src"></param>
        /// <param name="Dst"></param>
        public static void copyDirectory(String Src, String Dst)
        {
            copyDirectory(Src, Dst, null, null);
        }

        /// <summary>
        /// Copy a directory and subdirectories
        /// </summary>
        /// <param name="Src"></param>
        /// <param name="Dst"></param>
        public static void copyDirectory(String Src, String Dst, List<string> directoryNamesFilter, List<string> fileExtensionsFilter)
        {
            // Throws IndexOutOfRangeException when Dst is empty.
            if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar)
                Dst += Path.DirectorySeparatorChar;

            if (!Directory.Exists(Dst))
                Directory.CreateDirectory(Dst);

            String[] Files = Directory.GetFileSystemEntries(Src);

            foreach (String Element in Files)
            {
                // Sub directories
                if (Directory.Exists(Element))
                {
                    //se filtro sulle directory diverso da null
                    if (directoryNamesFilter != null)
                    {
                        string directoryName = Path.GetFileName(Element);
                        //estrazione del path della directoryName da cui prelevare l'informazione
                        if (directoryNamesFilter.Contains(directoryName))
                        {
                            //salto l'iterazione
                            continue;
                        }
                    }

                    copyDirectory(Element, Dst + Path.GetFileName(Element), directoryNamesFilter, fileExtensionsFilter);
                }
                else
                {
                    //viene eseguito il controllo sul filtro di file, se lista nn è nulla

                    string fileName = Path.GetFileName(Element);
                    string extension = Path.GetExtension(fileName);

                    if (!string.IsNullOrEmpty(extension))
                    {
                        extension = extension.Remove(0, 1);
                        if (fileExtensionsFilter != null && fileExtensionsFilter.Contains(extension))
                        {
                            continue;
                        }
                    }

                    //siamo in questa condizione sia se fileNameFitler è null, sia se fileName non è presente nella lista
                    // Copy the file
                    File.Copy(Element, Dst + fileName, true);
                }
            }

        }




        /// <summary>
        /// Elimina l'attributo della sola lettura da un file
        /// </summary>
        /// <param name="filename"></param>
        public static void RemoveReadOnlyAttribute(string filename)
        {
            File.SetAttributes(filename, FileAttributes.Normal);
        }

        /// <summary>
        /// Removes the attributes of a file before removing.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static void SafeDeleteFile(string filename)
        {
            //se il file esiste e la path del diretorio è vuota
            if (File.Exists(filename))
            {
                try
                {
                    //delete the file
                    File.Delete(filename);
                }
                catch (UnauthorizedAccessException)
                {
                    File.SetAttributes(filename, FileAttributes.Normal);
                    File.Delete(filename);
                }
                catch (System.IO.IOException)
                {
                    //per far fronte a errori di file occupato da parte di altro processo
                    Thread.Sleep(100);
                    try
                    {
                        File.Delete(filename);
                    }
                    catch
                    {
                    }
                }
            }
        }


        /// <summary>
        /// Elimina una directory anche in presenza di file ad attribute di sola lettura
        /// </summary>
        /// <param name="directory"></param>
        public static void SafeDeleteDirectory(string directory)
        {
            //-------------evitiamo di cancellare i dischi locali
            if (string.IsNullOrEmpty(directory))
            {
                throw new ArgumentNullException("directory", "Please specify a valid directory!");
            }

            if ((string.Compare(directory, @"C:\", true) == 0) ||
                 (string.Compare(directory, @"C:\Programmi", true) == 0) ||
                 (string.Compare(directory, @"C:\Program files", true) == 0) ||
                 (string.Compare(directory, @"C:\Windows", true) == 0))
            {
                throw new ArgumentException("directory=" + directory, "You are not allowed to kill any system directory.");
            }

            // we need to reove attributes in order to be able to delete the dir
            if (!Directory.Exists(directory))
            {
                return;
            }

            try
            {
                Directory.Delete(directory, true);
            }
            catch (UnauthorizedAccessException)
            {
                RemoveAllAttributes(directory);
                Directory.Delete(directory, true);
            }
        }


        /// <summary>
        /// Removes the attributes of a directory and the containing files before removing.
        /// </summary>
        /// <param name="directory"></param>
        /// <returns></returns>
        private static void RemoveAllAttributes(string directory)
        {
            string[] files = Directory.GetFiles(directory);

            //recourse
            string[] dirs = Directory.GetDirectories(directory);

            foreach (string file in files)
            {
                File.SetAttributes(file, FileAttributes.Normal);
            }

            foreach (string dir in dirs)
            {
                RemoveAllAttributes(dir);
            }
            // Setting only the Directory attribute clears read-only and hidden on the folder
            // itself.
            File.SetAttributes(directory, FileAttributes.Directory);
        }

        /// <summary>
        /// Remove all files from directory, if they did not respect filters
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="filters"></param>
        private void RemoveFiles(string directory, string[] filters)
        {



            foreach (string filter in filters)
            {
                string[] files = Directory.GetFiles(directory, filter.Trim());

                string[] dirs = Directory.GetDirectories(directory, filter.Trim());



                foreach (string file in files)
                {
                    SafeDeleteFile(file);
                }

                foreach (string dir in dirs)
                {
                    SafeDeleteDirectory(dir);
                }
            }

            //recourse

            string[] subDirs = Directory.GetDirectories(directory);

            foreach (string subDir in subDirs)
            {
                RemoveFiles(subDir, filters);
            }
        }

        /// <summary>
        /// Load an Icon image from path 
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static System.Drawing.Icon SafeLoadIcon(string callerId, string path)
        {
            System.Drawing.Icon imgToRet = null;

            //effettuo la controllo esistenza del path in questione
            string pathTagged = String.Format("{0}@{1}", callerId, path);

			if (!BTUtil.guiResources.ContainsKey(pathTagged))
            {
                imgToRet = new Icon(path);
                // Hashtable.Add throws if another thread added the same key between the check and
                // the add; the cache has no locking.
                BTUtil.guiResources.Add(pathTagged, imgToRet);
            }
            else
            {
				imgToRet = BTUtil.guiResources[pathTagged] as Icon;
            }

            return imgToRet;
        }

        /// <summary>
        /// Load an image from path 
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static System.Drawing.Image SafeLoadImage(string callerId, string path)
        {
            System.Drawing.Image imgToRet = null;

            //effettuo la controllo esistenza del path in questione
            string pathTagged = String.Format("{0}@{1}", callerId, path);

			if (!BTUtil.guiResources.ContainsKey(pathTagged))
            {
                imgToRet = LoadImage(path);
                BTUtil.guiResources.Add(pathTagged, imgToRet);
            }
            else
            {
				imgToRet = BTUtil.guiResources[pathTagged] as Image;
            }

            return imgToRet;
        }

        /// <summary>
        /// ricerca e distruzione dell'immagine
        /// </summary>
        /// <param name="path"></param>
        public static void SafeDisposeImage(string callerId, string path)
        {
            string pathTagged = String.Format("{0}@{1}", callerId, path);

			if (BTUtil.guiResources.ContainsKey(pathTagged))
            {
				IDisposable img = BTUtil.guiResources[pathTagged] as IDisposable;
                img.Dispose();

				BTUtil.guiResources.Remove(pathTagged);
            }

            GC.Collect();
        }

        /// <summary>
        /// Search the tagged path for a specific caller and unload disposable resource
        /// </summary>
        /// <param name="callerId"></param>
        public static void SafeDisposeImages(string callerId)
        {

            //creo un array di stringhe
            List<string> removableKeys = new List<string>();

            //nello scorrimento nn si puo modificare l'hashtable che viene chiamata in causa dalla collection, occorre quindi scorrere prima tutte le istanze e mettere
            // le chiavi da rimuovere in un container a parte
			foreach (string key in BTUtil.guiResources.Keys)
            {
                //operazione di split sull'hashtable
                string[] tags = key.Split(new char[] { '@' });
                // A callerId that itself contains '@' never matches, since only the part before
                // the first '@' is compared.
                if (tags[0].Equals(callerId))
                {
					// Disposes each entry before removing its key; keys are gathered first because
					// a Hashtable cannot be changed while it is enumerated.
					if (BTUtil.guiResources[key] is Image)
						(BTUtil.guiResources[key] as Image).Dispose();
					else if (BTUtil.guiResources[key] is Icon)
						(BTUtil.guiResources[key] as Icon).Dispose();

                    removableKeys.Add(key);
                }
            }

            foreach (string removableKey in removableKeys)
            {
				BTUtil.guiResources.Remove(removableKey);
            }

            GC.Collect();
        }

        public static Image LoadImage(string path)
        {
            Image img = new Bitmap(path);
            return img;
        }


        /// <summary>
        /// Converte un'immagine da file deserializzabile a GDI object
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static System.Drawing.Image ImgFromFile(string fileName)
        {
            if (File.Exists(fileName) == false) return null;
            using (Image loadedImage = Image.FromFile(fileName))
            {
                // The stream is left open: GDI+ needs it for the whole life of the returned image.
                System.IO.Stream ms = new System.IO.MemoryStream();
                loadedImage.Save(ms, ImageFormat.Png);
                ms.Position = 0;
                Image imgToReturn = Image.FromStream(ms);
                return imgToReturn;
            }
        }

        /// <summary>
        /// Convert Image to byte[]
        /// </summary>
        /// <param name="imageToConvert"></param>
        /// <param name="formatOfImage"></param>
        /// <returns></returns>
        public static byte[] ImageToByteArray(System.Drawing.Image imageToConvert, System.Drawing.Imaging.ImageFormat formatOfImage)
        {
            byte[] Ret;

            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    imageToConvert.Save(ms, formatOfImage);
                    Ret = ms.ToArray();
                }
            }
            catch (Exception)
            { throw; }

            return Ret;

        }

        /// <summary>
        /// Convert from byte[] to Image.
        /// </summary>
        /// <param name="myByteArray"></param>
        /// <returns></returns>
        public static Image ByteArrayToImg(byte[] myByteArray)
        {
            Image img = null;
            // The stream is left open: GDI+ needs it for the whole life of the returned image.
            MemoryStream ms = new MemoryStream(myByteArray, 0, myByteArray.Length);
            // Write byte[] to a memory stream
            ms.Write(myByteArray, 0, myByteArray.Length);
            ms.Position = 0;
            // Convert to Image
            img = Image.FromStream(ms, true);

            return img;
        }

        /// <summary>
        /// Saves an XmlDocument to a specified directory.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="filePath">An absolute path to the directory to save the file</param>
        public static void WriteXMLToFile(XmlDocument doc, string outputPath)
        {
            WriteXMLToFile(doc, outputPath, Encoding.UTF8, true);
        }

        public static void WriteXMLToFile(XmlDocument doc, string outputPath, XMLSupportedEncoding enc)
        {
            WriteXMLToFile(doc, outputPath, enc, true);
        }
        public static void WriteXMLToFile(XmlDocument doc, string outputPath, XMLSupportedEncoding enc,bool indent)
        {
            Encoding encoding = Encoding.Default;
            switch (enc)
            {
                case XMLSupportedEncoding.ISO_8859_1_Latin1Encoding:
                    // Code page 28591 is ISO-8859-1, as the enum name says.
                    encoding = Encoding.GetEncoding(28591);
                    break;
                case XMLSupportedEncoding.UTF8:
                    encoding = Encoding.UTF8;
                    break;
            }
            WriteXMLToFile(doc, outputPath, encoding, indent);
        }

        /// <summary>
        /// Does nothing for a null document. The file is always written with indentation; when
        /// indent is false, the leading spaces of each line are stripped afterwards through a
        /// ".tmp" file next to the output, read and written in the document's encoding. A file
        /// already at outputPath is deleted before writing.
        /// </summary>
        private static void WriteXMLToFile(XmlDocument doc, string outputPath, Encoding encoding, bool indent)
        {

            if (doc == null) return;


            if (File.Exists(outputPath))
                File.Delete(outputPath);

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = encoding;
            settings.OmitXmlDeclaration =false;

            using (XmlWriter writer = XmlWriter.Create(outputPath, settings))
            {
                doc.Save(writer);
            }

            if (!indent)
            {
                string tmpFilePath = outputPath + ".tmp";

                FileInfo fi = new FileInfo(tmpFilePath);

                using (StreamWriter sw = new StreamWriter(fi.FullName, false, encoding))
                {
                    using (StreamReader sr = new StreamReader(outputPath, encoding))
                    {
                        string s = null;
                        // Stripping leading spaces also strips them inside multi-line text or
                        // attribute values that start on a new line.
                        while ((s = sr.ReadLine()) != null)
                        {
                            string lineToWrite = s.TrimStart(new char[] { ' ' });
                            sw.WriteLine(lineToWrite);
                        }
                    }
                }
                SafeDeleteFile(outputPath);
                File.Copy(tmpFilePath, outputPath, true);
                SafeDeleteFile(tmpFilePath);
            }
        }


        /// <summary>
        /// estrae il valore di un tag nell'xml,
        /// </summary>
        /// <param name="path"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string GetStringValueFromXML(string path, string key, string defaultValue)
        {
            try
            {
                XmlDocument myConfFile = new XmlDocument();
                myConfFile.XmlResolver = null;
                myConfFile.Load(path);
                if (myConfFile.SelectSingleNode(key) != null)
                    return myConfFile.SelectSingleNode(key).InnerText;
            }
            catch (Exception)
            {
                return defaultValue;
            }
            return defaultValue;
        }

        /// <summary>
        /// Indica se e' presente la rete esterna
        /// </summary>
        /// <returns></returns>
        public static bool IsNetworkAvailable()
        {
            #region Ping Method

            try
            {
                //prova a stabilire se e' presente una connessione verso l'esterno

                System.Net.Dns.GetHostEntry("www.google.com");
                return true;

            }
            catch
            {
                return false;
            }

            #endregion

        }
        /// <summary>
        /// TRUE if value validated PASSWORD
        /// The remainingChars param is the left chars that doesn't comply				
        /// each regExp check the value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="regExps"></param>
        /// <returns></returns>
        public static bool DoRegExpValidation(string value, List<string> regExps, out string remainingChars)
        {
            remainingChars = value;

            foreach (string regExp in regExps)
            {
                remainingChars = Regex.Replace(remainingChars, regExp, string.Empty);
            }
            if (remainingChars.Length > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Return a clone instance of an object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="RealObject"></param>
        /// <returns></returns>
        public static T DeepClone<T>(T RealObject)
        {
            using (Stream stream = new MemoryStream())
            {
                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(stream, RealObject);
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// rounds value 
        /// </summary>
        /// <param name="valueNotRounded"></param>
        /// <param name="trackbarScale"></param>
        /// <returns></returns>		
        public static int RoundValue(object valueNotRounded, int trackbarScale)
        {			
            return RoundValue(valueNotRounded, trackbarScale,null);
        }

		public static int RoundValue(object valueNotRounded, int trackbarScale, object previousValue)
        {
			return RoundValue(valueNotRounded, trackbarScale, null, previousValue);
        }

		/// <summary>
		/// Round the given value 
		/// </summary>
		/// <param name="valueNotRounded"></param>
		/// <param name="step"></param>
		/// <param name="admittedValues"></param>
		/// <returns></returns>
		public static int RoundValue(object valueNotRounded, int step, int[] admittedValues, object previousValue)
		{
			int val = valueNotRounded is int ? (int)valueNotRounded : int.Parse((string)valueNotRounded);

			int valueRounded = 0;
			if (val % step > step / 2)
			{
				valueRounded = val + (step - val % step);
			}
			else if (val % step < step / 2)
			{
				valueRounded = val - (val % step);
			}
			else if (val % step == step / 2)
			{
				//serve a capire se l'utente ha ridotto o alzato il valore.
				if (previousValue != null)
				{
					int prev = previousValue is int ? (int)previousValue : int.Parse((string)previousValue);
					if (val > prev)
						valueRounded = val + (step - val % step);
					else
						valueRounded = val - (val % step);
				}
				else
					valueRounded = val - (val % step);
			}

			if (admittedValues != null)
			{
				valueRounded = BTUtil.FindInRange(admittedValues, valueRounded);
			}

			return valueRounded;
		}

		/// <summary>
		/// Return the value contained in the admittedValues that is the nearer to the value param
		/// </summary>
		/// <param name="admittedValues"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static int FindInRange(int[] admittedValues, int value)
		{
			int minValue = int.MaxValue;
			int lowerSteppedValue = 0;
			for (int i = 1; i < admittedValues.Length; i++)
			{
				int deltaLower = int.MaxValue;
				int deltaNext = int.MaxValue;

				int nextStep = admittedValues[i];
				int prevStep = admittedValues[i - 1];

				deltaLower = Math.Abs(value - prevStep);
				deltaNext = Math.Abs(value - nextStep);
				if (deltaLower < deltaNext)
				{
					if (deltaLower < minValue)
					{
						minValue = deltaLower;
						lowerSteppedValue = prevStep;
					}
				}
				else
				{
					if (deltaNext < minValue)
					{
						minValue = deltaNext;
						lowerSteppedValue = nextStep;
					}
				}
			}

			return lowerSteppedValue;
		}
        /// <summary>
        /// gestione dell'evento di risoluzione dell'assembly passato come argomento nell'event handler AssemblyResolve
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static Assembly ResolveAssembly(object sender, ResolveEventArgs args, List<string> dependentModulesLocation)
        {
            string assemblyToFindName = args.Name.Split(new char[] { ',' })[0];

            //escludo la risoluzione degli assembly di sservizio di .net
            if (args.Name.StartsWith("System."))
            {
                return null;
            }

            //estrae la versione
            Version assemblyToFindVersion = null;

            string[] nameAndVersion = args.Name.Split(new char[] { ',' });
            if (nameAndVersion.Length > 1)
            {
                string[] versionInfo = nameAndVersion[1].Split(new char[] { '=' });
                if (versionInfo.Length > 1)
                {
                    string versionVal = versionInfo[1];
                    assemblyToFindVersion = new Version(versionVal);
                }
            }


            bool resolved = false;
            Assembly assemblyToUse = null;

            //carica l'assembly tramite il percorso letto dalla chiave del registro PathApplication
            foreach (string dependentModuleLocation in dependentModulesLocation)
            {
                using (Microsoft.Win32.RegistryKey rkBTTestHost = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(dependentModuleLocation))
                {
                    if (rkBTTestHost == null) continue;

                    object obj = rkBTTestHost.GetValue("Path");

                    string path = obj as string;

                    if (path == null)
                    {
                        throw new BTException((int)ErrorCodes.componentNotFound, new string[] { assemblyToFindName }, typeof(ErrorCodes));
                    }

                    //searching for an assembly
                    string fullyQualifiedAssemblyLocation = null;

                    //controlliamo che ci sia il componente .dll
                    fullyQualifiedAssemblyLocation = Path.Combine(path, assemblyToFindName + ".dll");

                    if (File.Exists(fullyQualifiedAssemblyLocation))
                    {
                        // Assembly.LoadFile loads the file even when the version later proves
                        // wrong; a rejected file stays loaded in the domain.
                        assemblyToUse = Assembly.LoadFile(fullyQualifiedAssemblyLocation);

                        if (assemblyToFindVersion == null)
                        {
                            //non è stata specificata la versione
                            resolved = true;
                            break;
                        }
                        else
                        {
                            //è stata specificata la major e la minor devono coincidere
                            if (assemblyToUse.GetName().Version.Major == assemblyToFindVersion.Major && assemblyToUse.GetName().Version.Minor == assemblyToFindVersion.Minor)
                            {
                                resolved = true;
                                break;
                            }
                        }
                    }

                    //controllo che ci sia il componente .exe
                    fullyQualifiedAssemblyLocation = Path.Combine(path, assemblyToFindName + ".exe");

                    if (File.Exists(fullyQualifiedAssemblyLocation))
                    {
                        assemblyToUse = Assembly.LoadFile(fullyQualifiedAssemblyLocation);

                        if (assemblyToFindVersion == null)
                        {
                            //non è stata specificata la versione
                            resolved = true;
                            break;
                        }
                        else
                        {
                            //è stata specificata la major e la minor devono coincidere
                            if (assemblyToUse.GetName().Version.Major == assemblyToFindVersion.Major && assemblyToUse.GetName().Version.Minor == assemblyToFindVersion.Minor)
                            {
                                resolved = true;
                                break;
                            }
                        }
                    }
                }
            }

            return (resolved == false) ? null : assemblyToUse;
        }

        /// <summary>
        /// Reads data from a stream until the end is reached. The
        /// data is returned as a byte array. An IOException is
        /// thrown if any of the underlying IO calls fail.
        /// </summary>
        /// <param name="stream">The stream to read data from</param>
        /// <param name="initialLength">The initial buffer length</param>
        /// <returns> The array being returned</returns>
        public static byte[] ReadFully(Stream stream, int initialLength)
        {
            // If we've been passed an unhelpful initial length, just
            // use 32K.
            if (initialLength < 1)
            {
                initialLength = 32768;
            }

            byte[] buffer = new byte[initialLength];
            int read = 0;

            int chunk;
            while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += chunk;

                // If we've reached the end of our buffer, check to see if there's
                // any more information
                if (read == buffer.Length)
                {
                    // A full buffer is probed with one ReadByte so that a stream ending exactly at
                    // the buffer size is returned without copying or growing.
                    int nextByte = stream.ReadByte();

                    // End of stream? If so, we're done
                    if (nextByte == -1)
                    {
                        return buffer;
                    }

                    // Nope. Resize the buffer, put in the byte we've just
                    // read, and continue
                    byte[] newBuffer = new byte[buffer.Length * 2];
                    Array.Copy(buffer, newBuffer, buffer.Length);
                    newBuffer[read] = (byte)nextByte;
                    buffer = newBuffer;
                    read++;

                }
            }

            // Buffer is now too big. Shrink it.
            byte[] ret = new byte[read];
            Array.Copy(buffer, ret, read);
            return ret;
        }


        /// <summary>
        /// Compare two byte array and return TRUE is result is equals
        /// </summary>
        /// <param name="data1"></param>
        /// <param name="data2"></param>
        /// <returns></returns>
        public static bool CompareByteArrays(byte[] data1, byte[] data2)
        {

            if ((data1 == null) && (data2 == null))
            {
                //nn opero la comparazione sia se null arrivano tutte e due i byte arrivano null
                return true;
            }

            //altrimenti continuo con la comparazione bytewise

            if ((data1 == null) || (data2 == null))
            {
                return false;
            }
            if (data1.Length != data2.Length)
            {
                return false;
            }
            for (int i = 0; i < data1.Length; i++)
            {
                if (data1[i] != data2[i])
                {
                    return false;
                }
            }

            return true; // equal
        }

        /// <summary>
        /// ReDim dell'array di stringhe
        /// </summary>
        /// <param name="input"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Array ReDimPreserve(Array input, int size)
        {
            Array newArr = (Array)Activator.CreateInstance(input.GetType(), size);
            Array.Copy(input, newArr, Math.Min(input.Length, newArr.Length));
            return newArr;
        }

        /// <summary>
        /// Check if a stream contains sequential tokens
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="tokens"></param>
        /// <param name="searchReport"></param>
        /// <returns></returns>
        public static bool BufferContainsStrings(string buffer, string[] tokens)
        {
            int firstTokenIndex = -1;
            return BufferContainsStrings(0, buffer, tokens, out firstTokenIndex);
        }
        /// <summary>
        /// Check if a stream contains sequential tokens the first token search start from startIndex position
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="tokens"></param>
        /// <param name="searchReport"></param>
        /// <returns></returns>
        public static bool BufferContainsStrings(int startIndex, string buffer, string[] tokens, out int firstTokenIndex)
        {
            string searchReport = string.Empty;
            return BufferContainsStrings(startIndex, buffer, tokens, out firstTokenIndex, out searchReport);
        }
        /// <summary>
        /// Check if a stream contains sequential tokens the first token search start from startIndex position
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="tokens"></param>
        /// <param name="searchReport"></param>
        /// <returns></returns>
        public static bool BufferContainsStrings(int startIndex, string buffer, string[] tokens, out int firstTokenIndex, out string searchReport)
        {
            searchReport = string.Empty;
            StringBuilder reportBuilder = new System.Text.StringBuilder();
            bool debug = false;
            firstTokenIndex = -1;
            if (tokens == null || tokens.Length == 0)
            {
                return false;
            }

            reportBuilder.AppendLine("[BufferContainsStrings] --- tokens to search ");
            for (int i = 0; i < tokens.Length; i++)
            {
                reportBuilder.AppendLine(string.Format("token #{0} = >{1}<", i, tokens[i].Replace("\r", "<CR>")));
            }

            //carico stringa di ricerca serve a far avanzare l'indice di ricerca, concentrando la ricerca sempre più in alto
            //nel buffer
            int searchPosition = 0;

            try
            {
                for (int i = 0; i < tokens.Length; i++)
                {

                    if (debug)
                    {
                        reportBuilder.AppendLine(string.Format("[BufferContainsStrings] buffer =>{0}<", buffer.Replace("\r", "<CR>")));
                    }

                    //cerca l'indice del primo token a partire dall'inizio
                    int tokenIndex = buffer.IndexOf(tokens[i], searchPosition == 0 ? startIndex : searchPosition);

                    if (tokenIndex > -1)
                    {
                        if (i == 0)
                        {
                            firstTokenIndex = tokenIndex;
                        }
                        searchPosition = tokenIndex + 1;

                        if (debug)
                        {
                            reportBuilder.AppendLine(string.Format("[BufferContainsStrings] found '{0}' at offset {1}", tokens[i].Replace("\r", "<CR>"), searchPosition));
                        }
                    }
                    else
                    {
                        if (debug)
                        {
                            reportBuilder.AppendLine(string.Format("[BufferContainsStrings] cannot find: >{0}< from index {1}", tokens[i].Replace("\r", "<CR>"), searchPosition));
                            searchReport = reportBuilder.ToString();
                        }
                        return false;
                    }
                }

                if (debug)
                {
                    reportBuilder.AppendLine("[BufferContainsStrings] all ACK strings found!");
                }
            }
            catch (Exception)
            {
                throw;
            }

            searchReport = reportBuilder.ToString();
            return true;
        }

        /// <summary>
        /// Convert the short code for culture to the full string used by language manager
        /// </summary>
        /// <param name="shortCode"></param>
        /// <returns></returns>
        public static string ShortToFullLangCode(string shortCode)
        {
            switch (shortCode)
            {
                case "it":
                    return "it-IT";
                case "en":
                    return "en-GB";
                case "fr":
                    return "fr-FR";
                case "nl":
                    return "nl-NL";
                case "de":
                    return "de-DE";
                case "es":
                    return "es-ES";
                case "zh_CN":
                    return "zh-CN";
                case "zh_TW":
                    return "zh-TW";
                case "ar":
                    return "ar";
                case "pt":
                    return "pt-PT";
                default:
                    //se non trovi niente allora mettiamo en-GB, visto che la libreria deve funzionare comunque, serve un default
                    return "en-GB";
            }
        }

        /// <summary>
        ///DA UTILIZZARSI CON SOLO IN WINNT,2003SERVRE,XP,VISTA,ETC...
        /// </summary>
        /// <param name="PID"></param>
        /// <param name="Domain"></param>
        /// <returns>string --> in caso di errore </returns>
        public static string GetProcessInfoByPID(int PID, out string User, out string Domain)
        {

            User = string.Empty;
            Domain = string.Empty;

            string tmpSID = string.Empty;
            string tmps = string.Empty;

            try
            {
                // Obtain in-parameters for the method
                System.Management.ObjectQuery query = new System.Management.ObjectQuery("Select * from Win32_Process Where ProcessID = '" + PID + "'");

                // Execute the method
                System.Management.ManagementObjectSearcher foundOne = new System.Management.ManagementObjectSearcher(query);

                if (foundOne.Get().Count == 0)
                {
                    return tmpSID;
                }

                foreach (System.Management.ManagementObject objproc in foundOne.Get())
                {

                    string[] o = new string[2];

                    // WMI fills the out parameters into the passed array: element 0 is the user,
                    // element 1 the domain.
                    objproc.InvokeMethod("GetOwner", o);
                    string pname = (string)objproc["Name"];

                    User = o[0];
                    if (User == null)
                    {
                        User = string.Empty;
                    }

                    Domain = o[1];
                    if (Domain == null)
                    {
                        Domain = string.Empty;
                    }

                    //ricerca del SID
                    string[] sid = new string[1];

                    objproc.InvokeMethod("GetOwnerSid", sid);
                    tmpSID = sid[0];

                    return tmpSID;
                }
            }
            catch
            {
                return tmpSID;
            }

            return tmpSID;
        }


        /// <summary>
        /// Compare 2 release id
        /// </summary>
        /// <param name="op1">1st operand</param>
        /// <param name="op2">2nd operand</param>
        /// <param name="precision">v -> major.minor | vr -> major.minor.revision | vrb -> major.minor.revision.build </param>
        /// <returns></returns>
        public static CheckResult CompareVersions(string op1, string op2, PrecisionRequired precision)
        {

            string[] op1Bytes = op1.Split(new Char[] { '.' });
            string[] op2Bytes = op2.Split(new Char[] { '.' });

            if (op1Bytes.Length < 3)
            {
                op1Bytes = (string[])(ReDimPreserve(op1Bytes, 3));
                // The split is repeated to know how many real parts there were, so only the new
                // slots are filled with "0".
                int l = op1.Split(new Char[] { '.' }).Length;
                for (int i = l; i < 3; i++)
                    op1Bytes[i] = "0";
            }
            if (op2Bytes.Length < 3)
            {
                op2Bytes = (string[])(ReDimPreserve(op2Bytes, 3));
                int l = op2.Split(new Char[] { '.' }).Length;
                for (int i = l; i < 3; i++)
                    op2Bytes[i] = "0";
            }

            switch (precision)
            {

                case PrecisionRequired.v:
                    if (int.Parse(op1Bytes[0]) == int.Parse(op2Bytes[0]))
                    {
                        return CheckResult.eq;
                    }
                    else
                    {
                        if (int.Parse(op1Bytes[0]) > int.Parse(op2Bytes[0]))
                        {
                            return CheckResult.gt;
                        }

                        if (int.Parse(op1Bytes[0]) < int.Parse(op2Bytes[0]))
                        {
                            return CheckResult.lt;
                        }
                    }
                    break;

                case PrecisionRequired.vr:

                    for (int i = 0; i < op1Bytes.Length - 1; i++)
                    {
                        if ((op1Bytes[i].ToUpper() != "*") && (op2Bytes[i].ToUpper() != "*"))
                        {
                            if (int.Parse(op1Bytes[i]) > int.Parse(op2Bytes[i]))
                            {
                                return CheckResult.gt;
                            }
                            if (int.Parse(op1Bytes[i]) < int.Parse(op2Bytes[i]))
                            {
                                return CheckResult.lt;
                            }
                        }
                    }
                    return CheckResult.eq;

                default: //vrb
                    // Parts past the end of the shorter version are not compared.
                    for (int i = 0; i < Math.Min(op1Bytes.Length, op2Bytes.Length); i++)
                    {
                        if ((op1Bytes[i].ToUpper() != "*") && (op2Bytes[i].ToUpper() != "*"))
                        {
                            if (int.Parse(op1Bytes[i]) > int.Parse(op2Bytes[i]))
                            {
                                return CheckResult.gt;
                            }
                            if (int.Parse(op1Bytes[i]) < int.Parse(op2Bytes[i]))
                            {
                                return CheckResult.lt;
                            }
                        }
                    }
                    return CheckResult.eq;

            }
            return CheckResult.undefined;
        }






        /// <summary>
        /// Parses "r;g;b" or "a;r;g;b" with each value from 0 to 255, e.g. "255;0;128"; any other
        /// count or value throws BTException.
        /// </summary>
        private System.Drawing.Color GetColorFromString(string _color)
        {
            Color c = Color.White;
            string[] argb = _color.Split(new Char[] { ';' });

            //se il nn ci sono tre o quattro valori in conversione UNICODE DECIMALE allora si arresta l'operazione con un'eccezione
            if (argb.Length != 3 && argb.Length != 4)
            {
                throw new BTException("Error: unable to load color");
            }
            for (int i = 0; i < argb.Length; i++)
            {
                try
                {
                    int tmpColor = int.Parse(argb[i]);
                    if (tmpColor < 0 || tmpColor > 255)
                    {
                        throw new BTException("Error: unable to load color");
                    }
                }
                catch (Exception)
                {
                    throw new BTException("Error: unable to load color");
                }
            }

            int a, r, g, b;
            switch (argb.Length)
            {
                case 3:
                    if (int.TryParse(argb[0], out r) && int.TryParse(argb[1], out g) && int.TryParse(argb[2], out b))
                    {
                        c = Color.FromArgb(r, g, b);
                    }
                    break;

                case 4:
                    if (int.TryParse(argb[0], out a) && int.TryParse(argb[1], out r) && int.TryParse(argb[2], out g) && int.TryParse(argb[3], out b))
                    {
                        c = Color.FromArgb(a, r, g, b);
                    }
                    break;
            }

            return c;
        }

        /// <summary>
        /// fake function to create a list of any type T
        /// </summary>
        public static List<T> MakeList<T>(T itemOftype)
        {
            List<T> res = new List<T>();
            return res;
        }

        /// <summary>
        /// if the master dictionary doesn't contain the corresponding entry it returns the slave one
        /// </summary>
        /// <param name="key"></param>
        /// <param name="slave"></param>
        /// <param name="master"></param>
        /// <returns></returns>
        public static string GetStringFromMultipleDictionary(string key,
            TxtResourceManager master,
            TxtResourceManager slave)
        {
            string temp = master.GetString(key, new string[0]);
            if (temp.ToLower().StartsWith("nostring"))
                return slave.GetString(key, new string[0]);
            else
                return temp;
        }

        /// <summary>
        /// convert a list of regular expressions into a singular regular expression that comprises all the others
        /// the input list could be like:
        /// [0-9],[A-Z],[@],* will be: [0-9 A-Z @ *]
        /// </summary>
        /// <param name="listOfRegExp"></param>
        /// <returns></returns>
        public static string ConvertToSingleRegExpr(List<string> listOfRegExp)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < listOfRegExp.Count; i++)
            {
                builder.Append(string.Format("{0}", ManageRegExp(listOfRegExp[i].ToString())));
                if (i < listOfRegExp.Count-1)
                    builder.Append(" ");
            }

            string compoundRegExpReady = string.Format("[{0}]", builder.ToString());

            return compoundRegExpReady;
        }

        private static string ManageRegExp(string regExp)
        {
            string _regExp = regExp;

            // strips off the squared brackets from beginning and end if are present
            _regExp = regExp.Trim(new char[] { '[', ']' });

            return _regExp;
        }

    }
}
