/*
 * A WHILE node with a condition and a list of objects; unlike IStRepeat, it does not inherit
 * IStObject.
 */
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.STs
{
	public interface IStWhile : IQList<IStObject>
	{
		IStObject Condition { get; set; }
	}
}
