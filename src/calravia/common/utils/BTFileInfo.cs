using System;
using System.IO;

namespace calravia.common.utils
{
    /// <summary>
    /// Classe utilizzata per contenere le informazioni relative ad un file caricato nei DropBox Supporto
    /// o nell'applicazione DialoogFileManager
    /// </summary>
    public class BTFileInfo
    {
        #region Attributes

        /// <summary>
        /// Tipi possibili di file che si possono ricevere da BTWebDav supporto
        /// </summary>
        public enum BTFileType
        {
            Generic = -1,
            Extra = 0,
            Configuration = 1
        }

        private ExtraXmlInfo _extraXmlInfo;
        private string _folder;
        private string _name;
        private string _fullPath;
        private string _pwd;

        /// <summary>
        /// The type stays Generic until a constructor or setter changes it. Only the fullPath
        /// constructors infer it from the file name.
        /// </summary>
        private BTFileType _btFileType = BTFileType.Generic;

        #endregion Attributes

        public BTFileInfo()
        {

        }

        #region Costructors

        /// <summary>
        /// Costruttore della classe BTFileInfo
        /// </summary>
        /// <param name="folder">Cartella in cui risiede il File</param>
        /// <param name="name">nome del file</param>
        /// <param name="pwd">password di accesso(può essere settata nel caso in cui il file sia estraibile</param>
        /// <param name="isExtra">indica se il file è estraibile o no</param>
        [Obsolete]
        public BTFileInfo(string folder, string name, string pwd, bool isExtra)
        {
            _folder = folder;
            _name = name;
            _fullPath = Path.Combine(_folder, _name);
            _pwd = pwd;
            if (isExtra)
            {
                _btFileType = BTFileType.Extra;
            }
            else
            {
                _btFileType = BTFileType.Configuration;
            }
        }

        /// <summary>
        /// Costruttore della classe BTFileInfo
        /// </summary>
        /// <param name="folder">Cartella in cui risiede il File</param>
        /// <param name="name">nome del file</param>
        /// <param name="pwd">password di accesso(può essere settata nel caso in cui il file sia estraibile</param>
        /// <param name="fileType">indica se si tratta di un file Estraibile o di un file di configurazione o un file generico</param>
        public BTFileInfo(string folder, string name, string pwd, BTFileType fileType)
        {
            _folder = folder;
            _name = name;
            _fullPath = Path.Combine(_folder, _name);
            _pwd = pwd;
            _btFileType = fileType;
        }

        /// <summary>
        /// Costruttore della classe BTFileInfo
        /// </summary>
        /// <param name="fullPath">path completo a cui risiede il file</param>
        public BTFileInfo(string fullPath)
            : this(fullPath, null)
        {
            
        }

        /// <summary>
        /// Costruttore della classe BTFileInfo
        /// </summary>
        /// <param name="fullPath">path completo a cui risiede il file</param>
        /// <param name="pwd">password di accesso(può essere settata nel caso in cui il file sia estraibile</param>
        public BTFileInfo(string fullPath, string pwd)
        {
            // The FullPath setter also splits the path into Folder and Name, e.g. "C:\a\b.xtz"
            // gives "C:\a" and "b.xtz".
            FullPath = fullPath;
            
            // Inserita derivazione del tipo di file internamente piuttosto che da caller
            _btFileType = BTFileType.Generic; // Default 
            // These checks are case-sensitive. Only the exact name "conf.zip" is Configuration and
            // only a lowercase ".xtz" extension is Extra, so "CONF.ZIP" stays Generic.
            if (Path.GetFileName(fullPath).Equals("conf.zip"))
            {
                _btFileType = BTFileType.Configuration;
            }
            else if (Path.GetExtension(fullPath).Equals(".xtz") || Path.GetExtension(fullPath).Equals("xtz"))
            {
                _btFileType = BTFileType.Extra;
            }
            _pwd = pwd;
        }
        #endregion Costructors

        #region Util methods

        /// <summary>
        /// Usato da DialoogFileManager
        /// </summary>
        /// <param name="tmpFolder"></param>
        public void CreateExtraXMLFileInfo(string tmpFolder)
        {
            // Every failure is swallowed, leaving the info and type as they were. On success the
            // type becomes Extra whatever Dir holds. The field is set directly, so ExtraDirChanged
            // is not hooked and later Dir changes do not update the type.
            try
            {
                _extraXmlInfo = ExtraFileManager.GetExtraXmlInfo(tmpFolder, _pwd, Path.Combine(_folder, _name));
                if (_extraXmlInfo != null)
                {
                    _btFileType = BTFileType.Extra;
                }
            }
            catch (Exception)
            {
            }
        }

        
        public void CreateExtraXMLFileInfo()
        {
            if (IsExtra == false)
                return;

                // Runs only for Extra files, extracts under the system temp folder and lets
                // exceptions through. It also bypasses the property setter and its event hook.
                _extraXmlInfo = ExtraFileManager.GetExtraXmlInfo(System.IO.Path.GetTempPath(), _pwd, System.IO.Path.Combine(_folder, _name));
        }

