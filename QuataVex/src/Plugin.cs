/*
 * Exposes one robot object to the host. The plugin builds its Robot once, in the constructor, and
 * returns that same instance from GetObjects and GetObject. It also stores the host application
 * passed to SetNorrotorApplication, which the robot later reads through App.
 */
using System.Collections.Generic;
using Draverio.UDVs.Interfaces;
using Draverio.UDVs.Interfaces.Robots;
using System.Globalization;
using System.Windows.Media.Media3D;
using System;
namespace QuataVex
{
	public class Plugin : IPlugin
	{
        private Robot robot;

		[PluginCreatorAttribute]
		public static Plugin Create()
		{
			return new Plugin();
		}

        private INorrotorApplication app = null;
		public Plugin()
		{
            // The robot keeps this plugin so it can later read host configuration through App,
            // which is null until SetNorrotorApplication runs.
            robot = new Robot(this);
		}

		public INorrotorApplication App
		{
			get { return app; }
		}

		public string Key
		{
			get { return "QuataVex"; }
		}

		public string GetName(CultureInfo cultureinfo)
		{
			return "LANVADEX 6轴手臂";
		}

		public void SetNorrotorApplication(INorrotorApplication norrotorapp)
		{
			app = norrotorapp;
		}

		public IList<IPluginObject> GetObjects()
		{
			var list = new List<IPluginObject>();
			list.Add(robot);
			return list;
		}

		public IPluginObject GetObject(string key)
		{
			// Only the exact key "Robot" returns the robot. Equals is case-sensitive here, and
			// null, empty or any other key gives null.
			if (string.IsNullOrEmpty(key)) return null;
			else if (key.Equals(robot.Key)) return robot;
			else return null;
		}
	}
}
