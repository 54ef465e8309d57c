/*
 * A reader whose members have the same signatures as these members of System.IO.StreamReader, in
 * both blocking and Task-based forms, and a provider that returns such a reader from one call.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Draverio.Common.IO
  {
  public interface IStreamReader
    {
    Encoding CurrentEncoding { get; }
    bool EndOfStream { get;  }

    Stream BaseStream { get; }

    void Close();
    void DiscardBufferedData();
    int Peek();
    int Read();
    int Read(char[] buffer, int index, int count);
    Task<int> ReadAsync(char[] buffer, int index, int count);
    int ReadBlock(char[] buffer, int index, int count);
    Task<int> ReadBlockAsync(char[] buffer, int index, int count);
    string ReadLine();
    Task<string> ReadLineAsync();
    string ReadToEnd();
    Task<string> ReadToEndAsync();
    }

  public interface IStreamReaderProvider
    {
    IStreamReader CreateReader();
    }
  }
