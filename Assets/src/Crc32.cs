using System;
using System.IO;

namespace CRC32
{
    /// <summary>
    /// The standard CRC-32 (IEEE, as zip uses), computed by System.IO.Hashing.Crc32; the instance
    /// form adds bytes piece by piece.
    /// </summary>
    public class Crc32
    {
        private System.IO.Hashing.Crc32 m_crc = new System.IO.Hashing.Crc32();

        public long Value
        {
            get { return m_crc.GetCurrentHashAsUInt32(); }
        }

        public void Update(byte[] buffer, int offset, int count)
        {
            m_crc.Append(new ReadOnlySpan<byte>(buffer, offset, count));
        }

        public static uint GetCRC32(byte[] bytes)
        {
            return System.IO.Hashing.Crc32.HashToUInt32(bytes);
        }

        public static long GetFileCRC32(string path)
        {
            System.IO.Hashing.Crc32 crc = new System.IO.Hashing.Crc32();
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                crc.Append(stream);
            }
            return crc.GetCurrentHashAsUInt32();
        }
    }
}
