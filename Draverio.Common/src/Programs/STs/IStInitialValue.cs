/*
 * An initial value node that exposes its expression read-only.
 */
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.STs
{
	public interface IStInitialValue : IStObject, INotifyPropertyChanged
	{
		IStExpr Expr { get; }
	}
}
