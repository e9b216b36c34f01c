using System;

namespace VallaDor
{
    /// <summary>
    /// A TEA-style block cipher working in place on 8-byte blocks: each block is read as two
    /// big-endian 32-bit halves, mixed with a four-word key, and written back in the same order.
    /// </summary>
    public class CryptTEA
    {
        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="keys">
        /// 암,복호화 키값
        /// </param>
        public CryptTEA(UInt32[] keys)
        {
            // The array is kept by reference, so later changes to it by the caller change the key
            // used here; every round indexes key[0..3], so it needs at least four entries.
            m_keys = keys;
        }
        /// <summary>
        /// Encrypt, Decrypt, EncryptSimple and DecryptSimple with the same key invert each other
        /// only in matching pairs; the full and simple forms use different round counts and cannot
        /// be mixed.
        /// </summary>
        public UInt32[] m_keys { get; protected set; }

        /// <summary>
        /// 암호화
        /// </summary>
        /// <param name="srcBuffer">
        /// 변환할 바이트 버퍼(배열)
        /// </param>
        /// <param name="srcOffset">
        /// 변환 시작위치
        /// 실제 데이터의 첫부분을 0으로 한다. (실제 float의 값 offset)
        /// </param>
        /// <param name="srcLength">
        /// 데이터의 길이
        /// 8의 배수어야 한다.(실제 float의 값 8의 배수사이즈)
        /// </param>
        /// <returns>
        /// 8의 배수 레프트 값
        /// 이상 있으면 -1
        /// </returns>
        public int Encrypt(byte[] srcBuffer, int srcOffset, int srcLength)
        {
            return Encrypt(srcBuffer, srcOffset, srcLength, m_keys);
        }

        /// <summary>
        /// 복호와
        /// </summary>
        /// <param name="srcBuffer">
        /// 변환할 바이트 버퍼(배열)
        /// </param>
        /// <param name="srcOffset">
        /// 변환 시작위치
        /// 실제 데이터의 첫부분을 0으로 한다. (실제 float의 값 offset)
        /// </param>
        /// <param name="srcLength">
        /// 데이터의 길이
        /// 8의 배수어야 한다.(실제 float의 값 8의 배수사이즈)
        /// </param>
        /// <returns>
        /// 8의 배수 레프트 값
        /// 이상 있으면 -1
        /// </returns>
        public int Decrypt(byte[] srcBuffer, int srcOffset, int srcLength)
        {
            return Decrypt(srcBuffer, srcOffset, srcLength, m_keys);
        }

        public int EncryptSimple(byte[] srcBuffer, int srcOffset, int srcLength)
        {
            return EncryptSimple(srcBuffer, srcOffset, srcLength, m_keys);
        }

        public int DecryptSimple(byte[] srcBuffer, int srcOffset, int srcLength)
        {
            return DecryptSimple(srcBuffer, srcOffset, srcLength, m_keys);
        }

