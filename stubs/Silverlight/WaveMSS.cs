// Stand-in for the WaveMSS library: a media stream source over a RIFF/WAVE stream. It reads the
// fmt chunk (format, channels, sample rate, byte rate, block align, bits) and finds the data
// chunk; a stream that is not RIFF/WAVE, or lacks either chunk, throws.
using System;
using System.IO;
using System.Text;
using System.Windows.Media;

namespace WaveMSS
{
    public class WaveMediaStreamSource : MediaStreamSource
    {
        private short _formatTag;
        private short _channels;
        private int _sampleRate;
        private int _byteRate;
        private short _blockAlign;
        private short _bitsPerSample;
        private long _dataOffset = -1;
        private int _dataLength;

        public WaveMediaStreamSource(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            stream.Position = 0;
            if (ReadTag(reader) != "RIFF")
                throw new InvalidDataException("Not a RIFF stream");
            reader.ReadInt32();
            if (ReadTag(reader) != "WAVE")
                throw new InvalidDataException("Not a WAVE stream");
            bool hasFormat = false;
            while (_dataOffset < 0 && stream.Position + 8 <= stream.Length)
            {
                string tag = ReadTag(reader);
                int size = reader.ReadInt32();
                long next = stream.Position + size + (size & 1);
                if (tag == "fmt ")
                {
                    _formatTag = reader.ReadInt16();
                    _channels = reader.ReadInt16();
                    _sampleRate = reader.ReadInt32();
                    _byteRate = reader.ReadInt32();
                    _blockAlign = reader.ReadInt16();
                    _bitsPerSample = reader.ReadInt16();
                    hasFormat = true;
                }
                else if (tag == "data")
                {
                    _dataOffset = stream.Position;
                    _dataLength = size;
                }
                stream.Position = next;
            }
            if (!hasFormat || _dataOffset < 0 || _byteRate <= 0)
                throw new InvalidDataException("The WAVE stream lacks its fmt or data chunk");
        }

        private static string ReadTag(BinaryReader reader)
        {
            byte[] tag = reader.ReadBytes(4);
            if (tag.Length < 4)
                throw new InvalidDataException("The stream ends inside a chunk header");
            return Encoding.ASCII.GetString(tag);
        }

        internal override string DescribeFormat()
        {
            return (_formatTag == 1 ? "PCM" : "format " + _formatTag) + ", " + _channels + " channel(s), " + _sampleRate + " Hz, "
                + _bitsPerSample + " bit, block " + _blockAlign + ", " + _dataLength + " bytes of data at " + _dataOffset;
        }

        internal override TimeSpan Duration
        {
            get { return TimeSpan.FromSeconds((double)_dataLength / _byteRate); }
        }
    }
}
