/*
 * Panel with AssertObject, which returns a bool for an object, and SetObject, which takes one.
 */
using System.Windows.Controls;
using System.Windows;

namespace Draverio.Extensions.Interfaces
{
    public interface IExtensionPanel
    {

        bool AssertObject(IExtensionObject obj);

        void SetObject(IExtensionObject obj);

    }
}
