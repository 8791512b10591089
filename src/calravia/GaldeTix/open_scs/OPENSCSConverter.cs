/*
 * Holds address templates for two formats, OPEN and SCS, and static conversions between them. As
 * written, ConvertSCSToOPEN and ConvertOPENToSCS each return the address string they were given.
 */
using System;

namespace calravia.GaldeTix.open_scs
{
    class OPENSCSConverter
    {
        public enum SCSCategory
        {
            Scenario = 0,
            Lights = 1,
            Automation = 2
        }

        /// <summary>
        /// For example, formatting with 1, 2 and 3 gives "*1*2*3##". The multilevel form adds two
        /// #-separated fields before the closing ##.
        /// </summary>
        private static string openTplBasic = @"*{0}*{1}*{2}##";
        private static string openTplMultilevelPlant = @"*{0}*{1}*{2}#{3}#{4}##";

        private static string scsTplBasic = @"{0}{1}";
        /// <summary>
        /// The SCS multilevel form begins with "*" and joins its last three fields with "#".
        /// </summary>
        private static string scsTplMultilevelPlant = @"*{0}{1}#{2}#{3}";

        public static string ConvertSCSToOPEN(string address, SCSCategory category)
        {
            string add = address;
            string[] splittedAdd = add.Split('#');
            int levelCount = splittedAdd.Length;
            return add;
        }

        public static string ConvertOPENToSCS(string address)
        {
            string add = address;
            return add;
        }
    }
}
