/// <summary>
/// Module    : calravia.common.utils.commandline
/// File      : ArgsProtocolMgrLauncher.cs
///             define the command line arguments of a protocol manager launcher process.
///             
///             This module delivers Assembly DLL GaldeTix.dll
/// </summary>

using System;

using calravia.common.Exceptions;

namespace calravia.common.utils.commandline
{
    /// <summary>
    /// Describes the command line of the protocol manager launcher. After the generic syntax pass
    /// has filled theArgs, it checks value combinations and builds the per-protocol parameter
    /// object in static fields.
    /// </summary>
    public class ArgsProtocolMgrLauncher
    {
        /// <summary>
        /// These numeric values are the ones /P must carry: 1, 2 or 3.
        /// </summary>
        public enum DeviceProtocolType { RS232SerialProtocol = 1, EthernetProtocol = 2, USBProtocol = 3 }
        public const string theExeMainAlias = "ProtocolManagerConsoleLauncher";

        /// <summary>
        /// Passed to BTException together with typeof(SemanticErrorCodes), so the number can be
        /// turned back into one of these names when the error is reported.
        /// </summary>
        public enum SemanticErrorCodes
        {
            OK                              = 0,
            UnexpectedLogLevelValue         = 11040,
            UnexpectedNoCheckValues         = 11041,
            UnexpectedDeviceProtocolTypeValue = 11042,
            UnexpectedEthernetParamsNumber  = 11043,
            UnexpectedSerialParamsNumber    = 11044,
            UnexpectedUSBParamsNumber       = 11045,
            UnexpectedEthernetParams        = 11046,
            UnexpectedUSBParamVIDPID        = 11047,
            UnexpectedOpenPassword          = 11048
        }

        /// <summary>
        /// Shared static descriptors that also store the parsed values;
        /// ContextCommon.parseArgsSyntax matches command line tokens against their aliases and sets
        /// them. The ARGPOS constants below fix the position of each entry, so inserting or
        /// reordering entries means updating those constants too.
        /// </summary>
        public static Argument[] theArgs = new Argument[] { 
		    new Argument(ArgumentType.BOOLEAN, "/PARAM", false, ArgumentValueExpected.NONE, "Show usage command line options"),
		    new Argument(ArgumentType.STRING,  "/LOGDIR", true, ArgumentValueExpected.ONE_MANDATORY, "Log directory. Tipically C:\\Users\\<username>\\Documents\\CalraVia\\TestDriveManager\\log"),
            new Argument(ArgumentType.STRING,  "/LOGAPP", true, ArgumentValueExpected.ONE_MANDATORY, "Log application name."),
		    new Argument(ArgumentType.STRING,  "/ERRMSG", true, ArgumentValueExpected.ONE_MANDATORY, "Resource error messages XML pathname"),
            new Argument(ArgumentType.INTEGER, "/LOG", false, ArgumentValueExpected.ONE_OPTIONAL, "Reset log level to [value]"),
		    new Argument(ArgumentType.STRING,  "/NOCHECK", false, ArgumentValueExpected.NONE, "Transmit nocheck=1 to ProtocolManager"),
            new Argument(ArgumentType.STRING,  "/NOCHECKPLUS", false, ArgumentValueExpected.NONE, "Transmit nocheck=2 to ProtocolManager"),
            new Argument(ArgumentType.STRING,  "/DEVICE", true, ArgumentValueExpected.ONE_MANDATORY, "Device code value for firmware upgrade (for example, HC_HS4690)"),
		    new Argument(ArgumentType.INTEGER, "/P", true, ArgumentValueExpected.ONE_MANDATORY, "Device protocol type: 1=RS232 Serial, 2=Ethernet, 3=USB"),
		    new Argument(ArgumentType.STRING,  "/SP", true, ArgumentValueExpected.ONE_MANDATORY, "Service Pack Full Path Filename"),            
		    new Argument(ArgumentType.STRING_ARRAY,  "/PARAMS", true, ArgumentValueExpected.ONE_OR_MORE, "Device parameter(s) depending on protocol type:" + Environment.NewLine + "(1=RS232 Serial) -> COMport" + Environment.NewLine + "(2=Ethernet    ) -> MACADDRESS|IPADDRESS OPENPASSWORD" + Environment.NewLine + "(3=USB         ) -> MACADDRESS|USBHANDLE|{USBVID&PID}n")
	    };

        /// <summary>
        /// Indexes into theArgs; each must equal the position of the entry with the matching alias.
        /// </summary>
        public const int ARGPOS_USAGE       = 0;
        public const int ARGPOS_LOGDIR      = 1;
        public const int ARGPOS_LOGAPP      = 2;
        public const int ARGPOS_ERRMSG      = 3;
        public const int ARGPOS_LOGLEV      = 4;
        public const int ARGPOS_NOCHECK     = 5;
        public const int ARGPOS_NOCHECKPLUS = 6;
        public const int ARGPOS_DEVICE      = 7;
        public const int ARGPOS_DEVPROT     = 8;
        public const int ARGPOS_S_PACK      = 9;
        public const int ARGPOS_DEVPARAMS   = 10;

