/*
 * Registers the 2L3R robot with the host as a plugin. The static creator builds a Plugin, and its
 * constructor builds the one Robot that GetObjects and GetObject expose. SetNorrotorApplication
 * stores the host application, and the Robot later reads configuration through it.
 */
namespace _2L3RRobot
{
	using System;
	using System.Collections.Generic;

	using System.Windows;
	using System.Windows.Media.Media3D;

	using Draverio.UDVs.Interfaces;
	using Draverio.UDVs.Interfaces.Robots;


	public class Plugin : IPlugin
	{
		[PluginCreator]
		public static Plugin Create() { return new Plugin(); }

		private INorrotorApplication app = null;
		private Robot robot;

		public Plugin()
		{
			this.robot = new Robot(this);
		}

		/// <summary>
		/// This is null until the host calls SetNorrotorApplication. IsJointContinuously reads
		/// config through it.
		/// </summary>
		public INorrotorApplication App { get { return this.app; } }

		public string Key { get { return "2L3RRobot"; } }
		public string GetName(System.Globalization.CultureInfo cultureinfo)
		{
			return "2L3R手臂";
		}

		public void SetNorrotorApplication(INorrotorApplication norrotorapp)
		{
			this.app = norrotorapp;
		}

		public IList<IPluginObject> GetObjects()
		{
			var list = new List<IPluginObject>();
			list.Add(this.robot);
			return list;
		}
		public IPluginObject GetObject(string key)
		{
			if (string.IsNullOrEmpty(key)) return null;
			// The key must match the robot's key "Robot" exactly (case-sensitive); a null, empty
			// or unknown key returns null.
			if (key.Equals(this.robot.Key)) return this.robot;
			return null;
		}
	}
}
