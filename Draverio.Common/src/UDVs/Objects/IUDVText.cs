/*
 * Declares a text object built as an observable list of IUDVTextItem entries, with an alignment,
 * Clear, Add and Remove, and a TextChanged event.
 */
using Draverio.Common.Collection;
using Draverio.Common.Mains;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UI;
using System;
using System.Windows;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 文本类。
	/// </summary>
	public interface IUDVText : IUDVObject, IQObserveList<IUDVTextItem>
	{
		#region text alignment
		TextAlignment TextAlignment { get; set; }
		#endregion

		void Clear();
		void Add(IUDVTextItem item);
		void Remove(IUDVTextItem item);
		event EventHandler TextChanged;
	}
}
