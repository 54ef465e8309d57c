/*
 * Keeps a list of FbdVal inputs whose length follows the unit type's Count. The list is resized
 * only when the type actually changes. Setting the ladder unit links the children from index
 * 2+CountEA onward to the ladder unit's values in order. Rows can be added or removed only below
 * the unit's second row and never on a child's row. Binary loading fills only the existing
 * children and can change the ladder unit's type when the key value is read.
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
using Draverio.Core.Programs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Values;

namespace Draverio.Core.Programs.FBDs.FbdUnits {
	/// <summary>
	/// FBD固定入力値クラス。
	/// </summary>
	public class FbdU : FbdUnit {

		List<FbdVal> children = null;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public FbdU(FbdUnitType _type) : base(null, _type) {
			// Unlike FbdB, the list starts empty. Children are created only by _SetType.
			if (children == null) {
				children = new List<FbdVal>();
			}
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public FbdU(FbdNet _parent, FbdUnitType _type) : base(_parent, _type) {
			if (children == null) {
				children = new List<FbdVal>();
			}
		}

		public override void Dispose() {
			base.Dispose();
			if (children != null) {
				foreach (FbdVal d in children) {
					d?.Dispose();
				}
			}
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

		public override IFbdVal this[int id] {
			get {
				if (id < 0 || id >= Count) {
					return null;
				}
				return children[id];
			}
		}

		protected override void _SetLadUnit(LadUnit value) {
			base._SetLadUnit(value);
			if (value == null) { return; }
			// The first 2+CountEA children are skipped. For example, with CountEA 1, child 3 links
			// to ladder value 0 and child 4 to value 1.
			for (int i = 2 + value.CountEA; i < Count; i++) {
				FbdVal val = children[i];
				ILadVal l = value[i - 2 - value.CountEA];
				if (val != null && l != null) {
					val.LadVal = l;
					l.FbdVal = val;
				}
			}
		}

		protected override void _SetType(FbdUnitType value) {
			// Setting the same type again leaves the children untouched.
			if (value == Type) { return; }
			base._SetType(value);
			if (value == null) { return; }
			if (children == null) {
				children = new List<FbdVal>();
			}
			string textB = string.Empty;
			string textC = string.Empty;
			 IValInfo valinfoB = null;
			 IValInfo valinfoC = null;
			ILadVal valB = null;
			ILadVal valC = null;
			// The text, ladder value and owning value info of children 0 and 1 are captured before
			// resizing, for reuse by a recreated child 0 or 1.
			if (children.Count() > 0) {
				FbdVal b = children[0];
				valB = b.LadVal;
				valinfoB = valB?.Store?.Parent;
				textB = b.Text;
			}
			if (children.Count() > 1) {
				FbdVal c = children[1];
				valC = c.LadVal;
				valinfoC = valC?.Store?.Parent;
				textC = c.Text;
			}
			// Surplus children are removed from the end and disposed, so lower indices keep their
			// objects.
			while (Count > Type.Count) {
				FbdVal c = children[this.Count - 1];
				children.RemoveAt(this.Count - 1);
				c.Dispose();
			}
			// The Count <= 255 guard caps creation at 256 children, even if the type asks for
			// more.
			while (Count < Type.Count && Count <= 255) {
				FbdVal val = new FbdVal(this, Count);
				if (val.ID == 0) {
					val.Text = textB;
					// The new value's ladder value takes the old one's place in the value info,
					// but only if the old value was still registered there.
					if (valinfoB != null && valB != null && valinfoB.LadVals.Contains(valB)) {
						valinfoB.Remove(valB);
						valinfoB.Add(val.LadVal);
					}
				}
				if (val.ID == 1) {
					val.Text = textC;
					if (valinfoC != null && valC != null && valinfoC.LadVals.Contains(valC)) {
						valinfoC.Remove(valC);
						valinfoC.Add(val.LadVal);
					}
				}
				children.Add(val);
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
			// Only existing children are read. A larger stored count stops at Count, and the
			// remaining child records are left unread.
			for (int i = 0; i < count; i++) {
				if (i >= Count) { break; }
				FbdVal v = children[i];
				v.Load(br);
				// When the child just read backs the ladder type's key value, the ladder unit's
				// type is replaced by the variant GetReal returns for that child's text.
				if (LadUnit?.Type != null && LadUnit.Type.KeyId >= 0 && v.LadVal == LadUnit[LadUnit.Type.KeyId]) {
					LadUnit.Type = LadUnit.Type.GetReal(v.Text) as LadUnitType;
				}
			}
		}

		/// <summary>
		/// No children are added or removed here, so only min(Count, that.Count) values are copied.
		/// </summary>
		public override void Load(IFbdUnit that) {
			base.Load(that);
			for (int i = 0; i < Count; i++) {
				if (i >= that.Count) { break; }
				this[i].Load(that[i]);
			}
		}

		public override bool CanAddR(int y, int count) {
			// The first two rows are protected. With Y=0 and Height=5, only rows 2 to 4 accept an
			// insertion.
			if (y <= Y + 1) { return false; }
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
			// The same bounds apply as for adding rows, and rows holding a child cannot be
			// removed.
			if (y <= Y + 1) { return false; }
			if (y >= Y + Height) { return false; }
			foreach (FbdVal val in children) {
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
