namespace GaldeTix
{
    /// <summary>
    /// Holds the device catalogues, one enum per connection type; each enum numbers its devices on
    /// its own.
    /// </summary>
    public class Definitions
    {
        /// <summary>
        /// Devices reachable over Ethernet. Values run from 0 to 20 with undefined as -1, and
        /// differ from DeviceCatalogSerialUSB for the same device, so F452 is 6 here but 4 there.
        /// </summary>
        public enum DeviceCatalogEthOPEN
        {
            //undefined definition
            undefined = -1,

            // F451 Installer Plus
            F451 = 0,

            // F451V Installer Plus
            F451V = 1,

            // Display 7" 
            MHSERVER = 2,

            // Display 7" GSM
            MHGSM = 3,

            // Guardian200 IP 
            MH200 = 4,

            // Telephone communicator
            Telephone_communicator = 5,

            // F452
            F452 = 6,

            // F452V
            F452V = 7,

            // Porter graphic display
            Porter_graphic_display = 8,

            // Anti-theft control panel 
            Antitheft_control_panel = 9,

            // GSM Anti-theft control panel 
            GSM_Antitheft_control_panel = 10,

            // Display 7" new hardware version
            MHSERVER2 = 11,

            // F453AV
            F453AV = 12,

            // Personal telephone
            H_L_N_NT4684 = 13,

            // TV POWER
            MHPOWERTV = 14,

            //KNXNET/IP gateway
            Gateway_KNX = 15,

            // F453
            F453 = 16,

            // F422 gateway
            INTERF2FIP = 17,

            // F452_WL wireless
            LGRF452 = 18,
            
            // Guardian200 IP wireless
            LGRMH200 = 19,
            
            // NT4684_WL wireless
            LGRH4684 = 20
        };


        /// <summary>
        /// Devices reachable over serial or USB. Values are numbered apart from the Ethernet
        /// catalogue, so a value must never be cast from one enum to the other.
        /// </summary>
        public enum DeviceCatalogSerialUSB
        {
            //undefined definition
            undefined = -1,

            // F451 Installer Plus
            F451 = 0,

            // F451V Installer Plus
            F451V = 1,

            // Display 7"
            MHSERVER = 2,

            // F457 WAP server
            F457_WAPSERVER = 3,

            // F452
            F452 = 4,

            // F452V
            F452V = 5,

            // Guardian200
            MH200 = 6,

            // NT4684
            H4684 = 7,

            // F453
            F453 = 8,

            // F453AV
            F453AV = 9,

            // F422 gateway
            INTERF2FIP = 10,

            // F452_WL wireless
            LGRF452 = 11,

            // Guardian200 IP wireless
            LGRMH200 = 12,

            // NT4684_WL wireless
            LGRH4684 = 13
        };
    }
}
