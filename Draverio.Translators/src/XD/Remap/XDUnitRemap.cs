/*
 * Turns one parsed source instruction (XDUnit) into an operand array for the target instruction
 * set. Slot 0 holds the target mnemonic and the later slots hold operands rewritten by
 * XDValueRemapSystem. The base class keeps the source name, the target name and an optional
 * per-position data-type list, and its Convert converts each argument in order, typed while a type
 * exists for that position. Subclasses override Convert to reorder, duplicate, add or drop
 * operands for particular instructions, and XDTMRRemap also rescales a constant timer preset.
 * Every Convert catches any exception from argument access or conversion and returns the array as
 * filled so far, with the remaining slots left null.
 */
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Translators.XD.Remap
{
    /// <summary>
    /// 指令转换的基类 
    /// </summary>
    public class XDUnitRemap 
    {
        /// <summary>
        /// 源代码
        /// </summary>
        protected string source;
        /// <summary>
        /// 目标代码
        /// </summary>
        protected string target;
        /// <summary>
        /// 数据类型
        /// </summary>
        protected List<Enum_IValDataType> datatypes;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_source">源代码</param>
        /// <param name="_target">目标代码</param>
        public XDUnitRemap(string _source, string _target)
        {
            this.source = _source;
            this.target = _target;
            // An empty type list sends every argument through the untyped vr.Convert overload.
            this.datatypes = new List<Enum_IValDataType>();
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_source">源代码</param>
        /// <param name="_target">目标代码</param>
        /// <param name="_datatypes">数据类型列表</param>
        public XDUnitRemap(string _source, string _target, IEnumerable<Enum_IValDataType> _datatypes)
        {
            this.source = _source;
            this.target = _target;
            // ToList copies the sequence, so each remap owns its list; arrays shared between
            // several remaps, and later edits through DataTypes, affect only this instance.
            this.datatypes = _datatypes.ToList();
        }


        /// <summary>
        /// 门锁代码
        /// </summary>
        public string Source { get { return this.source; } }
        /// <summary>
        /// 三菱代码
        /// </summary>
        public string Target { get { return this.target; } }
        /// <summary>
        /// 数据类型
        /// </summary>
        public IList<Enum_IValDataType> DataTypes { get { return this.datatypes; } }

        /// <summary>
        /// 从门锁到三菱的转换
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="vr"></param>
        /// <returns></returns>
        public virtual string[] Convert(XDUnit unit, XDValueRemapSystem vr)
        {
            // One slot per argument plus slot 0 for the mnemonic; for example, MIN with two
            // arguments yields a three-element array.
            string[] result = new string[unit.Args.Count() + 1];
            try
            {
                result[0] = target;
                for (int i = 0; i < unit.Args.Count(); i++)
                {
                    string arg = unit.Args[i];
                    // Positions past the end of the type list fall back to untyped conversion;
                    // FROM is registered with three types, so a fourth argument would convert
                    // untyped.
                    if (i < datatypes.Count())
                    {
                        arg = vr.Convert(arg, datatypes[i]);
                    }
                    else
                    {
                        arg = vr.Convert(arg);
                    }
                    result[i + 1] = arg;
                }
            }
            catch (Exception)
            {
            }
            // Returned even after an exception, so the caller can receive an array whose later
            // slots are still null.
            return result;
        }
    }

    /// <summary>
    /// 向移位指令（SFT）转换
    /// <para>
    /// 做的工作是把源代码的第一个参数和K1作为SFT的参数传入
    /// </para>
    /// </summary>
    public class XDSetRstRemap : XDUnitRemap
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_source">门锁代码</param>
        /// <param name="_target">三菱代码</param>
        public XDSetRstRemap(string _source, string _target)
            : base(_source, _target, new Enum_IValDataType[1])
        {
        }

        /// <summary>
        /// 从门锁到三菱的转换
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="vr"></param>
        /// <returns></returns>
        public override string[] Convert(XDUnit unit, XDValueRemapSystem vr)
        {
            // With one argument the array has exactly three slots, all filled below.
            string[] result = new string[unit.Args.Count() + 2];
            try
            {
                // Only the first argument is kept and it is converted untyped; for example, SET
                // with argument M5 becomes the target, the converted M5, then K1.
                result[0] = target;
                result[1] = vr.Convert(unit.Args[0]);
                result[2] = "K1";
            }
            catch (Exception)
            {
            }
            return result;
        }
    }

    /// <summary>
    /// 向输出指令转换
    /// <para>
    /// 注意不在这里做Y的连续化，这个操作交给另外的代码来进行
    /// </para>
    /// <para>
    /// 但是计数器需要在这里面进行转换
    /// </para>
    /// </summary>
    public class XDOutRemap : XDUnitRemap
    {
        public XDOutRemap(string _source, string _target)
            : base(_source, _target, new Enum_IValDataType[] { Enum_IValDataType.WORD, Enum_IValDataType.DWORD })
        {
        }

        /// <summary>
        /// 从门锁到三菱的转换
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="vr"></param>
        /// <returns></returns>
        public override string[] Convert(XDUnit unit, XDValueRemapSystem vr)
        {
            string[] result = new string[unit.Args.Count() + 1];
            // This local shadows the field so that choosing CTU or HCNT for one call leaves this
            // shared instance's target unchanged for later units.
            string target = this.target;
            try
            {
                if (vr.IsCounter(unit.Args[0]))
                {
                    target = "CTU";
                }
                // This test runs after the counter test, so HCNT wins when the first argument
                // passes both.
                if (vr.IsHighCounter(unit.Args[0]))
                {
                    target = "HCNT";
                }
                result[0] = target;

                // Every argument, including any counter preset, converts untyped here.
                for (int i = 0; i < unit.Args.Count(); i++)
                {
                    string arg = unit.Args[i];
                    arg = vr.Convert(arg);
                    result[i + 1] = arg;
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
    }

    /// <summary>
    /// 自增指令转换
    /// <para>
    /// 将门锁的 INC AW100  其中 AW100[XW]
    /// </para>
    /// <para>
    /// 变成三菱 INC DW100 DW100
    /// </para>
    /// </summary>
    public class XDINCRemap : XDUnitRemap
    {
        public XDINCRemap(string _source, string _target, Enum_IValDataType _datatype)
            : base(_source, _target, new Enum_IValDataType[] { _datatype })
        {
        }

        /// <summary>
        /// 从门锁到三菱的转换
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="vr"></param>
        /// <returns></returns>
        public override string[] Convert(XDUnit unit, XDValueRemapSystem vr)
        {
            string[] result = new string[3];
            try
            {
                result[0] = target;
                // The single operand is converted once with the configured type and written to
                // both slots 1 and 2; any further arguments are dropped.
                result[1] = result[2] = vr.Convert(unit.Args[0], datatypes.FirstOrDefault());
            }
            catch (Exception)
            {
            }
            return result;
        }
    }

    /// <summary>
    /// 将置位转换为传送，因为不存在置位指令 
    /// </summary>
    public class XDMSETRemap : XDUnitRemap
    {
        public XDMSETRemap(string _source, string _target)
            : base(_source, _target, new Enum_IValDataType[2])
        {
        }

        /// <summary>
        /// 从门锁到三菱的转换
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="vr"></param>
        /// <returns></returns>
        public override string[] Convert(XDUnit unit, XDValueRemapSystem vr)
        {
            string[] result = new string[3];
            try
            {
                result[0] = target;
                // datatypes comes from the two-element array built in the constructor, so
                // datatypes[0] holds the enum's default value.
                result[1] = vr.Convert(unit.Args[0], datatypes[0]);
                // The count is the address span, inclusive of both ends; if vr.GetAddress reports
                // 10 and 14, the result is K5.
                result[2] = "K" + (vr.GetAddress(unit.Args[1]) - vr.GetAddress(unit.Args[0]) + 1);
            }
            catch (Exception)
            {
            }
            return result;
        }
    }

    /// <summary>
    /// PWM
    /// </summary>
    public class XDPWMRemap : XDUnitRemap
    {
        public XDPWMRemap(string _source, string _target)
            : base(_source, _target)
        {
        }

        public override string[] Convert(XDUnit unit, XDValueRemapSystem vr)
        {
            string[] result = new string[4];
            try
            {
                result[0] = target;
                // Operands are reordered: slot 1 takes the second argument, slot 2 the first and
                // slot 3 the third; any extra arguments are dropped.
                result[1] = vr.Convert(unit.Args[1]);
                result[2] = vr.Convert(unit.Args[0]);
                result[3] = vr.Convert(unit.Args[2]);
            }
            catch (Exception)
            {
            }
            return result;
        }
    }

    /// <summary>
    /// 数据转换
    /// </summary>
    public class XDSENDRemap : XDUnitRemap
    {
        public XDSENDRemap(string _source, string _target)
            : base(_source, _target)
        {
        }

        public override string[] Convert(XDUnit unit, XDValueRemapSystem vr)
        {
            string[] result = new string[4];
            try
            {
                result[0] = target;
                // Here the third argument comes first, followed by the first and second.
                result[1] = vr.Convert(unit.Args[2]);
                result[2] = vr.Convert(unit.Args[0]);
                result[3] = vr.Convert(unit.Args[1]);
            }
            catch (Exception)
            {
            }
            return result;
        }
    }

    /// <summary>
    /// 相对1轴驱动
    /// </summary>
    public class XDDRVIRemap : XDUnitRemap
    {
        public XDDRVIRemap(string _source, string _target)
            : base(_source, _target)
        { }

        public override string[] Convert(XDUnit unit, XDValueRemapSystem vr)
        {
            string[] result = new string[7];
            try
            {
                result[0] = target;
                // Five source arguments become six operands, mapped in order except that the third
                // is written twice, into slots 3 and 4.
                result[1] = vr.Convert(unit.Args[0]);
                result[2] = vr.Convert(unit.Args[1]);
                result[3] = vr.Convert(unit.Args[2]);
                result[4] = vr.Convert(unit.Args[2]);
                result[5] = vr.Convert(unit.Args[3]);
                result[6] = vr.Convert(unit.Args[4]);
            }
            catch (Exception)
            {
            }
            return result;
        }
    }

    /// <summary>
    /// 左移指令
    /// </summary>
    public class XDSHLRemap : XDUnitRemap
    {
        public XDSHLRemap(string _source, string _target, Enum_IValDataType _datatype)
            : base(_source, _target, new Enum_IValDataType[] { _datatype, _datatype })
        {
        }

        public override string[] Convert(XDUnit unit, XDValueRemapSystem vr)
        {
            string[] result = new string[4];
            try
            {
                result[0] = target;
                // The shift count always converts as DWORD, whatever type the remap was built
                // with.
                result[2] = vr.Convert(unit.Args[1], Enum_IValDataType.DWORD);
                // The shifted operand uses the first configured type and fills both slot 1 and
                // slot 3.
                result[1] = result[3] = vr.Convert(unit.Args[0], datatypes.FirstOrDefault());
            }
            catch (Exception)
            {
            }
            return result;
        }
    }

    /// <summary>
    /// TIMR的转换
    /// </summary>
    public class XDTMRRemap : XDUnitRemap
    {
        public XDTMRRemap(string _source, string _target)
            : base(_source, _target)
        {
        }

        public override string[] Convert(XDUnit unit, XDValueRemapSystem vr)
        {
            // On success the output is TON, the converted first argument and a preset; the target
            // field is not used.
            string[] result = new string[3];
            bool ok = true;
            int m = 0;
            int n = -1;
            try
            {
                // The third argument must be a K constant at least two characters long; anything
                // else sends the whole unit to ConvertDefault.
                if (unit.Args[2].Length < 2)
                    ok = false;
                if (!unit.Args[2].StartsWith("K", StringComparison.CurrentCultureIgnoreCase))
                    ok = false;
                if (!ok)
                    return this.ConvertDefault(unit, vr);
                // If the text after the K fails to parse, ok turns false while m stays 0; the
                // switch still runs, and the check after it returns ConvertDefault.
                if (!int.TryParse(unit.Args[2].SafeSub(1), out m))
                    ok = false;
                // When m is 1, 10 or 100, n stays -1, so the else branch below converts the second
                // argument, the preset, as a register.
                switch (m)
                {
                    case 1:
                    case 10:
                    case 100:
                        break;
                    default:
                        // For any other scale, the preset must itself be a K constant.
                        if (!unit.Args[1].StartsWith("K", StringComparison.CurrentCultureIgnoreCase))
                            ok = false;
                        if (ok)
                        {
                            if (!int.TryParse(unit.Args[1].SafeSub(1), out n))
                                ok = false;
                            if (ok)
                            {
                                // The preset is scaled by m, then reduced by 100 or 10 when
                                // exactly divisible: m 5 with K20 gives 100 and then K1; m 2 with
                                // K30 gives 60 and then K6; m 3 with K7 gives 21 and stays K21.
                                n *= m;
                                if (n % 100 == 0)
                                    n /= 100;
                                else if (n % 10 == 0)
                                    n /= 10;
                            }
                        }
                        break;
                }

                if (!ok)
                    return this.ConvertDefault(unit, vr);

                // n is non-negative only when the constant path succeeded; a K0 preset gives n 0
                // and still takes this branch.
                if (n >= 0)
                {
                    result[0] = "TON";
                    result[1] = vr.Convert(unit.Args[0], Enum_IValDataType.DWORD);
                    result[2] = "K" + n;
                }
                else
                {
                    result[0] = "TON";
                    result[1] = vr.Convert(unit.Args[0], Enum_IValDataType.DWORD);
                    // A preset of scale 1, 10 or 100 is converted as a DWORD operand rather than
                    // rewritten as a constant.
                    result[2] = vr.Convert(unit.Args[1], Enum_IValDataType.DWORD);
                }

            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Fallback output: the literal "A" in slot 0, the unchanged instruction name in slot 1,
        /// and every argument converted untyped from slot 2 on. For example, three arguments give
        /// five slots.
        /// </summary>
        protected string[] ConvertDefault(XDUnit unit, XDValueRemapSystem vr)
        {
            string[] result = new string[unit.Args.Count() + 2];
            try
            {
                result[0] = "A";
                result[1] = unit.InstName;
                for (int i = 2; i < unit.Args.Count() + 2; i++)
                {
                    result[i] = vr.Convert(unit.Args[i - 2]);
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
    }

}
