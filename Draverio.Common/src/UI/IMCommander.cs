/*
 * Pairs a CanExecute check with Execute, both taking an IMCommand.
 */
namespace Draverio.Common.UI
{
    public interface IMCommander
    {
        bool CanExecute(IMCommand cmd);

        void Execute(IMCommand cmd);
    }
}
