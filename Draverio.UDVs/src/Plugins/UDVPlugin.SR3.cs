using Draverio.Common;
using Draverio.Common.UDVs.Plugins;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Xml.Linq;
using Draverio.Files.SR3;

namespace Draverio.UDVs.Plugins
{
    /// <summary>
    /// The package reading of UDVPlugin: it needs 017's SR3ProjectLoader, so this file joins the
    /// build with 017 (see README, "Left out of the build").
    /// </summary>
    public partial class UDVPlugin
    {
        /// <summary>
        /// Opens the plugin package without loading it as a project and reads each attached plugin
        /// file. A failure is thrown to the caller, which reports it and does not list the plugin.
        /// </summary>
        partial void LoadPackage()
        {
            var loader = new SR3ProjectLoader() { NotLoadProject = true };
            var progress = new UDVPluginLoadProgress();
            var files = new List<Common.Files.FileAttached>();
            //加载项目。
            var preloaded = loader.SecurityPreload(filename, progress, files);
            // Load1 has to run before the attached files are read; the files list passed to
            // the preload is only inspected after this call.
            loader.Load1(preloaded, progress);

            //加载插件文件
            foreach (var file in files)
            {
                if (file.E == Common.Files.Enum_FileAttached.UDVPluginFile)
                {
                    LoadUDVFile(file.Filename);
                }
            }

            //转为结果：
            loader.Load2(preloaded);
        }
    }
}
