/*
 * One named member of an initial value, made of a read-only name and expression.
 */
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.STs
{
	public interface IStInitialMember : IStObject, INotifyPropertyChanged
	{
		IStName Name { get; }
		IStExpr Expr { get; }
	}
}
