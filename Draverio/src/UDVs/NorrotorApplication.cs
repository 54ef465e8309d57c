/*
 * Creates one Plc and one Config with each instance and exposes them only through their
 * interfaces; no member in the class reassigns them.
 */
namespace Draverio.UDVs
{
    /// <summary>
    /// 用户抽象类
    /// </summary>
    public class NorrotorApplication : Interfaces.INorrotorApplication
    {
        #region Constructions

        public NorrotorApplication()
        {
        }

        #endregion Constructions

        private Plc plc = new Plc();
        private Config config = new Config();
        public Interfaces.IPlc Plc
        {
            get { return this.plc; }
        }
        public Interfaces.IConfig Config
        {
            get { return this.config; }
        }
    }
}
