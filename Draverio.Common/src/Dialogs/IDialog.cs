using System.Windows;

namespace Draverio.Common.Dialogs
{
    /// <summary>
    /// The host listens to Yes and No to close the dialog.
    /// </summary>
    public interface IDialog
    {
        event RoutedEventHandler Yes;
        event RoutedEventHandler No;
        object Title { get; }
    }

    /// <summary>
    /// The host reads these sizes to size the dialog window.
    /// </summary>
    public interface IDialogWithSize : IDialog
    {
        double Width { get; }
        double Height { get; }
    }

    public interface IDialogWithMaxSize : IDialog
    {
        double MaxWidth { get; }
        double MaxHeight { get; }
    }

    public interface IDialogWithMinSize : IDialog
    {
        double MinWidth { get; }
        double MinHeight { get; }
    }

    /// <summary>
    /// The dialog is sized as a share of the screen, using RateOfWidth and RateOfHeight.
    /// </summary>
    public interface IDialogAdaptScreen : IDialog
    {
        double Width { get; set; }
        double Height { get; set; }
        double RateOfWidth { get; }
        double RateOfHeight { get; }
    }

    /// <summary>
    /// The host shows this dialog in a window the user cannot resize.
    /// </summary>
    public interface IDialogCannotResize : IDialog
    {
    }

    /// <summary>
    /// The host shows this dialog in a maximized window.
    /// </summary>
    public interface IDialogWithMaximumState : IDialog
    {
    }
}
