/*
 * Holds the parts of an IN_OUT argument in a call expression: a mode value E, the object passed
 * in, and the object that receives the result. The interface views expose In and Out as IStObject
 * and forward to the typed properties, so both views share the same fields.
 */
using Draverio.Common.Programs.CodeSys.STs;

namespace Draverio.Core.CodeSys.STs.Expressions
{
    /// <summary>
    /// <<IN_OUT>>
    /// </summary>
    public class StCallInOut : StExpr, IStCallInOut
    {
        private Enum_StCallInOut e;
        private StObject inobj;
        private StObject outobj;

        /// <summary>
        /// 有効化
        /// </summary>
        public Enum_StCallInOut E
        {
            set => this.e = value;
            get => this.e;
        }

        /// <summary>
        /// IN値 IN_OUT変数のIN値
        /// </summary>
        public StObject In
        {
            set => this.inobj = value;
            get => this.inobj;
        }

        /// <summary>
        /// Setting through the interface casts to StObject, so a value of any other IStObject type
        /// throws InvalidCastException.
        /// </summary>
        IStObject IStCallInOut.In { get => this.In;
            set => this.In = (StObject)value; }

        /// <summary>
        /// OUT値 IN_OUT変数 - 出力指定_予約語で指定された変数のみ代入可能
        /// </summary>
        public StObject Out
        {
            set => this.outobj = value;
            get => this.outobj;
        }

        IStObject IStCallInOut.Out { get => this.Out;
            set => this.Out = (StObject)value; }
    }
}
