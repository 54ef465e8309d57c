/*
 * A string system that exposes only its Parent project.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.Strings
{
	public interface IStringSystem
	{
		IProject Parent { get; }
	}
}
