using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.Wizard.Tancs
{
    /// <summary>
    /// The step view of a finished wizard while its runner makes the table or entry (the Wizard
    /// sync task): the progress's message over the main window, taken away by Hide.
    /// </summary>
    public static class WizardStepView
    {
        public static void ShowStep(IWizardProgress progress)
        {
            App.MW.DialogEnterAsync(new TextBlock { Text = progress?.ToString(), Margin = new Thickness(24) });
        }

        public static void Hide()
        {
            App.MW.DialogClose();
        }
    }
}
