using Draverio.Common.UDVs.Objects;

namespace Draverio.Common.UDVs.Editors
{
    /// <summary>
    /// UDV editor
    /// 
    /// UDV 编辑器
    /// </summary>
    public interface IUDVEditor
    {
        /// <summary>
        /// The screen will be edited
        /// 
        /// 将被编辑的界面
        /// </summary>
        IUDVScreen Core { get; set; }

        /// <summary>
        /// Replace object
        /// 
        /// 替换对象
        /// </summary>
        /// <param name="oldone">Old, 旧</param>
        /// <param name="newone">New, 新</param>
        void Replace(IUDVObject oldone, IUDVObject newone, bool canundo);

        /// <summary>
        /// Apply properties
        /// 
        /// 应用属性
        /// </summary>
        /// <param name="before">Before, 应用之前</param>
        /// <param name="after">After, 应用之后</param>
        void Apply(IUDVObject before, IUDVObject after, bool canundo);

        /// <summary>
        /// Apply ui properties
        /// 
        /// 应用用户界面属性
        /// </summary>
        /// <param name="ui_object">UI object, 由具体编辑器定义的使用用户界面的方式</param>
        void Apply(object ui_object);

        /// <summary>
        /// Place new object
        /// 
        /// 放置一个新的对象
        /// </summary>
        /// <param name="core">The new object, 新的对象</param>
        void PlaceNew(IUDVObject core);

        /// <summary>
        /// Is this tool runable
        /// 
        /// 此工具是否可用
        /// </summary>
        /// <param name="item">The tool, 工具</param>
        /// <returns>Is this tool runable, 此工具是否可用</returns>
        bool CanExecute(IUDVToolItem item);

        /// <summary>
        /// Execute specific tool
        /// 
        /// 执行指定工具
        /// </summary>
        /// <param name="item">The tool, 工具</param>
        void Execute(IUDVToolItem item);
    }
}
