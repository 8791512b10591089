using System;

namespace calravia.common.utils
{
	/// <summary>
	/// Class with methods for the encryption method
	/// </summary>
	public class BitHelper
	{
		/// <summary>
		/// Rotates the specified <see cref="uint"/> 32 bit <paramref name="Value"/> right <paramref name="Count"/> times.
		/// </summary>
		/// <param name="Value">The <see cref="uint"/> to rotate.</param>
		/// <param name="Count">The number of times to rotate.</param>
		/// <returns>The rotated value.</returns>
		public static uint RotateRightUint32( uint Value , byte Count )
		{
			// Count should be between 1 and 31. C# masks a uint shift count to 5 bits, so with
			// Count 0 the left shift is by 32, which becomes 0, and the value is ORed with itself,
			// giving it back unchanged.
			return ((Value & UInt32.MaxValue) >> Count | Value << (32 - Count)) & UInt32.MaxValue;
		}
		/// <summary>
		/// Rotates the specified <see cref="uint"/> 32 bit <paramref name="Value"/> left <paramref name="Count"/> times.
		/// </summary>
		/// <param name="Value">The <see cref="uint"/> to rotate.</param>
		/// <param name="Count">The number of times to rotate.</param>
		/// <returns>The rotated value.</returns>
		public static uint RotateLeftUint32( uint Value , byte Count )
		{
			// For example, rotating 0x80000001 left by 1 gives 0x00000003.
			return  (((Value << Count) | ((Value & UInt32.MaxValue) >> (32 - Count))) & UInt32.MaxValue
				);
		}
		/// <summary>
		/// encryption algorithms (matematical expressions)
		/// </summary>
		/// <param name="source">source number to encrypt</param>
		/// <param name="op">type request for action</param>
		/// <returns>Encrypted number</returns>
		public static uint Encrypt( uint source , int op )
		{
			// op picks the transform. 0 and any unlisted op return source unchanged.
			uint adr = source;
			switch(op)
			{
				case 1:	//(x r>> 7) 
					adr = RotateRightUint32(adr , 7);
					break;
				case 2:	//(x r>> 4) 
					adr = RotateRightUint32(adr,4);
					break;
				case 3:	//(x r>> 3) 
					adr = RotateRightUint32(adr,3);
					break;
				case 4: //(x r<< 1) 
					adr = RotateLeftUint32(adr,1);
					break;
				case 5: //(x r<< 5) 
					adr = RotateLeftUint32(adr,5);
					break;
				case 6: //(x r<< 12) 
					adr = RotateLeftUint32(adr,12);
					break;
				//byte reordering algorithms
				case 7:
					// Byte moves for 0xAABBCCDD: DD to the top, AA to the second byte, CC stays
					// and BB to the bottom, giving 0xDDAACCBB.
					adr = ((adr & 0xff) << 24) | ((adr & 0xff000000) >> 8) |
						(adr & 0xff00) |  ((adr & 0xff0000) >> 16);
					break;
				case 8:
					// 0xAABBCCDD becomes 0xCCDDBBAA. A change of order here changes every value
					// the device expects.
					adr = ((adr & 0xff00) << 16) | ((adr & 0xff) << 16) |
						((adr & 0xff0000) >> 8) | ((adr & 0xff000000) >> 24);
					break;
				//complement algorithms
					//(~x)
				case 9:
					adr = ~adr;
					break;
				//constant algorithms
				case 0:	
					//return constant
					break;
			}
			return adr;
		}
	}
}
