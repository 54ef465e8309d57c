using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

#pragma warning disable 67

namespace Draverio.Core.Programs.Values
{
    /// <summary>
    /// Sorting and hashing go by base type and then index, so two infos with the same Bas and Idx
    /// compare as equal. As a context value, it reports through Combine whether it is used and
    /// whether it is commented.
    /// </summary>
    public class ValInfo : Common.Programs.Values.IValInfo, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable, IComparable<Common.Programs.Values.IValInfo>, Common.Collection.IContextValue
    {
        /// <summary>
        /// Starts with empty label and comment, empty lists, Bool for both data types and
        /// IsDefaultStatus true. Bas stays null and Idx stays 0 until assigned. Address, CanStore
        /// and _SetLabel dereference Bas or parent without a null check, so both must be in place
        /// before those are used.
        /// </summary>
        public
            ValInfo(ValSystem _parent)
        {
            this.parent = _parent;
            this.label = string.Empty;
            this.comment = string.Empty;
            this.stores = new List<Common.Programs.Values.IValStore>();
            this.ladvals = new List<Common.Programs.Ladders.ILadVal>();
            this.commentwbs = new List<string>();
            this.lasterror = null;
            this.isdefaultstatus = true;
            this.datatypeinprogram = ValDataType.Bool;
            this.datatypefromuser = ValDataType.Bool;
            this.ndtip = 0;
        }
        /// <summary>
        /// Each store is cast to the concrete ValStore before disposal, so every entry in stores
        /// must be a ValStore or the cast throws. The ladder values are only dropped from the list;
        /// their own subscriptions are left as they are.
        /// </summary>
        public virtual
            void Dispose()
        {
            if (this.stores != null)
            {
                foreach (var store in this.stores)
                    ((ValStore)store).Dispose();
                this.stores?.Clear();
            }
            this.ladvals?.Clear();
        }

        private
            ValSystem parent;
        public
            ValSystem Parent
        {
            get
            {
                return this.parent;
            }
        }
            Common.Programs.Values.IValSystem Common.Programs.Values.IValInfo.Parent
        {
            get
            {
                return this.Parent;
            }
        }

        /// <summary>
        /// Resolves through the parent system and yields null when this info has no parent.
        /// </summary>
        public
            Project Project
        {
            get
            {
                return this.parent?.Parent;
            }
        }
        /// <summary>
        /// Falls back to label display when no project is reachable, which makes ShowName prefer
        /// the label.
        /// </summary>
        public
            Common.Programs.Ladders.Enum_ShowValueMode ShowValueMode
        {
            get
            {
                return this.Project?.ShowValueMode ?? Common.Programs.Ladders.Enum_ShowValueMode.Label;
            }
        }
        /// <summary>
        /// 100.0 and 12 below are the fallbacks used only when there is no parent system to ask.
        /// </summary>
        public
            double UnitWidth
        {
            get
            {
                return this.parent?.UnitWidth ?? 100.0;
            }
        }
        public
            int UnitMaxChar
        {
            get
            {
                return this.parent?.UnitMaxChar ?? 12;
            }
        }

        private ValBaseType bas;
        /// <summary>
        /// There is no equality short-circuit here, so assigning the same base again still raises
        /// both notifications and resets both data types. The user's data-type choice is discarded
        /// in favour of DataTypeAsDefault. Because DataTypeAsDefault also reads idx, a CV info
        /// should receive its index before Bas for the index-200 rule to reach DataTypeFromUser.
        /// </summary>
        protected
            void _SetBas(ValBaseType value)
        {
            var bas0 = this.bas;

            this.IvProp0("Bas");
            this.bas = value;
            this.IvProp1("Bas");

            this.InvalidateDataTypeInProgram();
            this.InvalidateDataTypeFromUser();
        }
        public
            ValBaseType Bas
        {
            set
            {
                this._SetBas(value);
            }
            get
            {
                return this.bas;
            }
        }
        Common.Programs.Values.IValBaseType Common.Programs.Values.IValInfo.Bas
        {
            get
            {
                return this.Bas;
            }
        }

        private int idx;
        /// <summary>
        /// Equal values return early, so no notification fires for a repeated assignment. Changing
        /// the index does not recompute either data type.
        /// </summary>
        protected
            void _SetIdx(int value)
        {
            if (this.idx == value)
                return;
            var idx0 = this.idx;

            this.IvProp0("Idx");
            this.idx = value;
            this.IvProp1("Idx");
        }
        public
            int Idx
        {
            set
            {
                this._SetIdx(value);
            }
            get
            {
                return this.idx;
            }
        }

        /// <summary>
        /// Only the K and H bases count as constants. A null Bas yields false, because null never
        /// equals either enum value.
        /// </summary>
        public
            bool IsConst
        {
            get
            {
                return this.Bas?.E == Common.Programs.Values.Enum_IValBaseType.K ||
                       this.Bas?.E == Common.Programs.Values.Enum_IValBaseType.H;
            }
        }

        private bool issystem;
        protected
            void _SetIsSystem(bool value)
        {
            if (this.issystem == value)
                return;
            var issystem0 = this.issystem;

            this.IvProp0("IsSystem");
            this.issystem = value;
            this.IvProp1("IsSystem");
        }
        public
            bool IsSystem
        {
            set
            {
                this._SetIsSystem(value);
            }
            get
            {
                return this.issystem;
            }
        }

        /// <summary>
        /// Starts true and is set false by label and comment edits and by a user data type that
        /// differs from the default. Nothing in this class sets it back to true except an explicit
        /// assignment.
        /// </summary>
        private bool isdefaultstatus;
        protected
            void _SetIsDefaultStatus(bool value)
        {
            if (this.isdefaultstatus == value)
                return;
            var isdefaultstatus0 = this.isdefaultstatus;

            this.IvProp0("IsDefaultStatus");
            this.isdefaultstatus = value;
            this.IvProp1("IsDefaultStatus");
        }
        public
            bool IsDefaultStatus
        {
            set
            {
                this._SetIsDefaultStatus(value);
            }
            get
            {
                return this.isdefaultstatus;
            }
        }

        private bool canread;
        protected
            void _SetCanRead(bool value)
        {
            if (this.canread == value)
                return;
            var canread0 = this.canread;

            this.IvProp0("CanRead");
            this.canread = value;
            this.IvProp1("CanRead");
        }
        public
            bool CanRead
        {
            set
            {
                this._SetCanRead(value);
            }
            get
            {
                return this.canread;
            }
        }

        private bool canwrite;
        protected
            void _SetCanWrite(bool value)
        {
            if (this.canwrite == value)
                return;
            var canwrite0 = this.canwrite;

            this.IvProp0("CanWrite");
            this.canwrite = value;
            this.IvProp1("CanWrite");
        }
        public
            bool CanWrite
        {
            set
            {
                this._SetCanWrite(value);
            }
            get
            {
                return this.canwrite;
            }
        }

