/*
 * One XAML document seen as a sequence of its keyed UDV objects, the items
 * IUDVXamlResources.GetDocuments yields.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Draverio.UDVs.Interfaces;

namespace Draverio.Common.UDVs.Objects
{
    public interface IUDVXamlDocument
    {
        IEnumerable<IUDVXamlObject> GetObjects();
    }
}
