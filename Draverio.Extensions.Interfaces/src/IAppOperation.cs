/*
 * Operations an extension reaches through its settable IExtension.AppOperation: set a dock layout,
 * show an ador, object, dialog or menu tab by index, change the title, close an extension, build
 * for a device name, and enter or leave full screen.
 */
namespace Draverio.Extensions.Interfaces
{
    public interface IAppOperation
    {

        void SetLayout(IExtensionDockLayout layout);

        void ShowAdornator(IExtensionDockAdor ador);

        void ShowObject(IExtensionObject obj);

        void ShowDialog(IExtensionDialog dialog);

        void ShowMenuTab(int tabindex);


        void ChangeTitle(string newtitle);

        void Close(IExtension ext);


        void BuildProject(string devicename);

        void EnterFullScreen(IExtensionObject obj);

        void LeaveFullScreen();
    }
}
