/*
 * Describes how a ladder unit is turned into a C function call. LadUnitCType holds the function
 * name, the ordered C arguments, an output id, extra input ids and a condition flag, and exposes
 * the arguments as a read-only indexed list. Each LadUnitCPara is one argument whose flag set
 * decides how it is emitted: ToCType picks its C type from the flags and data type, and ToCRead
 * writes the expression passed for enable and id arguments. The constructor runs Reset, so both
 * lists exist before any caller reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Compile;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;

namespace Draverio.Core.Programs.Ladders
{
    /// <summary>
    /// ユニット呼び出し方式の型
    /// </summary>
    public class LadUnitCType : ILadUnitCType, IQList<ILadUnitCPara>
	{
        /// <summary>
        /// ユニット呼び出し方式の型
        /// </summary>
        private Enum_ILadUnitCType e;

        /// <summary>
        /// 呼び出す関数名
        /// </summary>
        private String callname;

        /// <summary>
        /// Cでの引数
        /// </summary>
        private List<ILadUnitCPara> paras;

        /// <summary>
        /// 出力ID
        /// </summary>
        private int calloutput;

        /// <summary>
        /// その他の入力IDs
        /// </summary>
        private List<int> callinputs;

        /// <summary>
        /// 関数条件が存在
        /// </summary>
        private bool hascondition;

        #region プロパティ

        /// <summary>
        /// ユニット呼び出し方式の型
        /// </summary>
        public Enum_ILadUnitCType E
        {
            get { return this.e; }
            set { this.e = value; }
        }

        /// <summary>
        /// 呼び出す関数名
        /// </summary>
        public string CallName
        {
            get
            {
                if (!string.IsNullOrEmpty(this.callname))
                {
                    // With null-conditional access, any missing link in the chain makes this
                    // condition false (null == true and null == false are both false), so the name
                    // comes back unchanged.
                    if (App.MC?.Pro?.Device?.Cpu?.Tranditional == true &&
                        App.MC?.Pro?.Device?.Cpu?.OnlineDownloadInTranditional == false)
                    {
                        // On a traditional CPU that is not downloading online, a leading
                        // underscore is dropped, e.g. "_CIMove" is read as "CIMove"; names without
                        // the "_CI" prefix pass through.
                        if (this.callname.StartsWith("_CI"))
                            return this.callname.Substring(1);
                    }
                }

                return this.callname;
            }

            set
            {
                // The raw name is stored; the prefix rewrite happens only on read, so the stored
                // value keeps its underscore.
                this.callname = value;
            }
        }

        /// <summary>
        /// Cでの引数
        /// </summary>
        public IList<ILadUnitCPara> Paras
        {
            // Returns the live list rather than a copy, so callers add arguments through it, and
            // Count and the indexer see those additions at once.
            get { return this.paras; }
        }

        /// <summary>
        /// 出力ID
        /// </summary>
        public int CallOutput
        {
            get { return this.calloutput; }
            set { this.calloutput = value; }
        }

        /// <summary>
        /// その他の入力IDs
        /// </summary>
        public IList<int> CallInputs
        {
            // Like Paras, this is the live list that the owner fills.
            get { return this.callinputs; }
        }

        /// <summary>
        /// 関数条件が存在
        /// </summary>
        public bool HasCondition
        {
            get { return this.hascondition; }
            set { this.hascondition = value; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// ユニット呼び出し方式の型
        /// </summary>
        /// <param name="_e">
        /// ユニット呼び出し方式の型
        /// </param>
        public LadUnitCType(Enum_ILadUnitCType _e)
        {
            this.e = _e;
            // Reset gives a fresh instance its default name, empty lists and output id.
            this.Reset();
        }

        #endregion

        #region 一意性->呼出し

        /// <summary>
        /// パラメータをリセットします。
        /// </summary>
        public void Reset()
        {
            // Reset changes neither the call type nor HasCondition; only the name, lists and
            // output id return to defaults.
            this.callname = "CI_Default";
            // New lists are created instead of clearing the old ones, so a list obtained earlier
            // from Paras or CallInputs no longer belongs to this object after Reset.
            this.paras = new List<ILadUnitCPara>();
            this.callinputs = new List<int>();
            this.CallOutput = -1;
        }

        #endregion

        #region リスト

        /// <summary>
        /// Cでの引数数を取得します。
        /// </summary>
        public int Count
        {
            // LINQ Count() on a List reads its Count property, so this does not enumerate the
            // list.
            get { return this.paras.Count(); }
        }

        /// <summary>
        /// インデックスからパラメータを取得します。
        /// </summary>
        /// <param name="id">
        /// インデックス
        /// </param>
        /// <returns>
        /// パラメータ
        /// </returns>
        public ILadUnitCPara this[int id]
        {
            get
            {
                // Out-of-range indexes yield null instead of throwing, e.g. with two arguments
                // both index 2 and index -1 return null, so callers must check for null.
                if (id < 0 || id >= this.Count) return null;
                return this.paras[id];
            }
        }

        #endregion
    }

    /// <summary>
    /// ユニット呼び出し方式のパラメータ
    /// </summary>
    public class LadUnitCPara : ILadUnitCPara
    {
        /// <summary>
        /// ユニット呼び出し方式の型
        /// </summary>
        private Enum_ILadUnitCPara e;

        /// <summary>
        /// 相対値の場合の代入先
        /// </summary>
        private IValBaseType indexbase;

        /// <summary>
        /// 相対値の場合の代入先
        /// </summary>
        private IValDataType datatype;

        /// <summary>
        /// 相対値のマイナス値
        /// </summary>
        private Int32 minusvalue;

        /// <summary>
        /// 相対値の除算値
        /// </summary>
        private Int32 dividevalue;

        #region プロパティ

        /// <summary>
        /// ユニット呼び出し方式の型
        /// </summary>
        public Enum_ILadUnitCPara E
        {
            get { return this.e; }
            set { this.e = value; }
        }

        /// <summary>
        /// 相対値の場合の代入先の基底子信号の種類
        /// </summary>
        public IValBaseType IndexBase
        {
            get { return this.indexbase; }
            set { this.indexbase = value; }
        }

        /// <summary>
        /// 相対値の場合の代入先のデータの種類
        /// </summary>
        public IValDataType DataType
        {
            get { return this.datatype; }
            set { this.datatype = value; }
        }

        /// <summary>
        /// 相対値のマイナス値
        /// </summary>
        public int MinusValue
        {
            get { return this.minusvalue; }
            set { this.minusvalue = value; }
        }

        /// <summary>
        /// 相対値の除算値
        /// </summary>
        public int DivideValue
        {
            get { return this.dividevalue; }
            set { this.dividevalue = value; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// ユニット呼び出し方式のパラメータを初期化します。
        /// </summary>
        /// <param name="_e">
        /// ユニット呼び出し方式の型
        /// </param>
        public LadUnitCPara(Enum_ILadUnitCPara _e)
        {
            this.e = _e;
            // New parameters default to Word data, a minus value of 0 and a divide value of 1
            // until set otherwise.
            this.datatype = ValDataType.Word;
            this.minusvalue = 0;
            this.dividevalue = 1;
        }

        #endregion

        #region C言語変換->変換

        /// <summary>
        /// C言語での型を取得します。
        /// </summary>
        /// <param name="cb">
        /// Cコードのビルダ
        /// </param>
        /// <param name="unit">
        /// ユニット
        /// </param>
        /// <returns>
        /// コードの文字列
        /// </returns>
        public string ToCType(ICCodeBuilder cb, ILadUnit unit)
        {
            // Holds the pointer suffix, which the Index flag sets and each data-type result then
            // appends.
            var ex = String.Empty;

            // Flags are tested in this order and the first match wins, so a value carrying both
            // DirectValToArray and Index returns "int32_t" with no pointer.
            if (E.HasFlag(Enum_ILadUnitCPara.DirectValToArray)) return "int32_t";
            if (E.HasFlag(Enum_ILadUnitCPara.EnableCondition)) return "uint8_t";
            if (E.HasFlag(Enum_ILadUnitCPara.PulseUsedId)) return "int32_t";
            if (E.HasFlag(Enum_ILadUnitCPara.ModbusUsedId)) return "int32_t";
            if (E.HasFlag(Enum_ILadUnitCPara.MCUsedId)) return "int32_t";
            // Index does not return; it only marks the data-type result as a pointer, e.g. Index
            // with DWORD gives "int32_t*".
            if (E.HasFlag(Enum_ILadUnitCPara.Index)) ex = "*";

            // A null DataType makes the switch value null, which matches no case and falls through
            // to the empty string.
            switch (this.DataType?.E)
            {
                // BYTE widens to int32_t on RT1061 or MC devices; unlike CallName, this chain has
                // no null checks, so the device objects must exist here.
                case Enum_IValDataType.BYTE: if (App.MC.Pro.Device.IsRT1061 || App.MC.Pro.Device.IsMC) return "int32_t" + ex; else return "int8_t" + ex;
                case Enum_IValDataType.WORD: return "int16_t" + ex;
                case Enum_IValDataType.UWORD:
                case Enum_IValDataType.HEX:
                case Enum_IValDataType.BCD:
                    return "uint16_t" + ex;
                case Enum_IValDataType.DWORD: return "int32_t" + ex;
                case Enum_IValDataType.UDWORD:
                case Enum_IValDataType.DHEX:
                case Enum_IValDataType.DBCD:
                    return "uint32_t" + ex;
                case Enum_IValDataType.FLOAT: return "float" + ex;
                // STRING ignores the Index suffix and is always a byte pointer.
                case Enum_IValDataType.STRING: return "int8_t*";
            }

            // Data types not listed above give an empty type string.
            return String.Empty;
        }

        /// <summary>
        /// C言語での呼出しコードを取得します。
        /// </summary>
        /// <param name="cb">
        /// Cコードのビルダ
        /// </param>
        /// <param name="unit">
        /// ユニット
        /// </param>
        /// <returns>
        /// コードの文字列
        /// </returns>
        public string ToCRead(ICCodeBuilder cb, ILadUnit unit)
        {
            // Only the enable and id flags produce an argument expression: the builder's current
            // enable expression, or the unit's id in decimal; EnableCondition is checked first if
            // several are set.
            if (E.HasFlag(Enum_ILadUnitCPara.EnableCondition)) return cb.GetEnable();
            if (E.HasFlag(Enum_ILadUnitCPara.PulseUsedId)) return unit.PlsId.ToString();
            if (E.HasFlag(Enum_ILadUnitCPara.ModbusUsedId)) return unit.ModbusId.ToString();
            if (E.HasFlag(Enum_ILadUnitCPara.MCUsedId)) return unit.MCId.ToString();
            // Any other argument kind, such as Index or DirectValToArray, produces no text here.
            return String.Empty;
        }

        /// <summary>
        /// C言語での呼出しコードを取得します。
        /// </summary>
        /// <param name="cb">
        /// Cコードのビルダ
        /// </param>
        /// <param name="unit">
        /// ユニット
        /// </param>
        /// <returns>
        /// コードの文字列
        /// </returns>
        public string ToCRead_PreviewWork(ICCodeBuilder cb, ILadUnit unit)
        {
            return String.Empty;
        }

        /// <summary>
        /// C言語での呼出しコードを取得します。
        /// </summary>
        /// <param name="cb">
        /// Cコードのビルダ
        /// </param>
        /// <param name="unit">
        /// ユニット
        /// </param>
        /// <returns>
        /// コードの文字列
        /// </returns>
        public string ToCRead_FinishWork(ICCodeBuilder cb, ILadUnit unit)
        {
            return String.Empty;
        }

        /// <summary>
        /// C言語での書込みコードを取得します。
        /// </summary>
        /// <param name="cb">
        /// Cコードのビルダ
        /// </param>
        /// <param name="unit">
        /// ユニット
        /// </param>
        /// <returns>
        /// コードの文字列
        /// </returns>
        public string ToCWrite(ICCodeBuilder cb, ILadUnit unit)
        {
            return String.Empty;
        }

        #endregion

        #region 複製

        /// <summary>
        /// コピー
        /// </summary>
        /// <returns>
        /// コピーインスタンス
        /// </returns>
        public ILadUnitCPara Clone()
        {
            // The copy gets the same flags; IndexBase and DataType are reference assignments, so
            // both instances share those objects, and the initializer replaces the constructor
            // defaults.
            return new LadUnitCPara(this.e)
            {
                IndexBase = this.IndexBase,
                DataType = this.DataType,
                MinusValue = this.MinusValue,
                DivideValue = this.DivideValue
            };
        }

        /// <summary>
        /// 指定した種類を取り除きます。
        /// </summary>
        /// <param name="canceled">
        /// キャンセル値
        /// </param>
        public void CancelEnum(Enum_ILadUnitCPara canceled)
        {
            // Clears only the given bits, e.g. Index|EnableCondition with EnableCondition canceled
            // leaves Index; bits that are not set stay unset.
            this.e &= ~canceled;
        }

        #endregion
    }
}
