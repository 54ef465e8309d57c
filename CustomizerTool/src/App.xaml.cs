using System.Windows;

namespace CustomizerTool
{
    /// <summary>
    /// App.xaml 的互动逻辑
    /// </summary>
    public partial class App : Application
    {
    }
}