        private string label;
        /// <summary>
        /// Null and empty count as the same value, so changing from null to "" is a no-op.
        /// Otherwise a change is detected with an ordinal string Equals.
        /// </summary>
        protected
            void _SetLabel(string value)
        {
            if (string.IsNullOrEmpty(this.label) && string.IsNullOrEmpty(value))
                return;
            if (!string.IsNullOrEmpty(this.label) && !string.IsNullOrEmpty(value) && this.label.Equals(value))
                return;
            var label0 = this.label;

            // The parent hears about the label change both before and after the write, and the
            // field notifications are nested inside that pair.
            this.parent?.IvLabel0(this);
            this.IvProp0("Label");
            // The new label is stored only when the parent's indexer finds nothing under it. If
            // another info already holds that label, the field keeps its old text, while the
            // notifications below and the IsDefaultStatus change still run.
            if (this.parent[value] == null)
                this.label = value;
            this.IvProp1("Label");
            this.parent?.IvLabel1(this);

            this.IsDefaultStatus = false;

            this.InvalidateLadValsMeasure();
        }
        public
            string Label
        {
            set
            {
                this._SetLabel(value);
            }
            get
            {
                // Never returns null, so callers can use string methods on the result directly.
                return this.label ?? string.Empty;
            }
        }

        private string comment;
        /// <summary>
        /// Uses the same null-equals-empty rule as the label. The parent receives an event with the
        /// old and new text, so listeners can tell what changed.
        /// </summary>
        protected
            void _SetComment(string value)
        {
            if (string.IsNullOrEmpty(this.comment) && string.IsNullOrEmpty(value))
                return;
            if (!string.IsNullOrEmpty(this.comment) && !string.IsNullOrEmpty(value) && this.comment.Equals(value))
                return;
            var comment0 = this.comment;

            this.IvProp0("Comment");
            this.comment = value;
            this.IvProp1("Comment");
            this.parent?.RaiseEvent(new Common.Programs.Values.ValSystemEventArgs(this, "Comment", comment0, this.comment));

            this.IsDefaultStatus = false;

            this.InvalidateLadValsMeasure();

            // The inequality check ends mirroring between paired infos. If A is mirrored to B and
            // B back to A, setting A assigns B, B then sees that A already holds the same text and
            // stops.
            if (this.CommentParallel != null && this.CommentParallel.Comment != this.Comment)
                this.CommentParallel.Comment = this.Comment;

            // The segment tree is told only when the comment switches between empty and non-empty.
            // This is the same condition that Combine counts as Cmts_Count, so plain edits of
            // existing text do not trigger it.
            if (string.IsNullOrEmpty(comment0) != string.IsNullOrEmpty(this.comment))
                this.parent?.RaiseContextInSegTree(this);
        }
        public
            string Comment
        {
            set
            {
                this._SetComment(value);
            }
            get
            {
                return this.comment ?? string.Empty;
            }
        }

        /// <summary>
        /// Holds one comment per bit position, 0 to 15. SetCommentWbs pads it with empty strings,
        /// so its length is the highest index ever set plus one.
        /// </summary>
        private List<string> commentwbs;
        public
            IList<string> CommentWBs
        {
            get
            {
                return this.commentwbs;
            }
        }

        /// <summary>
        /// Returns the live cache list. Entries added here directly bypass CanStore and still
        /// become candidates for TryStore lookups.
        /// </summary>
        public
            IList<Common.Programs.Values.IValStore> Stores
        {
            get
            {
                return this.stores;
            }
        }

        public
            IList<Common.Programs.Ladders.ILadVal> LadVals
        {
            get
            {
                return this.ladvals;
            }
        }

        /// <summary>
        /// Can hold limits for several value types. LimitValue applies only those that implement
        /// IValLimit for the requested T.
        /// </summary>
        private List<Common.Programs.Values.IValLimit> limits = new List<Common.Programs.Values.IValLimit>();
        public
            IList<Common.Programs.Values.IValLimit> Limits
        {
            get
            {
                return this.limits;
            }
        }

        private int recentinputcount;
        /// <summary>
        /// Unlike the label and flag setters, this one has no equality check, so every assignment
        /// notifies even when the value is unchanged. Binary, BinaryTime, BinaryWrite, Tick and the
        /// OldVer_ setters below behave the same way.
        /// </summary>
        protected
            void _SetRecentInputCount(int value)
        {
            var recentinputcount0 = this.recentinputcount;

            this.IvProp0("RecentInputCount");
            this.recentinputcount = value;
            this.IvProp1("RecentInputCount");
        }
        public
            int RecentInputCount
        {
            set
            {
                this._SetRecentInputCount(value);
            }
            get
            {
                return this.recentinputcount;
            }
        }

        /// <summary>
        /// Counts the ladder values whose data-type rank equals the rank of datatypeinprogram. For
        /// example, two Word users and one Bool user give Word with ndtip 2. Remove rescans when
        /// the count reaches zero.
        /// </summary>
        private int ndtip;

        /// <summary>
        /// Has no setter. It changes only through Add, Remove and InvalidateDataTypeInProgram, and
        /// it starts from the base's default type.
        /// </summary>
        protected
            Common.Programs.Values.IValDataType datatypeinprogram;
        public
            Common.Programs.Values.IValDataType DataTypeInProgram
        {
            get
            {
                return this.datatypeinprogram;
            }
        }

        protected
            Common.Programs.Values.IValDataType datatypefromuser;
        /// <summary>
        /// Compares by reference through the interface, so a distinct instance that stands for the
        /// same type still counts as a change.
        /// </summary>
        protected
            void _SetDataTypeFromUser(Common.Programs.Values.IValDataType value)
        {
            if (this.datatypefromuser == value)
                return;
            var datatypefromuser0 = this.datatypefromuser;

            this.IvProp0("DataTypeFromUser");
            this.datatypefromuser = value;
            this.IvProp1("DataTypeFromUser");

            // This is also a reference comparison. Picking the default type again leaves
            // IsDefaultStatus unchanged and does not restore it to true.
            if (value != this.DataTypeAsDefault)
                this.IsDefaultStatus = false;

            // 関連をアップデート
            this.parent?.IvDataTypeFromUser(this);
        }
        public
            Common.Programs.Values.IValDataType DataTypeFromUser
        {
            set
            {
                this._SetDataTypeFromUser(value);
            }
            get
            {
                return this.datatypefromuser;
            }
        }

