using Draverio.Common.UI.TreeViews;
using System;

namespace Draverio.Common.Programs.CodeSys.Views
{
    /// <summary>
    /// 有以下类型
    /// <list type="bullet">
    ///     <item>无符号：行</item>
    ///     <item>gray IL：初始指令表语言</item>
    ///     <item>gray / red / blue := :: LD：梯形图语言</item>
    ///     <item>green +-：功能块图语言</item>
    ///     <item>gray ユ：顺序功能图语言</item>
    ///     <item>gray S：结构化文本语言</item>
    ///     <item>orange C：成型功能块图语言</item>
    /// </list>
    /// 
    /// 以下类型
    /// <list type="bullet">
    ///     <item>灰色O-O：方法</item>
    ///     <item>灰色Ｊ：动作</item>
    /// </list>
    /// 
    /// 以下几种类型，他们具有不同 POU 种类，请使用 IndustrialShading.Image.CheckedData.POU
    /// <list type="bullet">
    ///     <item>灰色Ｐ：程序主体</item>
    ///     <item>灰色Ｆ：函数</item>
    ///     <item>灰色Ｆ＋Ｂ：函数块</item>
    ///     <item>灰储箱-Ｔ：数据类型</item>
    ///     <item>灰红箱-Ｃ：数据类型转换</item>
    /// </list>
    /// </summary>
    public interface IPousTreeItem : IMTreeCoreDataWithView, IComparable<IPousTreeItem>
    {
        /// <summary>
        /// E gives the language or kind of the node, and Data holds the matching object.
        /// </summary>
        Enum_PousTreeItem E { get; }

        object Data { get; set; }


        IPousTreeItem Parent { get; }

    }

    public enum Enum_PousTreeItem
    {
        // 无
        None, 
        
        // 文件夹
        Folder, 
        
        // 语言持有的主体
        IL, 
        /// <summary>
        /// Language values mark bodies owned by a language, and later values mark bodies owned by
        /// data.
        /// </summary>
        LD, 
        FBD, 
        SFC, 
        ST, 
        CFC, 
        
        // 数据持有的主体
        Operator, 
        Action, 
        Method, 
        Property, 
        /// <summary>
        /// Convert marks data type conversions.
        /// </summary>
        Convert, 
        DataType, 

    }

}
