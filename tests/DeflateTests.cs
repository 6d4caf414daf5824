/*
 * Checks a stored-block deflate encoder by having CopyEncoder.GetBlock write uncompressed blocks
 * through an OutputBuffer, then inflating the written bytes with the framework DeflateStream and
 * comparing them to the input. DeflateInput carries the source buffer and a remaining Count that
 * GetBlock consumes, so repeated calls on one input continue where the last stopped.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Unity.IO.Compression;
using Xunit;

public class DeflateTests {
	/// <summary>
	/// Only the first length bytes are read, so unused zeros at the end of the oversized array
	/// never reach the decompressor.
	/// </summary>
	static byte[] inflate(byte[] data, int length){
		var result = new MemoryStream();
		new DeflateStream(new MemoryStream(data, 0, length), CompressionMode.Decompress).CopyTo(result);
		return result.ToArray();
	}

	[Fact]
	public void finalBlockInflatesBackToInput(){
		byte[] input = Encoding.ASCII.GetBytes("stored block");
		byte[] block = new byte[input.Length + 5];
		var output = new OutputBuffer(block);
		new CopyEncoder().GetBlock(new DeflateInput { Buffer = input, Count = input.Length }, output, true);
		Assert.Equal(input, inflate(block, output.BytesWritten));
	}

	[Fact]
	public void longInputIsSplitIntoBlocksThatInflateToWhole(){
		byte[] input = new byte[100000];
		new Random(1).NextBytes(input);
		byte[] blocks = new byte[input.Length + 10];
		var output = new OutputBuffer(blocks);
		var deflateInput = new DeflateInput { Buffer = input, Count = input.Length };
		var encoder = new CopyEncoder();
		encoder.GetBlock(deflateInput, output, false);
		// Bytes 1 and 2 are the little-endian length of the first, non-final block: 65531 bytes,
		// which leaves 34469 for the final call.
		Assert.Equal(65531, BitConverter.ToUInt16(blocks, 1));
		encoder.GetBlock(deflateInput, output, true);
		Assert.Equal(0, deflateInput.Count);
		Assert.Equal(input, inflate(blocks, output.BytesWritten));
	}

	[Fact]
	public void nullInputWritesEmptyBlock(){
		byte[] block = new byte[5];
		var output = new OutputBuffer(block);
		new CopyEncoder().GetBlock(null, output, true);
		// Null input is written as an empty block: header byte 1 marks a final stored block,
		// followed by length 0 and its complement 0xFFFF.
		Assert.Equal(new byte[] { 1, 0, 0, 0xFF, 0xFF }, block);
		Assert.Empty(inflate(block, output.BytesWritten));
	}
}
