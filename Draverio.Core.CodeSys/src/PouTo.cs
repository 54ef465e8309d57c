/*
 * Represents the target end of a jump, holding its paired PouFrom and an Index number, with
 * RematchFromTo linking that PouFrom back to this object. When a PouFrom is attached, Check and
 * AnalogMonitor take the input and output type and value from that PouFrom's output, not from this
 * node's own input. The PouFrom should therefore be checked or monitored first for current data to
 * flow across.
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
    /// パウ手続きの節への接点のクラスです。移動から来た節と1対1のデータを持ちます。
    /// </summary>
    public class PouTo : PouObj, IPouTo
    {
        /// <summary>
        /// 接続先のご対象です。
        /// </summary>
        private PouFrom from;

        /// <summary>
        /// インデックス番号です。
        /// </summary>
        private int index;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PouTo()
            : base(Enum_PouObj.To)
        {
            // Index starts at -1 until assigned.
            this.index = -1;
        }

        /// <summary>
        /// 移動元の節対象を取得、設定します。
        /// </summary>
        public PouFrom From
        {
            get
            {
                return this.from;
            }

            set
            {
                this._SetFrom(value);
            }
        }

        /// <summary>
        /// 移動元の節対象を取得、設定します。
        /// </summary>
        IPouFrom IPouTo.From
        {
            get
            {
                return this.From;
            }

            set
            {
                // The cast throws InvalidCastException for an IPouFrom that is not a PouFrom.
                this.From = (PouFrom)value;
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
        /// 移動元の節対象を設定します。
        /// </summary>
        /// <param name="value">移動元です。</param>
        protected void _SetFrom(PouFrom value)
        {
            // Only this side is set; RematchFromTo restores the reverse link.
            this.from = value;
            this.IvProp("From");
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
            // The clone shares the same PouFrom, whose To still names the original until
            // RematchFromTo runs on the clone; From and Index go through their setters, raising
            // IvProp.
            PouTo obj = new PouTo()
            {
                parent = this.parent,
                network = this.network,
                fromtolevel = this.fromtolevel,
                From = this.From,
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

            if (this.from != null)
            {
                this.from.To = this;
            }
        }

        /// <summary>
        /// エラーの検査をします。
        /// </summary>
        /// <param name="errors">リストに登録されます。</param>
        public override void Check(IList<ICsError> errors)
        {
            base.Check(errors);

            if (this.from != null)
            {
                // Both types take the PouFrom's current output type; with no PouFrom they stay as
                // base.Check left them.
                this.OutputType = this.InputType = this.from.OutputType;
            }
        }

        public override void AnalogMonitor()
        {
            base.AnalogMonitor();

            if (this.from != null)
            {
                // Values follow the same rule, copying the PouFrom's output as it stands at this
                // moment.
                this.OutputValue = this.InputValue = this.from.OutputValue;
            }
        }
    }
}
