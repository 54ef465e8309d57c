/*
 * Describes the type of one FBD value pin, built from a bare FBD kind, a ladder value type or a
 * ladder extension type. Most properties check the ladder value type first, then the extension
 * type, then the kind for EN and ENO. An EN pin maps to the first value of the ladder AND type,
 * and an ENO pin to the first value of the OUT type. That mapping is what error checks go through.
 * DefaultX, DefaultY and IsLabelFullName are settable layout settings that do not affect the
 * mapping.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Core.Programs.Values;

namespace Draverio.Core.Programs.FBDs {
	/// <summary>
	/// FBD部品型情報クラス。FBD回路内で配置する構成品の、型情報を表すクラスです。
	/// </summary>
	public class FbdValType : IFbdValType {

		ILadValType ladvaltype = null;
		ILadEAType ladeatype = null;
		Enum_IFbdValType e = Enum_IFbdValType.En;
		int defaultx = 0;
		int defaulty = 0;
		bool islabelfullname = false;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FbdValType(Enum_IFbdValType _e, int _defaultx, int _defaulty) {
			e = _e;
			defaultx = _defaultx;
			defaulty = _defaulty;
		}

		/// <summary>
		/// Ladder部品型情報クラスの型は、実行部品の型です。
		/// </summary>
		public FbdValType(ILadValType _ladvaltype, int _defaultx, int _defaulty) {
			ladvaltype = _ladvaltype;
			// The ladder kinds that have an FBD kind of the same name keep it; every other operand is an input.
			e = ladvaltype.E == Enum_ILadValType.En ? Enum_IFbdValType.En
				: ladvaltype.E == Enum_ILadValType.Eno ? Enum_IFbdValType.Eno
				: ladvaltype.E == Enum_ILadValType.Out ? Enum_IFbdValType.Out
				: ladvaltype.E == Enum_ILadValType.InOut ? Enum_IFbdValType.InOut
				: Enum_IFbdValType.In;
			defaultx = _defaultx;
			defaulty = _defaulty;
		}

		/// <summary>
		/// Ladder拡張部品型情報クラスの型は、ENOとENです。
		/// 実行部品には継がりません。
		/// </summary>
		public FbdValType(ILadEAType _ladeatype, int _defaultx, int _defaulty) {
			ladeatype = _ladeatype;
			// Only a Left direction gives En, and every other direction gives Eno.
			e = ladeatype.Dir == Enum_LadEADirection.Left ? Enum_IFbdValType.En : Enum_IFbdValType.Eno;
			defaultx = _defaultx;
			defaulty = _defaulty;
		}

		/// <summary>
		/// 対応するLadder部品の型情報.
		/// </summary>
		public ILadValType LadValType {
			get {
				// With no ladder value type, an extension type whose direction is neither Left nor
				// Right falls through to the kind check. Its kind was set to Eno, so it returns
				// OUT's first value.
				if (ladvaltype != null) {
					return ladvaltype;
				}
				if (ladeatype != null) {
					if (ladeatype.Dir == Enum_LadEADirection.Left) {
						return LadUnitType.Get(Enum_ILadUnitType.AND)[0];
					}
					if (ladeatype.Dir == Enum_LadEADirection.Right) {
						return LadUnitType.Get(Enum_ILadUnitType.OUT)[0];
					}
				}
				if (e == Enum_IFbdValType.En) {
					return LadUnitType.Get(Enum_ILadUnitType.AND)[0];
				}
				if (e == Enum_IFbdValType.Eno) {
					return LadUnitType.Get(Enum_ILadUnitType.OUT)[0];
				}
				// A kind built from the enum alone, such as In, has no ladder mapping and returns
				// null.
				return null;
			}
		}

		/// <summary>
		/// 対応するLadder拡張部品の型情報.
		/// </summary>
		public ILadEAType LadEAType {
			get {
				return ladeatype;
			}
		}

		/// <summary>
		/// 値型.
		/// </summary>
		public Enum_IFbdValType E {
			get {
				return e;
			}
		}

		/// <summary>
		/// 配置するX座標.
		/// </summary>
		public int DefaultX {
			get {
				return defaultx;
			}
			set {
				defaultx = value;
			}
		}

		/// <summary>
		/// 配置するY座標.
		/// </summary>
		public int DefaultY {
			get {
				return defaulty;
			}
			set {
				defaulty = value;
			}
		}

		/// <summary>
		/// ラベルに完全名を表示するか.
		/// </summary>
		public bool IsLabelFullName {
			get {
				return islabelfullname;
			}
			set {
				islabelfullname = value;
			}
		}

		/// <summary>
		/// 名称.
		/// </summary>
		public string Name {
			get {
				if (ladvaltype != null) {
					return ladvaltype.Name;
				}
				if (ladeatype != null) {
					return ladeatype.Name;
				}
				if (e == Enum_IFbdValType.En) {
					return "EN";
				}
				if (e == Enum_IFbdValType.Eno) {
					return "ENO";
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// フルネーム.
		/// </summary>
		public string FullName {
			get {
				if (ladvaltype != null) {
					return ladvaltype.FullName;
				}
				if (ladeatype != null) {
					// Extension types have no separate full name, so their Name is returned for
					// both properties.
					return ladeatype.Name;
				}
				if (e == Enum_IFbdValType.En) {
					return "EN";
				}
				if (e == Enum_IFbdValType.Eno) {
					return "ENO";
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// 説明文.
		/// </summary>
		public string Description {
			get {
				if (ladvaltype != null) {
					return ladvaltype.Description;
				}
				return string.Empty;
			}
		}

		public bool CanRead {
			get {
				if (ladvaltype != null) {
					return ladvaltype.CanRead;
				}
				// Without a ladder value type, a pin is readable unless it comes from an extension
				// type with a non-Left direction. A kind-only pin is both readable and writable.
				return ladeatype == null || ladeatype.Dir == Enum_LadEADirection.Left;
			}
		}

		public bool CanWrite {
			get {
				if (ladvaltype != null) {
					return ladvaltype.CanWrite;
				}
				return ladeatype == null || ladeatype.Dir == Enum_LadEADirection.Right;
			}
		}

		public IValDataType Dat {
			get {
				if (ladvaltype != null) {
					return ladvaltype.Dat;
				}
				// Every pin without a ladder value type is treated as Boolean.
				return ValDataType.Bool;
			}
		}

		public IValError GetError(IValInfo vi) {
			// Errors are checked against the mapped ladder type, so EN and ENO pins use the AND
			// and OUT rules. A null result means there is no mapping.
			if (LadValType != null) {
				return LadValType.GetError(vi);
			}
			return null;
		}

		public IValError GetError(ILadVal val) {
			if (LadValType != null) {
				return LadValType.GetError(val);
			}
			return null;
		}

		public IValError GetError(IFbdVal val) {
			// Checks the FBD value through its ladder value.
			return GetError(val.LadVal);
		}

	}

}
