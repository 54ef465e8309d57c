/*
 * Node of the managed project tree: a parent link, a kind from Enum_CsManagedTreeItem, and a Data
 * payload whose meaning depends on that kind. The kinds cover Folder, GVL, Library, LibraryGroup
 * and LibraryManager, Pou, Operator, Project, Device, PlcLogic, Application, TaskConfiguration,
 * Task and TaskCall.
 */
using Draverio.Common.UI.TreeViews;
using System.Windows;

namespace Draverio.Common.Programs.CodeSys.Views
{
    /// <summary>
    /// 有以下类型
    /// <list type="bullet">
    ///     <item>空心＋减：文件夹</item>
    ///     <item>蓝灰色设备图标：设备</item>
    ///     <item>紫色＋Ａ：全局文本列表</item>
    ///     <item>灰色＋Ａ：内部库</item>
    ///     <item>灰储箱＋Ａ：内部库集合</item>
    ///     <item>灰储箱＋Ｌ：库管理器</item>
    ///     <item>蓝色＋Ｐ：程序主体</item>
    ///     <item>灰色＋Ｏ+Ｅ：运算符重载</item>
    ///     <item>灰色时钟：任务程序</item>
    ///     <item>红色时钟：任务事件</item>
    ///     <item>小黄闪电＋逻辑符号：PLC逻辑：应用 :: 应用就是逻辑符号的正片叠底</item>
    /// </list>
    /// </summary>
    public interface ICsManagedTreeItem : IMTreeCoreDataWithView
    {
        
        ICsManagedTreeItem Parent { get; }

        Enum_CsManagedTreeItem E { get; }
        
        /// <summary>
        /// Data is untyped, so consumers must cast it according to E.
        /// </summary>
        object Data { get; set; }

    }

    public enum Enum_CsManagedTreeItem
    {
        Default, 

        Folder, 
        
        GVL, 
        
        Library, 
        
        LibraryGroup, 
        
        LibraryManager, 
        
        Pou, 
        
        Operator, 
        
        Project, 
        
        Device,
        
        PlcLogic,
        
        Application,

        TaskConfiguration,

        Task,

        TaskCall,
    }

}
