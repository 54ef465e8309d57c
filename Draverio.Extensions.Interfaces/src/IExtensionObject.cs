/*
 * IExtensionObject is what IAppOperation.ShowObject receives, with a per-culture name and an
 * IsMainInTab flag; IExtensionObjectHandle only exposes one such object.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Globalization;

namespace Draverio.Extensions.Interfaces
{
    public interface IExtensionObject
    {
        bool IsMainInTab { get; }

        string GetName(CultureInfo ci);
    }


    public interface IExtensionObjectHandle
    {
        IExtensionObject Object { get; }
    }
}
