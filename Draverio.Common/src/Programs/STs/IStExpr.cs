/*
 * Declares an expression node with an operator, a resulting type and a list of child expressions.
 * Out-parameter queries report converters and inline methods, and ReportError takes the caller's
 * error list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.STs
{
	public interface IStExpr : IStObject, INotifyPropertyChanged, IQList<IStExpr>
	{
		IStOper Oper { get; set; }
		IStType Type { get; set; }
		bool IsEmpty();
		bool IsWritable();
		bool IsConverter(out IStDataType src, out IStDataType dst);
		bool IsInlineMethod(out IStInlineMethod method);
		void ReportError(IList<IStError> errors, Enum_StError enumerror);
		ILadUnitType GetReal(ILadUnitType unittype);
	}
}
