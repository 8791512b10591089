/*
 * Drives the launcher's command-line parsing end to end, and the Argument parser directly.
 * Launcher cases run in a fresh AppDomain that receives the split command line, parses it, and
 * returns either a space-joined summary of the chosen protocol's parameters or the name of the
 * BTException's error code. Parser cases build their own Argument table, and every parse reads the
 * defaults file next to the test binaries. The logger test changes ContextCommon's static logger
 * and message table, and clears them at the end.
 */
using System;
using System.IO;
using calravia.common.Exceptions;
using calravia.common.Logging;
using calravia.common.utils.commandline;
using Xunit;

namespace GaldeTix.Tests
{
    public class CommandLineTests
    {
        /// <summary>
        /// Every launcher case starts with these switches. The trailing space lets a tail be
        /// appended directly, and Split(' ') then yields one argument per token.
        /// </summary>
        private const string Mandatory = "/LOGDIR d /LOGAPP a /ERRMSG e.xml /DEVICE HC_HS4690 /SP sp.bin ";

        private static string DefaultsFile
        {
            // The file name is the launcher alias plus the shared defaults suffix, looked up in
            // the base directory.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ArgsProtocolMgrLauncher.theExeMainAlias + ContextCommon.XMLDefaultArgValuesEXE_SUFFIX); }
        }

