/*
 * Starts the external waiting-window program when the object is built and drives it through
 * redirected standard input, one line per command: an action name from
 * Enum_DraverioWaitorActionObject, then its value. Dispose sends the close command before
 * releasing the Process object.
 */
namespace Draverio
{
    /// <summary>
    /// 提供启动外部程序Waitor的功能或方法。
    /// </summary>
    public class DraverioWaitor : Draverio.Common.IDraverioWaitor, System.IDisposable
    {
        /// <summary>
        /// Child process started by the constructor; every method below writes to its
        /// StandardInput.
        /// </summary>
        private System.Diagnostics.Process process;

        /// <summary>
        /// 这个东西相当于构造函数。
        /// </summary>
        public DraverioWaitor()
        {
            this.process = new System.Diagnostics.Process();
            this.process.StartInfo.FileName = "DraverioWaitor.exe";
            this.process.StartInfo.RedirectStandardOutput = true;
            this.process.StartInfo.RedirectStandardInput = true;
            // Stream redirection needs UseShellExecute false, and Start runs inside the
            // constructor, so a missing executable throws from the constructor.
            this.process.StartInfo.UseShellExecute = false;
            this.process.Start();
        }

        /// <summary>
        /// 关闭并释放外部程序。
        /// </summary>
        public void Dispose()
        {
            // The close command must be written while the input stream is still open, which is why
            // it comes before Process.Close.
            Close();
            this.process.Close();
        }

        /// <summary>
        /// 写入字符串。
        /// </summary>
        /// <param name="text"></param>
        protected void WriteString(string text)
        {
            byte[] sbt = System.Text.Encoding.UTF8.GetBytes(text);
            // Length-prefixed framing: the UTF-8 byte count goes out as a text line, then the raw
            // bytes, so "你好" is sent as the line "6" followed by six bytes, and embedded newlines
            // stay inside one value.
            this.process.StandardInput.WriteLine(sbt.Length);
            this.process.StandardInput.BaseStream.Write(sbt, 0, sbt.Length);
        }

        /// <summary>
        /// 修改标题。
        /// </summary>
        /// <param name="newtitle"></param>
        public void ChangeTitle(string newtitle)
        {
            this.process.StandardInput.WriteLine("{0} {1}", Common.Enum_DraverioWaitorActionObject.Title, newtitle);
        }

        /// <summary>
        /// 修改进度条上面的小字。
        /// </summary>
        /// <param name="newmessage"></param>
        public void ChangeMessage(string newmessage)
        {
            this.process.StandardInput.WriteLine("{0} {1}", Common.Enum_DraverioWaitorActionObject.Message, newmessage);
        }

        /// <summary>
        /// 修改进度条的进度。
        /// </summary>
        /// <param name="newprogvalue"></param>
        public void ChangeProgressValue(double newprogvalue)
        {
            this.process.StandardInput.WriteLine("{0} {1}", Common.Enum_DraverioWaitorActionObject.ProgressValue, newprogvalue);
        }

        /// <summary>
        /// 直接关闭wtr。
        /// </summary>
        public void Close()
        {
            this.process.StandardInput.WriteLine("{0}", Common.Enum_DraverioWaitorActionObject.Close);
        }
    }
}
