/*
 * Adapts a StreamReader to IStreamReader by forwarding each member unchanged to the wrapped
 * reader. It keeps no state of its own, so reads through this object and reads through the
 * StreamReader itself advance the same position and buffer.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;

using Draverio.Common.IO;

namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// An IStreamReader over a plain StreamReader.
    /// </summary>
    public class StreamReaderInterface : IStreamReader
    {
        private StreamReader sr;

        /// <summary>
        /// There is no null check here; a null reader surfaces as a NullReferenceException at the
        /// first member used.
        /// </summary>
        public StreamReaderInterface(StreamReader _sr)
        {
            this.sr = _sr;
        }

        public Encoding CurrentEncoding => sr.CurrentEncoding;
        public bool EndOfStream => sr.EndOfStream;
        public Stream BaseStream => sr.BaseStream;

        /// <summary>
        /// Closing here closes the wrapped StreamReader, and with it its base stream.
        /// </summary>
        public void Close() => sr.Close();
        public void DiscardBufferedData() => sr.DiscardBufferedData();
        public int Peek() => sr.Peek();
        public int Read() => sr.Read();
        public int Read(char[] buffer, int index, int count) => sr.Read(buffer, index, count);
        public Task<int> ReadAsync(char[] buffer, int index, int count) => sr.ReadAsync(buffer, index, count);
        public int ReadBlock(char[] buffer, int index, int count) => sr.ReadBlock(buffer, index, count);
        public Task<int> ReadBlockAsync(char[] buffer, int index, int count) => sr.ReadBlockAsync(buffer, index, count);
        public string ReadLine() => sr.ReadLine();
        public Task<string> ReadLineAsync() => sr.ReadLineAsync();
        public string ReadToEnd() => sr.ReadToEnd();
        public Task<string> ReadToEndAsync() => sr.ReadToEndAsync();
    }
}
