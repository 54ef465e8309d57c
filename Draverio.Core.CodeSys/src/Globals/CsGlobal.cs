/*
 * Represents a global-variables POU: a Pou of kind GlobalVariables in ST style, passed null for
 * its first two base arguments, which takes the given root name and then builds its variable code.
 */
using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Globals;
using Draverio.Core.CodeSys.Intermaps;
using PD = Draverio.Common.Files;
using Draverio.Core.CodeSys.Files;

namespace Draverio.Core.CodeSys.Globals
{
    /// <summary>
    /// 代表全局变量POU文件的一个POU文件类型。
    /// </summary>
    public class CsGlobal : Pou, ICsGlobal
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="_name">全局变量文件的根名称。</param>
        public CsGlobal(string _name) : base(null, null, Enum_Pou.GlobalVariables, Enum_PouProgStyle.ST)
        {
            name = _name;
            InitializeVarCode();
        }

        //保存POU文件。
        public void Save(PD.FileHeader_CodeSys_Global hd)
        {
        }
        //加载POU文件。
        public void Load(PD.FileHeader_CodeSys_Global hd)
        {
        }
    }
}
