/*
 * LadValType describes one operand slot of a ladder part: its direction kind, data type, display
 * texts, placement, and a set of sample values used to check candidates. Sample values come from
 * the text groups in InstanceInputs: InvalidateInstances turns every string into a demo LadVal.
 * Until it runs, the instance list is empty and GetError rejects every candidate, so
 * InstanceInputs must be filled first and InvalidateInstances called before checking. GetError
 * checks a parsed value against the current device, the slot's write rules, and those samples. The
 * static string arrays hold ready-made lists of operand texts for building such groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Langs;

using Draverio.Core.Programs.Values;

namespace Draverio.Core.Programs.Ladders
{
    /// <summary>
    /// ラダー パーツ データ型
    /// </summary>
    public class LadValType : ILadValType, IQList<ILadVal>, IDisposable
    {
        /// <summary>
        /// Direction kind of the slot; it drives CanRead, CanWrite, the write check in GetError and
        /// the hash code.
        /// </summary>
        Enum_ILadValType e;
        Enum_ILadValTypeEx ex;
        string name;
        LangText fullname;
        LangText description;
        ValDataType dat;
        /// <summary>
        /// Each inner list is one group of operand texts; InvalidateInstances flattens all groups,
        /// in order, into instances.
        /// </summary>
        List<IList<string>> instanceinputs;
        /// <summary>
        /// Derived from instanceinputs by InvalidateInstances; Count, the indexer and both GetError
        /// overloads read only this list.
        /// </summary>
        List<LadVal> instances;
        List<LadValAnothor> anothors;
        int ladviewindex;
        bool isplacetop;
        /// <summary>
        /// Not set in the constructor, so it starts as false.
        /// </summary>
        bool allownull;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_e">変数タイプ</param>
        /// <param name="_name">略称</param>
        public LadValType(Enum_ILadValType _e, string _name)
        {
            this.e = _e;
            // The extended kind always starts as the zero value of its enum, whatever members that
            // enum defines.
            this.ex = 0;
            this.name = _name;
            this.instanceinputs = new List<IList<string>>();
            this.instances = new List<LadVal>();
            this.anothors = new List<LadValAnothor>();
            // -1 means no position on the ladder view has been assigned yet.
            this.ladviewindex = -1;
            this.isplacetop = false;
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Dispose()
        {
            // The null-conditional calls let Dispose run twice. Afterwards Count, the indexer,
            // AnothorCount and InvalidateInstances dereference the nulled lists and throw
            // NullReferenceException. instanceinputs is left as it is.
            this.instances?.Clear();
            this.anothors?.Clear();
            this.instances = null;
            this.anothors = null;
            this.name = null;
        }

        /// <summary>
        /// The hash uses only the kind and Name, so slots that differ only in data type, texts or
        /// instances share a hash. Name is settable, so the hash changes if Name changes after the
        /// object is placed in a hash-based collection.
        /// </summary>
        public override int GetHashCode()
        {
            // int.GetHashCode returns the value itself. If the kind's integer value is 2, the seed
            // is 2 * 1762 + 25 = 3549 before the name is mixed in.
            int i = (((int)this.e * 1762) + 25).GetHashCode();

            // A null or empty name leaves the hash built from the kind alone; otherwise the name's
            // hash is XOR-ed in.
            if (!string.IsNullOrEmpty(this.name))
                i ^= this.name.GetHashCode();

            return i;
        }

        #region プロパティ

        /// <summary>
        /// 変数タイプを得る
        /// </summary>
        public Enum_ILadValType E { get { return this.e; } }

        /// <summary>
        /// 変数拡張タイプを得る
        /// </summary>
        public Enum_ILadValTypeEx Ex { get { return this.ex; } set { this.ex = value; } }

        /// <summary>
        /// 略称を得る
        /// </summary>
        public string Name { get { return this.name; } set { this.name = value; } }

        /// <summary>
        /// 表示名を得る
        /// </summary>
        public LangText FullName { get { return this.fullname; } set { this.fullname = value; } }

        /// <summary>
        /// Interface view as plain text: the LangText's ToString, or empty when unset. The setter
        /// discards its value, so the text can only be changed through the LangText property.
        /// </summary>
        string ILadValType.FullName { get { return this.fullname?.ToString() ?? string.Empty; } set { } }

        /// <summary>
        /// 説明を得る
        /// </summary>
        public LangText Description { get { return this.description; } set { this.description = value; } }

        /// <summary>
        /// Same pattern as FullName: it reads as text, and writes through this interface are
        /// ignored.
        /// </summary>
        string ILadValType.Description { get { return this.description?.ToString() ?? string.Empty; } set { } }

        /// <summary>
        /// 読み取り可能か
        /// </summary>
        public bool CanRead { get { return (this.e != Enum_ILadValType.Out); } set { } }

        /// <summary>
        /// 書き込み可能か
        /// </summary>
        public bool CanWrite { get { return (this.e == Enum_ILadValType.Out || this.e == Enum_ILadValType.InOut); } set { } }

        /// <summary>
        /// データ型を得る、設定する
        /// </summary>
        public ValDataType Dat { get { return this.dat; } set { this.dat = value; } }

        /// <summary>
        /// The cast throws InvalidCastException when a different IValDataType implementation is
        /// assigned; null passes through the cast.
        /// </summary>
        IValDataType ILadValType.Dat { get { return this.Dat; } set { this.Dat = (ValDataType)value; } }

        /// <summary>
        /// 実体の入力テキスト列を得る
        /// </summary>
        public IList<IList<string>> InstanceInputs { get { return this.instanceinputs; } }

        /// <summary>
        /// 実体列を得る
        /// </summary>
        public IList<LadVal> Instances
        {
            // Returns the live list, so callers that add or remove items change this slot's
            // samples directly.
            get { return this.instances; }
        }

        /// <summary>
        /// Exposes the same list through the interface as a read-only sequence.
        /// </summary>
        IEnumerable<ILadVal> ILadValType.Instances { get { return this.Instances; } }

        /// <summary>
        /// 同一配置の列を得る
        /// </summary>
        public IList<LadValAnothor> Anothors { get { return this.anothors; } }

        /// <summary>
        /// 同一配置数を得る
        /// </summary>
        public int AnothorCount { get { return this.anothors.Count(); } }

        #endregion

        #region 配置関係

        /// <summary>
        /// ラダービュー上の番号を得る、設定する
        /// </summary>
        public int LadViewIndex { get { return this.ladviewindex; } set { this.ladviewindex = value; } }

        /// <summary>
        /// 描画は上部にする
        /// </summary>
        public bool IsPlaceTop { get { return this.isplacetop; } set { this.isplacetop = value; } }

        /// <summary>
        /// 未選択を許可するか
        /// </summary>
        public bool AllowNull { get { return this.allownull; } set { this.allownull = value; } }

        #endregion

        #region リストメソッド

        /// <summary>
        /// LINQ Count() on a List uses its Count property, so this is not an enumeration.
        /// </summary>
        public int Count { get { return this.instances.Count(); } }

        public ILadVal this[int id]
        {
            get
            {
                // An out-of-range index returns null instead of throwing.
                if (id < 0 || id >= this.instances.Count())
                    return null;

                return this.instances[id];
            }
        }

        #endregion

        #region 検査

        /// <summary>
        /// 検索エラー理由を得る
        /// </summary>
        /// <param name="val">検索元</param>
        /// <returns>エラー理由</returns>
        public virtual IValError GetError(ILadVal val)
        {
            // Both lookups go through null-conditional access. When no error talker exists, the
            // errors below carry a null message.
            IValErrorTalker vet = App.VS?.ErrorTalker;
            IDevice device = App.MC?.Pro?.Device;
            
            // Without a current device nothing can be judged, so Unknown is returned before val is
            // examined. val itself is never null-checked, and a null val throws at the next test.
            if (device == null)
                return new Programs.Values.ValError(Enum_IValError.Unknown, vet?.GetMessage(Enum_IValError.Unknown, this, val));

            if (val.Store == null)
                return new Programs.Values.ValError(Enum_IValError.SyntaxError, vet?.GetMessage(Enum_IValError.SyntaxError, this, val));

            // Part access is accepted only on a device whose IsHPM flag is set; on any other
            // device it is a syntax error.
            if (!device.IsHPM && (val.Store.Acc?.E == Enum_IValAccessType.Part))
                return new Programs.Values.ValError(Enum_IValError.SyntaxError, vet?.GetMessage(Enum_IValError.SyntaxError, this, val));

            // Only slots that write (Out or InOut) check whether the store's parent is an argument
            // value that is not writable.
            if (this.E == Enum_ILadValType.Out || this.E == Enum_ILadValType.InOut)
            {
                if (val.Store.Parent is ILadArgVal && !val.Store.Parent.CanWrite)
                    return new Programs.Values.ValError(Enum_IValError.CannotWrite, vet?.GetMessage(Enum_IValError.CannotWrite, this, val));
            }

            // The first sample whose store matches both the base kind and the access kind ends the
            // search with null, meaning no error. Here Bas and Acc of val.Store and of each sample
            // store must be non-null.
            for (int c = 0; c < this.Count; c++)
            {
                ILadVal q = this[c];

                // Samples without a store cannot be compared and are skipped.
                if (q.Store == null)
                    continue;

                if (val.Store.Bas.E == q.Store.Bas.E && val.Store.Acc.E == q.Store.Acc.E)
                    return null;
            }

            // Reached when no sample matches, including when the list is empty. For example, if
            // InvalidateInstances was never called, Count is 0 and every value ends here.
            return new Programs.Values.ValError(Enum_IValError.SyntaxError, vet?.GetMessage(Enum_IValError.SyntaxError, this, val));
        }

        /// <summary>
        /// 検索エラー理由を得る
        /// </summary>
        /// <param name="vi">テキスト</param>
        /// <returns>エラー理由</returns>
        public IValError GetError(IValInfo vi)
        {
            // Check for an unparsed value: only the base kind of vi is compared, against the base
            // of each sample store's parent. There is no device, access or write check here.
            for (int c = 0; c < this.Count; c++)
            {
                ILadVal q = this[c];

                // Samples lacking a store or a parent are skipped instead of failing.
                if (q.Store?.Parent == null)
                    continue;

                if (vi.Bas.E == q.Store.Parent.Bas.E)
                    return null;
            }

            // Unlike the other overload, this error is built without a message text.
            return new Programs.Values.ValError(Enum_IValError.SyntaxError);
        }

        #endregion

        /// <summary>
        /// Rebuilds the samples from scratch, keeping group order and then text order within each
        /// group. For example, groups [["D0","K0"],["M0"]] yield three demo instances in the order
        /// D0, K0, M0. Anothors is not touched.
        /// </summary>
        public void InvalidateInstances()
        {
            this.instances.Clear();

            foreach (var list in this.instanceinputs)
            {
                foreach (string input in list)
                {
                    LadVal k = new LadVal(null, 0);
                    // Marks each rebuilt value as a sample rather than a placed operand.
                    k.IsDemo = true;
                    // Each sample's text is assigned exactly as it appears in the group.
                    k.Text = input;
                    this.instances.Add(k);
                }
            }
        }

        /// <summary>
        /// Shared operand text lists. The fields are readonly, but the array elements can still be
        /// overwritten, and any change affects every user of the array.
        /// </summary>
        public static readonly string[] Alls = new string[] { "X000", "Y000", "M0", "C0", "T0", "S0", "D0", "V0", "Z0", "CV0", "CV200", "CV235", "TV0", "TV200", "TV250", "AI0", "AO0", "K8X000", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "D0.0", "V0.0", "Z0.0", "K0", "K3.14", "HABCD", "SD0", "SM0", "FSD0", "DM0", "MD0", "ER0", "EP0", "EM0", "GH0", "EC0", "DM0.0", "MD0.0", "ER0.0", "EP0.0", "EM0.0", "GH0.0", "EC0.0", "LWXXX", "LDXXX", "LFXXX", "LBXXX", "ARG0" };
        public static readonly string[] Bools = new string[] { "X000", "Y000", "M0", "C0", "T0", "S0", "D0.0", "V0.0", "Z0.0", "SM0", "DM0.0", "MD0.0", "ER0.0", "EP0.0", "EM0.0", "GH0.0", "EC0.0", "LBXXX", "ARG0" };
        public static readonly string[] Words = new string[] { "D0", "V0", "Z0", "CV0", "TV0", "TV200", "TV250", "AI0", "AO0", "K8X000", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K0", "HABCD", "SD0", "FSD0", "DM0", "MD0", "ER0", "EP0", "EM0", "GH0", "EC0", "LWXXX", "ARG0" };
        public static readonly string[] DWords = new string[] { "D0", "CV200", "CV235", "AI0", "AO0", "K8X000", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K0", "HABCD", "SD0", "FSD0", "DM0", "MD0", "ER0", "EP0", "EM0", "GH0", "EC0", "LDXXX", "ARG0" };
        public static readonly string[] Floats = new string[] { "D0", "K3.14", "SD0", "FSD0", "DM0", "MD0", "ER0", "EP0", "EM0", "GH0", "EC0", "LFXXX", "ARG0" };

        /// <summary>
        /// Bool lists that differ by the suffix of their names. Each single-entry array below holds
        /// just one text for a one-choice group.
        /// </summary>
        public static readonly string[] Bools_LD = new string[] { "X000", "Y000", "M0", "C0", "T0", "S0", "SM0", "D0.0", "V0.0", "Z0.0", "SD0.0", "FSD0.0", "DM0.0", "MD0.0", "ER0.0", "EP0.0", "EM0.0", "GH0.0", "EC0.0", "LBXXX", "ARG0" };
        public static readonly string[] Bools_Set = new string[] { "Y000", "M0", "C0", "T0", "S0", "SM0", "D0.0", "V0.0", "Z0.0", "SD0.0", "DM0.0", "GH0.0", "EC0.0", "LBXXX", "ARG0" };
        public static readonly string[] Bools_Out = new string[] { "Y000", "M0", "S0", "SM0", "D0.0", "V0.0", "Z0.0", "SD0.0", "DM0.0", "GH0.0", "EC0.0", "LBXXX", "ARG0" };
        /// <summary>
        /// Holds the same entries as Bools_Out without LBXXX and ARG0.
        /// </summary>
        public static readonly string[] Bools_Out_NoLocal = new string[] { "Y000", "M0", "S0", "SM0", "D0.0", "V0.0", "Z0.0", "SD0.0", "DM0.0", "GH0.0", "EC0.0" };
        public static readonly string[] Bools_Y = new string[] { "Y000" };
        public static readonly string[] Bools_X = new string[] { "X000" };
        public static readonly string[] Bools_M = new string[] { "M0" };
        public static readonly string[] Bools_S = new string[] { "S0" };
        public static readonly string[] Bools_C = new string[] { "C0" };
        public static readonly string[] Bools_T = new string[] { "T0" };
        public static readonly string[] Bools_SM = new string[] { "SM0" };
        public static readonly string[] Bools_WordBit = new string[] { "D0.0", "V0.0", "Z0.0", "SD0.0", "FSD0.0", "DM0.0", "MD0.0", "ER0.0", "EP0.0", "EM0.0", "GH0.0", "EC0.0" };
        public static readonly string[] Bools_Local = new string[] { "LBXXX" };
        public static readonly string[] Bools_Arg = new string[] { "ARG0" };
        public static readonly string[] Bools_CALLM = new string[] { "M0", "X0", "Y0", "S0" };
        public static readonly string[] Bools_In_Array = new string[] { "X000", "Y000", "M0", "C0", "T0", "S0" };
        public static readonly string[] Bools_Out_Array = new string[] { "Y000", "M0", "C0", "T0", "S0" };

        /// <summary>
        /// Bytes_Out is Bytes_In without K0 and HAB.
        /// </summary>
        public static readonly string[] Bytes_In = new string[] { "D0", "D0H", "K8X000", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K0", "HAB", "ARG0" };
        public static readonly string[] Bytes_Out = new string[] { "D0", "D0H", "K8X000", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "ARG0" };
        public static readonly string[] Words_In = new string[] { "D0", "CV0", "TV0", "AI0", "AO0", "K8X000", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K8ARG0", "K0", "HABCD", "V0", "Z0", "SD0", "FD0", "FSD0", "DM0", "MD0", "ER0", "EP0", "EM0", "GH0", "EC0", "LWXXX", "ARG0" };
        /// <summary>
        /// Holds the same entries as Words_In without K0, HABCD, LWXXX and ARG0, in a different
        /// order.
        /// </summary>
        public static readonly string[] Words_In_NoConstAndLocal = new string[] { "D0", "CV0", "TV0", "AI0", "AO0", "V0", "Z0", "K8X000", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K8ARG0", "SD0", "FD0", "FSD0", "DM0", "MD0", "ER0", "EP0", "EM0", "GH0", "EC0" };
        public static readonly string[] Words_In_Array = new string[] { "D0", "CV0", "TV0", "AI0", "AO0", "V0", "Z0" };
        public static readonly string[] Words_Out_NoLocal = new string[] { "D0", "CV0", "TV0", "AO0", "V0", "Z0", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K8ARG0", "SD0", "FSD0", "DM0", "GH0", "EC0" };
        public static readonly string[] Words_Out = new string[] { "D0", "CV0", "TV0", "AO0", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K8ARG0", "V0", "Z0", "SD0", "DM0", "GH0", "EC0", "LWXXX", "ARG0" };
        public static readonly string[] Words_Out_Array = new string[] { "D0", "CV0", "TV0", "AO0", "V0", "Z0" };
        public static readonly string[] Words_D = new string[] { "D0" };
        public static readonly string[] Words_SD = new string[] { "SD0" };
        public static readonly string[] Words_FD = new string[] { "FD0" };
        public static readonly string[] Words_FSD = new string[] { "FSD0" };
        /// <summary>
        /// Unlike the other single-kind word lists, the CV and TV lists also accept ARG0.
        /// </summary>
        public static readonly string[] Words_CV = new string[] { "CV0", "ARG0" };
        public static readonly string[] Words_TV = new string[] { "TV0", "ARG0" };
        public static readonly string[] Words_AI = new string[] { "AI0" };
        public static readonly string[] Words_AO = new string[] { "AO0" };
        public static readonly string[] Words_WB_In = new string[] { "K8X000", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K8ARG0" };
        public static readonly string[] Words_WB_Out = new string[] { "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K8ARG0" };
        /// <summary>
        /// Holds the same two texts as DWords_Const.
        /// </summary>
        public static readonly string[] Words_Const = new string[] { "K0", "HABCD" };
        public static readonly string[] Words_Local = new string[] { "LWXXX" };
        public static readonly string[] Words_Arg = new string[] { "ARG0" };
        public static readonly string[] Words_CALLM = new string[] { "D0", "AI0", "AO0", "CV0", "TV0", "DM0", "MD0", "ER0", "EP0", "EM0", "GH0", "EC0" };

        /// <summary>
        /// Double-word lists follow the same naming scheme as the word lists.
        /// </summary>
        public static readonly string[] DWords_In = new string[] { "D0", "CV200", "CV235", "K8X000", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K8ARG0", "K0", "HABCD", "SD0", "FD0", "FSD0", "DM0", "MD0", "ER0", "EP0", "EM0", "GH0", "EC0", "LDXXX", "ARG0" };
        /// <summary>
        /// Holds the same entries as DWords_In without K0, HABCD, LDXXX and ARG0.
        /// </summary>
        public static readonly string[] DWords_In_NoConstAndLocal = new string[] { "D0", "CV200", "CV235", "K8X000", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K8ARG0", "SD0", "FD0", "FSD0", "DM0", "MD0", "ER0", "EP0", "EM0", "GH0", "EC0" };
        public static readonly string[] DWords_In_NoBits = new string[] { "D0", "CV200", "CV235", "K0", "HABCD", "SD0", "FD0", "FSD0", "DM0", "MD0", "ER0", "EP0", "EM0", "GH0", "EC0", "LDXXX", "ARG0" };
        public static readonly string[] DWords_Array = new string[] { "D0", "FD0", "CV200", "CV235" };
        public static readonly string[] DWords_Out = new string[] { "D0", "CV200", "CV235", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K8ARG0", "LDXXX", "ARG0", "SD0", "DM0", "GH0", "EC0" };
        public static readonly string[] DWords_Out_NoLocal = new string[] { "D0", "CV200", "CV235", "SD0", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K8ARG0" };
        public static readonly string[] DWords_Out_NotBits = new string[] { "D0", "CV200", "CV235", "SD0", "LDXXX", "ARG0", "SD0", "DM0", "GH0", "EC0" };
        public static readonly string[] DWords_D = new string[] { "D0" };
        public static readonly string[] DWords_SD = new string[] { "SD0" };
        public static readonly string[] DWords_FD = new string[] { "FD0" };
        public static readonly string[] DWords_FSD = new string[] { "FSD0" };
        public static readonly string[] DWords_CV200 = new string[] { "CV200" };
        public static readonly string[] DWords_CV235 = new string[] { "CV235" };
        public static readonly string[] DWords_WB_In = new string[] { "K8X000", "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K8ARG0" };
        public static readonly string[] DWords_WB_Out = new string[] { "K8Y000", "K8M0", "K8C0", "K8T0", "K8S0", "K8ARG0" };
        public static readonly string[] DWords_Const = new string[] { "K0", "HABCD" };
        public static readonly string[] DWords_Arg = new string[] { "ARG0" };
        public static readonly string[] DWords_Local = new string[] { "LDXXX" };

        /// <summary>
        /// Float lists follow the same naming scheme.
        /// </summary>
        public static readonly string[] Floats_In = new string[] { "D0", "K3.14", "SD0", "FD0", "FSD0", "LFXXX", "ARG0", "DM0", "MD0", "ER0", "EP0", "EM0", "GH0", "EC0" };
        /// <summary>
        /// Holds the same entries as Floats_In without K3.14, LFXXX and ARG0.
        /// </summary>
        public static readonly string[] Floats_In_NoConstAndLocal = new string[] { "D0", "SD0", "FD0", "FSD0", "DM0", "MD0", "ER0", "EP0", "EM0", "GH0", "EC0" };
        public static readonly string[] Floats_Array = new string[] { "D0" };
        public static readonly string[] Floats_Out = new string[] { "D0", "SD0", "FSD0", "LFXXX", "ARG0", "DM0", "GH0", "EC0" };
        public static readonly string[] Floats_D = new string[] { "D0" };
        public static readonly string[] Floats_SD = new string[] { "SD0" };
        public static readonly string[] Floats_FD = new string[] { "FD0" };
        public static readonly string[] Floats_FSD = new string[] { "FSD0" };
        public static readonly string[] Floats_Const = new string[] { "K3.14" };
        public static readonly string[] Floats_Local = new string[] { "LFXXX" };
        public static readonly string[] Floats_Arg = new string[] { "ARG0" };

        /// <summary>
        /// Single-entry list holding the text NULL.
        /// </summary>
        public static readonly string[] Pointer_Null = new string[] { "NULL" };
    }
}
