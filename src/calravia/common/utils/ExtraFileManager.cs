using System;
using System.Xml;
using System.IO;
using calravia.common.Exceptions;
using calravia.common.Logging;
using ICSharpCode.SharpZipLib.Zip;

namespace calravia.common.utils
{
    /// <summary>
    /// Contiene le informazioni relative ad un file xml
    /// </summary>
    public class ExtraXmlInfo
    {
        #region attributes
        /// <summary>
        /// Placeholders {0} to {7} are id, dir, name, type, dimsum, ver, sw name and sw ver. Values
        /// are inserted without XML escaping, so a field containing '&lt;' or '&amp;' makes the
        /// result unparseable.
        /// </summary>
        public static string ExtraXmlInfoTpl = "<extra><id>{0}</id><dir>{1}</dir><name>{2}</name><type>{3}</type><dimsum>{4}</dimsum><ver>{5}</ver><sw><name>{6}</name><ver>{7}</ver></sw></extra>";
        private ExtraDirChangedHandler _extraDirChanged;

        #endregion attributes

        #region events
        /// <summary>
        /// Evento invocato all'assegnazione del valore Dir
        /// </summary>
        public event ExtraDirChangedHandler ExtraDirChanged
        {
            add { _extraDirChanged += value; }
            remove { _extraDirChanged -= value; }
        }
        #endregion events

        #region properties

        private string _id;
		/// <summary>
        /// Riferimento univoco del prodotto nel sistema di personalizzazioni: esempio H4454, A019A
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { 
            	_id = value;
            }
        }

        private string _dir;
		/// <summary>
        /// E' il riferimento all'interno dell'XTZ alla sottodirectory corrispondente al workfile esportato
        /// </summary>
        public string Dir
        {
            get { return _dir; }
            set {
            	 // The handler runs on every assignment, including null or an unchanged value.
            	 _dir = value;
            	 if (_extraDirChanged != null)
            	 	_extraDirChanged(value);
            }
        }

        private string _dimSum;
		/// <summary>
        /// E' una sorta di "checksum" in formato canonico.  L'attributo ha subito variazioni nel formato e nel tipo di dato per venire
        /// incontro a specifiche esigenze successive.  Il valore di questo attributo è calcolato e aggiunto dall'applicazione
        /// configuratore al momento della creazione dell'XTZ.
        /// </summary>
        public string DimSum
        {
            get { return _dimSum; }
            set { 
            	_dimSum = value;
            }
        }

