/*
 * A HighCounter variant for the internal clock: it reports InternalClock as its kind, allocates a
 * PLC_INTERNAL_CLOCK file header, and names itself CV with 235 added to its id.
 */
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Properties;

namespace Draverio.Core.Params
{
	//
	// 内部时钟
	public class InternalClock : HighCounter, IInternalClock
	{
		//
		// 构造
		public InternalClock(HighCounterParams _parent, int _id) : base(_parent, _id) { }
		public override string ToString() => string.Format("CV{0}({1})", this.id + 235, Resources.HighCounter_InternalClock);

		//
		// override
		public override Enum_HighCounter E { get { return Enum_HighCounter.InternalClock; } }
		public override LocatedFileHeader AllocFileHeader() => FileFormat.AllocHeader(FileHeaderTypes.PLC_INTERNAL_CLOCK, -1);
	}
}
