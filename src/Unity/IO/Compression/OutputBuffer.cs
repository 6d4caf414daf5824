/*
 * Writes deflate output into an array the caller supplies. Bit fields pile up in bitBuffer and
 * leave one whole byte at a time, while WriteUInt16 and WriteBytes write at position directly.
 * Call FlushBits before those byte writes, or the pending bits land after them. Writing past the
 * end of the array throws.
 */
using System;

namespace Unity.IO.Compression
{
    /// <summary>
    /// Writes bytes and deflate's bit fields, least significant bit first, into the caller's array.
    /// </summary>
    internal class OutputBuffer
    {
        byte[] byteBuffer;
        int position;
        uint bitBuffer;
        int bitCount;

        public OutputBuffer(byte[] output)
        {
            byteBuffer = output;
        }

        public int BytesWritten { get { return position; } }

        public int FreeBytes { get { return byteBuffer.Length - position; } }

        public int BitsInBuffer { get { return (bitCount + 7) / 8; } }

        public void WriteBits(int n, uint bits)
        {
            // Keeps only the low n bits and places them above the pending ones: with 3 pending,
            // WriteBits(2, 3) sets bits 3 and 4, making 5. Fewer than 8 bits stay pending, so n up
            // to 25 fits.
            bitBuffer |= (bits & (uint)((1UL << n) - 1)) << bitCount;
            bitCount += n;
            while (bitCount >= 8)
                WriteByte();
        }

        public void FlushBits()
        {
            while (bitCount > 0)
                WriteByte();
            bitCount = 0;
        }

        public void WriteUInt16(ushort value)
        {
            byteBuffer[position++] = (byte)value;
            byteBuffer[position++] = (byte)(value >> 8);
        }

        public void WriteBytes(byte[] array, int offset, int count)
        {
            Array.Copy(array, offset, byteBuffer, position, count);
            position += count;
        }

        void WriteByte()
        {
            byteBuffer[position++] = (byte)bitBuffer;
            bitBuffer >>= 8;
            bitCount -= 8;
        }
    }
}
