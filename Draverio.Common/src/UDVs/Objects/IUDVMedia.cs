/*
 * Declares a media object whose source is given as a Uri string.
 */
using System;
using System.Windows;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVMedia : IUDVObject
	{
		#region uri
		string Uri { get; set; }
		#endregion
	}
}
