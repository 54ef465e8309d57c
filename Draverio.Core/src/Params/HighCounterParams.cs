/*
 * Holds the fixed set of high-speed counter settings for a project and moves them to and from
 * another parameter set, a file header block and a value system. The constructor builds nineteen
 * entries in id order: single-phase, AB-phase, ABZ-phase, then the internal clock. Every load and
 * save walks that list by position, so an entry's index is what pairs it with its stored slot.
 */
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Params
{
	//
	// 高速计数器参数类
	public class HighCounterParams : IHighCounterParams, IQList<IHighCounter>
	{
		private ProjectParams parent;

		// 子项 : HighCounter
		private List<HighCounter> items;

		//
		// 构造
		public HighCounterParams(ProjectParams _parent)
		{
			this.parent = _parent;
			this.items = new List<HighCounter>();
			for (int i = 0; i < 10; i++)
				this.items.Add(new SinglePhaseHighCounter(this, i));
			for (int i = 10; i < 14; i++)
				this.items.Add(new ABPhaseHighCounter(this, i));
			for (int i = 14; i < 18; i++)
				this.items.Add(new ABZPhaseHighCounter(this, i));
			for (int i = 18; i < 19; i++)
				this.items.Add(new InternalClock(this, i));				// CV235
		}

		//
		// IO( 参数类型 )
		public ProjectParams Parent { get { return this.parent; } }
		IProjectParams IHighCounterParams.Parent { get { return this.Parent; } }
		public IList<HighCounter> Items { get { return this.items; } }
		public int Count { get { return this.items.Count(); } }
		public IHighCounter this[int id]
		{
			get
			{
				// Out-of-range ids, whether negative or at least Count, give null rather than
				// throwing.
				if (id < 0)
					return null;
				if (id >= this.Count)
					return null;
				return this.items[id];
			}
		}

		//
		// IO
		public void Load(IHighCounterParams that)
		{
			// Copies pairwise up to the shorter of the two lists; entries past the source's count
			// keep their current values.
			for (int i = 0; i < this.items.Count(); i++)
			{
				if (i >= that.Count)
					break;
				this.items[i].Load(that[i]);
			}
		}

		//
		// IO( 参数类型 )
		public void Save(HighCounterParamsHeader hd)
		{
			// HighCounter
			var its = this.items
				.Select(item => item.AllocFileHeader())
				.ToArray();
			hd.lpItems = its[0].LPHeader;			// 0
			hd.dwItemsCount = its.Length;
			for (int i = 0; i < its.Length; i++)
			{
				var it = its[i].Header as HighCounterHeader;
				this.items[i].Save(it);
			}
		}
		public void Load(HighCounterParamsHeader hd)
		{
			// HighCounter
			var lpIt = hd.lpItems;
			// Reads headers in sequence starting at lpItems, picking each header type from the
			// entry's class and advancing by that header's size. Entries the file lacks keep their
			// values, and extra file entries are skipped.
			for (int i = 0; i < hd.dwItemsCount; i++)
			{
				if (i < this.Count)
				{
					var tp = FileHeaderTypes.PLC_HIGH_COUNTER;
					if (this.items[i] is SinglePhaseHighCounter)
						tp = FileHeaderTypes.PLC_SINGLE_PHASE_HIGH_COUNTER;
					if (this.items[i] is ABPhaseHighCounter)
						tp = FileHeaderTypes.PLC_AB_PHASE_HIGH_COUNTER;
					if (this.items[i] is ABZPhaseHighCounter)
						tp = FileHeaderTypes.PLC_ABZ_PHASE_HIGH_COUNTER;
					if (this.items[i] is InternalClock)
						tp = FileHeaderTypes.PLC_INTERNAL_CLOCK;
					//
					var hdIt = (HighCounterHeader) FileFormat.GetHeader(lpIt, tp);
					this.items[i].Load(hdIt);
					lpIt += hdIt.HeaderSize;
				}
			}
		}
		public void Save(IValSystem vs)
		{
			foreach (var item in this.items)
				item.Save(vs);
		}
		public void Load(IValSystem vs)
		{
			foreach (var item in this.items)
				item.Load(vs);
		}
	}
}