        /// <summary>
        /// 암호와
        /// </summary>
        /// <param name="srcBuffer">
        /// 변환할 바이트 버퍼(배열)
        /// </param>
        /// <param name="srcOffset">
        /// 변환 시작위치
        /// 실제 데이터의 첫부분을 0으로 한다. (실제 float의 값 offset)
        /// </param>
        /// <param name="srcLength">
        /// 데이터의 길이
        /// 8의 배수어야 한다.(실제 float의 값 8의 배수사이즈)
        /// </param>
        /// <param name="key">
        /// Key
        /// </param>
        /// <returns>
        /// 8의 배수 레프트 값
        /// 이상 있으면 -1
        /// </returns>
        public static int Encrypt(byte[] srcBuffer, int srcOffset, int srcLength, UInt32[] key)
        {
            // Zero, negative or non-multiple-of-8 lengths are refused before any byte is touched,
            // so a -1 result means the buffer is unchanged. The offset is not checked: srcOffset +
            // srcLength beyond the array throws IndexOutOfRangeException partway, leaving earlier
            // blocks already transformed.
            if (!(srcLength > 0 && srcLength % 8 == 0))
            {
                return -1;
            }
            // All additions wrap modulo 2^32 because the arithmetic is unsigned and unchecked; the
            // cipher depends on this wraparound.
            UInt32 delta = 0x9e3779b9;
            UInt32 y = 0; //v0
            UInt32 z = 0; //v1
            UInt32 sum = 0;
            UInt32 n = 0;
            int nCnt = srcLength / 8;
            int startOffset = srcOffset;
            for (int i = 0; i < nCnt; i++)
            {
                // Bytes 0..3 go to y with byte 0 as the most significant, so the block layout does
                // not depend on the machine's endianness.
                y = (UInt32)((srcBuffer[startOffset + 3] & 0xff) | ((srcBuffer[startOffset + 2] & 0xff) << 8) | ((srcBuffer[startOffset + 1] & 0xff) << 16) | ((srcBuffer[startOffset + 0] & 0xff) << 24));
                z = (UInt32)((srcBuffer[startOffset + 7] & 0xff) | ((srcBuffer[startOffset + 6] & 0xff) << 8) | ((srcBuffer[startOffset + 5] & 0xff) << 16) | ((srcBuffer[startOffset + 4] & 0xff) << 24));
                sum = 0;
                // Thirty-two rounds; Decrypt must start from the sum this loop ends with, which is
                // 32 * delta.
                n = 32;
                while (n-- > 0)
                {
                    // y's round key is picked by the low two bits of sum, z's by bits 11-12;
                    // Decrypt uses the same selectors in reverse order, so both must change
                    // together.
                    y += ((UInt32)((z << 4 ^ z >> 5) + z) ^ (UInt32)(sum + key[(sum & 0x3)]));
                    sum += delta;
                    z += ((UInt32)((y << 4 ^ y >> 5) + y) ^ (UInt32)(sum + key[(sum >> 11) & 0x3]));
                }
                // Set encrypted data.
                srcBuffer[startOffset + 0] = (byte)((y >> 24) & 0xff);
                srcBuffer[startOffset + 1] = (byte)((y >> 16) & 0xff);
                srcBuffer[startOffset + 2] = (byte)((y >> 8) & 0xff);
                srcBuffer[startOffset + 3] = (byte)(y & 0xff);
                srcBuffer[startOffset + 4] = (byte)((z >> 24) & 0xff);
                srcBuffer[startOffset + 5] = (byte)((z >> 16) & 0xff);
                srcBuffer[startOffset + 6] = (byte)((z >> 8) & 0xff);
                srcBuffer[startOffset + 7] = (byte)(z & 0xff);

                startOffset += 8;
            }
            // Returns the number of bytes processed, always equal to srcLength on success.
            return srcLength;
        }

