/*
 * Declares an observable group of triggers with Add, Remove and Clear, plus RemoveTriggerOf, which
 * takes a visual object rather than a trigger.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// UDV触发器组。
	/// </summary>
	public interface IUDVTriggersGroup : IUDVObject, IQObserveList<IUDVTrigger>
	{
		void Add(IUDVTrigger trigger);
		void Remove(IUDVTrigger trigger);
		void RemoveTriggerOf(IUDVObject obj);
		void Clear();
	}
}