        /// <summary>
        /// The checks run in this order: bases whose default is Bool, CV at index 200 or above,
        /// other CV and TV, then index parity on the remaining word bases. For example, index 4
        /// gives the even-address list and index 5 the odd one. A null bas skips the first three
        /// checks and lands on parity. Each call builds a new list.
        /// </summary>
        public
            IList<Common.Programs.Values.IValDataType> DataTypeListFromUser
        {
            get
            {
                if (this.bas?.DefaultDataType?.E == Common.Programs.Values.Enum_IValDataType.BOOL)
                    return ValDataType.ListForUser_Bool.Cast<Common.Programs.Values.IValDataType>().ToList();
                else if (this.bas?.E == Common.Programs.Values.Enum_IValBaseType.CV && this.idx >= 200)
                    return ValDataType.ListForUser_CV200.Cast<Common.Programs.Values.IValDataType>().ToList();
                else if (this.bas?.E == Common.Programs.Values.Enum_IValBaseType.CV ||
                         this.bas?.E == Common.Programs.Values.Enum_IValBaseType.TV)
                    return ValDataType.ListForUser_CV_TV.Cast<Common.Programs.Values.IValDataType>().ToList();
                else if ((this.idx & 1) == 0)
                    return ValDataType.ListForUser_WordEvenAddress.Cast<Common.Programs.Values.IValDataType>().ToList();
                else
                    return ValDataType.ListForUser_WordOddAddress.Cast<Common.Programs.Values.IValDataType>().ToList();
            }
        }
        /// <summary>
        /// CV at index 200 or above defaults to DWord. This matches CanStore, which accepts only
        /// double-word types there. Every other base uses its own default, and a missing base gives
        /// Bool.
        /// </summary>
        public
            Common.Programs.Values.IValDataType DataTypeAsDefault
        {
            get
            {
                if (this.bas?.E == Common.Programs.Values.Enum_IValBaseType.CV && this.idx >= 200)
                    return ValDataType.DWord;
                else
                    return this.bas?.DefaultDataType ?? ValDataType.Bool;
            }
        }

        private uint binary;
        protected
            void _SetBinary(uint value)
        {
            var binary0 = this.binary;

            this.IvProp0("Binary");
            this.binary = value;
            this.IvProp1("Binary");
        }
        public
            uint Binary
        {
            set
            {
                this._SetBinary(value);
            }
            get
            {
                return this.binary;
            }
        }

        private DateTime binarytime;
        protected
            void _SetBinaryTime(DateTime value)
        {
            var binarytime0 = this.binarytime;

            this.IvProp0("BinaryTime");
            this.binarytime = value;
            this.IvProp1("BinaryTime");
        }
        public
            DateTime BinaryTime
        {
            set
            {
                this._SetBinaryTime(value);
            }
            get
            {
                return this.binarytime;
            }
        }

        private uint binarywrite;
        protected
            void _SetBinaryWrite(uint value)
        {
            var binarywrite0 = this.binarywrite;

            this.IvProp0("BinaryWrite");
            this.binarywrite = value;
            this.IvProp1("BinaryWrite");
        }
        public
            uint BinaryWrite
        {
            set
            {
                this._SetBinaryWrite(value);
            }
            get
            {
                return this.binarywrite;
            }
        }

        private int tick;
        protected
            void _SetTick(int value)
        {
            var tick0 = this.tick;

            this.IvProp0("Tick");
            this.tick = value;
            this.IvProp1("Tick");
        }
        public
            int Tick
        {
            set
            {
                this._SetTick(value);
            }
            get
            {
                return this.tick;
            }
        }

        private string oldver_initvalue;
        protected
            void _SetOldVer_InitValue(string value)
        {
            var newver_initvalue0 = this.oldver_initvalue;

            this.IvProp0("OldVer_InitValue");
            this.oldver_initvalue = value;
            this.IvProp1("OldVer_InitValue");
        }
        public
            string OldVer_InitValue
        {
            set
            {
                this._SetOldVer_InitValue(value);
            }
            get
            {
                return this.oldver_initvalue;
            }
        }

        private Common.Programs.Values.IValDataType oldver_initdatatype;
        protected
            void _SetOldVer_InitDataType(Common.Programs.Values.IValDataType value)
        {
            var newver_initdatatype0 = this.oldver_initdatatype;

            this.IvProp0("OldVer_InitDataType");
            this.oldver_initdatatype = value;
            this.IvProp1("OldVer_InitDataType");
        }
        public
            Common.Programs.Values.IValDataType OldVer_InitDataType
        {
            set
            {
                this._SetOldVer_InitDataType(value);
            }
            get
            {
                return this.oldver_initdatatype;
            }
        }

        /// <summary>
        /// Joins the base's string form with the base's rendering of idx. Bas.I2S is called on Bas
        /// directly, so a null base throws here.
        /// </summary>
        public virtual
            string Address
        {
            get
            {
                return this.Bas + this.Bas.I2S(this.idx);
            }
        }
        /// <summary>
        /// Reads the label field rather than Label and falls back to the address when the label is
        /// null or empty.
        /// </summary>
        protected
            string _ShowName_TryLabel
        {
            get
            {
                if (string.IsNullOrEmpty(this.label))
                    return this.Address;
                else
                    return this.label;
            }
        }
        public
            string ShowName
        {
            get
            {
                // Address mode always gives the address. AddrAndLabel gives the address followed
                // by a colon and the label, for example a label "Run" yields the address text
                // followed by ":Run", or the bare address when there is no label. Label mode and
                // any other mode use the label with the address as fallback.
                switch (this.ShowValueMode)
                {
                    case Common.Programs.Ladders.Enum_ShowValueMode.Address:
                        return this.Address;
                    case Common.Programs.Ladders.Enum_ShowValueMode.AddrAndLabel:
                        if (string.IsNullOrEmpty(this.label))
                            return this.Address;
                        else
                            return this.Address + ":" + this.label;
                    default:
                        return this._ShowName_TryLabel;
                }
            }
        }

        private Common.Programs.Values.IValElemItem elemitemall;
        protected
            void _SetElemItemAll(Common.Programs.Values.IValElemItem value)
        {
            // Uses reference comparison, so only assigning a different instance raises the
            // notifications.
            if (this.elemitemall == value)
                return;

            this.IvProp0("ElemItemAll");
            this.elemitemall = value;
            this.IvProp1("ElemItemAll");
        }
        public
            Common.Programs.Values.IValElemItem ElemItem
        {
            set
            {
                this._SetElemItemAll(value);
            }
            get
            {
                return this.elemitemall;
            }
        }

