/*
 * Declares a structured-text block that belongs to a ladder unit. It supports find and replace and
 * keeps ST errors converted from the STL checker's ladder errors. It holds difference data for
 * comparison and raises CodeChanged.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;

using Draverio.Common.Compares.Ladders;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Programs.Smart7;
using Draverio.Common.Programs.STs;

namespace Draverio.Common.Programs.Ladders
{
	/// <summary>構造化テキスト</summary>
	public interface ISTB : IStCore
	{
		ILadUnit Parent { get; }
		void Find(IFindTask task);
		void Replace(IReplaceTask task, List<IFindTextSegment> segs);
		IList<IStError> StErrors_FromStlChecker { get; }
		void ConvertError_FromStlChecker(IStObject obj, ILadError err);
		void ConvertError_FromStlChecker(IStObject obj, ILadExError err);
		ISTBDifference Difference { get; set; }
		IList<ISTBDifference> DifferenceList { get; set; }
		event STBChangedEventHandler CodeChanged;
	}
}