        /// <summary>
        /// 복호와
        /// </summary>
        /// <param name="srcBuffer">
        /// 변환할 바이트 버퍼(배열)
        /// </param>
        /// <param name="srcOffset">
        /// 변환 시작위치
        /// 실제 데이터의 첫부분을 0으로 한다. (실제 float의 값 offset)
        /// </param>
        /// <param name="srcLength">
        /// 데이터의 길이
        /// 8의 배수어야 한다.(실제 float의 값 8의 배수사이즈)
        /// </param>
        /// <param name="key">
        /// Key
        /// </param>
        /// <returns>
        /// 8의 배수 레프트 값
        /// 이상 있으면 -1
        /// </returns>
        public static int Decrypt(byte[] srcBuffer, int srcOffset, int srcLength, UInt32[] key)
        {
            if (!(srcLength > 0 && srcLength % 8 == 0))
            {
                return -1;
            }

            // Define vars
            UInt32 delta = 0x9e3779b9;
            UInt32 y = 0; //v0
            UInt32 z = 0; //v1
            UInt32 sum = 0;
            UInt32 n = 0;
            int nCnt = srcLength / 8;
            int startOffset = srcOffset;
            for (int i = 0; i < nCnt; i++)
            {
                y = (UInt32)((srcBuffer[startOffset + 3] & 0xff) | ((srcBuffer[startOffset + 2] & 0xff) << 8) | ((srcBuffer[startOffset + 1] & 0xff) << 16) | ((srcBuffer[startOffset + 0] & 0xff) << 24));
                z = (UInt32)((srcBuffer[startOffset + 7] & 0xff) | ((srcBuffer[startOffset + 6] & 0xff) << 8) | ((srcBuffer[startOffset + 5] & 0xff) << 16) | ((srcBuffer[startOffset + 4] & 0xff) << 24));
                // 32 * delta, i.e. delta shifted left by 5 and wrapped to 32 bits: the sum the
                // encrypt loop reaches after its 32 additions.
                sum = delta << 5;
                n = 32;
                while (n-- > 0)
                {
                    // Undoes the encrypt round backwards: z first with the current sum, then step
                    // sum back, then y, the reverse of the encrypt order.
                    z -= ((UInt32)((y << 4 ^ y >> 5) + y) ^ (UInt32)(sum + key[(sum >> 11) & 0x3]));
                    sum -= delta;
                    y -= ((UInt32)((z << 4 ^ z >> 5) + z) ^ (UInt32)(sum + key[(sum & 0x3)]));
                }
                // Set decrypted data.
                srcBuffer[startOffset + 0] = (byte)((y >> 24) & 0xff);
                srcBuffer[startOffset + 1] = (byte)((y >> 16) & 0xff);
                srcBuffer[startOffset + 2] = (byte)((y >> 8) & 0xff);
                srcBuffer[startOffset + 3] = (byte)(y & 0xff);
                srcBuffer[startOffset + 4] = (byte)((z >> 24) & 0xff);
                srcBuffer[startOffset + 5] = (byte)((z >> 16) & 0xff);
                srcBuffer[startOffset + 6] = (byte)((z >> 8) & 0xff);
                srcBuffer[startOffset + 7] = (byte)(z & 0xff);

                startOffset += 8;
            }

            return srcLength;
        }


        /// <summary>
        /// 암호와
        /// </summary>
        /// <param name="srcBuffer">
        /// 변환할 바이트 버퍼(배열)
        /// </param>
        /// <param name="srcOffset">
        /// 변환 시작위치
        /// 실제 데이터의 첫부분을 0으로 한다. (실제 float의 값 offset)
        /// </param>
        /// <param name="srcLength">
        /// 데이터의 길이
        /// 8의 배수어야 한다.(실제 float의 값 8의 배수사이즈)
        /// </param>
        /// <param name="key">
        /// Key
        /// </param>
        /// <returns>
        /// 8의 배수 레프트 값
        /// 이상 있으면 -1
        /// </returns>
        public static int EncryptSimple(byte[] srcBuffer, int srcOffset, int srcLength, UInt32[] key)
        {
            if (!(srcLength > 0 && srcLength % 8 == 0))
            {
                return -1;
            }
            UInt32 delta = 0x9e3779b9;
            UInt32 y = 0; //v0
            UInt32 z = 0; //v1
            UInt32 sum = 0;
            UInt32 n = 0;
            int nCnt = srcLength / 8;
            int startOffset = srcOffset;
            for (int i = 0; i < nCnt; i++)
            {
                y = (UInt32)((srcBuffer[startOffset + 3] & 0xff) | ((srcBuffer[startOffset + 2] & 0xff) << 8) | ((srcBuffer[startOffset + 1] & 0xff) << 16) | ((srcBuffer[startOffset + 0] & 0xff) << 24));
                z = (UInt32)((srcBuffer[startOffset + 7] & 0xff) | ((srcBuffer[startOffset + 6] & 0xff) << 8) | ((srcBuffer[startOffset + 5] & 0xff) << 16) | ((srcBuffer[startOffset + 4] & 0xff) << 24));
                sum = 0;
                // Only four rounds, so the result comes out differently from Encrypt and is only
                // undone by DecryptSimple.
                n = 4;
                while (n-- > 0)
                {
                    y += ((UInt32)((z << 4 ^ z >> 5) + z) ^ (UInt32)(sum + key[(sum & 0x3)]));
                    sum += delta;
                    z += ((UInt32)((y << 4 ^ y >> 5) + y) ^ (UInt32)(sum + key[(sum >> 11) & 0x3]));
                }
                // Set encrypted data.
                srcBuffer[startOffset + 0] = (byte)((y >> 24) & 0xff);
                srcBuffer[startOffset + 1] = (byte)((y >> 16) & 0xff);
                srcBuffer[startOffset + 2] = (byte)((y >> 8) & 0xff);
                srcBuffer[startOffset + 3] = (byte)(y & 0xff);
                srcBuffer[startOffset + 4] = (byte)((z >> 24) & 0xff);
                srcBuffer[startOffset + 5] = (byte)((z >> 16) & 0xff);
                srcBuffer[startOffset + 6] = (byte)((z >> 8) & 0xff);
                srcBuffer[startOffset + 7] = (byte)(z & 0xff);

                startOffset += 8;
            }
            return srcLength;
        }

