using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Ladders {
	/// <summary>
	/// ラダー図プログラムにおける一行を管理する機構を提供します。
	/// </summary>
	public class LadRow : ILadRow, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable, IQList<ILadUnit> {
		#region フィールド

		private LadNet parent;
		private int id;
		private List<LadUnit> units;
		private List<LadUnit> vlines;
		private BitBeltMaskList unitmasks;
		private BitBeltMaskList vlinemasks;
		private double? commentheight;
		private List<double> commentpartheights;

		#endregion

		#region 構築および消滅

		/// <summary>
		/// 既定値を使用して <see cref="LadRow"/> クラスの新しいインスタンスを初期化します。
		/// </summary>
		public LadRow() : this(null) { }
		/// <summary>
		/// 指定された親 <see cref="LadNet"/> インスタンスを使用して <see cref="LadRow"/> クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="_parent">新しいインスタンスの親にするインスタンスです。</param>
		public LadRow(LadNet _parent) {
			units = new List<LadUnit>();
			vlines = new List<LadUnit>();
			unitmasks = new BitBeltMaskList();
			vlinemasks = new BitBeltMaskList();
			commentpartheights = new List<double>();
			commentheight = null;

			Parent = _parent;
		}
		/// <summary>
		/// <see cref="LadRow"/> インスタンスで使用されている全てのリソースを解放します。
		/// </summary>
		public void Dispose() {
			// Raises no change events and does not notify the parent.
			units?.Clear();
			vlines?.Clear();
			unitmasks?.Clear();
			vlinemasks?.Clear();
			commentpartheights?.Clear();

			parent = null;
			commentheight = null;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// この行の親ネットを取得または設定します。
		/// なおこの値はネットのコレクションと同期しませんのでご注意下さい。
		/// </summary>
		public LadNet Parent {
			get => parent;
			set => _SetParent(value);
		}
		/// <summary>
		/// A value that is not a LadNet makes the cast throw.
		/// </summary>
		ILadNet ILadRow.Parent { get => Parent; set => Parent = (LadNet) value; }
		/// <summary>
		/// この <see cref="LadRow"/> インスタンスが管理しているネット上のID（Y座標）を取得または設定します。
		/// なおこの値はネットのコレクションと同期しませんのでご注意下さい。
		/// </summary>
		public int ID {
			get => id;
			set => _SetID(value);
		}
		/// <summary>
		/// 行に格納された <see cref="LadUnit"/> 要素を格納するリストを取得します。
		/// </summary>
		public IList<LadUnit> Units => units;
		/// <summary>
		/// 行に格納された縦線 <see cref="LadUnit"/> 要素を格納するリストを取得します。
		/// </summary>
		public IList<LadUnit> VLines => vlines;
		/// <summary>
		/// 実際に使用しているリストのサイズを含む、この行の幅 "Width" を取得または設定します。
		/// </summary>
		public int Width {
			get => Math.Max(units.Count(), vlines.Count());
			set {
				// Values outside 0..256 are ignored silently. Both lists are padded with nulls or
				// cut to exactly this length.
				if(value < 0 || value > 256) return;
				parent?.IvRowWidth0(this);

				while(units.Count() < value) units.Add(null);
				while(units.Count() > value) { unitmasks[units.Count() - 1] = false; units.RemoveAt(units.Count() - 1); }
				while(vlines.Count() < value) vlines.Add(null);
				while(vlines.Count() > value) { vlinemasks[vlines.Count() - 1] = false; vlines.RemoveAt(vlines.Count() - 1); }

				parent?.IvRowWidth1(this);
			}
		}
		/// <summary>
		/// この行に表示されるコメントの高さを取得します。
		/// </summary>
		public double CommentHeight {
			get {
				if(commentheight != null) return commentheight.Value;
				// Starts from the active item's unit height, or 20 when there is none, so the
				// result is never below that base.
				double height = LV.ActivedItem?.GetUnitHeight() ?? 20;
				for(int i = 0, c = units.Count(); i < c; ++i) {
					LadUnit unit = units[i];
					// Only a unit whose bottom row (Y + Height - 1) is this row counts, so a unit
					// with Y 2 and Height 3 adds its comment height to row 4 only.
					if(unit != null && (unit.Y + unit.Height - 1) == ID) height = Math.Max(height, unit.CommentHeight);
				}
				// The value is cached until InvalidateMeasure clears it, and the parent is told
				// only when it is actually recomputed.
				commentheight = height;
				parent?.IvRowCommentHeight1(this);
				return height;
			}
		}
		public IList<double> CommentPartHeights => commentpartheights;
		/// <summary>
		/// <see cref="Units"/> に含まれる要素の数を取得します。
		/// </summary>
		public int Count => Math.Max(units?.Count() ?? 0, vlines?.Count() ?? 0);

		#endregion

		#region インデクサ

		/// <summary>
		/// 実際に使用しているリストのサイズを含む、指定された幅 "<paramref name="id"/>" に配置されている <see cref="LadUnit"/> 要素を取得または設定します。
		/// なお <paramref name="id"/> が範囲外の場合には <see langword="null"/> が返ります。
		/// </summary>
		/// <param name="id">取得する要素の幅 "ID" を指定します。</param>
		public ILadUnit this[int id] {
			get {
				if(units == null || id < 0 || id >= units.Count()) return null;
				return units[id];
			}
			set {
				// Negative positions are ignored. Larger ones grow the list with nulls, and
				// setting null may shrink it again through Zip.
				if(id < 0) return;
				parent?.IvRowWidth0(this);

				while(units.Count() <= id) units.Add(null);
				units[id] = (LadUnit) value;
				unitmasks[id] = value != null;
				if(value == null) Zip(id);

				parent?.IvRowWidth1(this);
			}
		}

		#endregion

		#region メソッド
		#region メソッド - about Parent, ID

		/// <summary>
		/// この行の親ネットを取得または設定します。
		/// なおこの値はネットのコレクションと同期しませんのでご注意下さい。
		/// </summary>
		protected void _SetParent(LadNet value) {
			IvProp0("Parent");
			parent = value;
			IvProp1("Parent");
			// The row is widened to the grandparent's MinWidth but never narrowed here.
			if(parent?.Parent != null && Width < parent.Parent.MinWidth) Width = parent.Parent.MinWidth;
		}
		/// <summary>
		/// この <see cref="LadRow"/> インスタンスが管理しているネット上のID（Y座標）を取得または設定します。
		/// なおこの値はネットのコレクションと同期しませんのでご注意下さい。
		/// </summary>
		protected void _SetID(int value) {
			IvProp0("ID");
			id = value;
			IvProp1("ID");
		}
		public void InvalidateMeasure() {
			// The parent is notified before the cache is cleared.
			parent?.IvRowCommentHeight0(this);
			commentheight = null;
			commentpartheights.Clear();
		}

		#endregion
		#region メソッド - about vline

		/// <summary>
		/// 実際に使用しているリストのサイズを含む、指定された幅 "<paramref name="x"/>" に配置されている <see cref="LadUnit"/>
		/// 要素を取得します。なお <paramref name="x"/> が範囲外の場合には <see langword="null"/> が返ります。
		/// </summary>
		/// <param name="x">取得する要素の幅 "ID" を指定します。</param>
		/// <returns>指定した要素を表す <see cref="LadUnit"/> インスタンスを返します。</returns>
		public ILadUnit GetV(int x) {
			if(vlines == null || x < 0 || x >= vlines.Count()) return null;
			return vlines[x];
		}
		/// <summary>
		/// 実際に使用しているリストのサイズを含む、指定された幅 "<paramref name="id"/>" に <paramref name="unit"/> 要素を配置します。
		/// </summary>
		/// <param name="id">配置する要素の幅 "ID" を指定します。</param>
		/// <param name="unit">配置する要素を指定します。</param>
		public void SetV(int id, ILadUnit unit) {
			if(id < 0) return;
			parent?.IvRowWidth0(this);

			while(vlines.Count() <= id) vlines.Add(null);
			vlines[id] = (LadUnit) unit;
			vlinemasks[id] = unit != null;
			if(unit == null) Zip(id);

			parent?.IvRowWidth1(this);
		}

		#endregion
		#region メソッド - about other

		/// <summary>
		/// 削除された要素のあった箇所に空欄が出来ることによる、リストの肥大化を防ぐために使用に耐えない末尾の要素を削除します。
		/// </summary>
		/// <param name="id">このメソッドが呼び出された場所。</param>
		protected void Zip(int id) {
			// Trims only when the run of empty cells around id reaches the end of the list. For
			// [A, null, null, null] and id 2, index0 stops at 0 and index1 at 4, so cells 1..3 are
			// removed and [A] is left. If any unit follows id, nothing is removed. The masks are
			// left as they are.
			if(id >= 0 && id < units.Count() && units[id] == null) {
				int index0 = id; int index1 = id;
				while(--index0 >= 0 && index0 < units.Count() && units[index0] == null) ;
				while(++index1 >= 0 && index1 < units.Count() && units[index1] == null) ;
				if(index1 >= units.Count() && index0 + 1 < units.Count()) units.RemoveRange(index0 + 1, units.Count() - (index0 + 1));
			}
			// The same trim for vertical lines, done independently, so the two lists may end up
			// with different lengths.
			if(id >= 0 && id < vlines.Count() && vlines[id] == null) {
				int index0 = id; int index1 = id;
				while(--index0 >= 0 && index0 < vlines.Count() && vlines[index0] == null) ;
				while(++index1 >= 0 && index1 < vlines.Count() && vlines[index1] == null) ;
				if(index1 >= vlines.Count() && index0 + 1 < vlines.Count()) vlines.RemoveRange(index0 + 1, vlines.Count() - (index0 + 1));
			}
		}
		/// <summary>
		/// 指定した要素の幅の範囲 "[ <paramref name="x0"/> , <paramref name="x1"/> ]" に格納されている <see cref="LadUnit"/> 要素がひとつも無い場合に <see langword="true"/> を返します。
		/// </summary>
		/// <param name="x0">要素の幅を指定します。</param>
		/// <param name="x1">要素の幅を指定します。</param>
		/// <returns>指定した要素の幅の範囲に配置された要素がひとつも無い場合に <see langword="true"/> を返します。</returns>
		public bool IsRangeEmpty(int x0, int x1) {
			// The range is inclusive, so x0 3 and x1 5 checks three cells. Only the masks are
			// read, not the lists.
			if(unitmasks.CheckRange(x0, x1 - x0 + 1)) return false;
			if(vlinemasks.CheckRange(x0, x1 - x0 + 1)) return false;
			return true;
		}
		/// <summary>
		/// 指定した要素の幅の範囲 "[ <paramref name="x0"/> , <paramref name="x1"/> ]" に格納されている <see cref="Units"/> 要素がひとつも無い場合に <see langword="true"/> を返します。
		/// </summary>
		/// <param name="x0">要素の幅を指定します。</param>
		/// <param name="x1">要素の幅を指定します。</param>
		/// <returns>指定した要素の幅の範囲に配置された <see cref="Units"/> 要素がひとつも無い場合に <see langword="true"/> を返します。</returns>
		public bool IsUnitEmpty(int x0, int x1) => !unitmasks.CheckRange(x0, x1 - x0 + 1);
		/// <summary>
		/// 指定した要素の幅の範囲 "[ <paramref name="x0"/> , <paramref name="x1"/> ]" に格納されている
		/// <see cref="VLines"/> 要素がひとつも無い場合に <see langword="true"/> を返します。
		/// </summary>
		/// <param name="x0">要素の幅を指定します。</param>
		/// <param name="x1">要素の幅を指定します。</param>
		/// <returns>指定した要素の幅の範囲に配置された <see cref="VLines"/> 要素がひとつも無い場合に <see langword="true"/> を返します。</returns>
		public bool IsVLineEmpty(int x0, int x1) => !vlinemasks.CheckRange(x0, x1 - x0 + 1);
		/// <summary>
		/// Returns null while the height is not computed, without computing it or notifying the
		/// parent.
		/// </summary>
		public double? TryGetCommentHeight() {
			return commentheight;
		}

		#endregion
		#region メソッド - INotifyXxx

		/// <summary>
		/// プロパティの値が変更されようとしていることを通知します。
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		/// <summary>
		/// プロパティの値が変更されたことを通知します。
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// <see cref="PropertyChanging"/> イベントを強制的に発生させます。
		/// </summary>
		/// <param name="name">変更されるプロパティ名を指定します。</param>
		public void IvProp0(string name) {
			PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
		}
		/// <summary>
		/// <see cref="PropertyChanged"/> イベントを強制的に発生させます。
		/// </summary>
		/// <param name="name">変更されたプロパティ名を指定します。</param>
		public void IvProp1(string name) {
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		#endregion
		#endregion
	}
}
