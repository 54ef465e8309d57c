/*
 * The result of one register assignment from ComBaseOptimizer.Use: the register name, the chosen
 * base address, the inclusive item-index range it covers, and the addresses within reach of that
 * base. Only the address set can change after construction, and Use fills it right after creating
 * the object.
 */
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.Customs.CodeOpts
{
	public class ComBaseUsedRegister
	{
		public ComBaseUsedRegister(string _name, uint _address, int _startindex, int _endindex)
		{
			name = _name;
			address = _address;
			startindex = _startindex;
			endindex = _endindex;
		}
		private string name;
		public string Name { get { return name; } }
		private uint address;
		/// <summary>
		/// 基地址
		/// </summary>
		public uint Address { get { return address; } }
		private int startindex;
		public int StartIndex { get { return startindex; } }
		private int endindex;
		public int EndIndex { get { return endindex; } }
		private readonly SortedSet<uint> accaddresses = new SortedSet<uint>();
		/// <summary>
		/// 由这个基地址辐射/可访问的地址
		/// </summary>
		public SortedSet<uint> AccessableAdddresses { get { return accaddresses; } }
	}
}
