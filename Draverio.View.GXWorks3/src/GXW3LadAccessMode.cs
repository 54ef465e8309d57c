/*
 * Wraps an access-mode enum value for display, pairing the raw value exposed by E with localized
 * text from the shared resources.
 */
using Draverio.Common.Programs.GXWorks3;

namespace Draverio.View.GXWorks3 {
    public class GXW3LadAccessMode : IGXW3LadAccessMode {
        private Enum_GXW3LadAccessMode e;

        public GXW3LadAccessMode(Enum_GXW3LadAccessMode _e) {
            this.e = _e;
        }

        public override string ToString() {
            // The resource key is the prefix plus the enum member's name, and a key with no
            // resource yields null.
            return Common.Properties.Resources.ResourceManager.GetString(string.Format("GXW3LadAccessMode_{0}", e));
        }

        public Enum_GXW3LadAccessMode E => e;
    }
}
