/*
 * Builds a default argument's text from argument strings, identified by ID.
 */
using System.Collections.Generic;

namespace Draverio.Common.Programs.Ladders
{
	public interface ILadUnitDefaultArgument
	{
		int ID { get; }
		string GetText(IList<string> args);
	}
}
