using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit;
using Draverio.Common.Programs.STs;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Folding;

namespace Draverio.View.Programs.STs
{
}