        private Common.Programs.Values.IValElemItem elemitembase;
        protected
            void _SetElemItemBase(Common.Programs.Values.IValElemItem value)
        {
            if (this.elemitembase == value)
                return;

            this.IvProp0("ElemItemBase");
            this.elemitembase = value;
            this.IvProp1("ElemItemBase");
        }
        public
            Common.Programs.Values.IValElemItem ElemItemBase
        {
            set
            {
                this._SetElemItemBase(value);
            }
            get
            {
                return this.elemitembase;
            }
        }

        /// <summary>
        /// Names the info whose comment follows this one. The link is one-way here: _SetComment
        /// pushes text to it, but setting this property does not set the reverse link or copy any
        /// text.
        /// </summary>
        private Common.Programs.Values.IValInfo commentparallel;
        protected
            void _SetCommentParallel(Common.Programs.Values.IValInfo value)
        {
            if (this.commentparallel == value)
                return;

            this.IvProp0("CommentParallel");
            this.commentparallel = value;
            this.IvProp1("CommentParallel");
        }
        public
            Common.Programs.Values.IValInfo CommentParallel
        {
            set
            {
                this._SetCommentParallel(value);
            }
            get
            {
                return this.commentparallel;
            }
        }

        /// <summary>
        /// Cleared at the start of each GetStore, TryStore and CanStore call, so GetLastError must
        /// be read straight after the call whose outcome it should explain.
        /// </summary>
        protected Common.Programs.Values.IValError lasterror;
        public
            Common.Programs.Values.IValError GetLastError()
        {
            return this.lasterror;
        }

        /// <summary>
        /// Builds a store with the analysed base, index, access and argument but the caller's data
        /// type. It then re-parses the constant's text as a value against that store, so the
        /// constant is interpreted in the requested type. A parse error goes to lasterror and
        /// yields null. These stores are not added to the cache, so each call creates a new one.
        /// </summary>
        protected
            Common.Programs.Values.IValStore _GetConstStore(
                Common.Programs.Values.IValAna ana,
                Common.Programs.Values.IValDataType dat)
        {
            Common.Programs.Values.IValStore store = new ValStore(this)
            {
                Vzb = (ValBaseType)ana.Vzb,
                Vzi = ana.Vzi,
                Dat = (ValDataType)dat,
                Acc = (ValAccessType)ana.Acc,
                Arg = ana.Arg,
            };
            ana = new ValAna(store, ana.Val.ToString(), Common.Programs.Values.Enum_IValAna.Value);
            if (ana.Error != null) this.lasterror = ana.Error;
            else store.Value = ana.Val;
            if (this.lasterror != null)
                return null;
            else
                return store;
        }
        /// <summary>
        /// Uses an as-cast, so a data type that is not a ValDataType leaves Dat null. The store is
        /// not cached.
        /// </summary>
        protected
            Common.Programs.Values.IValStore _GetNullPtrStore(Common.Programs.Values.IValDataType dat)
        {
            return new ValStore(this)
            {
                Dat = dat as ValDataType,
                Acc = ValAccessType.NullPtr,
            };
        }
        /// <summary>
        /// Drops the first and last character to remove the quotes. For example, a five-character
        /// text made of a quote, abc and a quote becomes SafeSub(1, 3), which is abc. The store is
        /// not cached.
        /// </summary>
        protected
            Common.Programs.Values.IValStore _GetStringStore(string text)
        {
            ValStore store = new ValStore(this)
            {
                Vzb = ValBaseType.NULL,
                Vzi = 0,
                Dat = ValDataType.String,
                Acc = ValAccessType.Const,
                Arg = 0,
            };
            ((Common.Programs.Values.IValStore)store).Value = text.SafeSub(1, text.Length - 2);
            return store;
        }
        /// <summary>
        /// Works in stages. String targets take the literal path for empty or quoted text, and any
        /// other text falls through to parsing. Parsed constants become a fresh constant store. A
        /// null pointer is built directly only when this info's own base is NULL. Everything else
        /// goes to the component overload with the caller's dat, whereas TryStore(string) passes
        /// the parsed ana.Dat.
        /// </summary>
        public
            Common.Programs.Values.IValStore GetStore(
                string text,
                Common.Programs.Values.IValDataType dat)
        {
            this.lasterror = null;

            if (dat.E == Common.Programs.Values.Enum_IValDataType.STRING)
            {
                if (string.IsNullOrEmpty(text))
                    return _GetStringStore(text);
                else if (text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\""))
                    return _GetStringStore(text);
            }

            Common.Programs.Values.IValAna ana = this.parent?.GetAna(text);
            if (ana == null || ana.Error != null)
            {
                this.lasterror = this.parent?.GetLastError();
                return null;
            }

            if (ana.E == Common.Programs.Values.Enum_IValAna.Const)
                return _GetConstStore(ana, dat);
            else if (ana.E == Common.Programs.Values.Enum_IValAna.NullPtr &&
                     this.Bas.E == Common.Programs.Values.Enum_IValBaseType.NULL)
                return _GetNullPtrStore(dat);

