/*
 * Holds a parsed address as three parts, a base text, an offset number and a bit number, with no
 * output logic of its own.
 */
using Draverio.Common.Programs.CodeSys.STs;

namespace Draverio.Core.CodeSys.STs.Variables
{
    /// <summary>
    /// <<アドレス指定>>
    /// </summary>
    public class StAddress: StObject, IStAddress
    {
        private string basename;

        private int offset;

        private int bit;

        public StAddress()
        {
            // A new address starts as base "MX", offset 0 and bit 0 until the setters change them.
            this.basename = "MX";
            this.offset = 0;
            this.bit = 0;
        }

        /// <summary>
        /// MXのXの部分
        /// </summary>
        public string Base
        {
            get => this.basename;
            set => this.basename = value;
        }

        /// <summary>
        /// アドレスのアドレス番号部分
        /// </summary>
        public int Offset
        {
            get => this.offset;
            set => this.offset = value;
        }

        /// <summary>
        /// X1文字を実際に使用するビット番号
        /// </summary>
        public int Bit
        {
            get => this.bit;
            set => this.bit = value;
        }
    }
}
