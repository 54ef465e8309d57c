/*
 * Runs a Python interpreter from the py3106 folder under App.Path as a child process and buffers
 * its output so other threads can read it while it runs. PyCaller.Call checks the interpreter file
 * against a fixed size and CRC, optionally checks a script's text, starts the process with
 * redirected output and pumps stdout and stderr on two tasks into PySTDOUTStream objects. Call
 * blocks until both pumps finish, then Kill marks both streams closable, which ends any waiting
 * ReadLine or Read. PySTDOUTReader serves line reads from a stream, and the stderr classes reuse
 * the stdout ones and differ only in the reader type they create.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using System.IO;
using Draverio.Common;
using System.Threading;
using System.Threading.Tasks;
using Draverio.Common.IO;

namespace Draverio.Common.Files.Pys
{
    public delegate void ProcessHandler(object sender, Process proc);
    public delegate void PySTDOUTStreamHandler(object sender, PySTDOUTStream stream);
    public delegate void PySTDERRStreamHandler(object sender, PySTDERRStream stream);
    public class PyCaller : IDisposable
    {
        /// <summary>
        /// Bitwise CRC-16 that starts from 0xFFFF and shifts right with polynomial 0xA001 for each
        /// bit. The two result bytes are stored low first. An empty input gives two zero bytes
        /// without running the loop.
        /// </summary>
        public class CRC16
        {
            public static byte[] GetCRC(byte[] data)
            {
                int len = data.Length;
                if (len > 0)
                {
                    ushort crc = 0xFFFF;
                    for (int i = 0; i < len; i++)
                    {
                        crc = (ushort)(crc ^ data[i]);
                        for (int j = 0; j < 8; j++)
                        {
                            crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                        }
                    }
                    byte hi = (byte)((crc & 0xFF00) >> 8);	//高位置  
                    byte lo = (byte)(crc & 0x00FF);        //低位置 
                    return new byte[] { lo, hi };
                }
                return new byte[2];
            }
            /// <summary>
            /// Same computation as GetCRC over src[srcstart] to src[srcstart + srccount - 1]. It
            /// writes the low then the high byte into dst at dststart and dststart + 1, so dst must
            /// have room for both.
            /// </summary>
            public static void WriteCRC(byte[] src, int srcstart, int srccount, byte[] dst, int dststart)
            {
                if (srccount > 0)
                {
                    ushort crc = 0xFFFF;
                    for (int i = srcstart; i < srcstart + srccount; i++)
                    {
                        crc = (ushort)(crc ^ src[i]);
                        for (int j = 0; j < 8; j++)
                        {
                            crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                        }
                    }
                    byte hi = (byte)((crc & 0xFF00) >> 8);	//高位置  
                    byte lo = (byte)(crc & 0x00FF);        //低位置 
                    dst[dststart] = lo; dst[dststart + 1] = hi;
                }
                else
                {
                    dst[dststart] = 0; dst[dststart + 1] = 0;
                }
            }
            public static bool CheckCRC(byte[] data, byte[] CRCCode)
            {
                var test = GetCRC(data);
                return test[0] == CRCCode[0] && test[1] == CRCCode[1];
            }
            public static bool CheckCRC(byte[] data, int srcstart, int srccount, byte[] oldcrc, int crcstart)
            {
                var test = new byte[2];
                WriteCRC(data, srcstart, srccount, test, 0);
                return oldcrc[crcstart] == test[0] && oldcrc[crcstart + 1] == test[1];
            }
        }
        /// <summary>
        /// Null when python.exe is missing at type initialization. Call then fails, because
        /// File.OpenRead throws on a null path and VerifyPython turns that into false.
        /// </summary>
        public static readonly string EmbeddedPython;

        /// <summary>
        /// Expected length and CRC of the interpreter file. Setting either to null skips that check
        /// in VerifyPython.
        /// </summary>
        public static readonly int? EmbeddingPythonSize = 101800;
        public static readonly byte[] EmbeddingPythonCRC = new byte[] { 0x75, 0xb0 };
        static PyCaller()
        {
            var path = Path.Combine(App.Path, "py3106", "python.exe");
            if(File.Exists(path))
            {
                EmbeddedPython = path;
            }
            else
            {
                EmbeddedPython = null;
            }
        }
        /// <summary>
        /// Reads the whole file and accepts it only if both its length and its CRC16.GetCRC value
        /// match. Any I/O exception, including a missing path, yields false instead of propagating.
        /// </summary>
        public static bool VerifyPython(string exe)
        {
            try
            {
                using (var fs = File.OpenRead(exe))
                {
                    var data = new byte[fs.Length];
                    fs.Read(data, 0, data.Length);
                    var crc = CRC16.GetCRC(data);
                    if (EmbeddingPythonSize != null && EmbeddingPythonSize.Value != data.Length) return false;
                    if (EmbeddingPythonCRC != null && !EmbeddingPythonCRC.SequenceEqual(crc)) return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Quotes one argument so the usual Windows command-line parsing rules give it back
        /// unchanged. Backslashes are counted: before a quote they are doubled and one more escapes
        /// the quote, before other characters they are kept, and trailing ones are doubled so they
        /// do not escape the closing quote. Example: a "b\ becomes "a \"b\\". An argument with no
        /// space, tab or quote, including an empty one, is returned as is.
        /// </summary>
        private static string QuoteArgument(string arg)
        {
            if (arg.IndexOfAny(new[] { ' ', '\t', '\"' }) < 0) return arg;
            var sb = new StringBuilder("\"");
            int slashes = 0;
            foreach (var c in arg)
            {
                if (c == '\\') { slashes++; continue; }
                sb.Append('\\', c == '\"' ? slashes * 2 + 1 : slashes);
                slashes = 0;
                sb.Append(c);
            }
            sb.Append('\\', slashes * 2);
            return sb.Append('\"').ToString();
        }
        private Process proc = null;

        private PySTDOUTStream stdout = null;
        private PySTDERRStream stderr = null;
        /// <summary>
        /// Copied into the child's environment on each Call, replacing any inherited variable with
        /// the same name.
        /// </summary>
        private Dictionary<string, string> localenvs = new Dictionary<string, string>();
        /// <summary>
        /// Order per Call: Startup right after the process starts, then STDOUT_Loaded and
        /// STDERR_Loaded before any output is pumped, then Exited from the finally block. Exited
        /// fires even when verification fails, and in that case its process argument is null.
        /// </summary>
        public event ProcessHandler Startup;
        public event ProcessHandler Exited;
        public event PySTDOUTStreamHandler STDOUT_Loaded;

        public event PySTDERRStreamHandler STDERR_Loaded;

        /// <summary>
        /// When set, Call refuses to start the process unless this object's file still holds the
        /// stored text.
        /// </summary>
        private PyCodeDefender codedefender = null;
        public PyCaller()
        {

        }
        public void Dispose()
        {

        }
        public Process Process => proc;
        public PySTDOUTStream STDOUT => stdout;
        public PySTDERRStream STDERR => stderr;

        public Dictionary<string, string> LocalEnvs => localenvs;
        public PyCodeDefender CodeDefender { get => codedefender; set => codedefender = value; }

        /// <summary>
        /// Runs the interpreter synchronously. It returns true once both output pumps finish, and
        /// false if verification, the script check or the process start throws or fails. Each
        /// quoted argument is followed by a space, and the working directory is the interpreter's
        /// own folder. Whatever happens, the finally block tears everything down through Kill and
        /// then raises Exited.
        /// </summary>
        public bool Call(params string[] arguments)
        {
            try
            {
                if (!VerifyPython(EmbeddedPython)) return false;
                proc = new Process();

                var cmd = new StringBuilder();
                foreach (var item in arguments)
                {
                    cmd.AppendFormat("{0} ", QuoteArgument(item));
                }
                proc.StartInfo.FileName = EmbeddedPython;
                proc.StartInfo.Arguments = cmd.ToString();
                proc.StartInfo.WorkingDirectory = Path.GetDirectoryName(EmbeddedPython);
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.RedirectStandardError = true;
                foreach (var env in localenvs)
                {
                    proc.StartInfo.EnvironmentVariables[env.Key] = env.Value;
                }
                // The exception thrown here is caught below, so a changed script makes Call return
                // false without starting the process.
                if(CodeDefender!=null)
                {
                    if(!CodeDefender.Assert()) throw new Exception("可能存在木马篡改文件，小心！");
                }

                proc.Start();
                // Startup handlers run before the stream objects exist. STDOUT_Loaded and
                // STDERR_Loaded handlers get each stream before the pumps begin, so they can set
                // IsStreamEnabled or attach a reader before the first text arrives.
                Startup?.Invoke(this, proc);
                stdout = new PySTDOUTStream();
                STDOUT_Loaded?.Invoke(this, this.stdout);
                stderr = new PySTDERRStream();
                STDERR_Loaded?.Invoke(this, this.stderr);
                // Reads lines until the process exits, then drains the rest with ReadToEnd. Empty
                // lines and the null from end of stream are skipped, and each kept line gets "\n"
                // back before being buffered. Stdout and stderr are read on separate tasks so that
                // neither pipe is left unread while the child writes to the other.
                var taskout = Task.Factory.StartNew(() =>
                {
                    while (!proc.HasExited)
                    {
                        string line = proc.StandardOutput.ReadLine();
                        if (!string.IsNullOrEmpty(line))
                        {
                            stdout.WriteFromPythonSTDOUT(line + "\n");
                        }
                    }
                    string output = proc.StandardOutput.ReadToEnd();
                    if (!string.IsNullOrEmpty(output))
                    {
                        stdout.WriteFromPythonSTDOUT(output + "\n");
                    }
                });
                var taskerr = Task.Factory.StartNew(() =>
                {
                    while (!proc.HasExited)
                    {
                        string line = proc.StandardError.ReadLine();
                        if (!string.IsNullOrEmpty(line))
                        {
                            stderr.WriteFromPythonSTDERR(line + "\n");
                        }
                    }
                    string output = proc.StandardError.ReadToEnd();
                    if (!string.IsNullOrEmpty(output))
                    {
                        stderr.WriteFromPythonSTDERR(output + "\n");
                    }
                });

                // Because each pump finishes only after the process exits and its pipe reaches end
                // of stream, Call returns after all output has been buffered.
                taskout.Wait();
                taskerr.Wait();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Kill sets proc to null, so the process is captured first. Exited handlers
                // receive the object after Kill has already closed it.
                var exitedproc = proc;
                Kill();
                Exited?.Invoke(this, exitedproc);
            }
        }
        /// <summary>
        /// Marks both streams closable so blocked readers return, drops them, then kills and
        /// releases the process. Killing a process that has already exited throws, and the inner
        /// catch swallows that so Close still runs.
        /// </summary>
        public bool Kill()
        {
            try
            {
                stdout?.SetCanClose();
                stdout = null;
                stderr?.SetCanClose();
                stderr = null;
                try
                {
                    proc?.Kill();
                }
                catch { }
                proc?.Close();
                proc = null;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public bool IsExited()
        {
            if (proc == null) return true;
            if (proc.HasExited) return true;
            return false;
        }
    }
    /// <summary>
    /// Assert returns true only when the file, read as UTF-8, exactly equals RawCode. A read
    /// failure, including a null FileName, returns false.
    /// </summary>
    public class PyCodeDefender
    {
        private string filename;
        private string rawcode;

        public string FileName { get => filename; set => filename = value; }
        public string RawCode { get => rawcode; set => rawcode = value; }
        public bool Assert()
        {
            try
            {
                var text = File.ReadAllText(filename, new UTF8Encoding(false));
                return text == rawcode;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
    public class PySTDERRReader : PySTDOUTReader
    {
        public PySTDERRReader(PySTDERRStream _stream) : base(_stream)
        {
        }
    }
    public class PySTDERRStream : PySTDOUTStream
    {
        public override IStreamReader CreateReader()
        {
            return new PySTDERRReader(this);
        }
        public void WriteFromPythonSTDERR(string text)
        {
            base.WriteFromPythonSTDOUT(text);
        }
    }
    /// <summary>
    /// Only ReadLine and ReadLineAsync return data; the other read members return 0 or null. The
    /// read cursor lives in the stream, so two readers on one stream share its lines and neither
    /// sees every line.
    /// </summary>
    public class PySTDOUTReader : IStreamReader, IDisposable
    {
        private PySTDOUTStream stream;
        private Encoding encoding = new UTF8Encoding(false);

        public PySTDOUTReader(PySTDOUTStream _stream)
        {
            this.stream = _stream;
        }
        public void Dispose()
        {
            Close();
        }
        public Encoding CurrentEncoding => encoding;
        /// <summary>
        /// True only once the stream is closable and every buffered line has been taken; before
        /// that, more lines may still arrive.
        /// </summary>
        public bool EndOfStream => stream.CanClose() && stream.EndOfLines;

        public Stream BaseStream => stream;

        /// <summary>
        /// Detaches this reader only; the stream stays open for other readers.
        /// </summary>
        public void Close()
        {
            stream = null;
            encoding = null;
        }
        public void DiscardBufferedData()
        {
        }

        public int Peek()
        {
            return 0;
        }

        public int Read()
        {
            return 0;
        }

        public int Read(char[] buffer, int index, int count)
        {
            return 0;
        }

        public Task<int> ReadAsync(char[] buffer, int index, int count)
        {
            return null;
        }

        public int ReadBlock(char[] buffer, int index, int count)
        {
            return 0;
        }

        public Task<int> ReadBlockAsync(char[] buffer, int index, int count)
        {
            return null;
        }

        public string ReadLine()
        {
            return stream.ReadLine();
        }

        public Task<string> ReadLineAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                return stream.ReadLine();
            });
        }

        public string ReadToEnd()
        {
            return null;
        }

        public Task<string> ReadToEndAsync()
        {
            return null;
        }
    }
    /// <summary>
    /// Holds one output channel in two forms. Complete lines go into a list read through a shared
    /// cursor, and, when IsStreamEnabled is set, raw UTF-8 bytes go into a MemoryStream read
    /// through the Stream API. The MemoryStream object is the lock for the bytes and the canclose
    /// flag, and the instance itself is the lock for the line list and cursor. Readers poll every
    /// 50 ms until data arrives or SetCanClose has run.
    /// </summary>
    public class PySTDOUTStream : Stream, IStreamReaderProvider, IAllLinesProvider
    {
        private MemoryStream stream = new MemoryStream();
        private bool canclose = false;
        private List<string> lines = new List<string>();
        private StringBuilder linenow = new StringBuilder();
        /// <summary>
        /// Off by default, so the byte buffer stays empty and Read waits until close, then returns
        /// 0. Text that arrives before this is switched on never enters the byte buffer.
        /// </summary>
        private bool isstreamenabled = false;

        public bool IsStreamEnabled { get => isstreamenabled; set => isstreamenabled = value; }

        public override bool CanRead
        {
            get
            {
                lock (stream)
                {
                    return stream.CanRead;
                }
            }
        }

        public override bool CanSeek
        {
            get
            {
                lock (stream)
                {
                    return stream.CanSeek;
                }
            }
        }

        public override bool CanWrite
        {
            get
            {
                lock (stream)
                {
                    return stream.CanWrite;
                }
            }
        }

        public override long Length
        {
            get
            {
                lock (stream)
                {
                    return stream.Length;
                }
            }
        }

        public override long Position
        {
            get
            {
                lock (stream)
                {
                    return stream.Position;
                }
            }
            set
            {
                lock (stream)
                {
                    stream.Position = value;
                }
            }
        }

        public override void Flush()
        {
            lock (stream)
            {
                stream.Flush();
            }
        }

        /// <summary>
        /// Blocks, polling every 50 ms, until bytes are buffered or the stream is marked closable.
        /// It returns 0 only in the second case, which Stream callers take as end of stream.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            while (true)
            {
                int readcount = 0;
                lock (stream)
                {
                    readcount = stream.Read(buffer, offset, count);
                    if (readcount > 0) return readcount;
                    if (canclose) return readcount;
                }
                Thread.Sleep(50);
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            lock (stream)
            {
                return stream.Seek(offset, origin);
            }
        }

        public override void SetLength(long value)
        {
        }

        /// <summary>
        /// External writes are discarded; bytes enter only through WriteFromPythonSTDOUT.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
        }
        /// <summary>
        /// Does nothing until SetCanClose has run, so a wrapper that disposes this stream early
        /// cannot close the buffer while the process is still writing.
        /// </summary>
        public override void Close()
        {
            lock (stream)
            {
                if (!canclose) return;
                stream.Close();
            }

            base.Close();
        }

        public virtual IStreamReader CreateReader()
        {
            return new PySTDOUTReader(this);
        }

        public bool EndOfLines
        {
            get
            {
                lock (this)
                {
                    return linepos >= lines.Count;
                }
            }
        }

        int linepos = 0;
        /// <summary>
        /// Polls every 50 ms for the next unread line and advances the shared cursor. It returns
        /// null once the stream is closable and no line was waiting.
        /// </summary>
        internal string ReadLine()
        {
            string line = null;
            while (line == null)
            {
                lock (this)
                {
                    if (linepos < lines.Count)
                    {
                        line = lines[linepos++];
                    }
                }
                if (line != null) break;
                lock (stream)
                {
                    if (canclose) return null;
                }
                Thread.Sleep(50);
            }
            return line;
        }

        public string ReadAllLines()
        {
            lock (this)
            {
                var sb = new StringBuilder();
                foreach (var item in lines)
                {
                    sb.AppendLine(item);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Called by the pump task with each chunk of text. The first "&lt;think&gt;" and the first
        /// "&lt;/think&gt;" in the chunk get a line break on each side, so "ab&lt;think&gt;cd\n"
        /// becomes the lines "ab", "&lt;think&gt;" and "cd". The text is then split into lines:
        /// '\r' is dropped, '\n' completes the line held in linenow, and any other character is
        /// appended to it.
        /// </summary>
        internal void WriteFromPythonSTDOUT(string text)
        {
            int thinkindex = text.IndexOf("<think>");
            if (thinkindex >= 0)
            {
                text = $"{text.SafeSub(0, thinkindex)}\n<think>\n{text.SafeSub(thinkindex + 7)}";
            }
            thinkindex = text.IndexOf("</think>");
            if (thinkindex >= 0)
            {
                text = $"{text.SafeSub(0, thinkindex)}\n</think>\n{text.SafeSub(thinkindex + 8)}";
            }
            if (isstreamenabled)
            {
                var bytes = System.Text.Encoding.UTF8.GetBytes(text);

                lock (stream)
                {
                    // Appends at the end while restoring the read position, so Read continues from
                    // where it stopped.
                    long stay_position = stream.Position;
                    stream.Seek(0, SeekOrigin.End);
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Position = stay_position;

                }
            }
            foreach (var c in text)
            {
                switch (c)
                {
                    case '\r':
                        break;
                    case '\n':
                        lock (this)
                        {
                            lines.Add(linenow.ToString());
                        }
                        linenow.Clear();
                        break;
                    default:
                        linenow.Append(c);
                        break;
                }
            }
        }
        /// <summary>
        /// Takes effect only once: it sets the flag that ends blocking reads, then flushes any
        /// trailing text that never got a line break into the line list.
        /// </summary>
        internal void SetCanClose()
        {
            lock (stream)
            {
                if (canclose) return;
                canclose = true;
            }
            if (linenow.Length > 0)
            {
                lock (this)
                {
                    lines.Add(linenow.ToString());
                }
                linenow.Clear();
            }
        }
        internal bool CanClose()
        {
            lock (stream)
            {
                return canclose;
            }
        }
    }
}
