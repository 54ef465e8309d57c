/*
 * Declares PLC run data for a monitor: a running flag, a period and maximum period with a unit
 * that turns a period into text, an error code and message, X and Y force masks and a per-value
 * forced check.
 */
using System.ComponentModel;
using Draverio.Common.Mains.Monitor;
namespace Draverio.Common.Programs.Values
{
	public interface IPlcPeriodUnit
	{
		Enum_PlcPeriodUnit E { get; }
		string ToString(int period);
	}
	public enum Enum_PlcPeriodUnit
	{
		/// <summary>
		/// By implicit numbering, us100 is 0 and us10 is 1.
		/// </summary>
		us100, us10
	}
	public interface IPlcPerformance : INotifyPropertyChanged, IMonitorViewport
	{
		IValSystem Parent { get; }
		bool IsRunning { get; set; }
		int Period { get; set; }
		int MaxPeriod { get; set; }
		int ErrorCode { get; set; }
		string ErrorMessage { get; }
		IPlcPeriodUnit PeriodUnit { get; set; }
		int XForceMask { get; }
		int YForceMask { get; }
		bool IsForced(IValInfo vi);
		void ResetGetters();
	}
}
