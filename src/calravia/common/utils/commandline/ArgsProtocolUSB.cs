/*
 * Classifies a device address string as a MAC address, a list of USB VID+PID pairs or a USB device
 * handle, and exposes the parsed parts as read-only properties. The tests run in order. Any string
 * containing ':' (Argument.isMACAddress) is a MAC address even if it also holds '+'. Any other
 * string with '+' is read as VID+PID pairs, and everything else is a handle. Properties of the
 * forms not chosen stay null.
 */
using calravia.common.Exceptions;
using System;
using System.Linq;

namespace calravia.common.utils.commandline
{
    public class ArgsProtocolUSB
    {
        private const string VIDPID_SEPARATOR = ";";
        private const string PID_SEPARATOR = "+";

        public AddressType addressType {get; private set;}
        public string MACAddress { get; private set; }
        public string USBHandle { get; private set; }        
        /// <summary>
        /// Parallel with USBPID: index i of both arrays comes from the i-th ';'-separated entry.
        /// </summary>
        public string[] USBVID { get; private set; }
        public string[] USBPID { get; private set; }

        public ArgsProtocolUSB(string address)
        {
            MACAddress  = null;
            USBHandle   = null;
            USBPID      = null;
            USBVID      = null;
            // Every branch below replaces this value, so a constructed instance never reports
            // UNKNOWN.
            addressType = AddressType.UNKNOWN;
                
            // A null address fails this test and then throws NullReferenceException at
            // address.Contains. An empty string falls through to an empty USBHandle.
            if (Argument.isMACAddress(address))
            {
                addressType = AddressType.MACADDRESS;
                MACAddress = address;
            }
            else if(address.Contains(PID_SEPARATOR))
            {                    
                // Utilizzare PID-VID come address
                string[] splittedPIDVID = address.Split(VIDPID_SEPARATOR.ToCharArray());
                // Each ';'-separated entry must be exactly VID+PID. "A+B;C+D" gives USBVID {A,C}
                // and USBPID {B,D}, while the empty trailing entry in "A+B;" throws
                // UnexpectedUSBParamVIDPID.
                USBPID = new string[splittedPIDVID.Length];
                USBVID = new string[splittedPIDVID.Length];

                for(int index=0;index<splittedPIDVID.Length;++index)
                {
                    string currentVIDPID = splittedPIDVID[index];

                    // An entry like "A+" splits into {"A", ""} and is accepted with an empty PID,
                    // while "A+B+C" has three parts and throws.
                    string[] splittedTempPIDVID = currentVIDPID.Split(PID_SEPARATOR.ToCharArray());
                    if (splittedTempPIDVID.Length != 2)
                        throw new BTException((int)ArgsProtocolMgrLauncher.SemanticErrorCodes.UnexpectedUSBParamVIDPID, currentVIDPID, typeof(ArgsProtocolMgrLauncher.SemanticErrorCodes));
                    
                    USBVID[index] = splittedTempPIDVID[0];
                    USBPID[index] = splittedTempPIDVID[1];
                }

                addressType = AddressType.USBVIDPID;
            }
            else{
                // Utilizzare Device Handle come address
                addressType = AddressType.USBHANDLE;
                USBHandle = address;
            }
        }

        public enum AddressType
        {
            MACADDRESS = 1,
            USBHANDLE  = 2,
            USBVIDPID  = 3,
            UNKNOWN    = 99
        }
    }
}