            return this.GetStore(ana.Vzb, ana.Vzi, dat, ana.Acc, ana.Arg, ana.IsHighHalf);
        }
        /// <summary>
        /// Searches only. Apart from constants, which still produce a new uncached store, it never
        /// adds to the cache, and it has no string-literal or null-pointer path. The dat argument
        /// is used only for constants.
        /// </summary>
        public
            Common.Programs.Values.IValStore TryStore(
                string text,
                Common.Programs.Values.IValDataType dat)
        {
            this.lasterror = null;

            Common.Programs.Values.IValAna ana = this.parent?.GetAna(text);
            if (ana == null || ana.Error != null)
            {
                this.lasterror = this.parent?.GetLastError();
                return null;
            }

            if (ana.E == Common.Programs.Values.Enum_IValAna.Const)
                return _GetConstStore(ana, dat);

            return this.TryStore(ana.Vzb, ana.Vzi, ana.Dat, ana.Acc, ana.Arg, ana.IsHighHalf);
        }
        /// <summary>
        /// A non-null lasterror after TryStore counts as failure even when CanStore returned true,
        /// because some CanStore branches record an error and still return true. A null result with
        /// no error means a cache miss, so a new store is appended and later requests with the same
        /// key return it.
        /// </summary>
        public
            Common.Programs.Values.IValStore GetStore(
                Common.Programs.Values.IValBaseType vzb,
                int vzi,
                Common.Programs.Values.IValDataType dat,
                Common.Programs.Values.IValAccessType acc,
                int arg,
                bool ishighhalf)
        {
            this.lasterror = null;

            Common.Programs.Values.IValStore store = TryStore(vzb, vzi, dat, acc, arg, ishighhalf);
            if (this.lasterror != null)
                return null;
            if (store == null)
            {
                // The casts require the arguments to be the concrete ValBaseType, ValDataType and
                // ValAccessType classes, otherwise an InvalidCastException is thrown.
                store = new ValStore(this)
                {
                    Vzb = (ValBaseType)vzb,
                    Vzi = vzi,
                    Dat = (ValDataType)dat,
                    Acc = (ValAccessType)acc,
                    Arg = arg,
                    IsHighHalf = ishighhalf,
                };
                this.stores.Add(store);
            }
            return store;
        }
        /// <summary>
        /// A null result can mean either a refusal (check GetLastError) or simply no cached match.
        /// A store can also come back while lasterror is set, for the reason described in GetStore.
        /// </summary>
        public
            Common.Programs.Values.IValStore TryStore(
                Common.Programs.Values.IValBaseType vzb,
                int vzi,
                Common.Programs.Values.IValDataType dat,
                Common.Programs.Values.IValAccessType acc,
                int arg,
                bool ishighhalf)
        {
            this.lasterror = null;

            if (!this.CanStore(vzb, vzi, dat, acc, arg, ishighhalf))
                return null;

            // For special access modes the argument is part of the key. Normal or null access
            // ignores arg and matches only Normal stores. For example, Normal requests for the
            // same base, index and type with arg 3 and arg 7 share one store, which keeps the Arg
            // it was created with.
            if (acc != null && acc.E != Common.Programs.Values.Enum_IValAccessType.Normal)
            {
                return this.stores?.FirstOrDefault(
                    s => s.Vzb?.E == vzb?.E && s.Vzi == vzi &&
                         s.Dat?.E == dat.E && s.Acc.E == acc.E && s.Arg == arg && s.IsHighHalf == ishighhalf);
            }
            else
            {
                return this.stores?.FirstOrDefault(
                    s => s.Vzb?.E == vzb?.E && s.Vzi == vzi &&
                         s.Dat?.E == dat.E && s.Acc.E == Common.Programs.Values.Enum_IValAccessType.Normal && s.IsHighHalf == ishighhalf);
            }
        }
        /// <summary>
        /// Checks whether this info may be reached with the given access mode and data type.
        /// Branches are tried in this order: ARG base, bases whose default type is Bool, CV at
        /// index 200 or above, CV below 200 and TV, local bases, the NULL base, then all other word
        /// bases. Any refusal leaves its reason in lasterror. Only ARG bases tolerate a null acc;
        /// every other branch reads acc.E.
        /// </summary>
        public virtual
            bool CanStore(Common.Programs.Values.IValBaseType vzb,
                          int vzi,
                          Common.Programs.Values.IValDataType dat,
                          Common.Programs.Values.IValAccessType acc,
                          int arg,
                          bool ishighhalf)
        {
            // The checks test this info's own Bas and Idx, while vzb and vzi matter only for the
            // index-register test and the error message. The data-type, index-register and
            // word-bit checks in the local, NULL and ordinary word branches record an error and
            // still fall through to return true. Callers must therefore test lasterror, as
            // GetStore does.
            lasterror = null;

            // On an ARG base both bit-access modes are refused. Any other or null access is
            // accepted when the data type is one of the listed types. A null dat falls to default
            // and is refused.
            if (this.Bas.E == Common.Programs.Values.Enum_IValBaseType.ARG)
            {
                if (acc != null && acc.E == Common.Programs.Values.Enum_IValAccessType.IsBitWord)
                {
                    this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedBitWord,
                        this.Parent?.ErrorTalker?.GetMessage(
                            Common.Programs.Values.Enum_IValError.UnsupportedBitWord, this, vzb, vzi, dat, acc, arg, ishighhalf));
                    return false;
                }
                else if (acc != null && acc.E == Common.Programs.Values.Enum_IValAccessType.IsWordBit)
                {
                    this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedWordBit,
                        this.Parent?.ErrorTalker?.GetMessage(
                            Common.Programs.Values.Enum_IValError.UnsupportedWordBit, this, vzb, vzi, dat, acc, arg, ishighhalf));
                    return false;
                }

