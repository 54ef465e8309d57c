/*
 * Delegate for the ISTB CodeChanged event, carrying STBChangedEventArgs.
 */
using Draverio.Common;

using Draverio.Common.Collection;

using Draverio.Common.Programs.STs;

namespace Draverio.Common.Programs.Ladders
{
	public delegate void STBChangedEventHandler(object sender, STBChangedEventArgs e);

}
