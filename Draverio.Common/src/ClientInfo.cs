/*
 * Holds the state of one named-pipe client: its program ID, the server pipe stream, 10000-byte
 * input and output buffers, a writing flag and a queue of messages waiting to be sent. The class
 * only stores this state and has no locking of its own. Callers that fill the queue and change
 * Writing must coordinate with each other.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;

namespace Draverio.Common
{
    /// <summary>
    /// 软件间交流中关于单个客户端的信息。
    /// </summary>
    public class ClientInfo : IDisposable
    {
        private UInt32 appid;
        private NamedPipeServerStream stream;
        private byte[] bufin;
        private byte[] bufout;
        /// <summary>
        /// The constructor sets this to false; after that only callers change it through Writing.
        /// </summary>
        private Boolean writing;
        private Queue<AppInteractionMessage> writequeue;
        private Boolean isdisposed;

        /// <summary>
        /// 获取或设置客户端的程序ID。
        /// </summary>
        public UInt32 AppID
        {
            get { return appid; }
            set { appid = value; }
        }

        /// <summary>
        /// 获取通信管道。
        /// </summary>
        public NamedPipeServerStream Stream
        {
            get { return stream; }
        }

        /// <summary>
        /// 读取数据的数据缓冲区。
        /// </summary>
        public Byte[] BufIn
        {
            get { return bufin; }
        }

        /// <summary>
        /// 写入数据的数据缓冲区。
        /// </summary>
        public Byte[] BufOut
        {
            get { return bufout; }
        }

        /// <summary>
        /// 获取或设置当前客户端是否正在写入。
        /// </summary>
        public Boolean Writing
        {
            get { return writing; }
            set { writing = value; }
        }

        /// <summary>
        /// 写入队列。
        /// </summary>
        public Queue<AppInteractionMessage> WriteQuene
        {
            get { return writequeue; }
        }

        /// <summary>
        /// 创建一个新的实例，该实例含有指定的程序ID 和通信管道。
        /// </summary>
        /// <param name="_appid">程序ID。</param>
        /// <param name="_stream">通信管道。</param>
        public ClientInfo(UInt32 _appid, NamedPipeServerStream _stream)
        {
            // Both buffers are allocated once per client, and BufIn and BufOut always return these
            // same arrays.
            appid = _appid; stream = _stream; bufin = new Byte[10000]; bufout = new Byte[10000]; writing = false; writequeue = new Queue<AppInteractionMessage>();
        }

        /// <summary>
        /// 获取当前关于客户端的信息对象是否已经被回收。
        /// </summary>
        public Boolean IsDisposed
        {
            get { return isdisposed; }
        }

        /// <summary>
        /// 回收当前关于客户端的信息。
        /// </summary>
        public void Dispose()
        {
            // The flag is set before the stream is closed. The stream field becomes null, so
            // Stream returns null after Dispose, and a second Dispose only sets the flag again.
            isdisposed = true;
            if (stream != null) { stream.Close(); stream = null; }
        }
    }
}
