/*
 * Lays out library ladder arguments exactly as DALadArgContext does, reading them by index through
 * ArgCount and GetArg and sizing each by Dat.SizeOf.
 */
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Common.Libraries.Ladders;
using Draverio.Common.Programs.Ladders;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.Ladders
{
	public class DALibLadArgContext
	{
		Dictionary<Common.Libraries.Ladders.ILibLadArg, int> offsets;
		Dictionary<int, Common.Libraries.Ladders.ILibLadArg> offsetbacks;
		int memoryoccupied;
		public DALibLadArgContext()
		{
			this.offsets = new Dictionary<Common.Libraries.Ladders.ILibLadArg, int>();
			this.offsetbacks = new Dictionary<int, Common.Libraries.Ladders.ILibLadArg>();
			this.memoryoccupied = 0;
		}
		
		public IDictionary<Common.Libraries.Ladders.ILibLadArg, int> Offsets { get { return this.offsets; } }
		public IDictionary<int, Common.Libraries.Ladders.ILibLadArg> OffsetBacks { get { return this.offsetbacks; } }
		public int MemoryOccupied { get { return this.memoryoccupied; } }

		public void Build(Common.Libraries.Ladders.ILibLad lad)
		{
			this.offsets.Clear();
			this.offsetbacks.Clear();
			this.memoryoccupied = 0;
			for (int size = 0x01; size <= 0x04; size *= 2)
			{
				// Pads to the group's alignment: with 5 bytes used before the 4-byte group, 5 & 3
				// is 1, so 3 bytes are added to reach 8.
				if (size > 0x01 && (this.memoryoccupied & (size - 0x01)) != 0)
				{
					int diff = this.memoryoccupied & (size - 0x01);
					diff = size - diff;
					this.memoryoccupied += diff;
				}
				for (int i = 0; i < lad.ArgCount; i++)
				{
					Common.Libraries.Ladders.ILibLadArg value = lad.GetArg(i);
					// Only sizes 1, 2 and 4 are ever placed; an argument of another size gets no
					// entry, and one returned twice makes Dictionary.Add throw.
					if (value.Dat.SizeOf == size)
					{
						this.offsets.Add(value, this.memoryoccupied);
						this.offsetbacks.Add(this.memoryoccupied, value);
						this.memoryoccupied += size;
					}
				}
			}
		}
	}
}
