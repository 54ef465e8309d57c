/*
 * Describes a function-block-diagram unit as a list of IFbdVal entries that also raises
 * property-changing and property-changed notifications, so a view can follow edits. A unit sits in
 * an IFbdNet parent and keeps links to a ladder unit and an STL unit, next to its grid placement,
 * size and error. Its editing members come in pairs: each row or column insert or delete has a Can
 * query that takes the same arguments.
 */
using System.ComponentModel;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.FBDs;

public interface
    IFbdUnit
    :
    INotifyPropertyChanged,
    INotifyPropertyChanging,
    IQList<IFbdVal>
{
    IFbdNet Parent { get; set; }
    ILadUnit LadUnit { get; set; }
    IStlUnit StlUnit { get; set; }
    IFbdUnitType Type { get; set; }
    IFbdError Error { get; set; }
    int X { get; set; }
    int Y { get; set; }
    int Width { get; set; }
    int Height { get; set; }
    int Tick0 { get; set; }
    int Tick1 { get; set; }
    Enum_FbdPositionPreferred PositionPreferred { get; set; }
    bool IsHLine { get; }
    bool IsVLine { get; }
    bool IsRect { get; }
    bool IsBase { get; }
    bool IsShowEN { get; }
    bool IsShowENO { get; }
    int LID0 { get; set; }
    int LID1 { get; set; }
    /// <summary>
    /// Clone takes the net the copy will belong to, while Load copies another unit's state into
    /// this one.
    /// </summary>
    IFbdUnit Clone( IFbdNet _parent );
    void Load( IFbdUnit that );
    IFbdVal GetValue( int x, int y );
    IFbdVal GetValueInside( int x, int y );
    IFbdVal GetValueLeftInside( int x, int y );
    IFbdVal GetValueRightInside( int x, int y );
    bool IsInside( int x, int y );
    int ValueLeftCount();
    int ValueRightCount();
    void ValueLeftPush( Enum_FbdDirection dir );
    void ValueRightPush( Enum_FbdDirection dir );
    void ResetArrange();
    void InsertValueAt( int id );
    void RemoveValueAt( int id );
    bool CanRoute( int x, int y, Enum_FbdDirection dir );
    bool CanAddR( int y, int count );
    void AddR( int y, int count );
    bool CanRemoveR( int y, int count );
    void RemoveR( int y, int count );
    bool CanAddC( int x, int count );
    void AddC( int x, int count );
    bool CanRemoveC( int x, int count );
    void RemoveC( int x, int count );
}
