using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// SoftwareDeviceにおける式や演算子を表す
    /// </summary>
    public interface ICsOperator
    {
        /// <summary>
        /// 式や演算子の種類を得る。
        /// </summary>
        ICsOperatorType Type { get; set; }

        /// <summary>
        /// 入力の数を得る。
        /// </summary>
        int InputCount { get; set; }

        /// <summary>
        /// 出力の数を得る。
        /// </summary>
        int OutputCount { get; set; }
    }

    /// <summary>
    /// 式や演算子の種類を表す。
    /// </summary>
    public interface ICsOperatorType
    {
        /// <summary>
        /// 演算子の種別
        /// </summary>
        Enum_CsOperatorType E { get; }

        /// <summary>名前</summary>
        string Name { get; }

        /// <summary>既定の入力個数</summary>
        int DefaultInputCount { get; }

        /// <summary>既定の出力個数</summary>
        int DefaultOutputCount { get; }

        /// <summary>入力拡張が可能か</summary>
        bool EnableInputExtend { get; }

        /// <summary>返り値の型</summary>
        ICsDataType ConvertFrom { get; }

        /// <summary>入出力の型</summary>
        ICsDataType ConvertTo { get; }

        /// <summary>IL中におけるEnum_StOperを参照する。

        /// 演算の表現方法がOperatorから分かるのであれば特にここを編集する必要はない。</summary>
        STs.Enum_StOper ConvertToStOperator();
    }
}
