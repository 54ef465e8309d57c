/*
 * Records the start of a drag resize: the pointer position and the starting value. The column
 * variant takes that value from the column's Width at construction and also keeps the column and
 * the resize mode.
 */
namespace Draverio.Common.UI.DataGrids
{
	using System.Windows;

	public class MDataGridResizeTask
	{
		protected Point sp;
		protected double sv;
		public MDataGridResizeTask(Point _sp, double _sv)
		{
			sp = _sp;
			sv = _sv;
		}
		public Point SP { get { return sp; } }
		public double SV { get { return sv; } }
	}

	public class MDataGridColumnResizeTask : MDataGridResizeTask
	{
		private MDataGridColumn column;
		private Enum_MDataGridResizeMode resizemode;
		public MDataGridColumnResizeTask(Point _sp, MDataGridColumn _column, Enum_MDataGridResizeMode _resizemode)
			: base(_sp, _column.Width)
		{
			column = _column;
			resizemode = _resizemode;
		}
		public MDataGridColumn Column { get { return column; } }
		public Enum_MDataGridResizeMode ResizeMode { get { return resizemode; } }
	}
}
