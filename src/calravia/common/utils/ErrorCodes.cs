namespace calravia.common.utils
{
    /// <summary>
    /// General codes start at 10000; the internal extra-file codes are in the 1112 to 1115 range.
    /// </summary>
    public enum ErrorCodes
    {
        undefined       = -1            ,
        // General
        noError	                        = 10000 ,
        
        cantDeleteDir	                = 10001 , //"Non è possibile cancellare la directory %1"
        unableToExtractFile	            = 10002 , //"Impossibile estrarre il file filename"
        unableToZipFile	                = 10003 ,
        destinationDirNotFound	        = 10004 , //"Path di destinazione %1 inesistente"
        unableToWriteToStream	        = 10005 , //"Impossibile scrivere nello stream di destinazione..."
        unableToCreateFile	            = 10006 , //"Impossibile creare il file %1"
        fileNotFound	                = 10007 , // "File %1 inesistente"
        unableToCopyFolder              = 10008 , //"Impossibile copiare la directory %1"
        cantCreateDir                   = 10009 , //"Non è possibile creare la directory %1"
        componentNotFound               = 10010 , // Componente ${1} non trovato
        LOGGER_CONFIGURATION            = 10011 ,

        // internal error code
        internalErrorDuringExtrafileAnalysis      = 1112,
        extraStructNotValid_NoDir             = 1113,
        extraStructNotValid_NoDescriptor      = 1114,
        extraStructNotValid_DescriptorNotValid  = 1115

    };
}
