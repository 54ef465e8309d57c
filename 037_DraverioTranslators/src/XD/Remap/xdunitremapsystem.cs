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
        private Dictionary<string, XDUnitRemap> remaps;

        /// <summary>
        /// 针对FROM TO
        /// </summary>
        private Enum_IValDataType[] DataTypes_Load = new Enum_IValDataType[] { Enum_IValDataType.Word, Enum_IValDataType.Word, Enum_IValDataType.DWord };
        /// <summary>
        /// 针对SFT
        /// </summary>
        private Enum_IValDataType[] DataTypes_Word = new Enum_IValDataType[] { Enum_IValDataType.Word };
        /// <summary>
        /// 针对TSEND,TRCV，MV1,DEG等
        /// </summary>
        private Enum_IValDataType[] DataTypes_Word2 = new Enum_IValDataType[] { Enum_IValDataType.Word, Enum_IValDataType.Word };
        private Enum_IValDataType[] DataTypes_DWord2 = new Enum_IValDataType[] { Enum_IValDataType.Word, Enum_IValDataType.DWord };
        /// <summary>
        /// 针对ZRN
        /// </summary>
        private Enum_IValDataType[] DataTypes_Float2 = new Enum_IValDataType[] { Enum_IValDataType.Float, Enum_IValDataType.Float };
        /// <summary>
        /// 针对SHL，SHR
        /// </summary>
        private Enum_IValDataType[] DataTypes_Word3 = new Enum_IValDataType[] { Enum_IValDataType.Word, Enum_IValDataType.Word };
        /// <summary>
        /// 针对RND，MIN，MAX
        /// </summary>
        private Enum_IValDataType[] DataTypes_DWord3 = new Enum_IValDataType[] { Enum_IValDataType.DWord, Enum_IValDataType.DWord };
        /// <summary>
        /// 针对ARCN，COS，DCOS,SIN,DSIN
        /// </summary>
        private Enum_IValDataType[] DataTypes_Float3 = new Enum_IValDataType[] { Enum_IValDataType.Float, Enum_IValDataType.Float };

        public string[] Convert(XDUnit unit, XDValueRemapSystem vr)
        {
            XDUnitRemap remap = null;
            // An instruction with no registered remap passes through under its own name with
            // converted arguments.
            if (!remaps.TryGetValue(unit.InstName, out remap))
            {
                return ToArray(unit, vr);
            }
            // A null remap or a null result also falls back to the plain pass-through.
            return ((remap != null ? remap.Convert(unit, vr) : null) ?? ToArray(unit, vr));
        }

        public string[] ToArray(XDUnit unit, XDValueRemapSystem vr)
        {
            // Unlike the remap classes, this method does not catch conversion exceptions, so they
            // reach the caller.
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
