/*
 * Queries loaded XAML resources four ways: as documents, as objects of type T, as objects of type
 * T with a given target type, or as one object by key, returned untyped so callers cast.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UDVs.Objects
{
    public interface IUDVXamlResources
    {
        IEnumerable<IUDVXamlDocument> GetDocuments();
        IEnumerable<T> GetObjects<T>() where T : IUDVXamlObject;
        IEnumerable<T> GetObjectsWithTargetType<T>(Type targettype) where T : IUDVXamlObject;
        IUDVXamlObject GetObject(string key);
    }
}
