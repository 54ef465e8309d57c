namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string OtherView_AutoSelectOnInstInput {
            get {
                return ResourceManager.GetString("OtherView_AutoSelectOnInstInput", resourceCulture);
            }
        }
    }
}
