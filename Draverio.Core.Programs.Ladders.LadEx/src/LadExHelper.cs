/*
 * Validates a ladder extension's saved header while it loads. It reads a handle code and then a
 * pulse id from the data, and compares them with the expected code and the parent's PlsId. On the
 * first mismatch it throws an exception whose message names the parent type and both values.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Properties;
using System;

namespace Draverio.Core.Programs.Ladders.LadExs
{
    /// <summary>
    /// 梯形图扩展协助类。
    /// </summary>
    public static partial class LadExHelper
    {
        #region ILadEx 扩展方法

        /// <summary>
        /// 在载入梯形图扩展时，检查代码标识符，并且在不相同的情况下会抛出异常。
        /// </summary>
        /// <param name="ex">梯形图扩展。</param>
        /// <param name="data">导入数据的导入器。</param>
        /// <param name="expectedcode">期望的状态代码。</param>
        public static void LoadAssertOrThrowException(this ILadEx ex, ICommProjectData data, ushort expectedcode)
        {
            ushort handlecode = data.ReadUShort();
            // If the handle code does not match, this throws before the pulse id is read.
            if (handlecode != expectedcode) 
                throw new Exception(string.Format(Resources.Format_HandleCodeNotMatched_0Type_1ExpectedCode_2LoadedCode, ex.Parent.Type.Name, expectedcode, handlecode));
            int plsid = data.ReadInt();
            // The pulse id is compared with the parent's current PlsId, so the parent must be set
            // before loading.
            if (plsid != ex.Parent.PlsId) 
                throw new Exception(string.Format(Resources.Format_PulseIdNotMatched_0Type_1ExpectedPlsId_2LoadedPlsId, ex.Parent.Type.Name, ex.Parent.PlsId, plsid));
        }
        #endregion

    }
}
