/// <summary>
/// Module : calravia.common.utils.CommandLine
/// File   : ContextCommon.cs
///          manage command line args parsing and options syntax management.
///          in particular manage XML resources for command line args and error messages
///
///          This module delivers Assembly DLL GaldeTix.dll
/// </summary>


using System;

using calravia.common.Exceptions;
using calravia.common.Logging;

namespace calravia.common.utils.commandline
{
    /// <summary>
    /// Static helpers shared by command line programs: console and log tracing, loading the
    /// error-message and default-value XML files, creating the logger, and the generic syntax pass
    /// that fills an Argument array.
    /// </summary>
    public class ContextCommon
    {
        public const string XMLDefaultArgValuesEXE_SUFFIX = ".dflargs.xml";

        /// <summary>
        /// Null until loadXMLResourceErrMsg succeeds, and reset to null when a later load fails;
        /// getXMLResourceErrMsg then falls back to enum names.
        /// </summary>
        private static XmlPropertiesFileParser resourceErrMsg;
        /// <summary>
        /// Null until createLogger succeeds, and reset to null when it fails; while it is null,
        /// traceOnConsole writes only to the console.
        /// </summary>
        public static Logger log;

        public static void traceOnConsole(string msg, Exception ex)
        {
            traceOnConsole(true, msg, ex);
        }

        /// <summary>
        /// Always writes to the console, and also logs only when alsoOnLogIfCan is true and a
        /// logger exists. A BTException is logged twice: first as its code with the resolved
        /// message, then with the exception itself.
        /// </summary>
        public static void traceOnConsole(bool alsoOnLogIfCan, string msg, Exception ex)
        {
            Console.WriteLine(msg);
            if (ex != null)
            {
                Console.WriteLine("--- start Exception ---");
                Console.WriteLine("");
                Console.WriteLine("Source  = {0}", msg);
                Console.WriteLine("Message = {0}", ex.Message);
                if (ex is BTException)
                {
                    Console.WriteLine("BT ErrorCode = {0}", (ex as BTException).ErrorCode);
                    Console.WriteLine("BT ErrorMsg  = {0}", getXMLResourceErrMsg(ex as BTException));
                }

                Console.WriteLine("StackTrace = {0}", ex.StackTrace);
                Console.WriteLine("");
                Console.WriteLine("--- end Exception ---");
            }

            if (false == alsoOnLogIfCan)
            {
                return;
            }
            if (log == null)
            {
                return;
            }
            if (ex == null)
            {
                log.Log(msg);
            }
            else if (ex is BTException)
            {
                log.error(string.Format("BT ErrorCode = {0} : {1}", (ex as BTException).ErrorCode,
                                        getXMLResourceErrMsg(ex as BTException)));
                log.errorExc(msg, ex as BTException);
            }
            else
            {
                log.LogException(msg, ex);
            }
        }

        /// <summary>
        /// Never throws for a bad or missing file. It reports a warning and leaves resourceErrMsg
        /// null, so later error reports still work with fallback text.
        /// </summary>
        public static void loadXMLResourceErrMsg(string xmlFilePath, bool alsoOnLogIfCan)
        {
            try
            {
                traceOnConsole(alsoOnLogIfCan, "Loading resource error messages from " + xmlFilePath, null);
                resourceErrMsg = new XmlPropertiesFileParser(xmlFilePath);
            }
            catch (System.IO.FileNotFoundException)
            {
                traceOnConsole(alsoOnLogIfCan, "Warning: resource file not found. ", null);
                resourceErrMsg = null;
            }
            catch (Exception re)
            {
                traceOnConsole(alsoOnLogIfCan, "Warning: problem with resource file: " + re.Message, null);
                resourceErrMsg = null;
            }
        }

        private static string getXMLResourceErrMsg(BTException ex)
        {
            // This fallback is kept if Enum.Parse fails: the code and the exception message joined
            // by an arrow.
            string errMsg = ex.ErrorCode.ToString() + " -> " + ex.Message; ;
            try
            {
                // Enum.Parse accepts the numeric code as a string, so 11044 with
                // SemanticErrorCodes gives the name UnexpectedSerialParamsNumber, which replaces
                // the fallback.
                Enum enumRes = (Enum)Enum.Parse(ex.ErrorEnumType, ex.ErrorCode.ToString(), true);
                errMsg = enumRes.ToString();
                if (resourceErrMsg != null)
                {
                    // The code is appended with no separator, giving keys such as
                    // resource/errorMessages11044; the enum name is passed to GetProperty as the
                    // default.
                    string key = "resource/errorMessages" + ex.ErrorCode;
                    errMsg = resourceErrMsg.GetProperty(key, errMsg);
                }
            }
            catch (Exception)
            {
            }

            return errMsg;
        }

