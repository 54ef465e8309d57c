using Draverio.UDVs.Interfaces;
using System.Threading;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDV插件命令 的 类型
    /// </summary>
    public class UDVPluginCommand
    {
        private IPluginCommand command;

        /// <summary>
        /// 创建 UDV插件命令类型
        /// </summary>
        /// <param name="_command">插件命令</param>
        public UDVPluginCommand(
            IPluginCommand _command)
        {
            this.command = _command;
        }

        /// <summary>
        /// 描述信息
        /// </summary>
        /// <returns>信息</returns>
        public override string ToString()
        {
            // The name is taken in the current UI culture on each call, so the label follows
            // culture changes.
            return this.command.GetName(Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// 插件命令
        /// </summary>
        public IPluginCommand Command
        {
            get { return this.command; }
        }
    }
}
