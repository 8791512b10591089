using System;
using System.Globalization;

using calravia.common.utils.commandline;

namespace calravia.common.BTValidator
{
    /// <summary>
    /// Checks on the connection parameters given to a protocol manager launcher.
    /// </summary>
    public class Validator
    {
        public static bool CheckIP(string address)
        {
            return Argument.isIPAddress(address);
        }

        public static bool CheckMacAddress(string address)
        {
            return Argument.isMACAddress(address);
        }

        /// <summary>
        /// The OPEN password is the number that BitHelper.Encrypt transforms: only digits, fitting
        /// in a UInt32.
        /// </summary>
        public static bool CheckOpenPassword(string pwd)
        {
            UInt32 value;
            return UInt32.TryParse(pwd, NumberStyles.None, CultureInfo.InvariantCulture, out value);
        }
    }
}
