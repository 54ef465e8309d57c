/*
 * Starts a separate DraverioWaitor.exe process with redirected standard input and output, then
 * drives it by writing one text command per line to its standard input. Each command is an action
 * name from Common.Enum_DraverioWaitorActionObject followed by an optional argument. The process
 * is started in the constructor, so every command method expects it to already be running.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace Draverio
{
    public class DraverioWaitor : Common.IDraverioWaitor, IDisposable
    {
        private Process process;

        /// <summary>
        /// Starting the process here means an instance is usable as soon as it is constructed.
        /// </summary>
        public DraverioWaitor()
        {
            process = new Process();
            this.process.StartInfo.FileName = "DraverioWaitor.exe";
            this.process.StartInfo.RedirectStandardOutput = true;
            this.process.StartInfo.RedirectStandardInput = true;
            this.process.StartInfo.UseShellExecute = false;
            this.process.Start();
        }

        public void Dispose()
        {
            // Sends the Close command first, while standard input is still open, and only then
            // releases the process handle.
            this.Close();
            this.process.Close();
        }

        protected void WriteString(string text)
        {
            var textbyte = Encoding.UTF8.GetBytes(text);
            // Writes the byte length as decimal text on a line of its own, then the raw UTF-8 bytes.
            this.process.StandardInput.WriteLine(textbyte.Length);
            this.process.StandardInput.BaseStream.Write(textbyte, 0, textbyte.Length);
        }

        public void ChangeTitle(string newtitle)
        {
            // The enum value is formatted as its member name, so each line reads as the action
            // name, a space, then the argument text.
            this.process.StandardInput.WriteLine("{0} {1}", Common.Enum_DraverioWaitorActionObject.ChangeTitle, newtitle);
        }

        public void ChangeMessage(string newmessage)
        {
            this.process.StandardInput.WriteLine("{0} {1}", Common.Enum_DraverioWaitorActionObject.ChangeMessage, newmessage);
        }

        public void ChangeProgressValue(double newprogvalue)
        {
            this.process.StandardInput.WriteLine("{0} {1}", Common.Enum_DraverioWaitorActionObject.ChangeProgressValue, newprogvalue);
        }

        public void Close()
        {
            this.process.StandardInput.WriteLine("{0}", Common.Enum_DraverioWaitorActionObject.Close);
        }
    }
}
