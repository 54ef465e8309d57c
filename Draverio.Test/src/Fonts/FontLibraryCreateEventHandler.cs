namespace Draverio.Test.Fonts {

    /// <summary>
    /// 字体文件库的构造函数的事件的委托类型
    /// </summary>
    /// <param name="sender">触发者</param>
    /// <param name="e">事件参数</param>
    public delegate void FontLibraryCreateEventHandler(object sender,FontLibraryCreateEventArgs e);

}
