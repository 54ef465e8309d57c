/*
 * An inline method is a list of arguments, and each argument points back to it through Parent.
 * SyntaxCheck returns a bool and takes the caller's error list and tools.
 */
using System.Collections.Generic;
using Draverio.Common.Collection;
namespace Draverio.Common.Programs.STs
{
	public interface IStInlineMethod : IQList<IStInlineMethodArgument>
	{
		Enum_StInlineMethod E { get; }
		bool SyntaxCheck(IList<IStError> errors, IStExpr expr, IStTools tools);
	}
	public interface IStInlineMethodArgument
	{
		IStInlineMethod Parent { get; }
		string Name { get; }
		int Id { get; }
	}
}
