/*
 * Describes a loadable plugin: settable Filename and Version, read-only Name, Comment and their
 * _En forms, an Icon, an Independent flag, and Load.
 */
using System;
using System.Windows.Media;

namespace Draverio.Common.UDVs.Plugins
{
    public interface IUDVPlugin
    {
        string Filename { get; set; }

        Version Version { get; set; }

        //-------- --------
        string Name { get; }

        string Name_En { get; }

        string Comment { get; }

        string Comment_En { get; }

        ImageSource Icon { get; }

        bool Independent { get; }

        void Load();
    }
}
