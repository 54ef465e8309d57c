/*
 * Holds one Enum_ECAMDirection value that is fixed at construction. It turns that value into
 * display text by looking up the resource keyed "ECAMDirection_" plus the enum name.
 */
using System.Text;

namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs
{
    /// <summary>
    /// ECAM移動方向を表現する。
    /// </summary>
    public class ECAMDirection
    {
        public ECAMDirection(Enum_ECAMDirection _e)
        {
            e = _e;
        }
        
        /// <summary>移動方向。</summary>
        public Enum_ECAMDirection E
        {
            get { return this.e; }
        }

        /// <summary>テキスト形式で表現する。</summary>
        public override string ToString()
        {
            // ResourceManager.GetString returns null when no resource has the key, so a direction
            // without a matching entry yields null.
            return Draverio.Common.Properties.Resources.ResourceManager.GetString("ECAMDirection_" + e.ToString());
        }

        private Enum_ECAMDirection e;
    }
}
