/*
 * An empty Canvas subclass whose constructor does nothing, so it adds no behaviour of its own.
 */
using Draverio.Common.Programs.CodeSys.SFCs;
using System.Windows;
using System.Windows.Controls;
using static System.Windows.WPFExtends;

namespace Draverio.View.CodeSys.SFCs
{
	/// <summary>
	///ドロップ制御
	/// </summary>
	public class PouSfcDropView : Canvas
	{
		public PouSfcDropView()
		{
		}
	}
}
