/*
 * Chooses how each source instruction is rewritten. A table keyed by source mnemonic holds a remap
 * object for instructions that need typed or reshaped operands. Every other instruction passes
 * through ToArray with its name unchanged and all arguments converted untyped. The table is filled
 * once in the constructor, and the DataTypes_* arrays give per-position operand types to the
 * entries built on the plain XDUnitRemap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draverio.Common.Programs.Values;

namespace Draverio.Translators.XD.Remap
{
    /// <summary>
    /// 指令转换系统
    /// </summary>
    public class XDUnitRemapSystem
    {
        /// <summary>
        /// Keyed by XDUnitRemap.Source with the default case-sensitive string comparer, so
        /// unit.InstName must match a registered name exactly.
        /// </summary>
        private Dictionary<string, XDUnitRemap> remaps;

        /// <summary>
        /// 针对FROM TO
        /// </summary>
        private Enum_IValDataType[] DataTypes_Load = new Enum_IValDataType[] { Enum_IValDataType.WORD, Enum_IValDataType.WORD, Enum_IValDataType.DWORD };
        /// <summary>
        /// 针对SFT
        /// </summary>
        private Enum_IValDataType[] DataTypes_Word = new Enum_IValDataType[] { Enum_IValDataType.WORD };
        /// <summary>
        /// 针对TSEND,TRCV，MV1,DEG等
        /// </summary>
        private Enum_IValDataType[] DataTypes_Word2 = new Enum_IValDataType[] { Enum_IValDataType.WORD, Enum_IValDataType.WORD };
        /// <summary>
        /// Used for DEG: the first operand converts as WORD, the second as DWORD, and any later
        /// ones untyped.
        /// </summary>
        private Enum_IValDataType[] DataTypes_DWord2 = new Enum_IValDataType[] { Enum_IValDataType.WORD, Enum_IValDataType.DWORD };
        /// <summary>
        /// 针对ZRN
        /// </summary>
        private Enum_IValDataType[] DataTypes_Float2 = new Enum_IValDataType[] { Enum_IValDataType.FLOAT, Enum_IValDataType.FLOAT };
        /// <summary>
        /// 针对SHL，SHR
        /// </summary>
        private Enum_IValDataType[] DataTypes_Word3 = new Enum_IValDataType[] { Enum_IValDataType.WORD, Enum_IValDataType.WORD };
        /// <summary>
        /// 针对RND，MIN，MAX
        /// </summary>
        private Enum_IValDataType[] DataTypes_DWord3 = new Enum_IValDataType[] { Enum_IValDataType.DWORD, Enum_IValDataType.DWORD };
        /// <summary>
        /// 针对ARCN，COS，DCOS,SIN,DSIN
        /// </summary>
        private Enum_IValDataType[] DataTypes_Float3 = new Enum_IValDataType[] { Enum_IValDataType.FLOAT, Enum_IValDataType.FLOAT };

        /// <summary>
        /// Registers the instructions whose operands need typed or reshaped conversion, each under
        /// its own name.
        /// </summary>
        public XDUnitRemapSystem()
        {
            remaps = new Dictionary<string, XDUnitRemap>();
            // Field initializers run before this constructor body, so every DataTypes_* array is
            // already set here. Assigning through the indexer means an entry whose Source is
            // already present would replace the earlier one.
            foreach (var remap in new XDUnitRemap[] {
                new XDSetRstRemap("SET", "SET"), new XDSetRstRemap("RST", "RST"), new XDOutRemap("OUT", "OUT"),
                new XDINCRemap("INC", "INC", Enum_IValDataType.WORD), new XDINCRemap("DEC", "DEC", Enum_IValDataType.WORD),
                new XDINCRemap("DINC", "DINC", Enum_IValDataType.DWORD), new XDINCRemap("DDEC", "DDEC", Enum_IValDataType.DWORD),
                new XDMSETRemap("MSET", "MSET"), new XDPWMRemap("PWM", "PWM"), new XDSENDRemap("SEND", "SEND"), new XDDRVIRemap("DRVI", "DRVI"),
                new XDSHLRemap("SHL", "SHL", Enum_IValDataType.WORD), new XDSHLRemap("SHR", "SHR", Enum_IValDataType.WORD), new XDTMRRemap("TMR", "TMR"),
                new XDUnitRemap("FROM", "FROM", DataTypes_Load), new XDUnitRemap("TO", "TO", DataTypes_Load), new XDUnitRemap("SFT", "SFT", DataTypes_Word),
                new XDUnitRemap("TSEND", "TSEND", DataTypes_Word2), new XDUnitRemap("TRCV", "TRCV", DataTypes_Word2), new XDUnitRemap("MV1", "MV1", DataTypes_Word2),
                new XDUnitRemap("DEG", "DEG", DataTypes_DWord2), new XDUnitRemap("ZRN", "ZRN", DataTypes_Float2), new XDUnitRemap("RND", "RND", DataTypes_DWord3),
                new XDUnitRemap("MIN", "MIN", DataTypes_DWord3), new XDUnitRemap("MAX", "MAX", DataTypes_DWord3), new XDUnitRemap("COS", "COS", DataTypes_Float3),
                new XDUnitRemap("SIN", "SIN", DataTypes_Float3) })
                remaps[remap.Source] = remap;
        }

        public string[] Convert(XDUnit unit, XDValueRemapSystem vr)
        {
            XDUnitRemap remap = null;
            // Unregistered instruction names keep their own name and get untyped operands.
            if (!remaps.TryGetValue(unit.InstName, out remap))
            {
                return ToArray(unit, vr);
            }
            // ToArray is used only when the remap returns null; an array with null slots, as left
            // after a caught exception, is passed through unchanged.
            return ((remap != null ? remap.Convert(unit, vr) : null) ?? ToArray(unit, vr));
        }

        public string[] ToArray(XDUnit unit, XDValueRemapSystem vr)
        {
            // For example, an unregistered instruction with two arguments yields three strings:
            // the name followed by both converted arguments.
            string[] result = new string[unit.Args.Count() + 1];
            result[0] = unit.InstName;
            for (int i = 0; i < unit.Args.Count(); i++)
            {
                result[i + 1] = vr.Convert(unit.Args[i]);
            }
            return result;
        }
    }
}