        /// <summary>
        /// theArgs are set once per launcher process, so each command line is parsed in an
        /// AppDomain of its own.
        /// </summary>
        private static string Launch(string commandLine)
        {
            // Reusing the current setup gives the new domain the same base directory, which
            // DefaultsFile depends on.
            AppDomain domain = AppDomain.CreateDomain("launcher", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // Values cross the domain boundary only through SetData and GetData, so the
                // arguments go in and the result comes out as strings.
                domain.SetData("args", commandLine.Split(' '));
                domain.DoCallBack(ParseInThisDomain);
                return (string)domain.GetData("result");
            }
            finally
            {
                // Unloading in finally discards the launcher's static state even when the callback
                // throws.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Runs inside the new domain, reading its input from and writing its result to the domain
        /// data.
        /// </summary>
        private static void ParseInThisDomain()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            string result;
            try
            {
                // Syntax parsing fills theArgs first; semantic parsing then sets the ethernet, USB
                // or serial parameters that the checks below read.
                ContextCommon.parseArgsSyntax((string[])domain.GetData("args"), ArgsProtocolMgrLauncher.theArgs, DefaultsFile, false);
                ArgsProtocolMgrLauncher.parseArgsSemantics();
                ArgsProtocolEthernet ethernet = ArgsProtocolMgrLauncher.paramsEthernet;
                ArgsProtocolUSB usb = ArgsProtocolMgrLauncher.paramsUSB;
                ArgsProtocolSerial serial = ArgsProtocolMgrLauncher.paramsSerial;
                if (ethernet != null)
                    result = string.Join(" ", ethernet.addressType, ethernet.IPAddress, ethernet.MACAddress, ethernet.OPENPASSWORD);
                else if (usb != null)
                    result = string.Join(" ", usb.addressType, usb.MACAddress, usb.USBHandle, usb.USBVID == null ? "" : string.Join(",", usb.USBVID), usb.USBPID == null ? "" : string.Join(",", usb.USBPID));
                else
                    result = "serial " + serial.PortName;
                // The level is appended only when /LOG set a value, so most expected strings end
                // without it.
                Argument log = ArgsProtocolMgrLauncher.theArgs[ArgsProtocolMgrLauncher.ARGPOS_LOGLEV];
                if (log.IsArgValueSet)
                    result += " log=" + log.getValueInt();
            }
            catch (BTException e)
            {
                // Returning the enum member name lets the cases compare errors as plain text.
                result = Enum.GetName(e.ErrorEnumType, e.ErrorCode);
            }
            domain.SetData("result", result);
        }

        /// <summary>
        /// For /P 2, /PARAMS takes an IP or MAC address plus a numeric OPEN password; for /P 3,
        /// VID+PID pairs separated by ';' or a single handle; for /P 1, one port name. A+B;C+D
        /// gives the VID list A,C and the PID list B,D.
        /// </summary>
        [Theory]
        [InlineData("/P 2 /PARAMS 127.0.0.1 12345", "IPADDRESS 127.0.0.1  12345")]
        [InlineData("/LOG 4 /P 2 /PARAMS 00:03:50:AA:BB:CC, 12345", "MACADDRESS  00:03:50:AA:BB:CC 12345 log=4")]
        [InlineData("/P 2 /PARAMS 127.0.0.1 1234a", "UnexpectedOpenPassword")]
        [InlineData("/P 2 /PARAMS device 12345", "UnexpectedEthernetParams")]
        [InlineData("/P 2 /PARAMS 127.0.0.1", "UnexpectedEthernetParamsNumber")]
        [InlineData("/P 3 /PARAMS A+B;C+D", "USBVIDPID   A,C B,D")]
        [InlineData("/P 3 /PARAMS A+B;", "UnexpectedUSBParamVIDPID")]
        [InlineData("/P 3 /PARAMS handle1", "USBHANDLE  handle1  ")]
        [InlineData("/P 3 /PARAMS a b", "UnexpectedUSBParamsNumber")]
        [InlineData("/P 1 /PARAMS COM3", "serial COM3")]
        [InlineData("/P 1 /PARAMS COM3 COM4", "UnexpectedSerialParamsNumber")]
        [InlineData("/P 4 /PARAMS COM3", "UnexpectedDeviceProtocolTypeValue")]
        [InlineData("/LOG 9 /P 1 /PARAMS COM3", "UnexpectedLogLevelValue")]
        [InlineData("/NOCHECK /NOCHECKPLUS /P 1 /PARAMS COM3", "UnexpectedNoCheckValues")]
        public void LauncherCommandLineGivesItsProtocolParameters(string tail, string expected)
        {
            Assert.Equal(expected, Launch(Mandatory + tail));
        }

        /// <summary>
        /// The tests index the parsed result by position, so this order matters: mandatory integer
        /// /P, valueless /NOCHECK, and /LOG with an optional integer.
        /// </summary>
        private static Argument[] NewArgs()
        {
            return new Argument[] {
                new Argument(ArgumentType.INTEGER, "/P", true, ArgumentValueExpected.ONE_MANDATORY, "protocol"),
                new Argument(ArgumentType.STRING, "/NOCHECK", false, ArgumentValueExpected.NONE, "nocheck"),
                new Argument(ArgumentType.INTEGER, "/LOG", false, ArgumentValueExpected.ONE_OPTIONAL, "log level")
            };
        }

        private static Argument[] Parse(string commandLine)
        {
            Argument[] args = NewArgs();
            ContextCommon.parseArgsSyntax(commandLine.Split(' '), args, DefaultsFile, false);
            return args;
        }

        /// <summary>
        /// /X is not in the table, a lone /NOCHECK lacks the mandatory /P, a bare /P lacks its
        /// value, and x is not an integer.
        /// </summary>
        [Theory]
        [InlineData("/P 2 /X", ArgumentErrorCodes.UnexpectedArgument)]
        [InlineData("/NOCHECK", ArgumentErrorCodes.WrongUsage)]
        [InlineData("/NOCHECK /P", ArgumentErrorCodes.ExpectedMandatoryValueForArgument)]
        [InlineData("/P x", ArgumentErrorCodes.ExpectedIntegerArgument)]
        public void SyntaxErrorsGiveTheirCodes(string commandLine, ArgumentErrorCodes expected)
        {
            BTException error = Assert.Throws<BTException>(() => Parse(commandLine));
            Assert.Equal((int)expected, error.ErrorCode);
            // Parser errors name ArgumentErrorCodes as their enum type rather than the default
            // ErrorCodes.
            Assert.Equal(typeof(ArgumentErrorCodes), error.ErrorEnumType);
        }

        [Fact]
        public void FlagsAndOptionalValuesReadTheShippedDefaults()
        {
            // The bare /NOCHECK flag reads as "1", and the bare /LOG takes 3 from the shipped
            // defaults file.
            Argument[] args = Parse("/NOCHECK /LOG /P 2");
            Assert.Equal(2, args[0].getValueInt());
            Assert.Equal("1", args[1].getValueStr());
            Assert.Equal(3, args[2].getValueInt());

            // When the flag is absent its value is unset, and reading it throws
            // ExpectedArgumentSet. Reading the integer /P as a string throws
            // ExpectedStringArgument.
            args = Parse("/P 2");
            Assert.False(args[1].IsArgValueSet);
            Assert.Equal((int)ArgumentErrorCodes.ExpectedArgumentSet, Assert.Throws<BTException>(() => args[1].getValueStr()).ErrorCode);
            Assert.Equal((int)ArgumentErrorCodes.ExpectedStringArgument, Assert.Throws<BTException>(() => args[0].getValueStr()).ErrorCode);
        }

        [Fact]
        public void AliasPrefixDefaultsFileAndUsage()
        {
            // An alias without its '/' prefix is refused at construction, and a missing defaults
            // file fails the parse. In the usage text the optional arguments come first, in
            // brackets.
            Assert.Equal((int)ArgumentErrorCodes.ExpectedArgumentWithPrefix, Assert.Throws<BTException>(() => new Argument(ArgumentType.STRING, "P", true, ArgumentValueExpected.ONE_MANDATORY, "p")).ErrorCode);
            Assert.Equal((int)ArgumentErrorCodes.DefaultArgValuesNotFound, Assert.Throws<BTException>(() => ContextCommon.parseArgsSyntax(new[] { "/P", "2" }, NewArgs(), Path.Combine(TestFolder.Create(), "missing.xml"), false)).ErrorCode);
            Assert.StartsWith("tool [/NOCHECK] [/LOG] /P" + Environment.NewLine + "  OPTIONS", Argument.usageArgumentList("tool", NewArgs()));
        }

        [Fact]
        public void LoggerWritesAtItsLevelAndErrorMessagesComeFromTheResourceFile()
        {
            // Console output is captured so the traceOnConsole output can be checked, and the
            // original writer is put back in finally.
            string folder = TestFolder.Create();
            string logFile = Path.Combine(folder, "logs", "app.log");
            StringWriter console = new StringWriter();
            TextWriter previous = Console.Out;
            Console.SetOut(console);
            try
            {
                // At the default INFO level, createLogger logs a start line. Deleting the file
                // afterwards lets the next checks see only new lines.
                ContextCommon.createLogger("app", Path.Combine(folder, "logs"));
                Assert.Contains("INFO Logger started", File.ReadAllText(logFile));
                File.Delete(logFile);

                // At ERROR level the start line is filtered out. With no message file loaded, the
                // console shows the enum member name.
                ContextCommon.createLogger("app", Path.Combine(folder, "logs"), Logger.LogLevelType.ERROR);
                ContextCommon.loadXMLResourceErrMsg(Path.Combine(folder, "missing.xml"), true);
                ContextCommon.traceOnConsole(true, "traced", new BTException((int)ArgumentErrorCodes.UnexpectedArgument, "/X", typeof(ArgumentErrorCodes)));
                string log = File.ReadAllText(logFile);
                Assert.DoesNotContain("Logger started", log);
                // The code and the message of the traced exception both reach the log, next to the
                // traced text.
                Assert.Contains("ERROR BT ErrorCode = 12008 : UnexpectedArgument", log);
                Assert.Contains("ERROR traced", log);
                Assert.Contains("BT ErrorMsg  = UnexpectedArgument", console.ToString());

                // Resetting to 3 (INFO) logs the change itself, since INFO now passes.
                ContextCommon.resetLoggerLevel(3);
                Assert.Contains("INFO Logger level reset to INFO", File.ReadAllText(logFile));

                string messages = Path.Combine(folder, "messages.xml");
                // The element name carries the error code, so this file gives 12008 the text
                // "Unknown argument", which replaces the enum name on the console.
                File.WriteAllText(messages, "<resource><errorMessages12008>Unknown argument</errorMessages12008></resource>");
                ContextCommon.loadXMLResourceErrMsg(messages, false);
                ContextCommon.traceOnConsole("traced", new BTException(12008, "/X", typeof(ArgumentErrorCodes)));
                Assert.Contains("BT ErrorMsg  = Unknown argument", console.ToString());
            }
            finally
            {
                Console.SetOut(previous);
                // Reloading a missing file and clearing the logger keep the message table and
                // logger set here from carrying into later tests.
                ContextCommon.loadXMLResourceErrMsg(Path.Combine(folder, "missing.xml"), false);
                ContextCommon.log = null;
            }
        }
    }
}
