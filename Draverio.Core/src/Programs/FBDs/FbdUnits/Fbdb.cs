/*
 * Keeps a variable-length list of FbdVal inputs, starting with three, where each child's ID is its
 * list index and its Y is its row offset inside the unit. Inserting or removing a value, and
 * adding or removing rows, update IDs, Y offsets and Height together. Setting the type gives each
 * child that lacks a ladder value a new LadUnit and StlUnit pair, linked both ways. Save writes
 * the count and then each child, and both Load overloads grow the list before copying into it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Mains;
using Draverio.Common.Programs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Values;

namespace Draverio.Core.Programs.FBDs.FbdUnits {
	/// <summary>
	/// FBD複数入力値クラス。
	/// </summary>
	public class FbdB : FbdUnit {

		List<FbdVal> children = null;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public FbdB(FbdUnitType _type) : base(null, _type) {
			// The null check stops a list that a _SetType or _SetParent override may already have
			// built from being replaced.
			if (children == null) {
				InitializeChildren();
			}
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public FbdB(FbdNet _parent, FbdUnitType _type) : base(_parent, _type) {
			if (children == null) {
				InitializeChildren();
			}
		}

		public override void Dispose() {
			base.Dispose();
			if (children != null) {
				foreach (FbdVal d in children) {
					d?.Dispose();
				}
			}
			// After disposal the list is null, so Count returns 0 and the indexer returns null.
			children?.Clear();
			children = null;
		}

		public IList<FbdVal> Children {
			get {
				return children;
			}
		}

		public override int Count {
			get {
				return children?.Count() ?? 0;
			}
		}

		/// <summary>
		/// An out-of-range id returns null instead of throwing.
		/// </summary>
		public override IFbdVal this[int id] {
			get {
				if (id < 0 || id >= Count) {
					return null;
				}
				return children[id];
			}
		}

		protected override void _SetParent(FbdNet value) {
			if (value != null && children == null) {
				InitializeChildren();
			}
			base._SetParent(value);
			// Once the base has stored the new parent, each child's ladder unit is re-parented to
			// that parent's ladder net.
			if (value == null || children == null) { return; }
			foreach (FbdVal v in children) {
				if (v.LadUnit != null) {
					v.LadUnit.Parent = Parent?.LadNet;
				}
			}
		}

		protected override void _SetType(FbdUnitType value) {
			if (value != null && children == null) {
				InitializeChildren();
			}
			base._SetType(value);
			if (value == null || children == null) { return; }
			foreach (FbdVal v in children) {
				if (v.LadVal == null) {
					// Child 0 is backed by an OUT unit, and every other child by an AND unit.
					LadUnitType t = LadUnitType.Get(v.ID == 0 ? Enum_ILadUnitType.OUT : Enum_ILadUnitType.AND);
					StlUnitType s = StlUnitType.Get(v.ID == 0 ? Enum_ILadUnitType.OUT : Enum_ILadUnitType.AND);
					// If the shared type from Get has no values, a fresh type of the same kind is
					// built and prepared, and the STL type is taken from it so both stay matched.
					if (t.Count == 0) {
						t = new LadUnitType(t.E);
						t.InvalidateArguments();
						t.V3GetReal();
						s = (StlUnitType)t.StlType;
					}
					LadUnit u = LadUnit.CreatePure(Parent?.LadNet, t);
					StlUnit s2 = StlUnit.CreatePure(Parent?.LadNet?.StlNet, s);
					ILadVal e = u[0];
					// Any partner already attached to either new unit is disposed, so the LadUnit
					// and StlUnit end up paired only with each other.
					if (u.StlUnit != null && u.StlUnit != s2) {
						u.StlUnit.Dispose();
					}
					if (s2.LadUnit != null && s2.LadUnit != u) {
						s2.LadUnit.Dispose();
					}
					u.StlUnit = s2;
					s2.LadUnit = u;
					v.LadVal = e;
					e.FbdVal = v;
				}
			}
		}

		/// <summary>
		/// 保存を行う.
		/// </summary>
		public override void Save(BinaryWriter bw) {
			base.Save(bw);
			bw.Write(Count);
			for (int i = 0; i < Count; i++) {
				children[i].Save(bw);
			}
		}

		/// <summary>
		/// 読込を行う.
		/// </summary>
		protected override void Load(BinaryReader br) {
			base.Load(br);
			int count = br.ReadInt32();
			// A count larger than the bytes left is rejected before any child is created. For
			// example, a count of 1000 with 20 bytes left throws.
			if (br.BaseStream.CanSeek && count > br.BaseStream.Length - br.BaseStream.Position) {
				throw new EndOfStreamException();
			}
			// InsertValueAt raises Height, so the size read by base.Load is kept here and restored
			// after the list has grown.
			int w = Width;
			int h = Height;
			while (Count < count) {
				InsertValueAt(Count);
			}
			Width = w;
			Height = h;
			for (int i = 0; i < count; i++) {
				children[i].Load(br);
			}
		}

		public override void Load(IFbdUnit that) {
			while (Count < that.Count) {
				InsertValueAt(Count);
			}
			// The list only grows. If the source has fewer values, the extra children keep their
			// own contents.
			base.Load(that);
			for (int i = 0; i < Count; i++) {
				if (i >= that.Count) { break; }
				this[i].Load(that[i]);
			}
		}

		/// <summary>
		/// 子要素を構築します.
		/// </summary>
		protected void InitializeChildren() {
			// There are always three default inputs, with IDs 0, 1 and 2.
			children = new List<FbdVal>();
			for (int i = 0; i < 3; i++) {
				FbdVal o = new FbdVal(this, i);
				children.Add(o);
			}
		}

		/// <summary>
		/// 指定位置に入力値を挿入する.
		/// </summary>
		public override void InsertValueAt(int id) {
			Height++;
			// Each child at or after id moves down one row. For example, with Y offsets 0, 1, 2
			// and Height 3, inserting at 1 gives 0, 2, 3 and Height 4. The new value takes Y 2-1=1
			// and the X of the child it displaced.
			for (int i = id; i < Count; i++) {
				FbdVal v = children[i];
				v.ID += 1;
				v.Y += 1;
			}
			FbdVal val = new FbdVal(this, id);
			FbdVal o = id < children.Count ? children[id] : null;
			int x = o?.X ?? -1;
			// When appending at the end, there is no displaced child, so the new value gets X -1
			// and the last row, Height-1.
			int y = (o?.Y ?? Height) - 1;
			val.X = x;
			val.Y = y;
			children.Insert(id, val);
		}

		/// <summary>
		/// 指定位置から入力値を削除する.
		/// </summary>
		public override void RemoveValueAt(int id) {
			children[id].Dispose();
			children.RemoveAt(id);
			for (int i = id; i < Count; i++) {
				FbdVal v = children[i];
				v.ID -= 1;
				v.Y -= 1;
			}
			// Height is recomputed from the lowest remaining child, so it can shrink by more than
			// one row.
			int h = children.Max(v => v.Y) + 1;
			if (Height != h) { Height = h; }
		}

		public override bool CanAddR(int y, int count) {
			// A row can only be inserted strictly below the top row and inside the unit. With Y=5
			// and Height=4, only rows 6 to 8 qualify.
			if (y <= Y) { return false; }
			if (y >= Y + Height) { return false; }
			return true;
		}

		public override void AddR(int y, int count) {
			if (!CanAddR(y, count)) {
				return;
			}
			base.AddR(y, count);
			Height += count;
			foreach (FbdVal val in children) {
				if ((Y + val.Y) >= y) {
					val.Y += count;
				}
			}
		}

		public override bool CanRemoveR(int y, int count) {
			if (y <= Y) { return false; }
			if (y >= Y + Height) { return false; }
			foreach (FbdVal val in children) {
				// Removal is refused if any child sits in rows y to y+count-1.
				if ((Y + val.Y) >= y && (Y + val.Y) < y + count) {
					return false;
				}
			}
			return true;
		}

		public override void RemoveR(int y, int count) {
			if (!CanRemoveR(y, count)) {
				return;
			}
			base.RemoveR(y, count);
			Height -= count;
			foreach (FbdVal val in children) {
				if ((Y + val.Y) >= y) {
					val.Y -= count;
				}
			}
		}
	}
}
