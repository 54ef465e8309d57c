/*
 * Represents the source end of a jump between nodes, holding its paired PouTo and an Index number.
 * Setting To links only this side, and RematchFromTo sets the PouTo's From back to this object.
 * During checking and analog monitoring it passes its input type and value to its output, which
 * the paired PouTo then reads. For the final stack and operator steps of code generation, it hands
 * the work to the topmost parent of its PouTo when that root lies at a deeper FromToLevel than
 * this node. Otherwise it does nothing or falls back to the base.
 */
namespace Draverio.Core.CodeSys
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.CSharp;
    using System.Xml.Serialization;
    using Draverio.Common.Programs.CodeSys;
    using Draverio.Common.Programs.STLs;
    using Draverio.Common.Programs.CodeSys.STs;
    using Draverio.Core.CodeSys.Compile;
    using Draverio.Common.Collection;

    /// <summary>
    /// パウ手続きの節から節へ移動するためのクラスです。移動先の節番号と1対1のデータを持ちます。
    /// </summary>
    public class PouFrom : PouObj, IPouFrom
    {
        /// <summary>
        /// 接続先のご対象です。
        /// </summary>
        private PouTo to;

        /// <summary>
        /// インデックス番号です。
        /// </summary>
        private int index;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PouFrom()
            : base(Enum_PouObj.From)
        {
            // Index starts at -1 until a value is assigned.
            this.index = -1;
        }

        /// <summary>
        /// 接続先の節対象を取得、設定します。
        /// </summary>
        public PouTo To
        {
            get
            {
                return this.to;
            }

            set
            {
                this._SetTo(value);
            }
        }

        /// <summary>
        /// 接続先の節対象を取得、設定します。
        /// </summary>
        IPouTo IPouFrom.To
        {
            get
            {
                return this.To;
            }

            set
            {
                // The cast throws InvalidCastException for an IPouTo that is not a PouTo; null
                // passes through.
                this.To = (PouTo)value;
            }
        }

        /// <summary>
        /// インデックス番号を取得または設定します。
        /// このインデックスが接続先を探すのに利用されます。
        /// GOTO文では、ラベル名。FROM節ではFROM文番号。
        /// </summary>
        public int Index
        {
            get
            {
                return this.index;
            }

            set
            {
                this._SetIndex(value);
            }
        }

        /// <summary>
        /// 接続先の節対象を設定します。
        /// </summary>
        /// <param name="value">接続先です。</param>
        protected void _SetTo(PouTo value)
        {
            // Only this side of the pair changes here; the PouTo's From is linked back by
            // RematchFromTo.
            this.to = value;
            this.IvProp("To");
        }

        /// <summary>
        /// インデックス番号を設定します。
        /// index number
        /// </summary>
        /// <param name="value">インデックス番号です。</param>
        protected void _SetIndex(int value)
        {
            this.index = value;
            this.IvProp("Index");
        }

        /// <summary>
        /// 完全な複製オブジェクトを生成します。
        /// </summary>
        /// <returns>複製されたオブジェクトです。</returns>
        public override PouObj DeepClone()
        {
            // The clone shares the same PouTo and parent, and that PouTo still names the original
            // as its From until RematchFromTo runs on the clone; To and Index go through their
            // setters, so IvProp fires on the new object.
            PouFrom obj = new PouFrom()
            {
                parent = this.parent,
                network = this.network,
                fromtolevel = this.fromtolevel,
                To = this.To,
                Index = this.Index,
            };

            return obj;
        }

        /// <summary>
        /// FROMとTOの接続状態を最新のデータにします。
        /// パース後の初期化でコールされる場合があります。
        /// </summary>
        public override void RematchFromTo()
        {
            base.RematchFromTo();

            if (this.to != null)
            {
                // Restores the reverse link so the PouTo's From names this object, e.g. after
                // parsing or cloning.
                this.to.From = this;
            }
        }

        /// <summary>
        /// エラーの検査をします。
        /// </summary>
        /// <param name="errors">リストに登録されます。</param>
        public override void Check(IList<ICsError> errors)
        {
            base.Check(errors);
            // The input type passes through unchanged; the paired PouTo copies this output type in
            // its own Check.
            this.OutputType = this.InputType;
        }

        /// <summary>
        /// 接続先の最上位の節対象を取得します。
        /// 接続先の階層がこの節より深い場合だけ取得され、それ以外はnull。
        /// </summary>
        /// <returns>最上位の節対象です。</returns>
        private PouObj _GetDeeperRoot()
        {
            // Only a target deeper than this node is followed; no target, or an equal or shallower
            // level, gives null.
            if (this.to == null || this.to.FromToLevel <= this.FromToLevel)
            {
                return null;
            }

            PouObj root = this.to;

            // Climbs from the target to its topmost parent, which is returned only if it also lies
            // deeper than this node.
            while (root.Parent != null)
            {
                root = root.Parent;
            }

            if (root.FromToLevel > this.FromToLevel)
            {
                return root;
            }

            return null;
        }

        internal override void _InitLtxFinalStack(CsCLocalContext ltx, Enum_StlLogicType stackaction, Enum_StlLogicType stackback)
        {
            // Delegates to the deeper root; with no root nothing happens, and unlike the _ToC
            // overrides the base implementation is not called.
            PouObj root = this._GetDeeperRoot();

            if (root != null)
            {
                root._InitLtxFinalStack(ltx, stackaction, stackback);
            }
        }

        internal override void _InitLtxFinalOperator(CsCLocalContext ltx, IStOper stoper)
        {
            PouObj root = this._GetDeeperRoot();

            if (root != null)
            {
                root._InitLtxFinalOperator(ltx, stoper);
            }
        }

        internal override void _InitLtxFinalPushStack(CsCLocalContext ltx)
        {
            PouObj root = this._GetDeeperRoot();

            if (root != null)
            {
                root._InitLtxFinalPushStack(ltx);
            }
        }

        internal override void _InitLtxFinalReadStack(CsCLocalContext ltx)
        {
            PouObj root = this._GetDeeperRoot();

            if (root != null)
            {
                root._InitLtxFinalReadStack(ltx);
            }
        }

        internal override string _ToCFinalStack(CsCCodeBuilder cb, Enum_StlLogicType stackaction, Enum_StlLogicType stackback)
        {
            // Code comes from the deeper root when there is one, otherwise from the base
            // implementation; the other _ToC overrides follow the same pattern.
            PouObj root = this._GetDeeperRoot();

            if (root != null)
            {
                return root._ToCFinalStack(cb, stackaction, stackback);
            }

            return base._ToCFinalStack(cb, stackaction, stackback);
        }

        internal override string _ToCFinalOperator(CsCCodeBuilder cb, IStOper stoper)
        {
            PouObj root = this._GetDeeperRoot();

            if (root != null)
            {
                return root._ToCFinalOperator(cb, stoper);
            }

            return base._ToCFinalOperator(cb, stoper);
        }

        internal override string _ToCFinalPushStack(CsCCodeBuilder cb)
        {
            PouObj root = this._GetDeeperRoot();

            if (root != null)
            {
                return root._ToCFinalPushStack(cb);
            }

            return base._ToCFinalPushStack(cb);
        }

        internal override string _ToCFinalReadStack(CsCCodeBuilder cb)
        {
            PouObj root = this._GetDeeperRoot();

            if (root != null)
            {
                return root._ToCFinalReadStack(cb);
            }

            return base._ToCFinalReadStack(cb);
        }

        public override void AnalogMonitor()
        {
            base.AnalogMonitor();
            // The input value passes straight to the output, where the paired PouTo reads it.
            this.OutputValue = this.InputValue;
        }
    }
}
