/*
 * Base class for ST expressions, holding the state that code generation reads: the operator, the
 * resolved StType, and a C name plus byte offset that locate the value. Syntax checking fills the
 * type, and GenCNameAndOffset fills the C name and offset, which TransformCNameAndOffset can
 * derive from a variable's storage. ToCExpr, ToCAssign and ToCFinal render C text from these, so
 * the name and offset must be set before they run. The base form is a leaf with no children and is
 * neither empty nor writable.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Core.CodeSys.Compile;
using Draverio.Core.CodeSys.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.CodeSys.STs.Expressions
{
    public class StExpr : StObject, IStExpr
    {
        protected StOper oper;
        /// <summary>
        /// May be null; ToCExpr and ToCAssign then fall back to the plain C name and a plain
        /// assignment.
        /// </summary>
        protected StType type;

        /// <summary>
        /// C expression for the base address. ToCExpr for arrays and the copy helpers combine it
        /// with coffset, a byte offset.
        /// </summary>
        protected String cname;
        protected int coffset;

        /// <summary>
        /// Rewrites cname and coffset to where var is stored, checking constant, retain, persistent
        /// and ordinary storage in that order, so a constant that is also retain takes the constant
        /// path. Static storage points at the owner POU's matching entry. Non-static retain and
        /// persistent data are reached through a pointer read at the incoming cname, the persistent
        /// one 4 bytes further on; for example, "obj" becomes "*((void**)(obj+4))". A null var
        /// leaves both unchanged.
        /// </summary>
        public static void TransformCNameAndOffset(ICsVar var, ref string cname, ref int coffset, IPou localpou, bool calling)
        {
            if (var == null)
            {
                return;
            }

            if (var.IsConstant)
            {
                cname = var.CName;
                coffset = 0;
            }
            else if (var.IsRetain)
            {
                if (var.IsStaticStored())
                {
                    cname = var.OwnerPou.RetainEntry.ToCPointer();
                    coffset = var.MemoryOffset;

                    // When the entry comes from a compiled library, the owner's assembly is added
                    // once to localpou's extern list. The POU's own assembly and duplicates are
                    // skipped.
                    if (var.OwnerPou.RetainEntry.FromCompiledLibrary() && var.OwnerPou.OwnedAss != null)
                    {
                        if (localpou != null && localpou.OwnedAss != var.OwnerPou.OwnedAss && !localpou.ExternAssemblies.Contains(var.OwnerPou.OwnedAss))
                        {
                            localpou.ExternAssemblies.Add(var.OwnerPou.OwnedAss);
                        }
                    }
                }
                else
                {
                    cname = string.Format("*((void**)({0}))", cname);
                    coffset = var.MemoryOffset;
                }
            }
            else if (var.IsPersistant)
            {
                if (var.IsStaticStored())
                {
                    cname = var.OwnerPou.PersistantEntry.ToCPointer();
                    coffset = var.MemoryOffset;

                    if (var.OwnerPou.PersistantEntry.FromCompiledLibrary() && var.OwnerPou.OwnedAss != null)
                    {
                        if (localpou != null && localpou.OwnedAss != var.OwnerPou.OwnedAss && !localpou.ExternAssemblies.Contains(var.OwnerPou.OwnedAss))
                        {
                            localpou.ExternAssemblies.Add(var.OwnerPou.OwnedAss);
                        }
                    }
                }
                else
                {
                    cname = string.Format("*((void**)({0}+4))", cname);
                    coffset = var.MemoryOffset;
                }
            }
            else
            {
                if (var.IsStaticStored())
                {
                    cname = var.OwnerPou.MemoryEntry.ToCPointer();
                    coffset = var.MemoryOffset;

                    if (var.OwnerPou.MemoryEntry.FromCompiledLibrary() && var.OwnerPou.OwnedAss != null)
                    {
                        if (localpou != null && localpou.OwnedAss != var.OwnerPou.OwnedAss && !localpou.ExternAssemblies.Contains(var.OwnerPou.OwnedAss))
                        {
                            localpou.ExternAssemblies.Add(var.OwnerPou.OwnedAss);
                        }
                    }
                }
                else if (var.IsLocalStored())
                {
                    // Locals sit in the stack frame at localstacktop. When calling is set,
                    // localpou.StackOccupied is added so the address lands past the bytes the
                    // local POU already occupies.
                    cname = "(localstack+localstacktop)";
                    coffset = var.MemoryOffset;

                    if (calling && localpou != null)
                    {
                        coffset += localpou.StackOccupied;
                    }
                }
                else
                {
                    // This is a member of an already resolved base, so cname is kept and the
                    // member offset accumulates; for example, an incoming 8 plus a MemoryOffset of
                    // 4 gives 12.
                    coffset += var.MemoryOffset;
                }
            }
        }


        public StOper Oper { get { return oper; } set { oper = value; } }
        IStOper IStExpr.Oper { get { return Oper; } set { Oper = (StOper)value; } }
        public StType Type { get { return type; } set { type = value; } }
        IStType IStExpr.Type { get { return Type; } set { Type = (StType)value; } }
        public string CName { get { return cname; } set { cname = value; } }
        public int COffset { get { return coffset; } set { coffset = value; } }


        /// <summary>
        /// Leaf expressions have no children: Count is 0 and the indexer returns null for any id.
        /// </summary>
        public virtual int Count
        {
            get { return 0; }
        }

        public virtual IStExpr this[int id]
        {
            get { return null; }
        }


        /// <summary>
        /// By default an expression may only stand first. Any preceding expression is reported as
        /// Unexpected.
        /// </summary>
        public virtual void SyntaxCheckRelatePrevious(IList<IStError> errors, IPou localpou, IStExpr previous)
        {
            if (previous == null)
            {
                SyntaxCheck(errors, localpou);
            }
            else
            {
                ReportError(errors, Enum_StError.Unexpected);
            }
        }

        public virtual bool IsEmpty()
        {
            return false;
        }

        public virtual bool IsWritable()
        {
            return false;
        }


        /// <summary>
        /// Array-kind values are passed by address; for example, CName "base" with COffset 16 gives
        /// "(void*)(base+16)". For other types only CName is emitted and COffset is not applied.
        /// </summary>
        public virtual string ToCExpr()
        {
            if (type?.E == Enum_StType.ARRAY)
            {
                return string.Format("(void*)({0}+{1})", CName, COffset);
            }

            return CName;
        }

        /// <summary>
        /// Array-kind types are copied by runtime helpers that take both sides' name and offset;
        /// other types become the plain C assignment "lhs=rhs".
        /// </summary>
        public virtual string ToCAssign(IStExpr that)
        {
            if (type?.E == Enum_StType.ARRAY)
            {
                if (type.DataType.IsArray())
                {
                    int length = 0;
                    int totallength = 1;
                    // Cloned so that stripping converters below does not change this expression's
                    // own data type.
                    ICsDataType orig_type = type.DataType.Clone();

                    // Peels one dimension per pass and multiplies the element counts; a STRING
                    // with no converters left adds a final factor of StringCapacity bytes.
                    // Example: ARRAY[1..3] OF STRING with capacity 81 gives 3*81 = 243 one-byte
                    // elements.
                    while (orig_type.IsArray())
                    {
                        if (orig_type.Converters.Count() == 0 &&
                            orig_type.E == Enum_CsDataType.STRING)
                        {
                            length++;
                            totallength *= orig_type.StringCapacity;
                            orig_type = new CsDataType(Enum_CsDataType.BYTE);
                        }
                        else
                        {
                            ICsDataTypeArray arr = orig_type.Converters.LastOrDefault() as ICsDataTypeArray;
                            orig_type.Converters.RemoveAt(orig_type.Converters.Count() - 1);

                            length++;
                            totallength *= (arr.Max - arr.Min + 1);
                        }
                    }

                    // Struct and function block elements pass their memory, retain and persistent
                    // sizes so each part can be copied; plain elements pass only their size.
                    if (orig_type.IsStruct())
                    {
                        return string.Format("_cs_copyarray_struct({0},{1},{2},{3},{4},{5},{6},{7})", CName, COffset, that.CName, that.COffset, totallength, orig_type.Block.MemoryOccupied, orig_type.Block.RetainOccupied, orig_type.Block.PersistantOccupied);
                    }

                    if (orig_type.IsFunctionBlock())
                    {
                        return string.Format("_cs_copyarray_fblock({0},{1},{2},{3},{4},{5},{6},{7})", CName, COffset, that.CName, that.COffset, totallength, orig_type.Block.MemoryOccupied, orig_type.Block.RetainOccupied, orig_type.Block.PersistantOccupied);
                    }

                    return string.Format("_cs_copyarray({0},{1},{2},{3},{4},{5})", CName, COffset, that.CName, that.COffset, totallength, orig_type.MemoryOccupied);
                }

                // A single struct or function block, not an array, is copied with the same three
                // block sizes.
                if (type.DataType.IsStruct())
                {
                    return string.Format("_cs_copystruct({0},{1},{2},{3},{4},{5},{6})", CName, COffset, that.CName, that.COffset, type.DataType.Block.MemoryOccupied, type.DataType.Block.RetainOccupied, type.DataType.Block.PersistantOccupied);
                }

                if (type.DataType.IsFunctionBlock())
                {
                    return string.Format("_cs_copyfblock({0},{1},{2},{3},{4},{5},{6})", CName, COffset, that.CName, that.COffset, type.DataType.Block.MemoryOccupied, type.DataType.Block.RetainOccupied, type.DataType.Block.PersistantOccupied);
                }
            }

            return string.Format("{0}={1}", ToCExpr(), that.ToCExpr());
        }

        /// <summary>
        /// Writes the expression, adding the semicolon and newline only when it stands as its own
        /// statement rather than inside an enclosing expression.
        /// </summary>
        public override void ToCFinal(CsCCodeBuilder cb, bool inexpr)
        {
            cb.Write("{0}", ToCExpr());

            if (!inexpr)
            {
                cb.WriteLine(";");
            }
        }
    }
}
