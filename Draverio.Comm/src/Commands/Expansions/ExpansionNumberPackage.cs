/*
 * Reads a count of expansions from a reply. After the base read, the first payload byte becomes
 * ExpansionNumber, so the value ranges from 0 to 255.
 */
using Draverio.Common.Comm;

namespace Draverio.Comm.Commands.Expansions
{
    public class ExpansionNumberPackage : F0F1F2Package
    {
        public override byte HandleCode
        {
            get { return 0x82; }
        }

        public override int SizeOfRead
        {
            get { return 9; }
        }

        #region 属性

        private int expansionnumber;
        public int ExpansionNumber
        {
            get { return expansionnumber; }
            set { expansionnumber = value; }
        }

        #endregion

        protected override void _Read(byte[] data, int start, int count)
        {
            base._Read(data, start, count);
            // Only one byte is read, even though ExpansionNumber is an int.
            expansionnumber = data[start];
        }
    }
}
