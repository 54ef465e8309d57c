/*
 * Defines a PouUnit subclass whose only added behavior is a constructor that sets the inherited
 * field e to Enum_PouObj.Assign.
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
    /// パウ手続きするための割り当てのクラスです。入力値が出力値に複写されます。
    /// </summary>
    public class PouAssign : PouUnit, IPouAssign
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PouAssign()
            : base()
        {
            // Runs after base(), so this value replaces whatever the base constructor gave e.
            this.e = Enum_PouObj.Assign;
        }
    }
}
