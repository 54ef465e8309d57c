/*
 * Gives each ladder argument a byte offset in an argument area, keeping lookups both ways and the
 * total size. Build places 1-byte arguments first, then 2-byte, then 4-byte, padding before each
 * group up to a multiple of its size.
 */
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Common.Programs.Ladders;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.Ladders
{
	public class DALadArgContext : IDALadArgContext
	{
		private Dictionary<ILadArgVal, int> offsets;
		private Dictionary<int, ILadArgVal> offsetbacks;
		private int memoryoccupied;
		private bool noen;

		public DALadArgContext()
		{
			this.offsets = new Dictionary<ILadArgVal, int>();
			this.offsetbacks = new Dictionary<int, ILadArgVal>();
			this.memoryoccupied = 0;
		}
		
		public IDictionary<ILadArgVal, int> Offsets { get { return this.offsets; } }
		public IDictionary<int, ILadArgVal> OffsetBacks { get { return this.offsetbacks; } }
		public int MemoryOccupied { get { return this.memoryoccupied; } }
		public bool NoEN { get { return noen; } set { noen = value; } }

		public void Build(ILad lad)
		{
			this.offsets.Clear();
			this.offsetbacks.Clear();
			this.memoryoccupied = 0;
			// Example: three 1-byte args take 0 to 2, padding to 4 puts a 2-byte arg at 4, and 6
			// pads to 8 for a 4-byte arg, giving MemoryOccupied 12. Arguments of any other size
			// get no offset, and one listed twice makes Dictionary.Add throw.
			for (int size = 0x01; size <= 0x04; size *= 2)
			{
				if (size > 0x01 && (this.memoryoccupied & (size - 0x01)) != 0)
				{
					int diff = this.memoryoccupied & (size - 0x01);
					diff = size - diff;
					this.memoryoccupied += diff;
				}
				foreach (ILadArgVal value in lad.Args)
					if (value.GetDataSize() == size)
					{
						this.offsets.Add(value, this.memoryoccupied);
						this.offsetbacks.Add(this.memoryoccupied, value);
						this.memoryoccupied += size;
					}
			}
		}
	}
}
