using System;
using System.Collections.Generic;
using System.Globalization;

using Draverio.Extensions.Interfaces;


namespace OpenCNC
{
    /// <summary>
    /// Makes the G-code extension. The program's ExtensionPreloadInfo.LoadDll calls Create (the
    /// method marked [ExtensionCreatorCreator]) when it loads OpenCNC.dll from its Extensions
    /// folder; MainCommander's open command hands it the .nc files the user opens.
    /// </summary>
    public class OpenCNCCreator : IExtensionCreator
    {
        [ExtensionCreatorCreator]
        public static IExtensionCreator Create()
        {
            return new OpenCNCCreator();
        }

        public IExtension CreateExtension()
        {
            return new OpenCNCExtension();
        }

        public IExtension OpenFile(string filename)
        {
            var ext = new OpenCNCExtension();
            ext.Open(filename);
            return ext;
        }

        public IList<IExtensionCommand> GetCommands()
        {
            return new IExtensionCommand[0];
        }

        public IEnumerable<string> GetProjectFileExtensions()
        {
            return new[] { "nc" };
        }

        public string GetProjectFileDescription(string ext, CultureInfo ci)
        {
            return Draverio.Common.Properties.Resources.ResourceManager.GetString("MC_GCode_File", ci);
        }
    }
}
