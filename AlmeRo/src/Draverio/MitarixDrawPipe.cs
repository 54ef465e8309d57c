/*
 * Exchanges short text commands with a drawing program over a pair of Windows pipe handles taken
 * from App.MitarixDrawStartInfo. Each Handle call copies waiting pipe bytes into a ring buffer,
 * then advances a small parser: a four-byte command word selects an event format, and that format
 * lists the length-prefixed arguments to read before OnReceived is raised. The parser keeps its
 * progress in a MitarixDrawPipeReadStatus, so an event can be assembled over many calls as bytes
 * arrive. Send writes only the command token and records the time, and After uses that time to
 * space sends at least senddelay milliseconds apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Draverio.Common.Threads;
using Draverio.Common;
using System.Runtime.InteropServices;
using System.Threading;
using Draverio.Common.AIO;
using System.Diagnostics;

namespace Draverio
{
    public class MitarixDrawPipe : MThread, IMitarixDrawPipe
    {
        /// <summary>
        /// Maps each event to the token written on the pipe; Add throws on a repeated key, so each
        /// event is listed once.
        /// </summary>
        private static Dictionary<MitarixDrawPipeEvent, string> E2S = new Dictionary<MitarixDrawPipeEvent, string>();
        /// <summary>
        /// Reverse lookup from a received word to its event; ToDictionary throws if two events
        /// share a token.
        /// </summary>
        private static Dictionary<string, MitarixDrawPipeEvent> S2E = new Dictionary<string, MitarixDrawPipeEvent>();
        private static Dictionary<MitarixDrawPipeEvent, MitarixDrawPipeEventFormat> E2F = new Dictionary<MitarixDrawPipeEvent, MitarixDrawPipeEventFormat>();

        static MitarixDrawPipe()
        {
            E2S.Add(MitarixDrawPipeEvent.BARS, "MITARIX1");
            E2S.Add(MitarixDrawPipeEvent.BROWSER, "MITARIX7");
            E2S.Add(MitarixDrawPipeEvent.DELETE, "MITARIX2");
            E2S.Add(MitarixDrawPipeEvent.DRAW, "MITARIX3");
            E2S.Add(MitarixDrawPipeEvent.DSELECT, "MITARIX4");
            E2S.Add(MitarixDrawPipeEvent.HELLO, "MITARIX5");
            E2S.Add(MitarixDrawPipeEvent.HIDE, "MITARIX6");
            E2S.Add(MitarixDrawPipeEvent.INVERT, "MITARIX8");
            E2S.Add(MitarixDrawPipeEvent.JOIN, "MITARIX9");
            E2S.Add(MitarixDrawPipeEvent.LINES, "SAMA");
            E2S.Add(MitarixDrawPipeEvent.LOADED, "SAMB");
            E2S.Add(MitarixDrawPipeEvent.MOUSE, "SAMC");
            E2S.Add(MitarixDrawPipeEvent.MOVE, "SAMD");
            E2S.Add(MitarixDrawPipeEvent.OPEN, "SAME");
            E2S.Add(MitarixDrawPipeEvent.PAGE, "SAMF");
            E2S.Add(MitarixDrawPipeEvent.PLCOPY, "SAMG");
            E2S.Add(MitarixDrawPipeEvent.REPEAT, "SAMH");
            E2S.Add(MitarixDrawPipeEvent.REPORT, "SAMI");
            E2S.Add(MitarixDrawPipeEvent.RUN, "SAMJ");
            E2S.Add(MitarixDrawPipeEvent.SAMBARS, "SAMK");
            E2S.Add(MitarixDrawPipeEvent.SAMLINE, "SAML");
            E2S.Add(MitarixDrawPipeEvent.SAMSAVE, "SAMM");
            E2S.Add(MitarixDrawPipeEvent.SAVE, "SAMN");
            E2S.Add(MitarixDrawPipeEvent.SELECT, "SAMO");
            E2S.Add(MitarixDrawPipeEvent.SETC, "SAMP");
            E2S.Add(MitarixDrawPipeEvent.PRINT, "SAMQ");
            E2S.Add(MitarixDrawPipeEvent.STATION, "SAMR");
            E2S.Add(MitarixDrawPipeEvent.TOPLC, "SAMS");
            E2S.Add(MitarixDrawPipeEvent.TOTEXT, "SAMT");
            E2S.Add(MitarixDrawPipeEvent.UNDELETE, "SAMU");
            E2S.Add(MitarixDrawPipeEvent.UPLOAD, "SAMV");
            E2S.Add(MitarixDrawPipeEvent.QUIT, "ENDSAM");
            // Builds one reusable argument format per event, so Handle never constructs formats
            // while parsing.
            E2F = E2S.ToDictionary(kvp => kvp.Key, kvp => new MitarixDrawPipeEventFormat(kvp.Key));
            S2E = E2S.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        public static extern int PeekNamedPipe(IntPtr hFile, byte[] lpBuffer, int nBufferSize, ref int lpBytesRead, ref int lpTotalBytesAvail, ref int lpBytesLeftThisMessage);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        public static extern int ReadFile(IntPtr hFile,byte[] lpBuffer,int nNumberOfBytesToRead ,ref int lpNumberOfBytesRead,IntPtr lpOverlapped);
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        public static extern int WriteFile(IntPtr hFile, string lpBuffer, int nNumberOfBytesToWrite, ref int lpNumberOfBytesWrite, IntPtr lpOverlapped);
        /// <summary>
        /// Staging buffer for a single ReadFile call; its bytes are then copied into the ring.
        /// </summary>
        private byte[] pipebuf = new byte[1024];
        /// <summary>
        /// Ring buffer of received bytes: recvbuf_start is the next byte to consume and recvbuf_end
        /// the next free slot, and equal indices mean empty.
        /// </summary>
        private byte[] recvbuf = new byte[1024];
        /// <summary>
        /// Updated by Send and read by After to throttle the loop after a write.
        /// </summary>
        DateTime lastsendtime = DateTime.Now;
        /// <summary>
        /// ms
        /// </summary>
        int senddelay = 500;
        #region 构造
        public MitarixDrawPipe()
            : base("HMI软件管道通信", true, false, ThreadPriority.Normal)
        {
            base.TimeSpan = 20;
        }
        #endregion
        /// <summary>
        /// 接收缓冲 起点
        /// </summary>
        int recvbuf_start = 0;
        /// <summary>
        /// 接收缓冲 终点
        /// </summary>
        int recvbuf_end = 0;
        /// <summary>
        /// Null while waiting for a command word; otherwise holds the event being parsed and the
        /// arguments read so far.
        /// </summary>
        MitarixDrawPipeReadStatus readstatus;
        #region 线程动作
        protected override void Handle()
        {
            if (App.MitarixDrawStartInfo == null) return;

            IntPtr hi = App.MitarixDrawStartInfo.HIPipe;
            IntPtr ho = App.MitarixDrawStartInfo.HOPipe;
            int bytesread = 0;
            int avl = 0;
            int bleft = 0;
            // Reads only when PeekNamedPipe reports bytes waiting, so ReadFile does not block the
            // thread on an empty pipe, and no more than the ring has room for; one slot stays
            // free, so a full ring never looks empty.
            int room = recvbuf.Length - 1 - ((recvbuf_end - recvbuf_start + recvbuf.Length) % recvbuf.Length);
            // Example of room: with start 10 and end 5 the ring holds (5 - 10 + 1024) % 1024 =
            // 1019 bytes, leaving 1024 - 1 - 1019 = 4 free.
            if (room > 0 && PeekNamedPipe(hi, null, 0, ref bytesread, ref avl, ref bleft) != 0 && avl > 0)
            {
                ReadFile(hi, this.pipebuf, Math.Min(this.pipebuf.Length, room), ref bytesread, IntPtr.Zero);
                // Each byte is appended at the ring's end index, which wraps to 0 at the buffer
                // length.
                for (int i = 0; i < bytesread; i++)
                {
                    recvbuf[recvbuf_end++] = pipebuf[i];
                    if (recvbuf_end >= recvbuf.Length) recvbuf_end = 0;
                }
            }

            string word = null;

            // Any four bytes are consumed here, and a word not found in S2E is dropped, so the
            // parser skips ahead four bytes at a time until a known token appears.
            if (readstatus == null && ReadRecvBuf(4, out word) && !string.IsNullOrEmpty(word))
            {
                MitarixDrawPipeEvent e = MitarixDrawPipeEvent.BARS;
                MitarixDrawPipeEventFormat sz = null;
                if (S2E.TryGetValue(word, out e) && E2F.TryGetValue(e, out sz))
                {
                    this.readstatus = new MitarixDrawPipeReadStatus();
                    readstatus.Event = sz;
                    readstatus.Index = 0;
                    readstatus.SubIndex = 0;
                }
            }
            // This check runs before argument parsing, so an event with no arguments fires on the
            // same call that read its word, while an event whose last argument completes below
            // fires on the next call.
            if (readstatus != null && readstatus.Index >= readstatus.Event.ArgFormats.Count())
            {
                MitarixDrawPipeEventArgs arg = new MitarixDrawPipeEventArgs(readstatus.Event.E, readstatus.Args.ToArray());

                string s;
                if (E2S.TryGetValue(arg.E, out s))
                {
                    App.Log.Write("Pipe Receive {0}({1}) from HANDLE 0x{2:X8}", s, arg, (uint)hi.ToInt32());
                    Trace.WriteLine(string.Format("Pipe Receive {0}({1}) from HANDLE 0x{2:X8}", s, arg, (uint)hi.ToInt32()));
                    foreach (string p in arg.Args)
                    {
                        App.Log.Write(" {0}", p);
                    }
                    App.Log.WriteLine();
                }
                // Raised on the thread running Handle; readstatus is cleared only after
                // subscribers return.
                if (OnReceived != null) OnReceived(this, arg);
                this.readstatus = null;
            }

            if (readstatus != null)
            {
                // Each call does at most one parsing step: SubIndex 0 reads the four-digit length
                // and SubIndex 1 reads the body, so "0005HELLO" yields length 5 and then the
                // argument "HELLO".
                SawDrawPipeArgReadFormat format = readstatus.Event.ArgFormats[readstatus.Index];
                switch (format)
                {
                    case SawDrawPipeArgReadFormat.Size4AndString:
                    case SawDrawPipeArgReadFormat.NullOrSize4AndString:
                        if (readstatus.SubIndex == 0)
                        {
                            if (format == SawDrawPipeArgReadFormat.NullOrSize4AndString)
                            {
                                byte firstbyte = 0;
                                // The argument counts as absent when the next byte is not an ASCII
                                // digit or the ring is empty; that byte is not consumed, so it
                                // stays available.
                                if (!PeekRecvBuf(out firstbyte) || firstbyte < '0' || firstbyte > '9')
                                {
                                    readstatus.Args.Add(null);
                                    readstatus.Index++;
                                    break;
                                }
                            }
                            // When fewer than four bytes are buffered nothing is consumed and the
                            // same step is retried on a later call.
                            if (ReadRecvBuf(4, out word))
                            {
                                int sz = 0;
                                // A negative length or one that does not parse stores null, and
                                // the four length bytes are already consumed; a length must also
                                // be below the ring size, since a longer body could never be
                                // buffered whole.
                                if (int.TryParse(word, out sz) && sz >= 0 && sz < recvbuf.Length)
                                {
                                    readstatus.WordSize = sz;
                                    readstatus.SubIndex++;
                                }
                                else
                                {
                                    readstatus.Args.Add(null);
                                    readstatus.Index++;
                                }
                            }

                        }
                        else if (readstatus.SubIndex == 1)
                        {
                            // The length counts bytes, not characters, so a multibyte body decodes
                            // to a shorter string.
                            if (ReadRecvBuf(readstatus.WordSize, out word))
                            {
                                readstatus.Args.Add(word);
                                readstatus.Index++;
                                readstatus.SubIndex = 0;
                            }
                        }
                        else
                        {
                            // SubIndex only ever holds 0 or 1 here; any other value stores null
                            // and restarts at the length step.
                            readstatus.Args.Add(null);
                            readstatus.Index++;
                            readstatus.SubIndex = 0;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
        #region 覆盖
        /// <summary>
        /// Example: if the last send was 120 ms ago, this sleeps 380 ms so writes stay at least 500
        /// ms apart.
        /// </summary>
        protected override void After()
        {
            TimeSpan ts = DateTime.Now - lastsendtime;
            double span = ts.TotalMilliseconds;
            if (span < senddelay) Thread.Sleep((int)(senddelay - span));
            base.After();
        }
        #endregion
        /// <summary>
        /// Returns the next byte without advancing recvbuf_start; false when the ring is empty.
        /// </summary>
        protected bool PeekRecvBuf(out byte b)
        {
            b = 0;
            if (recvbuf_end == recvbuf_start)
                return false;
            b = recvbuf[recvbuf_start];
            return true;
        }
        /// <summary>
        /// Consumes exactly sz bytes and decodes them as text, or returns false with word empty and
        /// the ring untouched when fewer than sz bytes are buffered.
        /// </summary>
        protected bool ReadRecvBuf(int sz, out string word)
        {
            int size = recvbuf_end - recvbuf_start;
            if (size < 0) size += recvbuf.Length;
            word = string.Empty;
            if (sz > size) return false;

            byte[] data = new byte[sz];
            // When the data wraps, the tail segment is copied first and the remainder from index
            // 0; with 1024 slots, start 1020 and sz 6, four bytes come from 1020 and two from 0,
            // leaving start at 2.
            if (recvbuf_end < recvbuf_start)
            {
                Array.Copy(this.recvbuf, recvbuf_start, data, 0, Math.Min(recvbuf.Length - recvbuf_start, sz));
                recvbuf_start += sz;
                if (recvbuf_start >= recvbuf.Length)
                {
                    recvbuf_start -= recvbuf.Length;
                    Array.Copy(this.recvbuf, 0, data, sz - recvbuf_start, recvbuf_start);
                }
            }
            else
            {
                Array.Copy(this.recvbuf, recvbuf_start, data, 0, sz);
                recvbuf_start += sz;
            }

            // UTF-8 is used only for the DRAW_Pro version; otherwise Encoding.Default decodes the
            // bytes.
            Encoding en = Encoding.Default;
            if (App.MitarixDrawStartInfo?.Version == MitarixDrawVersion.DRAW_Pro)
            {
                en = Encoding.UTF8;
            }
            else
            {
                en = Encoding.Default;
            }

            word = en.GetString(data);
            return true;
        }

        /// <summary>
        /// Only the event token is written; an event with no token writes nothing and leaves
        /// lastsendtime unchanged.
        /// </summary>
        public void Send(MitarixDrawPipeEvent ev, params object[] args)
        {
            if (App.MitarixDrawStartInfo == null) return;
            IntPtr ho = App.MitarixDrawStartInfo.HOPipe;
            string w = null;
            int bytesw = 0;

            if (E2S.TryGetValue(ev, out w))
            {
                App.Log.WriteLine("Pipe Send {0}({1}) to HANDLE 0x{2:X8}", w, ev, (uint)ho.ToInt32());
                Trace.WriteLine(string.Format("Pipe Send {0}({1}) to HANDLE 0x{2:X8}", w, ev, (uint)ho.ToInt32()));
                // The string is marshalled as ANSI, so w.Length gives the byte count for these
                // ASCII tokens.
                WriteFile(ho, w, w.Length, ref bytesw, IntPtr.Zero);
                this.lastsendtime = DateTime.Now;
            }
        }

        public event MitarixDrawPipeEventHandler OnReceived;
    }

    /// <summary>
    /// Lists the argument formats expected after an event's command word; events not named in the
    /// switch take no arguments.
    /// </summary>
    public class MitarixDrawPipeEventFormat
    {
        private MitarixDrawPipeEvent e;
        private List<SawDrawPipeArgReadFormat> argformats = new List<SawDrawPipeArgReadFormat>();
        public MitarixDrawPipeEventFormat(MitarixDrawPipeEvent _e)
        {
            e = _e;
            switch (e)
            {
                case MitarixDrawPipeEvent.BARS: case MitarixDrawPipeEvent.LOADED:
                    argformats.Add(SawDrawPipeArgReadFormat.Size4AndString);
                    argformats.Add(SawDrawPipeArgReadFormat.Size4AndString);
                    break;
                case MitarixDrawPipeEvent.BROWSER: case MitarixDrawPipeEvent.HIDE:
                    argformats.Add(SawDrawPipeArgReadFormat.Size4AndString);
                    break;
                // These events carry one optional argument that may be missing from the stream
                // entirely.
                case MitarixDrawPipeEvent.DELETE: case MitarixDrawPipeEvent.MOVE:
                    argformats.Add(SawDrawPipeArgReadFormat.NullOrSize4AndString);
                    break;
            }
        }
        public MitarixDrawPipeEvent E
        {
            get{return e;}
        }
        public List<SawDrawPipeArgReadFormat> ArgFormats
        {
            get { return argformats; }
        }
    }
    /// <summary>
    /// Mutable parser progress for one incoming event: Index selects the next entry in
    /// Event.ArgFormats, SubIndex the step within it, and WordSize the body length read at step 0.
    /// </summary>
    public class MitarixDrawPipeReadStatus
    {
        public MitarixDrawPipeEventFormat Event;
        public int Index;
        public int SubIndex;
        public int WordSize;
        /// <summary>
        /// Filled in ArgFormats order with null for absent or invalid arguments, so its count
        /// matches Index.
        /// </summary>
        public readonly List<string> Args = new List<string>();
    }
}
