using Draverio.Core.DirectlyAsse.Ladders;
using System;

namespace Draverio.Core.DirectlyAsse.FBDs
{
    /// <summary>
    /// 表示一个 Logix 分支中的项目。
    /// </summary>
    public class DAFbdBlock_BranchItem : DALadBlock
    {
        /// <summary>
        /// 创建本类型的新实例。
        /// </summary>
        /// <param name="_origin"> 指定源 Fbd 块。 </param>
        public DAFbdBlock_BranchItem(DAFbdBlock _origin)
        {
            // Unlike the branch, the source must not be null here, and position is not copied.
            parent = _origin.Parent;
            net = _origin.FbdNet?.LadNet;
            flags = (Enum_DALadBlock_Flags)_origin.Flags;
            fbdblock = _origin;
        }
    }
}
