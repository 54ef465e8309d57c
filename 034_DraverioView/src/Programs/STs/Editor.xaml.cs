using System.Windows;
using System.Windows.Controls;
using AvalonDock.Layout;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using Draverio.Common.Programs.STs;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Folding;
using Draverio.View.Tables;
using Draverio.Extensions.Logs;

namespace Draverio.View.Programs.STs
{
}
