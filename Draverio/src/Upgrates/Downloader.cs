/*
 * Downloads one URL to a local file on a worker task and exposes its progress as plain properties
 * for polling. WorkAsync opens the response, copies the stream into the file in buffer-sized reads
 * and counts bytes as it goes. Roughly every 50 ms it also recomputes the speed. Its finally block
 * always sets the completed flag, so IsCompleted means "finished" whether or not the download
 * worked; the task's bool result tells success.
 */
using Draverio.Common;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Draverio.Upgrates
{
    /// <summary>
    /// 下载器
    /// </summary>
    public class Downloader
    {
        private string downloadurl;
        private string savefilename;

        /// <summary>
        /// Starts at -1, then takes the response's ContentLength, which is also -1 when the server
        /// sends no length.
        /// </summary>
        private long bytessize;
        private long bytesdone;
        /// <summary>
        /// Bytes per second, measured over the last sampling window.
        /// </summary>
        private long downloadvelocity;
        private bool iscompleted;

        /// <summary>
        /// Sent as the User-Agent header when the request is an HTTP request.
        /// </summary>
        public static string[] ExplorerHeaders = new string[]
        {
            "Mozilla/5.0 (Windows NT 6.3; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36"
        };

        /// <summary>
        /// 缓冲包大小（越大就说明包越多，下载速度越快！！！）
        /// 这个效能就比较差！！！
        /// </summary>
        public static int PackageSize = sizeof(long) * 128;    /// 1024 bytes！！！

        public Downloader(string _downloadurl, string _savefilename)
        {
            this.downloadurl = _downloadurl;
            this.savefilename = _savefilename;

            this.bytessize = -1;
            this.bytesdone = 0;
            this.downloadvelocity = 0;
            this.iscompleted = false;
        }

        /// <summary>
        /// 获取下载地址
        /// </summary>
        private string DownloadUrl { get { return this.downloadurl; } }

        /// <summary>
        /// 获取保存的文件名
        /// </summary>
        public string SaveFileName { get { return this.savefilename; } }

        /// <summary>
        /// 文件大小
        /// </summary>
        public long BytesSize { get { return this.bytessize; } }

        /// <summary>
        /// 已经下载的部分
        /// </summary>
        public long BytesDone { get { return this.bytesdone; } }

        /// <summary>
        /// 下载速度
        /// </summary>
        public long DownloadVelocity { get { return this.downloadvelocity; } }

        /// <summary>
        /// 是否下载完成
        /// </summary>
        public bool IsCompleted { get { return this.iscompleted; } }

        /// <summary>
        /// 工作
        /// </summary>
        public async Task<bool> WorkAsync()
        {
            {
                // Once one run has finished, later calls return true without downloading again.
                if (this.iscompleted)
                {
                    return true;
                }
            }
            // StartNew moves the blocking network and file I/O off the caller's thread; awaiting
            // it gives the inner bool.
            return await Task.Factory.StartNew<bool>(() =>
            {
                System.Net.WebRequest request = null;
                System.IO.Stream responsestream = null;
                System.IO.FileStream savestream = null;

                System.Diagnostics.Stopwatch stopwatch = null;
                // e1 holds the byte count at the last speed sample, e that sample's time in ms,
                // and e2 the current time.
                long e1 = 0;
                long e = 0;
                long e2 = 0;
                // The buffer size is read from PackageSize when the task starts, so changing that
                // static value affects only downloads that start afterwards.
                byte[] buffer = new byte[PackageSize];
                try
                {
                    // 创建链接
                    request = System.Net.WebRequest.Create(this.downloadurl);
                    if (request is System.Net.HttpWebRequest)
                    {
                        (request as System.Net.HttpWebRequest).UserAgent = ExplorerHeaders[0];
                    }
                    // GetResponse blocks until headers arrive; an HTTP request with an error
                    // status throws, and control goes to the catch.
                    System.Net.WebResponse response = request.GetResponse();
                    responsestream = response.GetResponseStream();
                    // The file is created, overwriting any existing one, only after a response is
                    // received.
                    savestream = System.IO.File.Create(this.savefilename);

                    this.bytessize = response.ContentLength;
                    this.bytesdone = 0;
                    this.downloadvelocity = 0;

                    stopwatch = new System.Diagnostics.Stopwatch();
                    stopwatch.Start();

                    e1 = 0;
                    e = stopwatch.ElapsedMilliseconds;

                    // 开始下载！！！
                    while (true)
                    {
                        /// 尝试读取一段包
                        int rcv = buffer.Length;

                        /// 读取数据
                        int read = responsestream.Read(buffer, 0, rcv);
                        // Read returns 0 at the end of the stream, which ends the loop normally.
                        if (read <= 0)
                        {
                            break;
                        }

                        /// 写入数据
                        savestream.Write(buffer, 0, read);

                        /// 获取当前时间
                        e2 = stopwatch.ElapsedMilliseconds;

                        this.bytesdone += read;

                        /// 检查是否更新速度
                        if (e2 - e >= 50)
                        {
                            // Example: 20480 bytes read since the last sample, 64 ms after it,
                            // gives 20480 * 1000 / 64 = 320000 bytes/s.
                            this.downloadvelocity = (int)((this.bytesdone - e1) * 1000 / (e2 - e));
                            e = e2;
                            e1 = this.bytesdone;
                        }
                    }
                    return true;
                }
                catch (Exception exce)
                {
                    // The task runs off the UI thread, so the message is shown through the main
                    // window's dispatcher before the task returns false.
                    App.MW.DispatcherInvoke(() =>
                    {
                        App.MW.ShowUnder(exce.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Warnning);
                    });
                    return false;
                }
                finally
                {
                    // Runs on success and failure alike: it stops the timer and closes the streams
                    // that were opened before completion is flagged.
                    stopwatch?.Stop();

                    /// 关闭流
                    if (responsestream != null)
                    {
                        responsestream.Close();
                    }
                    if (savestream != null)
                    {
                        savestream.Close();
                    }

                    /// 标记为完成
                    this.iscompleted = true;
                }
            });
        }
    }
}
