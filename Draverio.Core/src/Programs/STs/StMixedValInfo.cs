/*
 * Wraps an ST expression so it can stand in wherever the program expects an IValInfo or IValStore.
 * St2ValInfo and St2ValStore each look up a prototype from the expression's DataContext on every
 * access and forward almost every member to it. When the DataContext is not a store or a ladder
 * value, they fall back to answers taken from the expression itself, such as constant literals,
 * its declared type, or its text, or else to fixed defaults. St2ValStore builds its own St2ValInfo
 * over the same expression as its Parent, so both wrappers resolve through the same DataContext.
 * StBlockVariable pairs an ST variable with an optional ladder argument binding, and
 * St2ValStore.Acc inspects it to recognise locals.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static Draverio.Common.App;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;
using Draverio.Core.Programs.STs;
using Draverio.Core.Programs.Ladders;
using Draverio.Common.Mains.Monitor;
using System.Xml.Linq;
using System.Collections;
using System.ComponentModel;

namespace Draverio.Core.Programs.STs
{
    // ============================================================================ //
    //                              5.外部参照情報クラス                            //
    // ============================================================================ //

    public class St2ValInfo : IValInfo
    {

        // ---------------------------------------------------------------- //
        //                        5-1.フィールド定義                        //
        // ---------------------------------------------------------------- //

        IStExpr expr;
        /// <summary>
        /// Value system captured once in the constructor. If MC.Pro is null at that moment, this
        /// stays null for the object's whole life, and GetSeemAsDataType then always returns null.
        /// </summary>
        IValSystem parent;




        // ---------------------------------------------------------------- //
        //              5-2.コンストラクタ＋終了メソッド定義                //
        // ---------------------------------------------------------------- //

        public St2ValInfo(IStExpr _expr)
        {
            // The lookup runs once here and not per call, unlike St2ValStore.GetSeemAsDataType, so
            // a later change behind MC.Pro is not seen by this instance.
            parent = MC.Pro?.VS;
            expr = _expr;
        }

        /// <summary>
        /// After Dispose, Expr is null, so Prototype returns null and every member falls back to
        /// its default: empty strings, zero, false, NULL base type or fresh empty lists.
        /// </summary>
        public void Dispose()
        {
            parent = null;
            expr = null;
        }




        // ---------------------------------------------------------------- //
        //                      5-3.プロパティ定義                          //
        // ---------------------------------------------------------------- //

        public IStExpr Expr
        {
            get { return expr; }
        }

        public IValSystem Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// Recomputed on every read and never cached, so rebinding the expression's DataContext
        /// takes effect at once. A store DataContext yields that store's Parent info, and a ladder
        /// value yields its Store's Parent. Anything else, including a null DataContext, yields
        /// null.
        /// </summary>
        public IValInfo Prototype
        {
            get
            {
                if (Expr == null) return null;
                if (Expr.DataContext is IValStore)
                {
                    return ((IValStore)Expr.DataContext)?.Parent;
                }
                if (Expr.DataContext is ILadVal)
                {
                    return ((ILadVal)Expr.DataContext).Store?.Parent;
                }
                return null;
            }
        }

        public IValBaseType Bas
        {
            get
            {
                return Prototype?.Bas ?? ValBaseType.NULL;
            }
        }

        public int Idx
        {
            get
            {
                return Prototype?.Idx ?? 0;
            }
        }

        public bool IsConst
        {
            get
            {
                // With no prototype, constness comes from the expression's own kind. A bare
                // IStConst literal with an unrelated DataContext reports true, and a name reports
                // false.
                return Prototype?.IsConst ?? Expr is IStConst;
            }
        }

        /// <summary>
        /// This setter, like the other setters in this class, discards the assigned value. Changes
        /// must be made on the prototype itself.
        /// </summary>
        public bool IsSystem
        {
            get
            {
                return Prototype?.IsSystem ?? false;
            }
            set
            {
            }
        }

        public bool IsDefaultStatus
        {
            get
            {
                return Prototype?.IsDefaultStatus ?? false;
            }
            set
            {
            }
        }

        public bool CanRead
        {
            get
            {
                return Prototype?.CanRead ?? false;
            }
            set
            {
            }
        }

        public bool CanWrite
        {
            get
            {
                return Prototype?.CanWrite ?? false;
            }
            set
            {
            }
        }

        public string ShowName
        {
            get
            {
                // Three-step fallback. The prototype's name comes first, then the expression's
                // ToString text, and then an empty string if Expr is also null.
                return Prototype?.ShowName ?? Expr?.ToString() ?? string.Empty;
            }
            set
            {
            }
        }

        public string Address
        {
            get
            {
                return Prototype?.Address ?? string.Empty;
            }
        }

        public string Label
        {
            get
            {
                return Prototype?.Label ?? string.Empty;
            }
            set
            {
            }
        }

        public string Comment
        {
            get
            {
                return Prototype?.Comment ?? string.Empty;
            }
            set
            {
            }
        }

        public IList<string> CommentWBs
        {
            get
            {
                // Without a prototype, each read returns a new empty list. Items added to it are
                // not stored anywhere, and the next read starts empty again.
                return Prototype?.CommentWBs ?? new List<string>();
            }
        }

        public IList<IValStore> Stores
        {
            get
            {
                return Prototype?.Stores ?? new List<IValStore>();
            }
        }

        public IList<ILadVal> LadVals
        {
            get
            {
                return Prototype?.LadVals ?? new List<ILadVal>();
            }
        }

        public int RecentInputCount
        {
            get
            {
                return Prototype?.RecentInputCount ?? 0;
            }
            set
            {
            }
        }

        public UInt32 Binary
        {
            get
            {
                return Prototype?.Binary ?? 0;
            }
            set
            {
            }
        }

        public DateTime BinaryTime
        {
            get
            {
                // Without a prototype, each read returns the current clock time, so two successive
                // reads can differ.
                return Prototype?.BinaryTime ?? DateTime.Now;
            }
            set
            {
            }
        }

        public UInt32 BinaryWrite
        {
            get
            {
                return Prototype?.BinaryWrite ?? 0;
            }
            set
            {
            }
        }

        public int Tick
        {
            get
            {
                return Prototype?.Tick ?? 0;
            }
            set
            {
            }
        }

        public IValElemItem ElemItem
        {
            get
            {
                return Prototype?.ElemItem ?? null;
            }
            set
            {
            }
        }

        public IValDataType DataTypeInProgram
        {
            get
            {
                // When unbound, the data type is inferred from the expression's static type
                // through GetSeemAsDataType. The two properties after this one use the same
                // fallback.
                return Prototype?.DataTypeInProgram ?? GetSeemAsDataType() ?? null;
            }
        }

        public IValDataType DataTypeFromUser
        {
            get
            {
                return Prototype?.DataTypeFromUser ?? GetSeemAsDataType() ?? null;
            }
            set
            {
            }
        }

        public IValDataType DataTypeAsDefault
        {
            get
            {
                return Prototype?.DataTypeAsDefault ?? GetSeemAsDataType() ?? null;
            }
        }

        public IList<IValDataType> DataTypeListFromUser
        {
            get
            {
                return Prototype?.DataTypeListFromUser ?? new List<IValDataType>();
            }
        }

        public string OldVer_InitValue
        {
            get
            {
                return Prototype?.OldVer_InitValue ?? string.Empty;
            }
            set
            {
            }
        }

        public IValDataType OldVer_InitDataType
        {
            get
            {
                return Prototype?.OldVer_InitDataType;
            }
            set
            {
            }
        }

        public IList<IValLimit> Limits
        {
            get { return Prototype?.Limits ?? new List<IValLimit>(); }
        }




        // ---------------------------------------------------------------- //
        //                         5-4.関数定義                             //
        // ---------------------------------------------------------------- //

        public IValDataType GetSeemAsDataType()
        {
            // Maps the expression's type, Expr.Type.DataType, to an IValDataType through the
            // captured value system's GetDataType. It returns null when no value system was
            // captured or the expression carries no type. Three DataType properties rely on it as
            // their fallback.
            if (parent == null) return null;
            if (Expr?.Type?.DataType == null) return null;
            return parent.GetDataType(Expr.Type.DataType) ?? null;
        }

        public IValError GetLastError()
        {
            return Prototype?.GetLastError();
        }

        /// <summary>
        /// Store lookups only succeed through a prototype. An unbound wrapper returns null from
        /// GetStore and TryStore, and false from CanStore.
        /// </summary>
        public IValStore GetStore(string text, IValDataType dat)
        {
            return Prototype?.GetStore(text, dat);
        }

        public IValStore GetStore(IValBaseType vzb, int vzi, IValDataType dat, IValAccessType acc, int arg, bool ishighhalf)
        {
            return Prototype?.GetStore(vzb, vzi, dat, acc, arg, ishighhalf);
        }

        public IValStore TryStore(string text, IValDataType dat)
        {
            return Prototype?.TryStore(text, dat);
        }

        public IValStore TryStore(IValBaseType vzb, int vzi, IValDataType dat, IValAccessType acc, int arg, bool ishighhalf)
        {
            return Prototype?.TryStore(vzb, vzi, dat, acc, arg, ishighhalf);
        }

        public bool CanStore(IValBaseType vzb, int vzi, IValDataType dat, IValAccessType acc, int arg, bool ishighhalf)
        {
            return Prototype?.CanStore(vzb, vzi, dat, acc, arg, ishighhalf) ?? false;
        }

        public void SetCommentWbs(int arg, string value)
        {
            // 無し。
        }

        /// <summary>
        /// Does not consult the prototype, so it returns an empty string even when the CommentWBs
        /// property above returns entries.
        /// </summary>
        public string GetCommentWbs(int arg)
        {
            //　無し。
            return string.Empty;
        }

        /// <summary>
        /// Registration is forwarded only. With no prototype, Add and Remove do nothing and nothing
        /// is recorded locally.
        /// </summary>
        public void Add(ILadVal v)
        {
            Prototype?.Add(v);
        }

        public void Remove(ILadVal v)
        {
            Prototype?.Remove(v);
        }

        /// <summary>
        /// Debug listening is likewise forwarded. An unbound wrapper ignores both the begin and the
        /// end call.
        /// </summary>
        public void DebugListenBegin(ILadVal v)
        {
            Prototype?.DebugListenBegin(v);
        }

        public void DebugListenEnd(ILadVal v)
        {
            Prototype?.DebugListenEnd(v);
        }

        public T LimitValue<T>(T value) where T : IComparable<T>
        {
            // Prototype is read into a local so that the DataContext type tests run only once for
            // this call.
            IValInfo proto = Prototype;
            // An unbound wrapper applies no limits and returns the value unchanged. For example,
            // 500 stays 500.
            return proto != null ? proto.LimitValue<T>(value) : value;
        }




        // ---------------------------------------------------------------- //
        //                         5-5.イベント定義                         //
        // ---------------------------------------------------------------- //

        public event EventHandler LadValsChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;




        // ---------------------------------------------------------------- //
        //                         5-6.明示的実装                           //
        // ---------------------------------------------------------------- //

        int IComparable<IValInfo>.CompareTo(IValInfo other)
        {
            // When bound, the result comes entirely from the prototype's comparison. When unbound,
            // another unbound St2ValInfo compares as 0, a bound St2ValInfo gives -1, and any other
            // IValInfo gives -1.
            if (Prototype != null) return Prototype.CompareTo(other);
            if (other is St2ValInfo)
            {
                if (((St2ValInfo)other).Prototype != null) return -1;
                return 0;
            }
            return -1;
        }
    }




    // ============================================================================ //
    //                              6.外部参照書込クラス                            //
    // ============================================================================ //

    public class St2ValStore : IValStore
    {

        // ---------------------------------------------------------------- //
        //                        6-1.フィールド定義                        //
        // ---------------------------------------------------------------- //

        IStExpr expr;
        /// <summary>
        /// Built from the same expression in the constructor, so Parent.Prototype is the Parent
        /// info of whatever store this wrapper resolves to.
        /// </summary>
        St2ValInfo parent;
        /// <summary>
        /// Held locally and never forwarded. It starts at 0 and keeps whatever was last assigned,
        /// regardless of binding.
        /// </summary>
        int tick;




        // ---------------------------------------------------------------- //
        //              6-2.コンストラクタ＋終了メソッド定義                //
        // ---------------------------------------------------------------- //

        public St2ValStore(IStExpr _expr)
        {
            this.expr = _expr;
            // Constructing the St2ValInfo here captures MC.Pro?.VS at this moment for the Parent
            // info.
            this.parent = new St2ValInfo(expr);
        }

        /// <summary>
        /// Only the references are cleared. After this, Prototype is null and Address and ShowName
        /// skip the Parent step, ending at an empty string.
        /// </summary>
        public void Dispose()
        {
            this.expr = null;
            this.parent = null;
        }




        // ---------------------------------------------------------------- //
        //                      6-3.プロパティ定義                          //
        // ---------------------------------------------------------------- //

        public IStExpr Expr
        {
            get { return expr; }
        }

        public IValInfo Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// Same DataContext tests as St2ValInfo.Prototype, but it returns the store itself rather
        /// than its Parent. A ladder value with a null Store yields null here.
        /// </summary>
        public IValStore Prototype
        {
            get
            {
                if (Expr == null) return null;
                if (Expr.DataContext is IValStore)
                {
                    return ((IValStore)Expr.DataContext);
                }
                if (Expr.DataContext is ILadVal)
                {
                    return ((ILadVal)Expr.DataContext).Store;
                }
                return null;
            }
        }

        // たまに返ってくるStoreの型の統一性がない
        public IValDataType GetSeemAsDataType()
        {
            // Looks up MC.Pro?.VS on every call, so it follows the current state there. St2ValInfo
            // uses the copy captured at its construction instead.
            if (Expr?.Type?.DataType == null) return null;
            return MC.Pro?.VS?.GetDataType(Expr.Type.DataType);
        }

        public IValBaseType Bas
        {
            get
            {
                return Prototype?.Bas ?? ValBaseType.NULL;
            }
        }

        public int Idx
        {
            get
            {
                return Prototype?.Idx ?? 0;
            }
        }

        public IValBaseType Vzb
        {
            get
            {
                return Prototype?.Vzb ?? ValBaseType.NULL;
            }
        }

        public int Vzi
        {
            get
            {
                return Prototype?.Vzi ?? 0;
            }
        }

        public IValDataType Dat
        {
            get
            {
                // An unbound wrapper reports the data type inferred from the expression's declared
                // type. It is null if the expression has no type or MC.Pro?.VS is null.
                return Prototype?.Dat ?? GetSeemAsDataType();
            }
        }

        public IValAccessType Acc
        {
            get
            {
                // Without a prototype, access is classified from the expression in this order:
                // null Expr gives NullPtr, a constant gives Const, a name bound to a
                // StBlockVariable whose Core is Local gives Local, and everything else gives
                // Normal.
                if(Prototype != null) return Prototype.Acc;
                if(Expr == null) return ValAccessType.NullPtr;
                if(Expr is IStConst) return ValAccessType.Const;
                if(Expr is IStName)
                {
                    IStName co = (IStName)Expr;
                    if(co.DataContext is IStBlockVariable)
                    {
                        // A block variable whose Core is null falls through to Normal.
                        IStVariable vari = ((IStBlockVariable)co.DataContext).Core;
                        if(vari != null && vari.MainAttribute == Enum_CsVar.Local)
                        {
                            return ValAccessType.Local;
                        }
                    }
                    return ValAccessType.Normal;
                }
                return ValAccessType.Normal;
            }
        }

        public int Arg
        {
            get
            {
                return Prototype?.Arg ?? 0;
            }
        }

        public bool IsHighHalf
        {
            get { return Prototype?.IsHighHalf ?? false; }
        }

        public string Address
        {
            get
            {
                // Falls back to the Parent info's Address, which is itself resolved through the
                // store's Parent, before ending at an empty string.
                return Prototype?.Address ?? parent?.Address ?? string.Empty;
            }
        }

        public string ShowName
        {
            get
            {
                // The Parent info's ShowName ends in Expr.ToString, so an unbound expression
                // displays its own text rather than an empty string.
                return Prototype?.ShowName ?? parent?.ShowName ?? string.Empty;
            }
        }

        public object Value
        {
            get
            {
                return Prototype?.Value ?? null;
            }
            // The setter discards the value. Reads come only from the prototype, and an unbound
            // wrapper yields null.
            set
            {
            }
        }

        public string ShowValue
        {
            get
            {
                return Prototype?.ShowValue ?? string.Empty;
            }
            set
            {
            }
        }

        public string Comment
        {
            get
            {
                return Prototype?.Comment ?? string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// Unlike the other properties, this does not read the prototype. Callers see only ticks
        /// assigned on this wrapper.
        /// </summary>
        public int Tick
        {
            get
            {
                return this.tick;
            }
            set
            {
                this.tick = value;
            }
        }

        public bool IsConst
        {
            get
            {
                return Prototype?.IsConst ?? Expr is IStConst;
            }
        }

        public bool IsConstString
        {
            get
            {
                // When unbound, this is true only for a constant whose type's DataType reports
                // IsString. The == true comparison turns a missing type or DataType into false.
                return Prototype?.IsConstString ?? (Expr is IStConst && ((IStConst)Expr).Type?.DataType?.IsString() == true);
            }
        }

        public bool IsWordBit
        {
            get { return Prototype?.IsWordBit ?? false; }
        }

        public bool IsBitWord
        {
            get { return Prototype?.IsBitWord ?? false; }
        }

        public bool IsLocal
        {
            get { return Prototype?.IsLocal ?? false; }
        }

        public bool IsArgument
        {
            get { return Prototype?.IsArgument ?? false; }
        }

        public bool IsEx
        {
            get { return Prototype?.IsEx ?? false; }
        }

        public bool IsVz
        {
            get { return Prototype?.IsVz ?? false; }
        }

        public bool IsArrayIndex
        {
            get { return Prototype?.IsArrayIndex ?? false; }
        }

        public bool IsHighCount
        {
            get { return Prototype?.IsHighCount ?? false; }
        }

        public bool IsPulseCount
        {
            get { return Prototype?.IsPulseCount ?? false; }
        }

        public bool IsUartIsRevingFlag
        {
            get { return Prototype?.IsUartIsRevingFlag ?? false; }
        }




        // ---------------------------------------------------------------- //
        //                         6-4.関数定義                             //
        // ---------------------------------------------------------------- //

        // 一定程度乱暴にキャストする。

        public int GetInt()
        {
            // Order of resolution: the bound store first, then the literal value of a constant
            // expression, then 0 for anything else.
            if (Prototype != null) return Prototype.GetInt();
            if (Expr is IStConst) return ((IStConst)Expr).GetInt();
            return 0;
        }

        public UInt32 GetUInt()
        {
            if (Prototype != null) return Prototype.GetUInt();
            // The constant's int is cast to UInt32. In an unchecked context, -1 becomes
            // 4294967295.
            if (Expr is IStConst) return (UInt32)((IStConst)Expr).GetInt();
            return 0;
        }

        public float GetFloat()
        {
            if (Prototype != null) return Prototype.GetFloat();
            if (Expr is IStConst) return ((IStConst)Expr).GetFloat();
            return 0;
        }

        public string GetText()
        {
            if (Prototype != null) return Prototype.GetText();
            // A constant literal is read with GetString. A non-constant unbound expression gives
            // an empty string.
            if (Expr is IStConst) return ((IStConst)Expr).GetString();
            return string.Empty;
        }

        public UInt32 GetBinary()
        {
            // No constant fallback here. An unbound wrapper, even over a literal, returns 0.
            return Prototype?.GetBinary() ?? 0;
        }

        public string ToCBase()
        {
            // The C-text generators return empty strings when unbound, so callers receive no
            // generated text for an unresolved expression.
            return Prototype?.ToCBase() ?? string.Empty;
        }

        public string ToCIndex()
        {
            return Prototype?.ToCIndex() ?? string.Empty;
        }

        public string ToCIndexFromBase()
        {
            return Prototype?.ToCIndexFromBase() ?? string.Empty;
        }

        public string ToCSimuEnableBase()
        {
            return Prototype?.ToCSimuEnableBase() ?? string.Empty;
        }

        public IValStoreDelta GetDelta(IValStore that)
        {
            // Returns null when unbound, so callers must handle the absence of a delta.
            return Prototype?.GetDelta(that);
        }




        // ---------------------------------------------------------------- //
        //                         6-5.イベント定義                         //
        // ---------------------------------------------------------------- //

        public event PropertyChangingEventHandler PropertyChanging;


        /// <summary>
        /// プロパティ変更後イベント。
        /// （使用されていない。　初期に追加したものだが、そもそも、内部的に変化を残していないので、使用できない。）
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;




        // ---------------------------------------------------------------- //
        //                         6-6.明示的実装                           //
        // ---------------------------------------------------------------- //

        int IComparable.CompareTo(object other)
        {
            // Mirrors St2ValInfo's comparison. An unbound St2ValStore equals another unbound one,
            // is -1 against a bound one, and is -1 against any other object.
            if (Prototype != null) return Prototype.CompareTo(other);
            if (other is St2ValStore)
            {
                if (((St2ValStore)other).Prototype != null) return -1;
                return 0;
            }
            return -1;
        }

    }




    // ============================================================================ //
    //                              7.コンパイラブロック                            //
    // ============================================================================ //

    public class StBlockVariable : IStBlockVariable, IDisposable
    {
        // ---------------------------------------------------------------- //
        //                        7-1.フィールド定義                        //
        // ---------------------------------------------------------------- //

        IStVariable core;
        /// <summary>
        /// Assigned only through LadderArg. Clone does not copy it, and Dispose does not clear it.
        /// </summary>
        ILadArgVal ladderarg;




        // ---------------------------------------------------------------- //
        //              7-2.コンストラクタ＋終了メソッド定義                //
        // ---------------------------------------------------------------- //

        public StBlockVariable(IStVariable _core)
        {
            core = _core;
        }

        public void Dispose()
        {
            // Clears only the core. Name then becomes empty, and St2ValStore.Acc no longer
            // classifies names bound to this block variable as Local.
            core = null;
        }




        // ---------------------------------------------------------------- //
        //                         7-3.プロパティ定義                       //
        // ---------------------------------------------------------------- //

        public IStVariable Core
        {
            get { return this.core; }
        }

        public string Name
        {
            // Empty when the core, its Name, or that Name's Text is null.
            get { return this.Core?.Name?.Text ?? string.Empty; }
        }

        public ILadArgVal LadderArg
        {
            get { return ladderarg; }
            set { this.ladderarg = value; }
        }




        // ---------------------------------------------------------------- //
        //                         7-4.パブリック関数定義                   //
        // ---------------------------------------------------------------- //

        public IStBlockVariable Clone()
        {
            // The copy shares the same core reference and starts with a null LadderArg.
            return new StBlockVariable(core);
        }
    }
}
