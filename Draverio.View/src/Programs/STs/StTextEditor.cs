/*
 * An AvalonEdit TextEditor that raises TemplateApplied once the base template has been applied.
 */
using System.Windows;

using ICSharpCode.AvalonEdit;

namespace Draverio.View.Programs.STs {
    public class StTextEditor : TextEditor {
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            this.TemplateApplied?.Invoke(this, new RoutedEventArgs());
        }

        public event RoutedEventHandler TemplateApplied;
    }
}
