/*
 * Describes an A/B/Z phase high-speed counter that adds nothing to the HighCounter settings. It
 * only supplies its display label, its Enum_HighCounter kind and the file header type used to
 * store it.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Properties;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Params
{
    public class ABZPhaseHighCounter : HighCounter, IABZPhaseHighCounter
    {
        //构造器
        public ABZPhaseHighCounter(HighCounterParams _parent, int _id) : base(_parent, _id)
        {
        }
        //字符串
        public override string ToString()
        {
            // Uses the same offset as the A/B counter, so id 3 shows as CV238.
            return string.Format("CV{0}({1})", id + 235, Resources.HighCounter_ABZPhase);
        }

        //枚举
        public override Enum_HighCounter E
        {
            get { return Enum_HighCounter.ABZPhase; }
        }

        public override LocatedFileHeader AllocFileHeader()
        {
            return FileFormat.AllocHeader(Common.Files.FileHeaderTypes.ABZPhaseHighCounter, -1);
        }
    }
}
