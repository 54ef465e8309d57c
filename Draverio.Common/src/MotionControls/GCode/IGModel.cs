/*
 * Geometry builders for knife and material shapes. The 2D builder lists line segments by index and
 * the 3D builder lists triangles by index, each with a neighbor lookup that returns another
 * integer index. Material and knife variants for each dimension expose a builder. The CAD-based 2D
 * builder adds a source route, an accuracy and a transform matrix.
 */
using UInt = System.UInt32;
using Point2 = System.Windows.Point;

using System;
using Point = System.Windows.Media.Media3D.Point3D;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGModel2DBuilder
    {
        int GetSegmentCount();
        void GetSegment(int id, out Point2 p0, out Point2 p1);
        int GetSegmentNeighbor(int id, int dir);
    }

    /// <summary>
    /// Settable Accuracy and Transform sit alongside INotifyPropertyChanged, so listeners can see
    /// when either is set.
    /// </summary>
    public interface IGModel2DBuilderFromCAD : IGModel2DBuilder, INotifyPropertyChanged
    {
        Draverio.Common.CAD.Routes.ICADRoute CAD { get; }
        double Accuracy { get; set; }
        Matrix Transform { get; set; }
    }

    public interface IGModel2DMaterial : IGMaterial
    {
        IGModel2DBuilder ModelBuilder { get; }
    }
    public interface IGModel2DKnife : IGKnife
    {
        IGModel2DBuilder ModelBuilder { get; }
    }

    public interface IGModel3DBuilder
    {
        int GetTriangleCount();
        void GetTriangle(int id, out Point p0, out Point p1, out Point p2);
        int GetTriangleNeighbor(int id, int neighbor_id);
    }

    public interface IGModel3DMaterial : IGMaterial
    {
        IGModel3DBuilder ModelBuilder { get; }
    }
    public interface IGModel3DKnife : IGKnife
    {
        IGModel3DBuilder ModelBuilder { get; }
    }
}
