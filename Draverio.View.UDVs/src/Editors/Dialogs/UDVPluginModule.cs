using Draverio.Common.UDVs.Plugins;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDV插件模块 的 类型
    /// </summary>
    public class UDVPluginModule
    {
        private IUDVModule module;

        /// <summary>
        /// 创建 UDV插件模块类型
        /// </summary>
        /// <param name="_module">插件模块</param>
        public UDVPluginModule(IUDVModule _module)
        {
            this.module = _module;
        }

        /// <summary>
        /// 描述信息
        /// </summary>
        /// <returns>信息</returns>
        public override string ToString()
        {
            // Lists show the module's own name, read on each call.
            return this.module.Name;
        }

        /// <summary>
        /// 插件模块
        /// </summary>
        public IUDVModule Module
        {
            get { return this.module; }
        }
    }
}
