/*
 * A replace progress that also carries an IValInfo, stored and returned as given.
 */
using Draverio.Common;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Progresses
{
    public class ReplaceLabelProgress : ReplaceProgress
    {
        private IValInfo valinfo;

        public IValInfo ValInfo
        {
            get
            {
                return valinfo;
            }
            set
            {
                valinfo = value;
            }
        }
    }
}
