/*
 * Declares a lookup over XAML documents and their entries: by entry type, by entry type with a
 * target type, or by Key.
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
