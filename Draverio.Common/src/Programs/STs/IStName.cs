/*
 * A name is itself an expression, with text, a variable check and a linked block variable.
 */
using System.ComponentModel;
using Draverio.Common.Collection;
namespace Draverio.Common.Programs.STs
{
	public interface IStName : IStExpr, IStObject, INotifyPropertyChanged, IQList<IStExpr>
	{
		string Text { get; set; }
		bool CanBeVariable();
		IStBlockVariable Variable { get; set; }
	}
}