        public static void createLogger(string userLogApp, string userLogDir)
        {
            createLogger(userLogApp, userLogDir, Logger.LogLevelType.INFO);
        }

        public static void createLogger(string userLogApp, string userLogDir, Logger.LogLevelType level)
        {
            try
            {
                traceOnConsole("Creating log file on " + userLogDir, null);
                log = new Logger();
                log.SetLevel(level);
                log.SetLogFileParams(userLogApp, userLogDir);
                log.info("Logger started");
            }
            catch (BTException exc)
            {
                // Clearing log keeps traceOnConsole from writing to a logger that failed to
                // configure.
                log = null;
                throw exc;
            }
            catch (Exception ex2)
            {
                log = null;
                // Other failures are wrapped under LOGGER_CONFIGURATION with the original message.
                throw new BTException((int)ErrorCodes.LOGGER_CONFIGURATION, ex2.Message, typeof(ErrorCodes));
            }
        }

        /// <summary>
        /// Requires createLogger to have succeeded; if log is null, the resulting exception is
        /// wrapped as LOGGER_CONFIGURATION.
        /// </summary>
        public static void resetLoggerLevel(int logLevel)
        {
            try
            {
                traceOnConsole("Resetting log level to " + logLevel, null);
                log.SetLevel(logLevel);
                log.info("Logger level reset to " + ((Logger.LogLevelType)logLevel).ToString());
            }
            catch (BTException exc)
            {
                throw exc;
            }
            catch (Exception ex2)
            {
                throw new BTException((int)ErrorCodes.LOGGER_CONFIGURATION, ex2.Message, typeof(ErrorCodes));
            }
        }

        /// <summary>
        /// Unlike the error-message file, a missing or unreadable defaults file is fatal: each
        /// failure becomes a BTException under ArgumentErrorCodes.
        /// </summary>
        private static XmlPropertiesFileParser loadXMLDefaultArgValues(string xmlFilePath, bool alsoOnLogIfCan)
        {
            XmlPropertiesFileParser xmlRes = null;
            try
            {
                traceOnConsole(alsoOnLogIfCan, "Loading default arg values from " + xmlFilePath, null);
                xmlRes = new XmlPropertiesFileParser(xmlFilePath);
            }
            catch (System.IO.FileNotFoundException)
            {
                throw new BTException((int)ArgumentErrorCodes.DefaultArgValuesNotFound, xmlFilePath, typeof(ArgumentErrorCodes));   
            }
            catch (Exception ex2)
            {
                throw new BTException((int)ArgumentErrorCodes.DefaultArgValuesLoadError, ex2.Message, typeof(ArgumentErrorCodes));
            }

            return xmlRes;
        }

        /// <summary>
        /// Fills the Argument descriptors in expectedArgs from args, then checks the mandatory ones
        /// and applies defaults to the rest.
        /// </summary>
        public static void parseArgsSyntax(string[] args, Argument[] expectedArgs, string xmlDefaultArgValuesFilePath, bool alsoOnLogIfCan)
        {
            try
            {
                // Loaded first, so a missing defaults file fails the call even when every argument
                // is given on the command line.
                XmlPropertiesFileParser defArgsValues = loadXMLDefaultArgValues(xmlDefaultArgValuesFilePath, alsoOnLogIfCan);

                // There is no increment here: setValue consumes the switch and its values and
                // returns the index of the next token. That index must be past the consumed
                // tokens, or the loop would not advance.
                for (int argIdx = 0; argIdx < args.Length; )
                {
                    Argument argFound = Argument.findArgumentInArgList(args[argIdx], expectedArgs);
                    if (argFound == null)
                    {
                        // Any token that matches no alias, including a value left unconsumed,
                        // stops parsing.
                        throw new BTException((int)ArgumentErrorCodes.UnexpectedArgument, args[argIdx], typeof(ArgumentErrorCodes));
                    }

                    argIdx = argFound.setValue(args, argIdx, defArgsValues);
                }

                // Second pass over all descriptors, after every token has been consumed.
                foreach (Argument arg in expectedArgs)
                {
                    if (false == arg.IsArgValueSet)
                    {
                        if (arg.IsMandatory)
                        {
                            // Reports the alias of the first mandatory argument left unset.
                            throw new BTException((int)ArgumentErrorCodes.WrongUsage, arg.Alias, typeof(ArgumentErrorCodes));
                        }
                        // Optional arguments left unset take their value from the defaults file.
                        arg.setValueDefault(defArgsValues);
                    }
                }
            }
            catch (BTException exc)
            {
                throw exc;
            }
            catch (Exception e)
            {
                // Any non-BT failure during parsing is reported as InternalError with its message.
                throw new BTException((int)ArgumentErrorCodes.InternalError, e.Message, typeof(ArgumentErrorCodes));
            }
        }
    }
}
