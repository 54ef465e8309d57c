/*
 * Declares a table object with brushes, text layouts and text templates for headers and items.
 * CreateColumns produces MDataGridColumn definitions, ColumnsChanged signals column changes, and
 * ToList returns a non-generic IList. IUDVTable<T> adds an observable list of typed rows with
 * Clear and Add.
 */
using Draverio.Common.UI.DataGrids;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 表。
	/// </summary>
	public interface IUDVTable : IUDVObject
	{
		#region is user define visual
		bool IsUserDefineVisual { get; set; }
		#endregion
		#region header brush
		Brush HeaderBrush { get; set; }
		#endregion
		#region alternative brush
		Brush AlternativeBrush { get; set; }
		#endregion
		#region header text layout
		IUDVText HeaderTextLayout { get; set; }
		#endregion
		#region header text template
		IUDVTextItem HeaderTextTemplate { get; set; }
		#endregion
		#region item text layout
		IUDVText ItemTextLayout { get; set; }
		#endregion
		#region item text template
		IUDVTextItem ItemTextTemplate { get; set; }
		#endregion

		IEnumerable<MDataGridColumn> CreateColumns();
		/// <summary>
		/// ColumnsChanged is a plain EventHandler and carries no columns, so listeners call
		/// CreateColumns to get the current set.
		/// </summary>
		event EventHandler ColumnsChanged;
		IList ToList();
	}
    public interface IUDVTable<T> : IUDVTable, IQObserveList<T>
    {
        void Clear();
        void Add(T newitem);
    }
}