        /// <summary>
        /// Inverse of EncryptSimple with the same key; same length rule and -1 result.
        /// </summary>
        public static int DecryptSimple(byte[] srcBuffer, int srcOffset, int srcLength, UInt32[] key)
        {
            if (!(srcLength > 0 && srcLength % 8 == 0))
            {
                return -1;
            }

            // Define vars
            UInt32 delta = 0x9e3779b9;
            UInt32 y = 0; //v0
            UInt32 z = 0; //v1
            UInt32 sum = 0;
            UInt32 n = 0;
            int nCnt = srcLength / 8;
            int startOffset = srcOffset;
            for (int i = 0; i < nCnt; i++)
            {
                y = (UInt32)((srcBuffer[startOffset + 3] & 0xff) | ((srcBuffer[startOffset + 2] & 0xff) << 8) | ((srcBuffer[startOffset + 1] & 0xff) << 16) | ((srcBuffer[startOffset + 0] & 0xff) << 24));
                z = (UInt32)((srcBuffer[startOffset + 7] & 0xff) | ((srcBuffer[startOffset + 6] & 0xff) << 8) | ((srcBuffer[startOffset + 5] & 0xff) << 16) | ((srcBuffer[startOffset + 4] & 0xff) << 24));
                // 4 * delta, matching the four rounds of EncryptSimple.
                sum = delta << 2;
                n = 4;
                while (n-- > 0)
                {
                    z -= ((UInt32)((y << 4 ^ y >> 5) + y) ^ (UInt32)(sum + key[(sum >> 11) & 0x3]));
                    sum -= delta;
                    y -= ((UInt32)((z << 4 ^ z >> 5) + z) ^ (UInt32)(sum + key[(sum & 0x3)]));
                }
                // Set decrypted data.
                srcBuffer[startOffset + 0] = (byte)((y >> 24) & 0xff);
                srcBuffer[startOffset + 1] = (byte)((y >> 16) & 0xff);
                srcBuffer[startOffset + 2] = (byte)((y >> 8) & 0xff);
                srcBuffer[startOffset + 3] = (byte)(y & 0xff);
                srcBuffer[startOffset + 4] = (byte)((z >> 24) & 0xff);
                srcBuffer[startOffset + 5] = (byte)((z >> 16) & 0xff);
                srcBuffer[startOffset + 6] = (byte)((z >> 8) & 0xff);
                srcBuffer[startOffset + 7] = (byte)(z & 0xff);

                startOffset += 8;
            }

            return srcLength;
        }
    }
}
