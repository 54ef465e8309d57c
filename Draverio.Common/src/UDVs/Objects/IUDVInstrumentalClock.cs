/*
 * Declares the settings of a dial gauge: arc placement through StartAngle, ContainsAngle and
 * IsClockwise, tick counts through MainSplit and SubSplit, pointer brushes, and Getter, Mininum
 * and Maxinum values with ruler text settings.
 */
using System.Windows;
using System.Windows.Media;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 仪表数据盘类。
	/// </summary>
	public interface IUDVInstrumentalClock : IUDVObject
	{
		double StartAngle { get; set; }
		double ContainsAngle { get; set; }
		bool IsClockwise { get; set; }
		int MainSplit { get; set; }
		int SubSplit { get; set; }
		Brush PointerBrush { get; set; }
		Brush PointerChairBrush { get; set; }

		IUDVValue Getter { get; set; }
		IUDVValue Mininum { get; set; }
		IUDVValue Maxinum { get; set; }
		double RulerAccuracy { get; set; }
		IUDVTextItem RulerTextTemplate { get; set; }
	}
}