        /// <summary>
        /// parse the value of arguments already syntactically parsed. update parsed args objects.
        /// @throw BTException on semantic errors or unexpected exceptions
        /// </summary>
        public static void parseArgsSemantics()
        {
            // Each check throws a BTException with a SemanticErrorCodes code; any other failure is
            // wrapped by the final catch.
            try
            {
                Argument arg;
                // check LOG_LEVEL argument
                #region check LOG_LEVEL argument
                arg = theArgs[ARGPOS_LOGLEV];
                // /LOG is optional and takes an optional value, so the check runs only when a
                // value was actually set.
                if (arg.IsArgValueSet)
                {
                    // Casting an int to an enum does not validate it, so the switch below is what
                    // rejects values outside the five listed levels.
                    calravia.common.Logging.Logger.LogLevelType levelVal = (calravia.common.Logging.Logger.LogLevelType)(arg.getValueInt());
                    switch (levelVal)
                    {
                        case calravia.common.Logging.Logger.LogLevelType.FATAL:
                            break;
                        case calravia.common.Logging.Logger.LogLevelType.ERROR:
                            break;
                        case calravia.common.Logging.Logger.LogLevelType.WARN:
                            break;
                        case calravia.common.Logging.Logger.LogLevelType.INFO:
                            break;
                        case calravia.common.Logging.Logger.LogLevelType.DEBUG:
                            break;
                        default:
                            // An integer that matches no named level prints as the number itself,
                            // which becomes the error detail.
                            throw new BTException((int)SemanticErrorCodes.UnexpectedLogLevelValue, levelVal.ToString(), typeof(SemanticErrorCodes));
                    }
                }
                #endregion check LOG_LEVEL argument

                // check NOCHECK  argument
                #region check NOCHECK  argument
                if (theArgs[ARGPOS_NOCHECK].IsArgValueSet && theArgs[ARGPOS_NOCHECKPLUS].IsArgValueSet)
                {
                    // /NOCHECK and /NOCHECKPLUS select different nocheck values and may not be
                    // given together.
                    throw new BTException((int)SemanticErrorCodes.UnexpectedNoCheckValues, "", typeof(SemanticErrorCodes));
                }
                #endregion check NOCHECK  argument

                DeviceProtocolType deviceProtocolType;

                // check PROTOCOL  argument
                #region check PROTOCOL  argument
                arg = theArgs[ARGPOS_DEVPROT];
                // /P is mandatory, so the syntax pass has already set it. An out-of-range number
                // such as 4 still casts and is caught by the default case below.
                deviceProtocolType = (DeviceProtocolType)(arg.getValueInt());
                #endregion check PROTOCOL  argument
                
                // check DEVICE_PARAMS argument
                #region check DEVICE_PARAMS argument
                string[] protocolParams = theArgs[ARGPOS_DEVPARAMS].getValueStrArr();
                // Exactly one of the three static parameter fields is assigned per call; the other
                // two keep whatever value they already had.
                switch (deviceProtocolType)
                {
                    case DeviceProtocolType.RS232SerialProtocol:
                        // Serial takes a single token, the COM port.
                        if (protocolParams.Length != 1)
                        {
                            throw new BTException((int)SemanticErrorCodes.UnexpectedSerialParamsNumber, protocolParams.Length.ToString(), typeof(SemanticErrorCodes));
                        }
                        paramsSerial = new ArgsProtocolSerial(protocolParams[0]);
                        break;
                    case DeviceProtocolType.EthernetProtocol:
                        // Ethernet takes two tokens: the address and then the open password.
                        if (protocolParams.Length != 2)
                        {
                            throw new BTException((int)SemanticErrorCodes.UnexpectedEthernetParamsNumber, protocolParams.Length.ToString(), typeof(SemanticErrorCodes));                            
                        }
                        paramsEthernet = new ArgsProtocolEthernet(protocolParams[0], protocolParams[1]);
                        // ArgsProtocolEthernet reports an address it cannot classify as UNKNOWN,
                        // which is rejected here.
                        if (paramsEthernet.addressType == ArgsProtocolEthernet.AddressType.UNKNOWN)
                        {
                            throw new BTException((int)SemanticErrorCodes.UnexpectedEthernetParams, "", typeof(SemanticErrorCodes));                            
                        }
                        break;
                    case DeviceProtocolType.USBProtocol:
                        // USB takes one token, which may be a MAC address, a USB handle or a
                        // VID&PID form.
                        if (protocolParams.Length != 1)
                        {
                            throw new BTException((int)SemanticErrorCodes.UnexpectedUSBParamsNumber, protocolParams.Length.ToString(), typeof(SemanticErrorCodes));
                        }
                        paramsUSB = new ArgsProtocolUSB(protocolParams[0]);
                        break;
                    // Reached for any /P value other than 1, 2 or 3.
                    default:
                        throw new BTException((int)SemanticErrorCodes.UnexpectedDeviceProtocolTypeValue, deviceProtocolType.ToString(), typeof(SemanticErrorCodes));                        
                }
                #endregion check DEVICE_PARAMS argument
            }
            catch (BTException exc)
            {
                // Semantic errors pass through with their own code and enum type.
                throw exc;
            }
            catch (Exception e)
            {
                // Any other failure is wrapped as InternalSemanticError and resolved against
                // ArgumentErrorCodes rather than SemanticErrorCodes.
                throw new BTException((int)ArgumentErrorCodes.InternalSemanticError, e.Message, typeof(ArgumentErrorCodes));
            }

            return;
        }

        /// <summary>
        /// Hold the result of parseArgsSemantics for the chosen protocol; each stays null until
        /// that protocol has been parsed.
        /// </summary>
        public static ArgsProtocolSerial paramsSerial = null;
        public static ArgsProtocolEthernet paramsEthernet = null;
        public static ArgsProtocolUSB paramsUSB = null;
    }
}
