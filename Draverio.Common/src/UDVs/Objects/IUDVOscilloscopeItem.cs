/*
 * Declares one oscilloscope trace with a name, a stroke brush, an IUDVValue source, read-only
 * MQuickTendencyPath data and a start time.
 */
using System;
using System.ComponentModel;
using Draverio.Common.UI;
using System.Windows.Media;
using Draverio.Common.Mains.Monitor;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVOscilloscopeItem : INotifyPropertyChanging, INotifyPropertyChanged, IMonitorViewportElement_ForceNotice
	{
		string Name { get; set; }
		Brush Stroke { get; set; }
		IUDVValue Value { get; set; }
		MQuickTendencyPath Data { get; }
		DateTime StartTime { get; set; }

		IUDVOscilloscopeItem Clone();
	}
	public interface IUDVOscilloscopeItem<T> : IUDVOscilloscopeItem
	{
		/// <summary>
		/// The new modifier hides the untyped Value, so code holding the generic interface gets
		/// IUDVValue&lt;T&gt; without a cast.
		/// </summary>
		new IUDVValue<T> Value { get; set; }
	}
}
