/*
 * Stores a serial port name exactly as given, without any check.
 */
namespace calravia.common.utils.commandline
{
    public class ArgsProtocolSerial
    {
        public string PortName { get; private set; }

        public ArgsProtocolSerial(string port)
        {
            PortName = port;
        }
    }
}
