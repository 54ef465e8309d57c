namespace SCARARobot
{
    using System;
    using System.Collections.Generic;
    using Draverio.UDVs.Interfaces;

    /// <summary>
    /// <para>The SCARA robot plugin</para>
    /// <para>SCARA机器人插件</para>
    /// </summary>
    public class Plugin : IPlugin
    {
        /// <summary>
        /// Created once in the constructor and handed out by GetObjects and GetObject, so both
        /// always return the same Robot instance.
        /// </summary>
        private Robot robot;
        /// <summary>
        /// Stays null until the host calls SetNorrotorApplication; Robot reads App.Config through
        /// it, so motion checks fail before that call.
        /// </summary>
        private INorrotorApplication app = null;

        /// <summary>
        /// Creator for UDVs factory.
        /// <para>用于UDV工厂创建的函数</para>
        /// </summary>
        [PluginCreatorAttribute]
        public static Plugin Create()
        {
            return new Plugin();
        }

        /// <summary>
        /// The constructor.
        /// <para>初始化构造函数</para>
        /// </summary>
        public Plugin()
        {
            robot = new Robot(this);
        }

        /// <summary>
        /// 获取NorrotorApplication
        /// <para>获取NorrotorApplication</para>
        /// </summary>
        public INorrotorApplication App
        {
            get { return app; }
        }

        /// <summary>
        /// Get the unique identifier.
        /// <para>获取唯一ID</para>
        /// </summary>
        public string Key
        {
            // Fixed identifier; changing it changes how the host finds this plugin.
            get { return "SCARARobot"; }
        }

        /// <summary>
        /// Get the plugin name in specified culture.
        /// <para>获取插件在指定语种中的名称</para>
        /// </summary>
        public string GetName(System.Globalization.CultureInfo cultureinfo)
        {
            return "SCARA工作台";
        }

        /// <summary>
        /// Set the pluggable norrotor.
        /// <para>设置可插拔的norrotor</para>
        /// </summary>
        public void SetNorrotorApplication(INorrotorApplication norrotorapp)
        {
            this.app = norrotorapp;
        }

        /// <summary>
        /// Get plugin-applicable objects.
        /// <para>获取当前插件所有对象</para>
        /// </summary>
        public IList<IPluginObject> GetObjects()
        {
            List<IPluginObject> list = new List<IPluginObject>();
            list.Add(this.robot);
            return list;
        }

        /// <summary>
        /// Get plugin-applicable object via key.
        /// <para>根据Key获取当前插件对象</para>
        /// </summary>
        public IPluginObject GetObject(string key)
        {
            // A null or empty key returns null instead of throwing; only an exact, case-sensitive
            // match with the robot's key returns the robot.
            if (string.IsNullOrEmpty(key))
                return null;
            else if (key.Equals(this.robot.Key))
                return this.robot;
            else
                return null;
        }
    }
}
