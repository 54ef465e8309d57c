/*
 * Base of the syntax tree nodes, giving core, text index and length, data context, a ForEach
 * taking an IStObject action, and the checks. Every check receives the same kind of error list, so
 * one list can gather the errors of a whole tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace Draverio.Common.Programs.STs
{
	public interface IStObject : INotifyPropertyChanged
	{
		IStCore Core { get; }
		int TextIndex { get; set; }
		int TextLength { get; set; }
		object DataContext { get; set; }
		void ForEach(Action<IStObject> action);
		void SyntaxCheck(IList<IStError> errors, IStExtraChecker extrachecker);
		void GrammerCheck(IList<IStError> errors, IStExtraChecker extrachecker, IList<IStObject> ancestors);
		void IndependentStatementCheck(IList<IStError> errors, IStObject obj);
	}
}
