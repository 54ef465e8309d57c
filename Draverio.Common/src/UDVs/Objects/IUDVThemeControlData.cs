/*
 * Declares CSV-based control data of kind E. GetValue maps a time to a value, GetStartTime and
 * GetEndTime report the time span, and GetLinesCount and GetLine expose line segments by index.
 * GetLine returns a bool alongside four out coordinates. It also keeps the last export file name
 * and raises Updated.
 */
using Draverio.Common.Files.CSVs;
using Draverio.Common.MotionControls;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.UDVs.Objects;
using System;
using System.Windows;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVThemeControlData : ICSVCore
	{
		Enum_UDVThemeControlData E { get; }
		string LastExportFilename { get; set; }
		double GetValue(double time);
		double GetStartTime();
		double GetEndTime();
		int GetLinesCount();
		bool GetLine(int id, out double x0, out double x1, out double y0, out double y1);
		event EventHandler Updated;
	}
}
