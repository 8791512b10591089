/*
 * Checks BitHelper's 32-bit rotations and the Encrypt transform of one fixed input for op values 0
 * to 10.
 */
using calravia.common.utils;
using Xunit;

namespace GaldeTix.Tests
{
    public class BitHelperTests
    {
        [Fact]
        public void RotationsCarryTheOuterBitsAround()
        {
            // Rotating 0x80000001 by one carries the top bit to the bottom (left) or the bottom
            // bit to the top (right). Rotating left and then right by the same count restores the
            // value.
            Assert.Equal(0x00000003u, BitHelper.RotateLeftUint32(0x80000001u, 1));
            Assert.Equal(0xC0000000u, BitHelper.RotateRightUint32(0x80000001u, 1));
            Assert.Equal(0x12345678u, BitHelper.RotateRightUint32(BitHelper.RotateLeftUint32(0x12345678u, 12), 12));
        }

        /// <summary>
        /// The rows expect op 0 and op 10 to return the input unchanged.
        /// </summary>
        [Theory]
        [InlineData(0, 0xAABBCCDDu)]
        [InlineData(1, 0xBB557799u)]
        [InlineData(2, 0xDAABBCCDu)]
        [InlineData(3, 0xB557799Bu)]
        [InlineData(4, 0x557799BBu)]
        [InlineData(5, 0x57799BB5u)]
        [InlineData(6, 0xBCCDDAABu)]
        [InlineData(7, 0xDDAACCBBu)]
        [InlineData(8, 0xCCDDBBAAu)]
        [InlineData(9, 0x55443322u)]
        [InlineData(10, 0xAABBCCDDu)]
        public void EncryptAppliesTheOpTransform(int op, uint expected)
        {
            Assert.Equal(expected, BitHelper.Encrypt(0xAABBCCDDu, op));
        }
    }
}
