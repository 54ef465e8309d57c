using System;

namespace Draverio.Test.Fonts {

    /// <summary>
    /// 字体文件库的构造函数的事件的参数 (the argument type <see cref="FontLibraryCreateEventHandler"/> names;
    /// no code raises the event, so it carries nothing)
    /// </summary>
    public class FontLibraryCreateEventArgs : EventArgs {
    }

}
