
/*
 * Delegate for ladder command events that carry LadCmdEventArgs.
 */
using System.Windows;

using Draverio.Common;

namespace Draverio.Common.Programs.Ladders
{
	public delegate void LadCmdEventHandler(object sender, LadCmdEventArgs e);

}
