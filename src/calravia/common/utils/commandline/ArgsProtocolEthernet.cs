/*
 * Validates Ethernet connection arguments. It checks the OPEN password first, then classifies the
 * address as an IP or MAC address.
 */
using calravia.common;
using calravia.common.BTValidator;
using calravia.common.Exceptions;

namespace calravia.common.utils.commandline
{
    public class ArgsProtocolEthernet
    {
        public enum AddressType
        {
            MACADDRESS = 1,
            IPADDRESS = 2,
            UNKNOWN = 99
        }

        /// <summary>
        /// This stays UNKNOWN, with both address properties null, when the address passes neither
        /// check.
        /// </summary>
        public AddressType addressType { get; private set; }
        public string MACAddress { get; private set; }
        public string IPAddress { get; private set; }
        public string OPENPASSWORD { get; private set; }

        public ArgsProtocolEthernet(string address, string pwd)
        {
            // The password is checked before the address. An invalid password throws a BTException
            // carrying the password and the SemanticErrorCodes type, and the address is never
            // examined.
            if (Validator.CheckOpenPassword(pwd))
            {
                OPENPASSWORD = pwd;
            }
            else
            {
                throw new BTException((int)ArgsProtocolMgrLauncher.SemanticErrorCodes.UnexpectedOpenPassword, pwd, typeof(ArgsProtocolMgrLauncher.SemanticErrorCodes));
            }

            MACAddress = null;
            IPAddress = null;
            addressType = AddressType.UNKNOWN;

            // The IP check runs first, so at most one of IPAddress and MACAddress is set.
            if (Validator.CheckIP(address)) // check if it is a valid IP
            {
                addressType = AddressType.IPADDRESS;
                IPAddress = address;
            }
            else if (Validator.CheckMacAddress(address))
            {
                addressType = AddressType.MACADDRESS;
                MACAddress = address;
            }
        }
    }
}
