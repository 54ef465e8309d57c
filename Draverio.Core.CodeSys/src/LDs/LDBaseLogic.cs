using Draverio.Common.Programs.CodeSys.LDs;

namespace Draverio.Core.CodeSys.LDs
{
    /// <summary>
    /// ラダー基本論理の実装コア
    /// </summary>
    public class LDBaseLogic : ILDBaseLogic
    {
        /// <summary>
        /// 基本種類
        /// </summary>
        private Enum_LDBaseLogic e;

        /// <summary>
        /// 基本付随パラメータ
        /// </summary>
        private Enum_LDBaseLogicAttributes attrubutes;

        /// <summary>
        /// 基本種類にアクセスする
        /// </summary>
        public Enum_LDBaseLogic E { get { return e; } set { e = value; } }

        /// <summary>
        /// 基本付随パラメータにアクセスする
        /// </summary>
        public Enum_LDBaseLogicAttributes Attributes { get { return attrubutes; } set { attrubutes = value; } }
    }
}
