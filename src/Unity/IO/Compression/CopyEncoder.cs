/*
 * Writes a Deflate stored (uncompressed) block: a 3-bit header, alignment to a byte boundary, the
 * length and its one's complement, then the raw input bytes.
 */
using System;

namespace Unity.IO.Compression
{
    internal class CopyEncoder
    {
        const int PaddingSize = 5;
        const int MaxUncompressedBlockSize = 65536; // MAX_STORED in zlib source

        public CopyEncoder()
        {}

        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
        {
            int count = 0;
            if (input != null)
            {
                // accommodate one byte for BitsInBuffer bits and subtract bytes for block header
                count = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);
                // The stored-block length is 16-bit, so each call copies at most 65531 bytes and
                // leaves the rest in the input for later calls.
                if (count > MaxUncompressedBlockSize - PaddingSize)
                    count = MaxUncompressedBlockSize - PaddingSize;
            }
            if (isFinal)
            {
                // Value 1 sets the final-block bit, and the two type bits, 00, mark a stored
                // block.
                output.WriteBits(3, 1);
            }
            else
            {
                output.WriteBits(3, 0);
            }
            output.FlushBits(); // emits the last 3 bits

            WriteLenNLen((ushort)count, output);

            if (input != null && count > 0)
            {
                output.WriteBytes(input.Buffer, input.StartIndex, count);
                input.ConsumeBytes(count);
            }
        }
        
        private void WriteLenNLen(ushort len, OutputBuffer output)
        {
            output.WriteUInt16(len);

            // The second word must be the bitwise complement of the length, e.g. length 5 is
            // followed by 0xFFFA.
            ushort complementOfLen = (ushort) ~len;
            output.WriteUInt16(complementOfLen);
        }
    }
}
