using System.Collections.ObjectModel;

namespace Draverio.Common.UI
{
    /// <summary>
    /// The data an <see cref="MQuickTendencyBox"/> shows: its paths, drawn in list order.
    /// </summary>
    public class MQuickTendencyBoxCore
    {
        public MQuickTendencyBoxCore()
        {
            Paths = new ObservableCollection<MQuickTendencyPath>();
        }

        public ObservableCollection<MQuickTendencyPath> Paths { get; private set; }
    }
}
