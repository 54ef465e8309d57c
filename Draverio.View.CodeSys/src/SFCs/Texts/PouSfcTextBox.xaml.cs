using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Draverio.View.CodeSys.Values;

namespace Draverio.View.CodeSys.SFCs.Texts
{
    /// <summary>
    /// PouSfcTextBox.xaml の相互作用ロジック
    /// </summary>
    public partial class PouSfcTextBox
    {
    }
}