        private string _name;
        /// <summary>
        /// Nome del file (senza estensione)
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }

        private string _type;
        /// <summary>
        /// Nome della tipologia alla quale appartiene il file es: udi, vbx ecc..
        /// </summary>
        public string Type
        {
            get { return _type; }
            set 
            {
                _type = value;
            }
        }

        private string _ver;
		/// <summary>
        /// E' una combinazione STRING separata da "." di VER_V ("." VER_R ("." VER_B) ) ( SENZA SPAZI! )
        /// </summary>
        public string Ver
        {
            get { return _ver; }
            set
            {
                // The version is split into its parts: "2.1.7" sets V "2", R "1", B "7". Null or
                // empty leaves the parts untouched, and "2" alone keeps the previous R and B.
                _ver = value;
                if (!String.IsNullOrEmpty(_ver))
                {
                    string[] versioni = _ver.Split('.');
                    if (versioni.Length > 0) _verV = versioni[0];
                    if (versioni.Length > 1) _verR = versioni[1];
                    if (versioni.Length > 2) _verB = versioni[2];
                }
            }
        }

        private string _verV;
        /// <summary>
        /// Str V-ersion, cifra non negativa formata da un numero intero a partire da 0 ed un
        /// eventuale punto(.) seguito da 1..N cifre intere;
        /// 
        /// REGEX === \d+(\.\d+)?
        /// 
        /// LI RIEMPIO SU SET ver!
        /// </summary>
        public string Ver_V
        {
            get { return _verV; }
            set
            {
                _verV = value;
            }
        }

        private string _verR;
        /// <summary>
        /// Str R-elease
        /// 
        /// REGEX === "\d+"
        /// 
        /// LI RIEMPIO SU SET ver!!!
        /// </summary>
        public string Ver_R
        {
            get { return _verR; }
            set
            {
                _verR = value;
            }
        }

        private string _verB;
        /// <summary>
        /// Str B-uild,
        /// 
        /// REGEX === "\d+"
        /// 
        /// LI RIEMPIO SU SET ver!
        /// </summary>
        public string Ver_B
        {
            get { return _verB; }
            set
            {
                _verB = value;
            }
        }

        
        private string _swName;
        /// <summary>
        /// Nome del software di generazione del file
        /// </summary>
        public string SwName
        {
            get { return _swName; }
            set { _swName = value; }
        }

        private string _swVer;
        /// <summary>
        /// Versione del software di genrazione
        /// </summary>
        public string SwVer
        {
            get { return _swVer; }
            set { _swVer = value; }
        }
        #endregion properties

        #region public methods

        /// <summary>
        /// Serve per la serializzazione delle info extra
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            // DimSum is written as held. BuildExtraFile writes its own computed size instead.
            string xmlExtraInfo = string.Format(ExtraXmlInfoTpl, Id, Dir, Name, Type, DimSum, Ver, SwName, SwVer);
            return xmlExtraInfo;
        }
        #endregion public methods

    }

    public class ExtraFileManager
    {
        private static long numFile;
        private static Logger log;

        /// <summary>
        /// Costruisce un oggetto con tutte le informazioni del nodo extra.xml che passo come parametro
        /// </summary>
        /// <param name="xmlExtraDesc">struttura dal file extra.xml</param>
        /// <returns>struttura ExtraXmlInfo</returns>
        public static ExtraXmlInfo GetExtraXmlInfo(System.Xml.XmlNode xmlExtraDesc)
        {
            // The paths are relative, so pass the document or the parent of <extra>. id, dir,
            // name, type and ver must exist, or SelectSingleNode returns null and InnerText
            // throws. Only the sw nodes are optional, and DimSum is not read here.
            ExtraXmlInfo info = new ExtraXmlInfo();
            info.Id = xmlExtraDesc.SelectSingleNode("extra/id").InnerText;
            info.Dir = xmlExtraDesc.SelectSingleNode("extra/dir").InnerText;
            //Mancante su alcuni file extra.xml
            info.Name = xmlExtraDesc.SelectSingleNode("extra/name").InnerText;
            info.Type = xmlExtraDesc.SelectSingleNode("extra/type").InnerText;
            info.Ver = xmlExtraDesc.SelectSingleNode("extra/ver").InnerText;

            //Nelle configurazioni no!
            if (xmlExtraDesc.SelectSingleNode("extra/sw/name") != null)
                info.SwName = xmlExtraDesc.SelectSingleNode("extra/sw/name").InnerText;
            else
                info.SwName = string.Empty;

            if (xmlExtraDesc.SelectSingleNode("extra/sw/ver") != null)
                info.SwVer = xmlExtraDesc.SelectSingleNode("extra/sw/ver").InnerText;
            else
                info.SwVer = string.Empty;

            return info;
        }

        //Versione da usare da DialoogFileManager
        public static ExtraXmlInfo GetExtraXmlInfo(string tmpFolder, string pwd, string extraFileNameFullPath)
        {
            ExtraXmlInfo info = null;
            try
            {
                //creo la cartella temporanea
                System.IO.DirectoryInfo tmp = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(tmpFolder, "tmpExtra"));
                string tmpExtraFolder = tmp.FullName;

                // Extraction goes into a fixed "tmpExtra" subfolder that the finally block
                // deletes, so two calls sharing tmpFolder must not overlap.
                BTUtil.UnzipSingleFile(extraFileNameFullPath, pwd, tmpExtraFolder, "extra.xml", true, true);

                bool extraDirFound = false;
                int extraDir = -1;
                string[] dirs = Directory.GetDirectories(tmpExtraFolder);

                // Takes the first subfolder whose name parses as Int32. Directory order is not
                // specified, so an archive should hold only one such folder.
                foreach(string dir in dirs) 
                {
                    extraDir = -1;

                    if (Int32.TryParse(Path.GetFileName(dir), out extraDir))
                    {
                        extraDirFound = true;
                        break;
                    }
                }

                if (!extraDirFound)
                    throw new BTException((Int32)ErrorCodes.extraStructNotValid_NoDir, typeof(ErrorCodes));

                //path del file extra.xml
                string strExtraXmlFile = Path.Combine(Path.Combine(tmpExtraFolder, extraDir.ToString()), "extra.xml");
                // The path is rebuilt from the parsed number, so a folder named "07" is looked up
                // as "7" and ends in extraStructNotValid_NoDescriptor.
                if (!File.Exists(strExtraXmlFile))
                    throw new BTException((Int32)ErrorCodes.extraStructNotValid_NoDescriptor, typeof(ErrorCodes));

                //metto il file dentro un xmlDocument
                System.Xml.XmlDocument extraDesc = new System.Xml.XmlDocument();
                extraDesc.Load(strExtraXmlFile);

                try
                {
                    //carico nell'oggetto ExtraXmlInfo tutte le informazioni presenti nell'extra.xml
                    info = new ExtraXmlInfo();
                    info.Id = extraDesc.SelectSingleNode("extra/id").InnerText;
                    // Dir comes from the folder name, not from the dir node.
                    info.Dir = extraDir.ToString();

                    if (extraDesc.SelectSingleNode("extra/dimsum") != null)
                        info.DimSum = extraDesc.SelectSingleNode("extra/dimsum").InnerText;
                    else //configuration do not have "dimsum" node
                        info.DimSum = "ERROR - NOT FOUND";

                    //Mancante su alcuni file extra.xml
                    info.Name = extraDesc.SelectSingleNode("extra/name").InnerText;

                    info.Type = extraDesc.SelectSingleNode("extra/type").InnerText;
                    info.Ver = extraDesc.SelectSingleNode("extra/ver").InnerText;

                    //Nelle configurazioni no!
                    if (extraDesc.SelectSingleNode("extra/sw/name") != null)
                        info.SwName = extraDesc.SelectSingleNode("extra/sw/name").InnerText;
                    else
                        info.SwName = string.Empty;

                    if (extraDesc.SelectSingleNode("extra/sw/ver") != null)
                        info.SwVer = extraDesc.SelectSingleNode("extra/sw/ver").InnerText;
                    else
                        info.SwVer = string.Empty;
                }
                catch (Exception)
                {
                    // Any required node missing inside this block surfaces as
                    // extraStructNotValid_DescriptorNotValid.
                    throw new BTException((Int32)ErrorCodes.extraStructNotValid_DescriptorNotValid, typeof(ErrorCodes));
                }
            }
            catch (Exception Ex)
            {
                // BTExceptions keep their own code. Anything else becomes
                // internalErrorDuringExtrafileAnalysis.
                if (Ex is BTException) throw;
                throw new BTException((Int32)ErrorCodes.internalErrorDuringExtrafileAnalysis, typeof(ErrorCodes));
            }
            finally
            {
                //elimino la cartella temporanea
                try
                {
                    // Cleanup errors are ignored so they never replace the result or the exception
                    // already in flight.
                    BTUtil.SafeDeleteDirectory(Path.Combine(tmpFolder, "tmpExtra"));
                }
                catch (Exception)
                {
                }
            }
            return info;
        }

        /// <summary>
        /// Costruisce un extra UDI
        ///  
        /// Crea un file XTZ dalla directory inputFolder e lo mette nella cartella outputFolder facendo uso della working
        /// folder workingFolder al suo interno.
        /// 
        /// path_of_the_Xtz_created --> outputFolder\id_extraInfo.Dir_VerV_VerR_VerBUdi.Extra
        /// 
        /// </summary>
        /// <param name="inputFolder">cartella di input</param>
        /// <param name="outputFolder">cartella in cui mettere il file creato</param>
        /// <param name="workingFolder">cartella in cui lavorare</param>
        /// <param name="pwd">password per create il file</param>
        /// <param name="extraInfo">info del file extra.xml</param>
        /// <returns></returns>
        public static string BuildExtraFile(string inputFolder, string outputFolder, string workingFolder, string pwd, ExtraXmlInfo extraInfo, bool isNewMode)
        {
            return BuildExtraFile(inputFolder, outputFolder, workingFolder, pwd, extraInfo, null, isNewMode);
        }

        /// <summary>
        /// This logger overload always uses the old naming, with isNewMode false.
        /// </summary>
        private static string BuildExtraFile(string inputFolder, string outputFolder, string workingFolder, string pwd, ExtraXmlInfo extraInfo, Logger logger)
        {
            return BuildExtraFile(inputFolder, outputFolder, workingFolder, pwd, extraInfo, logger, false);
        }
        
        /// <summary>
        /// No logger and the old naming.
        /// </summary>
        public static string BuildExtraFile(string inputFolder, string outputFolder, string workingFolder, string pwd, ExtraXmlInfo extraInfo)
        {
            return BuildExtraFile(inputFolder, outputFolder, workingFolder, pwd, extraInfo, null);
        }
        
        /// <summary>
        /// Costruisce un extra UDI
        ///  
        /// Crea un file XTZ dalla directory inputFolder e lo mette nella cartella outputFolder facendo uso della working
        /// folder workingFolder al suo interno.
        /// 
        /// path_of_the_Xtz_created --> outputFolder\id_extraInfo.Dir_VerV_VerR_VerBUdi.Extra
        /// 
        /// </summary>
        /// <param name="inputFolder">cartella di input</param>
        /// <param name="outputFolder">cartella in cui mettere il file creato</param>
        /// <param name="workingFolder">cartella in cui lavorare</param>
        /// <param name="pwd">password per create il file</param>
        /// <param name="extraInfo">info del file extra.xml</param>
        /// <returns></returns>
        private static string BuildExtraFile(string inputFolder, string outputFolder, string workingFolder, string pwd, ExtraXmlInfo extraInfo, Logger logger, bool isNewMode)
        {
            try
            {
            	
                // The whole workingFolder is wiped first, so it must be dedicated to this build.
                // The archive holds its entire content, with the package under a subfolder named
                // after Dir.
                BTUtil.SafeDeleteDirectory(workingFolder);
                System.IO.DirectoryInfo localExtraFolder = System.IO.Directory.CreateDirectory(Path.Combine(workingFolder, extraInfo.Dir));
                string localMrdFolder = localExtraFolder.FullName;

                //copio il contentuto di inputFolder dentro la cartella localMrdFolder
                BTUtil.CopyFolder(inputFolder, localMrdFolder);
                // numFile and log are static and reset per build, so concurrent builds share them.
                numFile = 0;
                log = logger;
                //Calcolo la dimensione dei file presenti nella cartella (e ne conto il numero in numFile)
                long dimension = DirSize(localExtraFolder);

                // dimsum gets the computed size, not extraInfo.DimSum. The size is taken before
                // extra.xml exists, and DirSize skips extra.xml anyway.
                string xmlExtraInfo = string.Format(ExtraXmlInfo.ExtraXmlInfoTpl, extraInfo.Id, extraInfo.Dir,
                    extraInfo.Name, extraInfo.Type, (dimension.ToString()), extraInfo.Ver, extraInfo.SwName,
                    extraInfo.SwVer);

                System.Xml.XmlDocument xmlExtraInfoFileDoc = new System.Xml.XmlDocument();
                xmlExtraInfoFileDoc.LoadXml(xmlExtraInfo);

                //Creo il file nella cartella extra.xml
                BTUtil.WriteXMLToFile(xmlExtraInfoFileDoc,System.IO.Path.Combine(localMrdFolder, "extra.xml"), BTUtil.XMLSupportedEncoding.UTF8, false);

                // New mode names the archive after Id, old mode after Type and Ver; see
                // GetFileName.
                string fileName = ExtraFileManager.GetFileName(extraInfo, isNewMode);
                string completeOutputPath = Path.Combine(outputFolder, fileName);

                //Creo l'eXTra
                BTUtil.Zip(completeOutputPath, pwd, workingFolder, "*.*");
                return completeOutputPath;
            }
            catch (Exception Ex)
            {
                if (Ex is BTException) throw;
                throw new BTException((Int32)ErrorCodes.internalErrorDuringExtrafileAnalysis, typeof(ErrorCodes));
            }
            finally
            {
                try
                {
                    // Only the Dir subfolder is removed. workingFolder itself remains, and on
                    // success so does the output archive.
                    BTUtil.SafeDeleteDirectory(Path.Combine(workingFolder, extraInfo.Dir));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Effettua il conteggio del numero totale di file presenti nella cartella d che gli passo come parametro in input
        /// </summary>
        /// <param name="d">directoryInfoInput</param>
        /// <returns></returns>
        private static long DirSize(System.IO.DirectoryInfo d)
        {
            // Recursive byte total plus 4096 per subdirectory, skipping Thumbs.db and extra.xml by
            // case-insensitive name. Example: a.bin of 1000 bytes plus sub\b.bin of 200 gives 1000
            // + 4096 + 200 = 5296, with numFile 2.
            long size = 0;
            //Ottengo array contenente i FileInfo di tutti i file della directory d
            System.IO.FileInfo[] fis = d.GetFiles();
            //per ogni componente di tipo FileInfo di fis
            foreach (System.IO.FileInfo fi in fis)
            {
                // aggiunta esclusione extra.xml, che ha la peculiarità di mostrarsi come un file solo
                // lato server/repository, quando in realtà è composto da cartella+extra.xml.
                if (Path.GetFileName(fi.FullName).ToUpper() != "THUMBS.DB"
                    && Path.GetExtension(fi.FullName) != ".scc"
                    && Path.GetFileName(fi.FullName).ToUpper() != "EXTRA.XML")
                {
                   numFile++;
                   size += fi.Length;
                   if(log != null)
                   	{
	                   	log.Log("Added '{0}', size={1}", fi.FullName, fi.Length);
	                   	log.Log("current total size = {0}", size);
	           		}
                }
            }

            //otteno un array di DirectoryInfo di tutte le sottocartelle della cartella d
            System.IO.DirectoryInfo[] dis = d.GetDirectories();
            foreach (System.IO.DirectoryInfo di in dis)
            {
                //si aggiungono 4Kb di spazio per il conteggio delle cartelle, che non dovrebbe inficiare moltissimo
                size += 4096;
                size += DirSize(di);
            }
            return size;
        }
        
        /// <summary>
        /// Restituisce il nome del file in base alla versione e al tipo di file
        /// </summary>
        /// <param name="info">struttura di informazioni del file extra.xml</param>
        /// <returns></returns>
        public static string GetFileName(ExtraXmlInfo info)
        {
            return GetFileName(info, false);
        }

        /// <summary>
        /// Restituisce il nome del file in base alla versione e al tipo di file
        /// </summary>
        /// <param name="info">struttura di informazioni del file extra.xml</param>
        /// <returns></returns>
        public static string GetFileName(ExtraXmlInfo info, bool isNewMode)
        {
            string fileName;
            if (isNewMode)
            {
                // New mode gives "{Id}.xtz".
                fileName = string.Format("{0}.xtz", info.Id);
            }
            else
            {
                // Old mode gives Type followed by Ver without dots, so "udi" and "2.1.7" give
                // "udi217.xtz". Ver must be non-null here.
                fileName = string.Format("{0}{1}.xtz", info.Type, info.Ver.Replace(".", ""));    
            }

            return fileName;
        }
        
        /// <summary>
        /// Restituisce il contenuto del file extraFile
        /// </summary>
        /// <param name="extraFile">file estratto</param>
        /// <param name="destinationPath">path in cui inserire il contenuto del file</param>
        /// <param name="extraPassword">password di accesso(può essere vuota se non serve)</param>
        /// <returns></returns>
        public static bool GetExtraContent(BTFileInfo extraFile, string destinationPath, string extraPassword)
        {
            // A random numeric subfolder under destinationPath is used for unpacking and is
            // deleted in finally.
            string destFolder = System.IO.Path.Combine(destinationPath, new Random().Next().ToString());

            bool retBool = false;
            // Order: check destination and source, unpack everything, drop the descriptor, then
            // copy the Dir subfolder. extraFile.ExtraXmlInfo must already be set, since its Dir
            // selects what is copied.
            try
            {
                //Controllo che la cartella di output esista
                if (!System.IO.Directory.Exists(destinationPath))
                    throw new BTException((Int32)ErrorCodes.destinationDirNotFound, typeof(ErrorCodes));

                //Controllo che il file(es. .vis) sia presente
                if (!System.IO.File.Exists(extraFile.FullPath))
                    throw new BTException((Int32)ErrorCodes.fileNotFound, typeof(ErrorCodes));

                //Creo la cartella temporanea in cui copiare il vis
                System.IO.Directory.CreateDirectory(destFolder);

                //scompatto il file sorgente(es sorgente .vis)
                BTUtil.UnzipAll(extraFile.FullPath, extraPassword, destFolder);

                //determino cartella sorgente (es: destFolder/image o destFolder/hardware)
                string sourceFolderInsideExtra = Path.Combine(destFolder, extraFile.ExtraXmlInfo.Dir);
                //determino file da rimuovere path (es: destFolder/hardware/extra.xml)
                string extraXmlFileInsideExtra = Path.Combine(sourceFolderInsideExtra, "extra.xml");

                //cancello il file extra.xml
                if (File.Exists(extraXmlFileInsideExtra))
                {
                    // extra.xml is removed so the descriptor is not copied into destinationPath.
                    BTUtil.SafeDeleteFile(extraXmlFileInsideExtra);
                }

                //copio la cartella sorgente dentro destinationPath
                BTUtil.copyDirectory(sourceFolderInsideExtra, destinationPath);
                retBool = true;
            }
            catch (Exception Ex)
            {
                if (Ex is BTException) throw;
                throw new BTException((Int32)ErrorCodes.internalErrorDuringExtrafileAnalysis, typeof(ErrorCodes));
            }
            finally
            {
                if (Directory.Exists(destFolder))
                {
                    BTUtil.SafeDeleteDirectory(destFolder);
                }
            }
            // Every failure throws, so a returned value is always true.
            return retBool;
        }
       	
    }
}
