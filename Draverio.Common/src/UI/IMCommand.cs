/*
 * Describes a UI command that menus and toolbars show and run: its Enum_MUICommand value E, two
 * icons, a menu ordering key, language texts, state flags and input gestures.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Draverio.Common.Langs;

namespace Draverio.Common.UI
{
    /// <summary>
    /// As an ICommand it also has Execute, CanExecute and CanExecuteChanged, and PropertyChanged
    /// lets WPF bindings pick up new icons or texts.
    /// </summary>
    public interface IMCommand : ICommand, INotifyPropertyChanged
    {
        // * * * * * * * * 构造成员 * * * * * * * *

        Enum_MUICommand E { get; }

        //-------- --------

        // 图片访问器

        ImageSource Icon { get; set; }

        ImageSource Icon_Dark { get; set; }

        ImageSource GetIcon();


        // 菜单键（添加菜单的时候用来判断菜单顺序的）

        string MenuKey { get; set; }


        // 文本的语言

        LangText LangText { get; set; }

        LangText ToolTip { get; set; }

        LangText FullName { get; set; }



        // * * * * * * * * 一般成员 * * * * * * * *

        // 是否启用

        bool IsUsed { get; }



        // 是否是一个组

        bool IsGroup { get; }



        // 是否是系统级的可执行命令（能否从底部的有限区域拖放到菜单）

        bool IsSystem { get; }



        // 能否添加快捷键

        bool CanHotKey { get; }



        // 能否被放到菜单条上

        bool CanPlacedInMenuBar { get; }



        // 快捷键

        InputGestureCollection InputGestures { get; }
    }
}
