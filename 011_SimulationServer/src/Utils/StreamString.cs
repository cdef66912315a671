/*
 * Frames messages on a stream as a 4-byte length prefix followed by the payload. WriteBytes and
 * WriteString write and flush one frame, and ReadBytes and ReadString read one back. ReadExactly
 * loops until the full prefix and payload have arrived. Reads and writes must pair frame for
 * frame, or the next length is read from payload bytes.
 */
using System;
using System.IO;
using System.Text;

namespace Tool
{
    /// <summary>
    /// Messages over the scheduler's named pipes: each message is a 4-byte little-endian length
    /// followed by that many bytes (UTF-8 for a string).
    /// </summary>
    public class StreamString
    {
        private readonly Stream _stream;

        public StreamString(Stream stream)
        {
            _stream = stream;
        }

        public string ReadString()
        {
            return Encoding.UTF8.GetString(ReadBytes());
        }

        public int WriteString(string text)
        {
            return WriteBytes(Encoding.UTF8.GetBytes(text));
        }

        public int WriteBytes(byte[] bytes)
        {
            _stream.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Flush();
            // Returns the payload length only; the 4 prefix bytes are not counted.
            return bytes.Length;
        }

        public byte[] ReadBytes()
        {
            int length = BitConverter.ToInt32(ReadExactly(4), 0);
            return ReadExactly(length);
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                // Read may return fewer bytes than asked; 0 means the stream ended mid-frame.
                int n = _stream.Read(buffer, read, count - read);
                if (n == 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }
    }
}
