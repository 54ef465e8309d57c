/*
 * Declares a disposable block design that raises property-change events and belongs to a project.
 * It exposes a sequence of plane systems, a DXF model with its entity list, a name, a file name
 * and read-only bytes. It is saved to and loaded from project data, and it also has Save and Load
 * overloads for CAD objects.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.Comm.Datas;
using Draverio.Common.DXF;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Planes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace Draverio.Common.Programs.PlsBlocks
{
    /// <summary>
    /// 個別設計介面。
    /// </summary>
    public interface IPlsBlockImage : IDisposable, INotifyPropertyChanged
    {
        IProject Parent { get; }
        IEnumerable<IPlaneSystem> PsList { get; }
        IPlaneSystem Ps { get; }
        DXFModel Dxf { get; }
        IList<DXFEntity> Elements { get; }
        string Name { get; set; }
        string Filename { get; set; }
        byte[] Data { get; }
        ILadVal V { get; }
        ILadVal Ac { get; }
        ILadVal Dc { get; }

        void Save(ICommProjectData data);
        void Load(ICommProjectData data);
        void Save(ICAD cad);
        void Load(ICADRoute cadroute);
        void EncryptFromData();
    }
}
