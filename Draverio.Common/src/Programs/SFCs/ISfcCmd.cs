using System;
namespace Draverio.Common.Programs.SFCs
{
    /// <summary>
    /// 步階轉移編輯的命令。
    /// </summary>
    public interface ISfcCmd : IDisposable
    {
        /// <summary>
        /// 所屬步階轉移編輯。
        /// </summary>
        ISfc Parent { get; }

        /// <summary>
        /// 執行復原命令。
        /// </summary>
        /// <returns>反向命令記錄。</returns>
        ISfcCmd Undo();
        /// <summary>
        /// 執行重做命令。
        /// </summary>
        /// <returns>反向命令記錄。</returns>
        ISfcCmd Redo();
    }

    /// <summary>
    /// 一組的步階轉移編輯命令，依序執行。
    /// </summary>
    public interface ISfcCmdGroup : ISfcCmd, Collection.IQList<ISfcCmd>
    {
        /// <summary>
        /// 組內的命令。
        /// </summary>
        System.Collections.Generic.IList<ISfcCmd> Cmds { get; }
    }
}
