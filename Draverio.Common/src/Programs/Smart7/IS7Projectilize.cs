/*
 * Gives the ladder cores and a preferred width and height for each unit, and rebuilds a net.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.Ladders;
namespace Draverio.Common.Programs.Smart7
{
	public interface IS7Projectilize
	{
		IEnumerable<IS7LadCore> Lads { get; }
		int GetPreferredWidth(ILadUnit unit);
		int GetPreferredHeight(ILadUnit unit);
		void Rebuild(ILadNet net);
	}
}
