/*
 * Compresses and decompresses whole files with SharpCompress's LZMA stream, writing or reading the
 * 13-byte header ahead of the raw LZMA data. Both methods create or overwrite outPath.
 */
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace LSDK
{
    /// <summary>
    /// LZMA文件压缩 (.lzma layout: 5 property bytes, 8-byte little-endian original size, data).
    /// </summary>
    public static class CompressFileUtil
    {
        public static void CompressFileLZMA(string inPath, string outPath)
        {
            using (FileStream input = File.OpenRead(inPath))
            using (FileStream output = File.Create(outPath))
            {
                using (LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(), false, output))
                {
                    // The header goes out before any data passes through lzma; the property bytes
                    // come from the encoder, so decoding uses matching settings.
                    output.Write(lzma.Properties, 0, lzma.Properties.Length);
                    // The uncompressed length, which DecompressFileLZMA reads back as outSize.
                    output.Write(BitConverter.GetBytes(input.Length), 0, 8);
                    // The inner using ends first, so lzma is closed while output is still open.
                    input.CopyTo(lzma);
                }
            }
        }

        public static void DecompressFileLZMA(string inPath, string outPath)
        {
            using (FileStream input = File.OpenRead(inPath))
            using (FileStream output = File.Create(outPath))
            {
                byte[] properties = new byte[5];
                byte[] size = new byte[8];
                // Fewer than the 5 + 8 header bytes means the file is not in this layout.
                if (input.Read(properties, 0, 5) != 5 || input.Read(size, 0, 8) != 8)
                {
                    throw new InvalidDataException("not an LZMA file: " + inPath);
                }
                long outSize = BitConverter.ToInt64(size, 0);
                // The compressed length is whatever follows the header, e.g. a 1,013-byte file
                // leaves 1,000 bytes. outSize tells the decoder how many bytes to produce.
                using (LzmaStream lzma = new LzmaStream(properties, input, input.Length - input.Position, outSize))
                {
                    lzma.CopyTo(output);
                }
            }
        }
    }
}
