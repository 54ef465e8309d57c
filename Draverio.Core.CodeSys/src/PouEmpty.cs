/*
 * Defines the empty kind of procedure object, which holds no data of its own.
 */
namespace Draverio.Core.CodeSys
{
    using Microsoft.CSharp;
    using System.Xml.Serialization;
    using Draverio.Common.Programs.CodeSys;
    using Draverio.Common.Programs.STLs;
    using Draverio.Common.Programs.CodeSys.STs;
    using Draverio.Core.CodeSys.Compile;
    using Draverio.Common.Collection;

    /// <summary>
    /// パウ手続きの空オブジェクトクラスです。
    /// </summary>
    public class PouEmpty : PouObj, IPouEmpty
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PouEmpty()
            : base(Enum_PouObj.Empty)
        {
        }

        /// <summary>
        /// 完全な複製オブジェクトを生成します。
        /// </summary>
        /// <returns>複製されたオブジェクトです。</returns>
        public override PouObj DeepClone()
        {
            // Returns a fresh instance without copying parent, network or fromtolevel, which the
            // PouFrom and PouTo clones do copy.
            return new PouEmpty();
        }
    }
}
