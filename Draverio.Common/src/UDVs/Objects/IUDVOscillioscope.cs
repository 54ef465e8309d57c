/*
 * Declares an oscilloscope view: an observable list of IUDVOscilloscopeItem traces edited through
 * Clear, Add and Remove, with text templates for trace names and ruler labels.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.UI;
using System.Windows;
using Draverio.Common.Mains;
using System.Windows.Controls;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVOscillioscope : IUDVObject, IQObserveList<IUDVOscilloscopeItem>
	{
		/// <summary>
		/// 名称文本。
		/// </summary>
		IUDVTextItem NameTextTemplate { get; set; }
		/// <summary>
		/// 标尺文本。
		/// </summary>
		IUDVTextItem RulerTextTemplate { get; set; }
		void Clear();
		void Add(IUDVOscilloscopeItem item);
		void Remove(IUDVOscilloscopeItem item);
	}
}
