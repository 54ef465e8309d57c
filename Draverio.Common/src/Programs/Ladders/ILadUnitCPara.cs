/*
 * Declares one C parameter slot of a ladder unit. It exposes its kind E, a data type and index
 * base that callers can reassign, and the read-only integers MinusValue and DivideValue. For a
 * given unit and ICCodeBuilder it gives C type, read and write text, and the read has preview and
 * finish companions. Clone returns a copy.
 */
using Enum_ILadUnitCPara = Draverio.Common.Programs.Ladders.Enum_ILadUnitCPara;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Compile;
using Draverio.Common.Collection;
using Draverio.Common.IO;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Programs.Ladders
{
	public interface ILadUnitCPara
	{
		Enum_ILadUnitCPara E { get; }
		IValDataType DataType { get; set; }
		IValBaseType IndexBase { get; set; }
		int MinusValue { get; }
		int DivideValue { get; }
		string ToCType(ICCodeBuilder cb, ILadUnit unit);
		string ToCRead(ICCodeBuilder cb, ILadUnit unit);
		string ToCRead_PreviewWork(ICCodeBuilder cb, ILadUnit unit);
		string ToCRead_FinishWork(ICCodeBuilder cb, ILadUnit unit);
		string ToCWrite(ICCodeBuilder cb, ILadUnit unit);
		ILadUnitCPara Clone();
		void CancelEnum(Enum_ILadUnitCPara canceled);
	}
}
