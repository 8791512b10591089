/*
 * Checks the checksum helper on an empty file and on the nine ASCII digits against fixed expected
 * values. A missing path gives -1 rather than an exception.
 */
using System.IO;
using System.Text;
using calravia.common.utils;
using Xunit;

namespace GaldeTix.Tests
{
    public class CrcTests
    {
        [Fact]
        public void GivesThePosixCksumOfAFileAndMinusOneWhenMissing()
        {
            string folder = TestFolder.Create();
            string empty = Path.Combine(folder, "empty.bin");
            string digits = Path.Combine(folder, "digits.txt");
            File.WriteAllBytes(empty, new byte[0]);
            File.WriteAllText(digits, "123456789", Encoding.ASCII);

            Assert.Equal(4294967295L, BTUtil.GetPOSIX_CRC_FromFile(empty));
            Assert.Equal(930766865L, BTUtil.GetPOSIX_CRC_FromFile(digits));
            Assert.Equal(-1L, BTUtil.GetPOSIX_CRC_FromFile(Path.Combine(folder, "missing.bin")));
        }
    }
}
