/*
 * A board system that exposes only its Parent project.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.Programs.Ladders;
namespace Draverio.Common.Programs.Values
{
	public interface IValBoardSystem
	{
		IProject Parent { get; }
	}
}
