using System;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;
using static Draverio.Common.App;
using Draverio.Core.CodeSys.Values;

namespace Draverio.Core.CodeSys.STs.Variables
{
    /// <summary>
    /// <<__データ型>>
    /// デフォルトでは組み込みデータ型との対応になる
    /// </summary>
    public class StDataType : StObject, IStDataType
    {
        private string text;

        public string Text
        {
            get => this.text;
            set => this.text = value;
        }

        /// <summary>
        /// Types are looked up in a fixed order: built-in type names first, then a user POU of kind
        /// Enum, Struct or FunctionBlock with the same name. Anything else becomes a __NULL data
        /// type rather than null.
        /// </summary>
        public virtual ICsDataType ToCsDataType()
        {
            var pro = MC.Pro.CodeSys;

            var dt1 = Values.CsDataType.Parse(this.text);
            if (dt1 != null) return dt1;

            //ネーミングに対応するユーザーが定義したデータタイプ
            var pou1 = pro.FindPou(this.text);
            // Other POU kinds are not treated as data types here and fall through to __NULL.
            if (pou1 != null && (pou1.E == Enum_Pou.Enum || pou1.E == Enum_Pou.Struct || pou1.E == Enum_Pou.FunctionBlock))
                return new CsDataType((Pou)pou1);

            //何もない
            return new CsDataType(Enum_CsDataType.__NULL);
        }
    }
}
