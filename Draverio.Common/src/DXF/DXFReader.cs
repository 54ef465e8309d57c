/*
 * Reads a DXF file as a sequence of group-code and value line pairs; each MoveNext consumes two
 * lines into CurrentCode and CurrentValue. If the file cannot be opened, Reader stays null and
 * Close does nothing.
 */
namespace Draverio.Common.DXF
{
    using System;
    using System.IO;

    public class DXFReader
    {
        public int CurrentCode;
        public string CurrentValue;
        public StreamReader Reader = null;

        public DXFReader(string filename)
        {
            try
            {
                this.Reader = new StreamReader(filename);
            }
            catch (Exception)
            {
            }
        }

        public void MoveNext()
        {
            this.CurrentCode = Convert.ToInt32(this.Reader.ReadLine());
            this.CurrentValue = this.Reader.ReadLine();
        }

        public void Close()
        {
            this.Reader?.Close();
        }
    }
}