        #endregion

        #region public methods

        /// <summary>
        /// Override del metodo ToString; serve per comodità di debug
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string returnValue = string.Empty;
            // Example: "Extra;dir:3;path:C:\a\b.xtz". Only Extra files show the dir part.
            returnValue += _btFileType;
            returnValue += ";";
            switch (_btFileType)
            {
                case BTFileType.Extra:
                    returnValue += "dir:" + (ExtraXmlInfo != null ? ExtraXmlInfo.Dir : " - not computed: launch CreateExtraXMLFileInfo on this file! -");
                    break;
                case BTFileType.Generic:
                    break;
                case BTFileType.Configuration:
                    break;
                default:
                    break;
            }
            returnValue += ";";
            returnValue += "path:" + _fullPath;
            return returnValue;
        }
        #endregion

        #region properties

        /// <summary>
        /// Informazioni relative al file extra
        /// </summary>
        public ExtraXmlInfo ExtraXmlInfo
        {
            get { return _extraXmlInfo; }
            set 
            {
                // Null is stored without changing the type. A non-null Dir maps "0" to
                // Configuration and anything else to Extra. A null Dir leaves the type alone until
                // the event fires.
                if (_extraXmlInfo != null)
                    _extraXmlInfo.ExtraDirChanged -= new ExtraDirChangedHandler(value_ExtraDirChanged);
                if (value != null)
                {
                    // aggiunto per segnalarmi da fuori modifiche su extraInfo.Dir
                    value.ExtraDirChanged += new ExtraDirChangedHandler(value_ExtraDirChanged);

                    if (value.Dir != null)
                    { 
                        // qui si imposta il tipo extra/config a seconda di value.Dir;
                        // le modifiche successive del dir vengono gestite tramite l'evento "value.ExtraDirChanged"
                        if (value.Dir.Equals("0"))
                        {
                            _btFileType = BTFileType.Configuration; ;
                        }
                        else
                        {
                            _btFileType = BTFileType.Extra;
                        }
                    }                    
                }
                _extraXmlInfo = value; 
            }
        }

        /// <summary>
        /// Gestisce il cambio automatico del tipo di file quando viene extraInfo in assegnato
        /// </summary>
        /// <param name="dirNewValue"></param>
        private void value_ExtraDirChanged(string dirNewValue)
        {
            // Same mapping as the setter: only the exact string "0" means Configuration.
            if (dirNewValue.Equals("0"))
            {
                _btFileType = BTFileType.Configuration; ;
            }
            else
            {
                _btFileType = BTFileType.Extra;
            }        
        }

        /// <summary>
        /// Dipendente da _fileType
        /// indica se si tratta di un file estraibile 
        /// </summary>
        public bool IsExtra
        {
            get
            {                
                return _btFileType == BTFileType.Extra; ;
            }
            set
            {
                // False means Configuration, never Generic.
                if (value)
                {
                    _btFileType = BTFileType.Extra;
                }
                else
                {
                    _btFileType = BTFileType.Configuration;
                }
            }
        }

        /// <summary>
        /// indica se si tratta di un file di configurazione
        /// </summary>
        public BTFileType FileType
        {
            set
            {
                _btFileType = value; ;
            }
            get
            {
                return _btFileType;
            }
        }

        /// <summary>
        /// cartella in cui risiede il file
        /// </summary>
        public string Folder
        {
            get { return _folder; }
            set 
            {
                _folder = value;

                // _fullPath is rebuilt only when both parts are non-null. If Combine throws,
                // Folder changes but FullPath keeps its old value.
                try
                {
                    if (_folder != null && _name != null)
                    {
                        //ridefinisco fullPath se possibile (in base al valore di _name)
                        _fullPath = Path.Combine(_folder, _name);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// nome del file
        /// </summary>
        public string Name
        {
            get { return _name;  }
            set 
            { 
                _name = value;

                // Same rule as Folder: an incomplete or failed combine leaves FullPath with its
                // old value.
                try
                {
                    if (_folder != null && _name != null)
                    {
                        //ridefinisco fullPath se possibile (in base al valore di _folder)
                        _fullPath = Path.Combine(_folder, _name);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Full path del file
        /// </summary>
        public string FullPath
        {
            get { return _fullPath; }
            set 
            {
                _fullPath = value;

                // Splitting errors are swallowed. The file type is not re-derived here, only in
                // the constructor.
                try
                {                    
                    //ridivido fullPath nelle due parti _name, _folder
                    _name = Path.GetFileName(_fullPath);
                    _folder = Path.GetDirectoryName(_fullPath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// password del file
        /// </summary>
        public string Pwd
        {
            get { return _pwd; }
            set { _pwd = value;}
        }
        #endregion

    }
}
