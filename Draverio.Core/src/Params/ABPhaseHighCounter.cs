/*
 * Models a high-speed counter whose A/B phase inputs can be multiplied by a selectable factor, and
 * adds that factor to the settings the HighCounter base class handles. Each Load and Save override
 * calls the base first and then moves only the factor. The factor can go between two counters,
 * into or out of an ABPhaseHighCounterHeader, or packed into the per-counter word named "FSD600"
 * in a value system. The factor is taken from the shared wrappers in _G_FreqPowerList, so lookups
 * and copies pass the same instances around.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Properties;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using X = Draverio.Common.Params.Enum_ABPhaseHighCounterFreqPower;

namespace Draverio.Core.Params
{
    public class ABPhaseHighCounter : HighCounter, IABPhaseHighCounter
    {
        //倍频单元
        public static readonly List<ABPhaseHighCounterFreqPower>
            _G_FreqPowerList = Enum.GetValues(typeof(Enum_ABPhaseHighCounterFreqPower))
                    .Cast<Enum_ABPhaseHighCounterFreqPower>().Select(e => new ABPhaseHighCounterFreqPower(e)).ToList();

        //构造器
        public ABPhaseHighCounter(HighCounterParams _parent, int _id) : base(_parent, _id)
        {
            // New counters start at the first wrapper, which is the lowest enum value.
            freqpower = _G_FreqPowerList.FirstOrDefault();
        }

        //字符串
        public override string ToString()
        {
            // The label offsets the id by 235, so id 0 shows as CV235.
            return string.Format("CV{0}({1})", id + 235, Resources.HighCounter_ABPhase);
        }

        //枚举
        public override Enum_HighCounter E
        {
            get { return Enum_HighCounter.ABPhase; }
        }

        //倍频单元字段
        private ABPhaseHighCounterFreqPower freqpower;
        //倍频单元属性
        public ABPhaseHighCounterFreqPower FreqPower
        {
            get { return freqpower; }
            set { _SetFreqPower(value); }
        }
        IABPhaseHighCounterFreqPower IABPhaseHighCounter.FreqPower
        {
            get { return FreqPower; }
            set { _SetFreqPower((ABPhaseHighCounterFreqPower)value); }
        }
        //倍频单元可选列表属性
        public IList<IABPhaseHighCounterFreqPower> FreqPowerList
        {
            // A new list is built on every read, but it holds the same shared wrappers, so its
            // entries compare equal by reference to FreqPower.
            get { return _G_FreqPowerList.Cast<IABPhaseHighCounterFreqPower>().ToList(); }
        }
        //设置倍频单元
        protected void _SetFreqPower(ABPhaseHighCounterFreqPower value)
        {
            freqpower = value;
            IvProp("FreqPower");
        }

        //载入
        public override void Load(IHighCounter _that)
        {
            base.Load(_that);
            if (_that is ABPhaseHighCounter)
            {
                var that = (ABPhaseHighCounter)_that;
                FreqPower = that.FreqPower;
            }
        }
        //载入(文件头)
        public override void Load(HighCounterHeader _hd)
        {
            base.Load(_hd);
            if (_hd is ABPhaseHighCounterHeader)
            {
                var hd = (ABPhaseHighCounterHeader)_hd;
                // Matches the stored integer against each wrapper's enum value; with no match
                // FirstOrDefault gives null and FreqPower becomes null.
                FreqPower = (ABPhaseHighCounterFreqPower)FreqPowerList.FirstOrDefault(_fp => (int)_fp.E == hd.dwFreqPower);
            }
        }
        //保存(文件头)
        public override void Save(HighCounterHeader _hd)
        {
            base.Save(_hd);
            if (_hd is ABPhaseHighCounterHeader)
            {
                var hd = (ABPhaseHighCounterHeader)_hd;
                hd.dwFreqPower = (int)FreqPower.E;
            }
        }

        //载入(项目)
        public override void Load(IValSystem vs)
        {
            base.Load(vs);
            var binary = vs.Read<ushort>(vs["FSD600"], id);
            // Only the low three bits hold the factor; bit 4, which Save writes from EnableCycle,
            // is masked off here.
            FreqPower = (ABPhaseHighCounterFreqPower)FreqPowerList.FirstOrDefault(_fp => (uint)(int)_fp.E == (binary & 7));
        }
        //保存(项目)
        public override void Save(IValSystem vs)
        {
            base.Save(vs);
            var binary = 0u;
            // Packs EnableCycle into bit 4 and the factor's enum value into the low bits; for
            // example, enum value 2 with EnableCycle true gives 0x10 | 2 = 18.
            binary |= (uint)((EnableCycle ? 1 : 0) << 4);
            binary |= (uint)FreqPower.E;
            vs.Write<ushort>(vs["FSD600"], (ushort)binary, id);
        }
        public override LocatedFileHeader AllocFileHeader()
        {
            return FileFormat.AllocHeader(Common.Files.FileHeaderTypes.ABPhaseHighCounter, -1);
        }
    }
}
