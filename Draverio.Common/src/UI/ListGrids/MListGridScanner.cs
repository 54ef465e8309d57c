using Draverio.Common.UI.VirStacks;
using System;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI.ListGrids
{
	/// <summary>
	/// リストグリッドスキャナ
	/// </summary>
	public class MListGridScanner : IMVirStackItemProvider
	{
		/// <summary>
		/// 親
		/// </summary>
		MListGrid parent;

		/// <summary>
		/// コンストラクタ&nbsp;必要な情報を設定
		/// </summary>
		/// <param name="_parent">親</param>
		public MListGridScanner( MListGrid _parent )
		{
			this.parent = _parent;
		}

		/// <summary>
		/// 親
		/// </summary>
		public MListGrid Parent { get { return this.parent; } }


		/// <summary>
		/// X方向の項目の個数を取得する
		/// </summary>
		public int XCount
		{
			get
			{
				// The column count of the parent sets the number of cells per row.
				return this.parent.Columns.Count;
			}
		}

		/// <summary>
		/// Y方向の項目の個数を取得する
		/// </summary>
		public int YCount
		{
			get
			{
				// Rows are the ceiling of item count over column count. For example, 10 items in 4
				// columns give (10-1)/4+1 = 3 rows. With no items, C# integer division truncates
				// toward zero, so (0-1)/4 is 0 and the result is 1 row, not 0; Math.Max only
				// clamps values below zero. A column count of zero throws a divide-by-zero
				// exception.
				return Math.Max( 0, ( parent.Items.Count - 1 ) / parent.Columns.Count + 1 );
			}
		}

		/// <summary>
		/// 項目幅が全て一様か?
		/// </summary>
		public bool IsItemWidthUniform
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// 項目高さが全て一様か?
		/// </summary>
		public bool IsItemHeightUniform
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// 項目幅
		/// </summary>
		public double ItemWidth
		{
			get
			{
				return 48.0;
			}
		}

		/// <summary>
		/// 項目高さ
		/// </summary>
		public double ItemHeight
		{
			get
			{
				return 16.0;
			}
		}

		/// <summary>
		/// 項目を取得する
		/// </summary>
		/// <param name="x">X位置</param>
		/// <param name="y">Y位置</param>
		/// <returns>項目</returns>
		public object GetItem( int x, int y )
		{
			// Items fill row by row, so cell (x, y) maps to y times the column count plus x. For
			// example, x=1, y=2 with 4 columns gives index 9.
			int index = y * this.parent.Columns.Count( ) + x;
			// Cells past the last item in the final row, and any negative index, have no item and
			// give null.
			if ( index < 0 || index >= this.parent.Items.Count )
			{
				return null;
			}
			return parent.Items[ index ];
		}

		/// <summary>
		/// ビューを生成する
		/// </summary>
		/// <returns>新規生成したビュー</returns>
		public UIElement CreateView()
		{
			return MListGridView.Create( );
		}

		/// <summary>
		/// ビューに通知する
		/// </summary>
		/// <param name="ue">通知先</param>
		/// <param name="x">X位置</param>
		/// <param name="y">Y位置</param>
		public void NotifyView( UIElement ue, int x, int y )
		{
			// Views of any other type are passed over, so only grid views are bound to this grid.
			if ( !( ue is MListGridView ) ) { return; }
			( (MListGridView) ue ).Root = this.parent;
		}

		/// <summary>
		/// ビューを破棄する
		/// </summary>
		/// <param name="ue">破棄対象</param>
		public void DisposeView( UIElement ue )
		{
			// Only grid views are handed back through Free; any other element is left as it is.
			if ( !( ue is MListGridView ) ) { return; }
			MListGridView.Free( (MListGridView) ue );
		}

		/// <summary>
		/// 変更通知
		/// </summary>
		public event MVirStackEventHandler Changed;

		/// <summary>
		/// 親から呼ばれる
		/// </summary>
		internal void IvChanged()
		{
			// A Reset with index -1 names no single cell, so listeners rebuild the whole grid on
			// every change the parent reports.
			Changed?.Invoke( this, new MVirStackEventArgs( Enum_MVirStackEvent.Reset, -1 ) );
		}
	}

	/// <summary>
	/// 選択領域が変更された
	/// </summary>
	public class MListGridSelectionChangedEventArgs
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_oldrect">以前の選択領域</param>
		/// <param name="_newrect">現在の選択領域</param>
		/// <param name="_oldrow">以前の選択行</param>
		/// <param name="_newrow">現在の選択行</param>
		/// <param name="_oldcolumn">以前の選択列</param>
		/// <param name="_newcolumn">現在の選択列</param>
		public MListGridSelectionChangedEventArgs( Maths.IntRect _oldrect, Maths.IntRect _newrect, int _oldrow, int _newrow, int _oldcolumn, int _newcolumn )
		{
			this.oldrect = _oldrect;
			this.newrect = _newrect;
			this.oldrow = _oldrow;
			this.newrow = _newrow;
			this.oldcolumn = _oldcolumn;
			this.newcolumn = _newcolumn;
		}

		/// <summary>
		/// 以前の選択領域
		/// </summary>
		public Maths.IntRect OldRect { get { return this.oldrect; } }

		/// <summary>
		/// 現在の選択領域
		/// </summary>
		public Maths.IntRect NewRect { get { return this.newrect; } }

		/// <summary>
		/// 以前の選択行
		/// </summary>
		public int OldRow { get { return this.oldrow; } }

		/// <summary>
		/// 現在の選択行
		/// </summary>
		public int NewRow { get { return this.newrow; } }

		/// <summary>
		/// 以前の選択列
		/// </summary>
		public int OldColumn { get { return this.oldcolumn; } }

		/// <summary>
		/// 現在の選択列
		/// </summary>
		public int NewColmun { get { return this.newcolumn; } }

		/// <summary>以前の選択領域</summary>
		Maths.IntRect oldrect;
		/// <summary>現在の選択領域</summary>
		Maths.IntRect newrect;
		/// <summary>以前の選択行</summary>
		int oldrow;
		/// <summary>現在の選択行</summary>
		int newrow;
		/// <summary>以前の選択列</summary>
		int oldcolumn;
		/// <summary>現在の選択列</summary>
		int newcolumn;
	}

}