                switch (dat?.E)
                {
                    case Common.Programs.Values.Enum_IValDataType.BOOL:
                    case Common.Programs.Values.Enum_IValDataType.WORD:
                    case Common.Programs.Values.Enum_IValDataType.UWORD:
                    case Common.Programs.Values.Enum_IValDataType.DWORD:
                    case Common.Programs.Values.Enum_IValDataType.UDWORD:
                    case Common.Programs.Values.Enum_IValDataType.LWORD:
                        break;
                    default:
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedDatatype,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.UnsupportedDatatype, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                }
            }
            else if (this.Bas.DefaultDataType.E == Common.Programs.Values.Enum_IValDataType.BOOL)
            {
                // Reaching this switch needs a non-null acc and a base whose default data type is
                // set, otherwise a NullReferenceException is thrown.
                switch (acc.E)
                {
                    // A null or NULL data type is accepted and treated as the base's own Bool. For
                    // example, a Word request under Normal access is refused.
                    case Common.Programs.Values.Enum_IValAccessType.Normal:
                        if (dat == null || dat.E == Common.Programs.Values.Enum_IValDataType.NULL || dat.E == Common.Programs.Values.Enum_IValDataType.BOOL)
                            break;
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedDatatype,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.UnsupportedDatatype, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                    // Local access on a Bool-default base is allowed only for base P, and then
                    // only with Bool or no data type. The null-bas part of the test cannot matter
                    // here, because Bas.E was already read above.
                    case Common.Programs.Values.Enum_IValAccessType.Local:
                        if (this.bas != null && this.bas.E != Common.Programs.Values.Enum_IValBaseType.P)
                        {
                            this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.IllegalUsage,
                                this.Parent?.ErrorTalker?.GetMessage(
                                    Common.Programs.Values.Enum_IValError.IllegalUsage, this, vzb, vzi, dat, acc, arg, ishighhalf));
                            return false;
                        }
                        if (dat == null || dat.E == Common.Programs.Values.Enum_IValDataType.BOOL)
                            break;
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedDatatype,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.UnsupportedDatatype, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                    // Byte bit access on a Bool-default base needs a word or double-word data
                    // type, and only the X, EX, EY, Y, M and S bases allow it. The data type
                    // is checked first, so a wrong type reports a data-type error even on a base
                    // that forbids the access.
                    case Common.Programs.Values.Enum_IValAccessType.IsBitWord:
                        if (dat.E == Common.Programs.Values.Enum_IValDataType.WORD ||
                            dat.E == Common.Programs.Values.Enum_IValDataType.WORD ||
                            dat.E == Common.Programs.Values.Enum_IValDataType.DWORD ||
                            dat.E == Common.Programs.Values.Enum_IValDataType.DWORD)
                            ;
                        else
                        {
                            this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedDatatype,
                                this.Parent?.ErrorTalker?.GetMessage(
                                    Common.Programs.Values.Enum_IValError.UnsupportedDatatype, this, vzb, vzi, dat, acc, arg, ishighhalf));
                            return false;
                        }
                        if (this.Bas.E == Common.Programs.Values.Enum_IValBaseType.X ||
                            this.Bas.E == Common.Programs.Values.Enum_IValBaseType.EX ||
                            this.Bas.E == Common.Programs.Values.Enum_IValBaseType.EY ||
                            this.Bas.E == Common.Programs.Values.Enum_IValBaseType.Y ||
                            this.Bas.E == Common.Programs.Values.Enum_IValBaseType.M ||
                            this.Bas.E == Common.Programs.Values.Enum_IValBaseType.S)
                            ;
                        else
                        {
                            this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedBitWord,
                                this.Parent?.ErrorTalker?.GetMessage(
                                    Common.Programs.Values.Enum_IValError.UnsupportedBitWord, this, vzb, vzi, dat, acc, arg, ishighhalf));
                            return false;
                        }
                        break;
                    // Word bit access means nothing on a base that already holds bits, so it is
                    // refused outright.
                    case Common.Programs.Values.Enum_IValAccessType.IsWordBit:
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedWordBit,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.UnsupportedWordBit, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                    // Catches NullPtr and any other access mode not listed above.
                    default:
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.IllegalUsage,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.IllegalUsage, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                }
            }
            else if (this.Bas.E == Common.Programs.Values.Enum_IValBaseType.CV && this.Idx >= 200)
            {
                // CV at index 200 or above accepts only Normal access with DWORD or UDWORD. For
                // example, CV 250 requested as WORD gives UnsupportedDatatype, and any bit access
                // is refused.
                switch (acc.E)
                {
                    case Common.Programs.Values.Enum_IValAccessType.Normal:
                        if (dat.E == Common.Programs.Values.Enum_IValDataType.DWORD ||
                            dat.E == Common.Programs.Values.Enum_IValDataType.DWORD ||
                            dat.E == Common.Programs.Values.Enum_IValDataType.UDWORD)
                            break;
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedDatatype,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.UnsupportedDatatype, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                    case Common.Programs.Values.Enum_IValAccessType.IsBitWord:
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedBitWord,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.UnsupportedBitWord, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                    case Common.Programs.Values.Enum_IValAccessType.IsWordBit:
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedWordBit,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.UnsupportedWordBit, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                    default:
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.IllegalUsage,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.IllegalUsage, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                }
            }
            else if (this.Bas.E == Common.Programs.Values.Enum_IValBaseType.CV && this.Idx < 200 ||
                     this.Bas.E == Common.Programs.Values.Enum_IValBaseType.TV)
            {
                // The condition above groups as (CV and index below 200) or TV, because && binds
                // tighter than ||. These bases take only Normal access with WORD or UWORD, so CV
                // 150 requested as DWORD is refused.
                switch (acc.E)
                {
                    case Common.Programs.Values.Enum_IValAccessType.Normal:
                        if (dat.E == Common.Programs.Values.Enum_IValDataType.WORD ||
                            dat.E == Common.Programs.Values.Enum_IValDataType.WORD ||
                            dat.E == Common.Programs.Values.Enum_IValDataType.UWORD)
                            break;
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedDatatype,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.UnsupportedDatatype, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                    case Common.Programs.Values.Enum_IValAccessType.IsBitWord:
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedBitWord,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.UnsupportedBitWord, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                    case Common.Programs.Values.Enum_IValAccessType.IsWordBit:
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedWordBit,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.UnsupportedWordBit, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                    default:
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.IllegalUsage,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.IllegalUsage, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                }
            }
            else if (this.Bas.IsLocal)
            {
                // Local bases accept only Local access. Both bit access modes, and every other
                // mode, return false.
                switch (acc.E)
                {
                    case Common.Programs.Values.Enum_IValAccessType.IsBitWord:
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedBitWord,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.UnsupportedBitWord, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                    case Common.Programs.Values.Enum_IValAccessType.IsWordBit:
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedWordBit,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.UnsupportedWordBit, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                    case Common.Programs.Values.Enum_IValAccessType.Local:
                        // The data type must equal the base's own default type, and no index
                        // register other than NULL may be attached. Either failure is recorded in
                        // lasterror but falls to break, so the method still returns true.
                        if (this.Bas.DefaultDataType.E != dat.E)
                        {
                            this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedDatatype,
                                this.Parent?.ErrorTalker?.GetMessage(
                                    Common.Programs.Values.Enum_IValError.UnsupportedDatatype, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        }
                        else if (vzb != null && vzb.E != Common.Programs.Values.Enum_IValBaseType.NULL)
                        {
                            this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedVZ,
                                this.Parent?.ErrorTalker?.GetMessage(
                                    Common.Programs.Values.Enum_IValError.UnsupportedVZ, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        }
                        break;
                    default:
                        this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.IllegalUsage,
                            this.Parent?.ErrorTalker?.GetMessage(
                                Common.Programs.Values.Enum_IValError.IllegalUsage, this, vzb, vzi, dat, acc, arg, ishighhalf));
                        return false;
                }
            }
            else
            {
                // The NULL base accepts only NullPtr access, and the data type is not checked. An
                // attached index register other than NULL is recorded as UnsupportedVZ, but the
                // method still returns true.
                if (this.Bas.E == Common.Programs.Values.Enum_IValBaseType.NULL)
                {
                    switch (acc.E)
                    {
                        case Common.Programs.Values.Enum_IValAccessType.NullPtr:
                            if (vzb != null && vzb.E != Common.Programs.Values.Enum_IValBaseType.NULL)
                            {
                                this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedVZ,
                                    this.Parent?.ErrorTalker?.GetMessage(
                                        Common.Programs.Values.Enum_IValError.UnsupportedVZ, this, vzb, vzi, dat, acc, arg, ishighhalf));
                            }
                            break;
                        case Common.Programs.Values.Enum_IValAccessType.IsBitWord:
                            this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedBitWord,
                                this.Parent?.ErrorTalker?.GetMessage(
                                    Common.Programs.Values.Enum_IValError.UnsupportedBitWord, this, vzb, vzi, dat, acc, arg, ishighhalf));
                            return false;
                        case Common.Programs.Values.Enum_IValAccessType.IsWordBit:
                            this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedWordBit,
                                this.Parent?.ErrorTalker?.GetMessage(
                                    Common.Programs.Values.Enum_IValError.UnsupportedWordBit, this, vzb, vzi, dat, acc, arg, ishighhalf));
                            return false;
                        default:
                            this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.IllegalUsage,
                                this.Parent?.ErrorTalker?.GetMessage(
                                    Common.Programs.Values.Enum_IValError.IllegalUsage, this, vzb, vzi, dat, acc, arg, ishighhalf));
                            return false;
                    }
                }
                else
                {
                    // Ordinary word bases take any direct type except Bool. Word bit access needs
                    // Bool and is limited to the D, W and R bases.
                    switch (acc.E)
                    {
                        // A Bool request is recorded as an error here without returning false, so
                        // the final result is still true.
                        case Common.Programs.Values.Enum_IValAccessType.Normal:
                            if (dat.E == Common.Programs.Values.Enum_IValDataType.BOOL)
                            {
                                this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedDatatype,
                                    this.Parent?.ErrorTalker?.GetMessage(
                                        Common.Programs.Values.Enum_IValError.UnsupportedDatatype, this, vzb, vzi, dat, acc, arg, ishighhalf));
                            }
                            break;
                        // Both failures here, a non-Bool type and a base other than D, W or R,
                        // only set lasterror before the break.
                        case Common.Programs.Values.Enum_IValAccessType.IsWordBit:
                            if (dat.E != Common.Programs.Values.Enum_IValDataType.BOOL)
                            {
                                this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedDatatype,
                                    this.Parent?.ErrorTalker?.GetMessage(
                                        Common.Programs.Values.Enum_IValError.UnsupportedDatatype, this, vzb, vzi, dat, acc, arg, ishighhalf));
                            }
                            else if (this.Bas.E != Common.Programs.Values.Enum_IValBaseType.D &&
                                     this.Bas.E != Common.Programs.Values.Enum_IValBaseType.W &&
                                     this.Bas.E != Common.Programs.Values.Enum_IValBaseType.R)
                            {
                                this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedWordBit,
                                    this.Parent?.ErrorTalker?.GetMessage(
                                        Common.Programs.Values.Enum_IValError.UnsupportedWordBit, this, vzb, vzi, dat, acc, arg, ishighhalf));
                            }
                            break;
                        case Common.Programs.Values.Enum_IValAccessType.IsBitWord:
                            this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.UnsupportedBitWord,
                                this.Parent?.ErrorTalker?.GetMessage(
                                    Common.Programs.Values.Enum_IValError.UnsupportedBitWord, this, vzb, vzi, dat, acc, arg, ishighhalf));
                            return false;
                        default:
                            this.lasterror = new ValError(Common.Programs.Values.Enum_IValError.IllegalUsage,
                                this.Parent?.ErrorTalker?.GetMessage(
                                    Common.Programs.Values.Enum_IValError.IllegalUsage, this, vzb, vzi, dat, acc, arg, ishighhalf));
                            return false;
                    }
                }
            }

            // Also reached when one of the non-returning branches above left an error in
            // lasterror.
            return true;
        }

        /// <summary>
        /// Finds each referencing ladder value's row by the unit's Y in the unit's parent. For FBD
        /// the row index is the unit's Y plus the value's own Y offset, for example a unit at 10
        /// with the value at 2 invalidates row 12. Values without a grandparent are skipped.
        /// </summary>
        protected
            void InvalidateLadValsMeasure()
        {
            foreach (var ladval in this.ladvals)
            {
                // アップデートの強制
                if (ladval?.Parent?.Parent != null)
                {
                    var ladunit = ladval?.Parent;
                    ladunit.Parent[ladunit.Y]?.InvalidateMeasure();
                }
                if (ladval.FbdVal?.Parent?.Parent != null)
                {
                    var fbdval   = ladval.FbdVal;
                    var fbdunit  = fbdval.Parent;
                    fbdunit.Parent[fbdunit.Y + fbdval.Y]?.InvalidateMeasure();
                }
            }
            // The flag is set through the dispatcher, so it is written on the main window's UI
            // thread. This happens once per call, even when there are no ladder values.
            Common.App.MW.DispatcherInvoke(() => Common.App.MW.IsSlowerUpdateLadder = true);
        }

        /// <summary>
        /// An arg outside 0 to 15 is ignored, but the rows are still re-measured. For example, arg
        /// 5 on an empty list first adds six empty entries and then writes index 5.
        /// </summary>
        public
            void SetCommentWbs(int arg, string value)
        {
            if (0 <= arg && arg < 16)
            {
                while (this.commentwbs.Count <= arg)
                    this.commentwbs.Add(string.Empty);
                // Raises the Comment notification rather than a separate name, so anything bound
                // to the comment also refreshes for bit comments. No parent event is raised and
                // IsDefaultStatus is left unchanged.
                this.IvProp0("Comment");
                this.commentwbs[arg] = value;
                this.IvProp1("Comment");
            }
            this.InvalidateLadValsMeasure();
        }
        /// <summary>
        /// Returns empty, never null, for an index out of range or for a slot that was never set.
        /// </summary>
        public
            string GetCommentWbs(int arg)
        {
            if (0 <= arg && arg < this.commentwbs.Count && !string.IsNullOrEmpty(this.commentwbs[arg]))
                return this.commentwbs[arg];
            else
                return string.Empty;
        }

        /// <summary>
        /// The handler does nothing. Each Begin must be paired with an End, because calling Begin
        /// twice subscribes twice.
        /// </summary>
        public
            void DebugListenBegin(Common.Programs.Ladders.ILadVal v)
        {
            v.PropertyChanged += this.OnValPropertyChanged;
        }
        public
            void DebugListenEnd(Common.Programs.Ladders.ILadVal v)
        {
            v.PropertyChanged -= this.OnValPropertyChanged;
        }

        /// <summary>
        /// Caches the stores that GetStore has created and that TryStore searches. Constant, string
        /// and null-pointer stores never enter it.
        /// </summary>
        private List<Common.Programs.Values.IValStore> stores;

        private List<Common.Programs.Ladders.ILadVal> ladvals;

        /// <summary>
        /// Raised after every Add and after every Remove, whether or not Remove found a match.
        /// </summary>
        public event EventHandler LadValsChanged;

        /// <summary>
        /// Duplicates are not checked, so adding the same ladder value twice counts it twice in
        /// both the list and ndtip. v.Type must be non-null.
        /// </summary>
        public
            void Add(Common.Programs.Ladders.ILadVal v)
        {
            int cc = this.ladvals.Count();
            this.ladvals.Add(v);

            // The segment tree is told only on the first reference, the same used-or-unused change
            // that Combine counts as Used_Count.
            if (cc == 0)
                parent?.RaiseContextInSegTree(this);

            int c = this.GetDataTypeRank(this.datatypeinprogram);
            int d = this.GetDataTypeRank(v.Type.Dat);
            // A wider type replaces the current one and restarts the count at 1. An equal rank
            // only increments the count, and a narrower one is ignored. For example, Bool (rank 0)
            // followed by Word (rank 2) gives Word with ndtip 1, and a later UWord (also rank 2)
            // raises ndtip to 2 while the type stays Word.
            if (d > c)
            {
                this.IvProp0("DataTypeInProgram");
                this.datatypeinprogram = v.Type.Dat;
                this.ndtip = 1;
                this.IvProp1("DataTypeInProgram");
            }
            else if (d == c)
                this.ndtip++;

            this.LadValsChanged?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Matches by owning unit and ID rather than by reference, and removes only the first
        /// match. Since cc was taken before removal, cc == 1 means the list has just become empty.
        /// </summary>
        public
            void Remove(Common.Programs.Ladders.ILadVal v)
        {
            int cc = this.ladvals.Count();

            for (int i = 0; i < this.ladvals.Count(); i++)
            {
                var va = this.ladvals[i];
                if (va.Parent == v.Parent && va.ID == v.ID)
                {
                    this.ladvals.RemoveAt(i);
                    if (cc == 1)
                        parent?.RaiseContextInSegTree(this);
                    break;
                }
            }

            // This bookkeeping runs whether or not a match was found. For example, with two Word
            // users ndtip goes from 2 to 1, and removing the second brings it to 0, which triggers
            // a rescan over the remaining values.
            int c = this.GetDataTypeRank(this.datatypeinprogram);
            int d = this.GetDataTypeRank(v.Type.Dat);
            if (d == c)
            {
                if (--this.ndtip == 0)
                    this.InvalidateDataTypeInProgram();
            }

            this.LadValsChanged?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Ranks by width: Bool is 0, one-byte types 1, two-byte types 2, four-byte types 3 and
        /// LWORD 4. Null and any other size give -1, which never exceeds a valid current rank.
        /// Signed and unsigned types of one size share a rank.
        /// </summary>
        public
            int GetDataTypeRank(Common.Programs.Values.IValDataType datatype)
        {
            if (datatype == null)
                return -1;
            switch (datatype.E)
            {
                case Common.Programs.Values.Enum_IValDataType.BOOL:
                    return 0;
                case Common.Programs.Values.Enum_IValDataType.LWORD:
                    return 4;
                default:
                    switch (datatype.SizeOf)
                    {
                        case 1:
                            return 1;
                        case 2:
                            return 2;
                        case 4:
                            return 3;
                        default:
                            return -1;
                    }
            }
        }

        /// <summary>
        /// Restarts from the base's default type with a count of 0, since the default itself is not
        /// counted, and then replays the Add rule over every ladder value. For example, a Word
        /// default with users Bool, DWord and DWord gives DWord with ndtip 2. One pair of
        /// notifications covers the whole rescan.
        /// </summary>
        public
            void InvalidateDataTypeInProgram()
        {
            this.IvProp0("DataTypeInProgram");
            this.datatypeinprogram = this.bas?.DefaultDataType ?? ValDataType.Bool;
            this.ndtip = 0;
            foreach (var ladval in ladvals)
            {
                int c = this.GetDataTypeRank(this.datatypeinprogram);
                int d = this.GetDataTypeRank(ladval.Type.Dat);
                if (d > c)
                {
                    this.datatypeinprogram = ladval.Type.Dat;
                    this.ndtip = 1;
                }
                else if (d == c)
                    this.ndtip++;
            }
            this.IvProp1("DataTypeInProgram");
        }
        /// <summary>
        /// Unlike the setter, this neither touches IsDefaultStatus nor calls the parent's
        /// IvDataTypeFromUser, and it notifies even when the value is unchanged.
        /// </summary>
        public
            void InvalidateDataTypeFromUser()
        {
            this.IvProp0("DataTypeFromUser");
            this.datatypefromuser = this.DataTypeAsDefault;
            this.IvProp1("DataTypeFromUser");
        }

        public
            T
            LimitValue<T>(T value) where T : IComparable<T>
        {
            // Limits are applied in list order, each on the result of the previous one. For
            // example, with 0..100 followed by 10..50, an input of 5 stays 5 after the first limit
            // and becomes 10 after the second.
            foreach (var limit in this.limits)
            {
                if (limit is Common.Programs.Values.IValLimit<T>)
                {
                    Common.Programs.Values.IValLimit<T> limit1 = (Common.Programs.Values.IValLimit<T>)limit;
                    if (value.CompareTo(limit1.Minimum) < 0)
                        value = limit1.Minimum;
                    if (value.CompareTo(limit1.Maximum) > 0)
                        value = limit1.Maximum;
                }
            }
            return value;
        }

        /// <summary>
        /// Mixes the same two keys that CompareTo uses, so infos that compare equal also hash
        /// equally. An int's hash is its own value.
        /// </summary>
        public override int GetHashCode()
        {
            int h = 0;
            if (this.Bas != null)
                h = h ^ this.Bas.GetHashCode();
            h = h ^ this.Idx.GetHashCode();
            return h;
        }

        public
            int CompareTo(Common.Programs.Values.IValInfo that)
        {
            // A null argument sorts before this one. A null base sorts before any non-null base.
            // After that, the base enum order decides, and then the index, so for the same base
            // index 3 comes before index 10.
            if (that == null) return 1;
            if (this.Bas == null && that.Bas == null) return 0;
            if (this.Bas == null && that.Bas != null) return -1;
            if (this.Bas != null && that.Bas == null) return 1;

            int c;
            c = this.Bas.E.CompareTo(that.Bas.E);
            if (c != 0)
                return c;

            if ((c = this.Idx.CompareTo(that.Idx)) != 0)
                return c;

            return 0;
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// These are public so that other classes can raise change events on this info. Every
        /// setter above writes its field between this call and IvProp1.
        /// </summary>
        public void IvProp0(string name)
        {
            this.PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        public void IvProp1(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        private void OnValPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Describes this info alone as counts of 0 or 1, then merges them with the other value
        /// through ValInfoSequ.Combine. For example, a used but uncommented info gives Used_Count
        /// 1, Cmts_Count 0 and Used_Cmts_Count 0.
        /// </summary>
        Common.Collection.IContextValue Common.Collection.IContextValue.Combine(Common.Collection.IContextValue that)
        {
            var a = new ValInfoSequ();

            bool have_labeluse = this.LadVals.Count > 0;
            bool have_labelcmt = !string.IsNullOrEmpty(this.Comment);

            if (have_labeluse)
                a.Used_Count = 1;
            if (have_labelcmt)
                a.Cmts_Count = 1;
            if (have_labeluse && have_labelcmt)
                a.Used_Cmts_Count = 1;

            return a.Combine(that);
        }
    }
}
