/*
 * Pairs a visual object with an absolute Point location, both read-only.
 */
using System;
using System.Windows;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// UDV对象和绝对位置对。
	/// </summary>
	public interface IUDVObjectAndAbsLoc
	{
		IUDVObject Object { get; }
		Point Location { get; }
	}
}
