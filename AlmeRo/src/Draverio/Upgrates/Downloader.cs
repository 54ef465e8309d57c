/*
 * Downloads one URL to a file on a worker task and exposes progress counters that other code can
 * poll while it runs. WorkAsync opens a web request, sending a browser User-Agent for HTTP,
 * creates the target file, and copies the response in PackageSize-byte chunks, adding to BytesDone
 * after each chunk and recomputing DownloadVelocity at most every 50 ms. An error is shown on the
 * main window's message bar and yields false. In every case the streams are closed and IsCompleted
 * is set, after which WorkAsync returns true at once without downloading again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Draverio.Common.MessageBoxs;

namespace Draverio.Upgrates
{
    /// <summary>
    /// One instance serves one download; its counter fields are written by the worker task and read
    /// by whichever thread polls the properties.
    /// </summary>
    public class Downloader
    {
        #region constructors

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="_downloadurl"></param>
        /// <param name="_savefilename"></param>
        public Downloader(string _downloadurl, string _savefilename)
        {
            downloadurl = _downloadurl;
            savefilename = _savefilename;

            // -1 marks the size as unknown until a response arrives; it can stay -1 when the
            // response gives no content length.
            bytessize = -1L;
            bytesdone = 0L;
            downloadvelocity = 0L;
            // False until a WorkAsync run finishes, whether it succeeded or failed.
            iscompleted = false;
        }

        #endregion

        #region 资源

        /// <summary>
        /// explorer headers
        /// </summary>
        public static string[] ExplorerHeaders = new[]
            {
                "Mozilla/5.0 (Windows NT 6.3; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36",
            };
        /// <summary>
        /// package size
        /// </summary>
        public static int PackageSize = 1024;

        #endregion

        #region 属性

        /// <summary>
        /// download url
        /// </summary>
        private string DownloadUrl
        {
            get
            {
                return downloadurl;
            }
        }
        /// <summary>
        /// save file name
        /// </summary>
        public string SaveFileName
        {
            get
            {
                return savefilename;
            }
        }
        /// <summary>
        /// bytes size
        /// </summary>
        public long BytesSize
        {
            get
            {
                return bytessize;
            }
        }
        /// <summary>
        /// bytes done
        /// </summary>
        public long BytesDone
        {
            get
            {
                return bytesdone;
            }
        }
        /// <summary>
        /// download velocity
        /// </summary>
        public long DownloadVelocity
        {
            get
            {
                return downloadvelocity;
            }
        }
        /// <summary>
        /// is completed
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                return iscompleted;
            }
        }

        #endregion

        #region 刀

        /// <summary>
        /// work
        /// </summary>
        /// <returns></returns>
        public async Task<bool> WorkAsync()
        {
            // check status
            if (iscompleted)
            {
                // A finished downloader returns true without starting another task.
                return true;
            }

            // The blocking request and copy run on a thread-pool thread; awaiting gives the
            // lambda's true or false.
            return await Task.Factory.StartNew(() =>
            {
                // works
                System.Net.WebRequest krequest = null;
                // The handles are declared outside the try so the finally block can close whatever
                // was opened before a failure.
                Stream ksrcstream = null;
                FileStream kdststream = null;
                Stopwatch kwatch = null;

                // klastspan holds the byte count and klastbytes the elapsed milliseconds at the
                // last velocity mark.
                long klastspan = 0;
                long klastbytes = 0;
                long kwatchtmp;

                // PackageSize is read once here, so changing the static only affects later
                // downloads.
                var kbuf = new byte[PackageSize];

                try
                {
                    // make request
                    krequest = System.Net.WebRequest.Create(downloadurl);

                    // set the http headers
                    if (krequest is System.Net.HttpWebRequest)
                    {
                        (krequest as System.Net.HttpWebRequest).UserAgent = ExplorerHeaders[0];
                    }

                    // get response
                    var kresponse = krequest.GetResponse();
                    // Reading starts only after the response arrived; GetResponse throws for
                    // failed requests, which lands in the catch.
                    ksrcstream = kresponse.GetResponseStream();

                    // create file stream
                    kdststream = File.Create(savefilename);

                    // refresh the members
                    bytessize = kresponse.ContentLength;
                    // The counters restart for this transfer, and BytesSize now takes the
                    // response's content length.
                    bytesdone = 0L;
                    downloadvelocity = 0L;

                    // create the watch
                    kwatch = new Stopwatch();

                    // start
                    kwatch.Start();

                    // mark
                    klastspan = 0L;
                    // The first time mark is 0 ms, taken right after the watch starts.
                    klastbytes = kwatch.ElapsedMilliseconds;

                    int kcount;

                    // read into the buffer
                    while ((kcount = ksrcstream.Read(kbuf, 0, kbuf.Length)) > 0)
                    {
                        // Only kcount bytes are written, since the last read can fill less than
                        // the whole buffer.
                        kdststream.Write(kbuf, 0, kcount);

                        // set the current timespan
                        kwatchtmp = kwatch.ElapsedMilliseconds;

                        // refresh the members
                        bytesdone += kcount;

                        // 50 ticks
                        if ((kwatchtmp - klastbytes) >= 50L)
                        {
                            // set down load velocity
                            downloadvelocity = (int)(((bytesdone - klastspan) * 1000L) / (kwatchtmp - klastbytes));

                            // reset marker
                            klastbytes = kwatchtmp;
                            // Velocity is bytes since the mark times 1000 over milliseconds since
                            // the mark: 40,960 bytes in 80 ms gives 512,000 bytes per second. Both
                            // baselines then move here, so the next interval starts fresh, and
                            // chunks read in under 50 ms just accumulate.
                            klastspan = bytesdone;
                        }
                    }

                    // Read returned 0, meaning the response stream has ended and every byte has
                    // been written.
                    return true;
                }
                catch (Exception exce)
                {
                    // The handler runs on the worker thread, so the message is passed through the
                    // main window's dispatcher before it is shown.
                    Draverio.Common.App.MW.DispatcherInvoke(() => Draverio.Common.App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.Error));

                    // The finally block still runs, closing the streams and marking the downloader
                    // completed.
                    return false;
                }
                finally
                {
                    // stop the watch
                    kwatch?.Stop();

                    // close the stream
                    ksrcstream?.Close();
                    // Closing the file stream flushes any buffered bytes to disk; the completed
                    // flag is set after both streams are closed.
                    kdststream?.Close();

                    // completed
                    iscompleted = true;
                }
            });
        }

        #endregion

        #region 财产

        /// <summary>
        /// download url
        /// </summary>
        string downloadurl;
        /// <summary>
        /// save file path
        /// </summary>
        string savefilename;

        /// <summary>
        /// file size
        /// </summary>
        long bytessize;
        /// <summary>
        /// done
        /// </summary>
        long bytesdone;
        /// <summary>
        /// download velocity
        /// </summary>
        long downloadvelocity;
        /// <summary>
        /// is completed
        /// </summary>
        bool iscompleted;

        #endregion
    }
}
