/*
 * Declares extra checks. Each gets the caller's error list, the object and the tools that hold the
 * builders, and either a previous object or the ancestor list.
 */
using System.Collections;
using System.Collections.Generic;
namespace Draverio.Common.Programs.STs
{
	public interface IStExtraChecker
	{
		void SyntaxCheck(IList<IStError> errors, IStObject obj, IStTools tools);
		void SyntaxCheckRelatePrevious(IList<IStError> errors, IStObject obj, IStTools tools, IStObject previous);
		void GrammerCheck(IList<IStError> errors, IStObject obj, IList<IStObject> ancestors, IStTools tools);
	}
}
