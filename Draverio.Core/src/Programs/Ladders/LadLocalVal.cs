/*
 * Describes a named, typed local value that belongs to a ladder, built on the shared value-info
 * base. Each property setter brackets its change with IvProp0 and IvProp1, and setting Dat also
 * updates the base's program and user data types. CanStore decides whether an access may use this
 * local: it rejects read and write access outright, then matches the requested data type against
 * Dat, recording the reason in lasterror.
 */
namespace Draverio.Core.Programs.Ladders
{
	public class LadLocalVal : Values.ValInfo, Common.Programs.Ladders.ILadLocalVal
	{
		private Lad parent;
		private string name;
		private string cname;
		private Common.Programs.Values.IValDataType dat;

		/// <summary>
		/// The value system comes from the parent ladder's Parent; if either is null, the
		/// application-wide Common.App.VS is used instead.
		/// </summary>
		public LadLocalVal(Lad _parent) : base(_parent?.Parent?.VS ?? (Values.ValSystem)Common.App.VS)
		{
			LadParent = _parent;
		}
		public Lad LadParent { get { return parent; } set { _SetLadParent(value); } }
		Common.Programs.Ladders.ILad Common.Programs.Ladders.ILadLocalVal.LadParent { get { return LadParent; } set { LadParent = (Lad)value; } }
		public string Name { get { return name; } set { _SetName(value); } }
		public string CName { get { return cname; } set { _SetCName(value); } }
		public Common.Programs.Values.IValDataType Dat { get { return dat; } set { _SetDat(value); } }
		/// <summary>
		/// A local is addressed by its name, so Address changes whenever Name does.
		/// </summary>
		public override string Address { get { return name; } }
		public virtual bool IsValueDetermined { get { return false; } }

		protected void _SetLadParent(Lad value)
		{
			IvProp0("LadParent");
			parent = value;
			IvProp1("LadParent");
		}
		protected virtual void _SetName(string value)
		{
			IvProp0("Name");
			name = value;
			IvProp1("Name");
		}
		protected void _SetCName(string value)
		{
			IvProp0("CName");
			cname = value;
			IvProp1("CName");
		}
		protected void _SetDat(Common.Programs.Values.IValDataType value)
		{
			IvProp0("Dat");
			dat = value;
			// Both inherited data type fields follow Dat, keeping the base class's view of the
			// type equal to this local's declared type.
			datatypeinprogram = value;
			datatypefromuser = value;
			IvProp1("Dat");
		}
		public override bool CanStore(Common.Programs.Values.IValBaseType vzb, int vzi, Common.Programs.Values.IValDataType dat, Common.Programs.Values.IValAccessType acc, int arg, bool ishighhalf)
		{
			// Cleared first so that a successful check never leaves a stale error from an earlier
			// call.
			lasterror = null;
			// A null access type skips both access checks and goes straight to the type match.
			if (acc != null && acc.E == Common.Programs.Values.Enum_IValAccessType.Write)
			{
				lasterror = new Values.ValError(Common.Programs.Values.Enum_IValError.CannotWrite, Parent?.ErrorTalker?.GetMessage(Common.Programs.Values.Enum_IValError.CannotWrite, this, vzb, vzi, dat, acc, arg, ishighhalf));
				return false;
			}
			if (acc != null && acc.E == Common.Programs.Values.Enum_IValAccessType.Read)
			{
				lasterror = new Values.ValError(Common.Programs.Values.Enum_IValError.IllegalUsage, Parent?.ErrorTalker?.GetMessage(Common.Programs.Values.Enum_IValError.IllegalUsage, this, vzb, vzi, dat, acc, arg, ishighhalf));
				return false;
			}
			// Requested types map onto a narrower set of local types: FLOAT is accepted only by a
			// WORD local and BYTE only by a STRING local. So asking for FLOAT on a WORD local
			// returns true, while asking for WORD on a FLOAT local fails.
			switch (dat?.E)
			{
			case Common.Programs.Values.Enum_IValDataType.BOOL:
				if (Dat?.E != Common.Programs.Values.Enum_IValDataType.BOOL)
				{
					lasterror = new Values.ValError(Common.Programs.Values.Enum_IValError.UnsupportedDatatype, Parent?.ErrorTalker?.GetMessage(Common.Programs.Values.Enum_IValError.UnsupportedDatatype, this, vzb, vzi, dat, acc, arg, ishighhalf));
					return false;
				}
				else
					break;
			case Common.Programs.Values.Enum_IValDataType.WORD:
			case Common.Programs.Values.Enum_IValDataType.FLOAT:
				if (Dat?.E != Common.Programs.Values.Enum_IValDataType.WORD)
				{
					lasterror = new Values.ValError(Common.Programs.Values.Enum_IValError.UnsupportedDatatype, Parent?.ErrorTalker?.GetMessage(Common.Programs.Values.Enum_IValError.UnsupportedDatatype, this, vzb, vzi, dat, acc, arg, ishighhalf));
					return false;
				}
				else
					break;
			case Common.Programs.Values.Enum_IValDataType.STRING:
			case Common.Programs.Values.Enum_IValDataType.BYTE:
				if (Dat?.E != Common.Programs.Values.Enum_IValDataType.STRING)
				{
					lasterror = new Values.ValError(Common.Programs.Values.Enum_IValError.UnsupportedDatatype, Parent?.ErrorTalker?.GetMessage(Common.Programs.Values.Enum_IValError.UnsupportedDatatype, this, vzb, vzi, dat, acc, arg, ishighhalf));
					return false;
				}
				else
					break;
			case Common.Programs.Values.Enum_IValDataType.Any:
				if (Dat?.E != Common.Programs.Values.Enum_IValDataType.Any)
				{
					lasterror = new Values.ValError(Common.Programs.Values.Enum_IValError.UnsupportedDatatype, Parent?.ErrorTalker?.GetMessage(Common.Programs.Values.Enum_IValError.UnsupportedDatatype, this, vzb, vzi, dat, acc, arg, ishighhalf));
					return false;
				}
				else
					break;
			// Any other requested type, including a null dat, fails as UnsupportedDatatype.
			default:
				lasterror = new Values.ValError(Common.Programs.Values.Enum_IValError.UnsupportedDatatype, Parent?.ErrorTalker?.GetMessage(Common.Programs.Values.Enum_IValError.UnsupportedDatatype, this, vzb, vzi, dat, acc, arg, ishighhalf));
				return false;
			}
			return true;
		}
		/// <summary>
		/// Returns no store here, which matches IsValueDetermined being false.
		/// </summary>
		public virtual Common.Programs.Values.IValStore GetDeterminedStore(Common.Programs.Values.IValStore store)
		{
			return null;
		}
	}
}
