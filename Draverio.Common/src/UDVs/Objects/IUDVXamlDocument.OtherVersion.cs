/*
 * Declares a document that enumerates its IUDVXamlObject entries.
 */
using Draverio.Common.Extensions;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVXamlDocument
	{
		IEnumerable<IUDVXamlObject> GetObjects();
	}
}
