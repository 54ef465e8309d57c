/*
 * Declares help-tree nodes that are tree-view data and also an IQList of child nodes. Each node
 * has a read-only Parent, an Enum_HelpTreeItem of Page or Folder, Clone, and Setup(MTreeCore).
 * IHelpPage exposes the current node.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls;

using Draverio.Common.Collection;
using Draverio.Common.UI.TreeViews;

namespace Draverio.Common.Mains.HelpTrees
{
    public interface IHelpTreeItem :
        IMTreeCoreDataWithView,
        IMTreeCoreData,
        INotifyPropertyChanged,
        IComparable<IMTreeCoreData>,
        IQList<IHelpTreeItem>
    {
        IHelpTreeItem Parent { get; }
        Enum_HelpTreeItem E { get; }

        string Name { get; }            // 表示名
        string Path { get; }            // ファルダの場合、
                                        // 内容を格納したファイルを持たないのでnullとなる。
        string Filename { get; }        // 内容のあるファイル名と場所

        IHelpTreeItem Clone();
        void Setup( MTreeCore tree ); // クローンの為のセットアップ
    }

    public interface IHelpPage
    {
        IHelpTreeItem Current { get; }
    }

    public enum Enum_HelpTreeItem
    {
        Page,
        Folder,
    }
}
