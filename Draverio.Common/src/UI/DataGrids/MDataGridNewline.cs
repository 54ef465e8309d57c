/*
 * A marker type whose shared Default instance stands for the trailing row.
 */
namespace Draverio.Common.UI.DataGrids
{
	using System.Windows;

	/// <summary>データグリッドの改行</summary>
	public class MDataGridNewline
	{
		public static readonly MDataGridNewline Default = new MDataGridNewline();
		public MDataGridNewline()
		{
		}
	}
}
