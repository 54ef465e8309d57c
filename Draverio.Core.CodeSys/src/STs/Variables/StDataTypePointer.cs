/*
 * Describes a pointer type: the target type To and a separate Text string. It converts by taking
 * the target's data type and adding a pointer converter to it.
 */
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Core.CodeSys.Values;

namespace Draverio.Core.CodeSys.STs.Variables
{
    /// <summary>
    /// <<データ型指定_ポインタ型>>
    /// 例: POINTER TO INT, BIGINT
    /// </summary>
    public class StDataTypePointer: StObject, IStDataTypePointer
    {
        // ポイントするデータタイプ
        private string text;

        // ポインタのデータタイプ
        private StDataType pto;

        /// <summary>
        /// ポイントするデータタイプ
        /// </summary>
        public string Text
        {
            get => this.text;
            set => this.text = value;
        }

        /// <summary>
        /// ポインタのデータタイプ
        /// </summary>
        public StDataType To
        {
            get => this.pto;
            set => this.pto = value;
        }

        IStDataType IStDataTypePointer.To => this.To;

        public virtual ICsDataType ToCsDataType()
        {
            // An unset target gives null; otherwise, e.g. POINTER TO INT, the INT data type gets a
            // CsDataTypePointer appended to its Converters list.
            if (this.pto == null) return null;
            var v = this.pto.ToCsDataType();
            v.Converters.Add(new CsDataTypePointer());
            return v;
        }
    }
}
