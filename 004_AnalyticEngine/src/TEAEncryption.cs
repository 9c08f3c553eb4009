/*
 * Encrypts and decrypts byte ranges in 8-byte blocks with a 32-round cipher keyed by four 32-bit
 * words. EncryptBuffer copies the range, pads it to a multiple of 8 with bytes of value 8, and
 * transforms each block in place. DecryptBuffer reverses each block and then strips trailing bytes
 * of value 8. Both methods are static, share no state and never modify the caller's array.
 */
using System;

namespace Analytic.Engine
{
    internal class TEAEncryption
	{
		public TEAEncryption()
		{
		}

        public static byte[] EncryptBuffer(byte[] bytes, int index, int count, uint[] keys)
        {
            // Example: count 13 gives mod 5, so the buffer grows to 16 and three pad bytes are
            // added; count 16 gives mod 0 and no padding.
            int mod = count % 8;
            int newBytesSize = (mod > 0) ? (count + (8 - mod)) : (count);

            Byte[] newBytes = new Byte[newBytesSize];

            Array.Copy(bytes, index, newBytes, 0, count);

            if (mod > 0)
    			for (int i = 0; i < (8-mod); ++i) 
	    			newBytes[count + i] = 8;

            var v = new uint[2];

            for (int i = 0; i < newBytes.Length; i += 8)
            {
                // Each block is read as two uint values in the platform's byte order, so the
                // encrypting and decrypting sides must share that order.
                v[0] = BitConverter.ToUInt32(newBytes, i);
                v[1] = BitConverter.ToUInt32(newBytes, i + 4);

                Encrypt(v, keys);

                BitConverter.GetBytes(v[0]).CopyTo(newBytes, i);
                BitConverter.GetBytes(v[1]).CopyTo(newBytes, i + 4);
            }

            return newBytes;
        }

        public static byte[] DecryptBuffer(byte[] bytes, int index, int count, uint[] keys)
	    {

            Byte[] newBytes = new Byte[count];

            Array.Copy(bytes, index, newBytes, 0, count);

            var v = new uint[2];

            // count must be a multiple of 8, as EncryptBuffer output is; otherwise reading the
            // last partial block throws.
            for (int i = 0; i < count; i += 8)
            {
                v[0] = BitConverter.ToUInt32(newBytes, i);
                v[1] = BitConverter.ToUInt32(newBytes, i + 4);

                Decrypt(v, keys);

                BitConverter.GetBytes(v[0]).CopyTo(newBytes, i);
                BitConverter.GetBytes(v[1]).CopyTo(newBytes, i + 4);

            }


			int padded = 0;
			// Counts the run of trailing bytes equal to 8, stopping at the first byte that differs
			// or at the start of the buffer.
			for (; padded < newBytes.Length && newBytes[newBytes.Length - padded - 1] == 0x08; ++padded) ;

			if (padded > 0)
			{
				Byte[] newBytes2 = new Byte[newBytes.Length - padded];
				Array.Copy(newBytes, newBytes2, newBytes.Length - padded);
                
				return newBytes2;
			}

			return newBytes;            
        }
        #region Internal Methods
        
        private static void Encrypt(uint[] v, uint[] k)
        {
            uint y = v[0];
            uint z = v[1];
            uint sum = 0;
            const uint delta = unchecked((uint)(0x9e3779b9u));
            uint n = (uint)32;

            unchecked
            {
                while ((n-- > 0))
                {
                    sum += delta;
                    // Each round adds to one half a mix of the other half, shifted and combined
                    // with k[0] and k[1] or with k[2] and k[3]; unchecked lets the uint arithmetic
                    // wrap.
                    y += ((z << 4) + k[0]) ^ (z + sum) ^ ((z >> 5) + k[1]);
                    z += ((y << 4) + k[2]) ^ (y + sum) ^ ((y >> 5) + k[3]);
                }
                v[0] = y;
                v[1] = z;
            }
        }

        private static void Decrypt(uint[] v, uint[] k)
        {
            uint n = (uint)32;
            uint sum;
            uint y = v[0];
            uint z = v[1];
            const uint delta = unchecked((uint)(0x9e3779b9u));
            unchecked
            {
                // delta shifted left by 5 equals delta times 32 modulo 2^32, the sum reached after
                // the 32 encryption rounds, so the rounds can run backward from there.
                sum = delta << 5;
                while ((n-- > 0))
                {
                    // z is undone before y because encryption updated y first in each round.
                    z -= ((y << 4) + k[2]) ^ (y + sum) ^ ((y >> 5) + k[3]);
                    y -= ((z << 4) + k[0]) ^ (z + sum) ^ ((z >> 5) + k[1]);
                    sum -= delta;
                }
                v[0] = y;
                v[1] = z;
            }
        }        
        #endregion 
	}
}
