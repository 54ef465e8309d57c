/*
 * Base class of every CFC sheet object, holding its kind, owning CFC, view, geometry and identity,
 * and raising a property change from each setter. LoadFile reads a header at a file position,
 * picks the concrete class from its kind byte, builds it with the right owner and lets it load
 * itself. Subclasses extend Save and Load for their own header types after calling the base.
 * Attaching a view copies its size and lays out the object's arguments along the left and right
 * edges, and InvalidateView rebuilds the view to trigger that layout again.
 */
using System.Collections.Generic;

using System.ComponentModel;

using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;

namespace Draverio.Core.CodeSys.CFCs
{
    public class PouCfcObject : IPouCfcObject
    {
        #region cfc_object
        #region datum

        /// <summary>
        /// Kind of object. The constructor sets it, but Load overwrites it from the header's kind
        /// byte.
        /// </summary>
        protected Enum_PouCfcObject e;
        protected PouCfc cfc;
        protected IPouCfcViewObject view;

        protected int x;
        protected int y;
        protected int width;
        protected int height;

        /// <summary>
        /// Identify is copied by Load(PouCfcObject); Tick0 and Tick1 are neither copied nor saved
        /// here.
        /// </summary>
        protected int identify;
        protected int tick0;
        protected int tick1;

        #endregion

        /// <summary>
        /// Reads the common header at lp only to learn the kind, then reads the same position again
        /// as that kind's own header type. Route, route target and argument are built from parent
        /// rather than from the CFC, so their Cfc is set before Load. Kinds without a case, such as
        /// Comment, give null.
        /// </summary>
        public static PouCfcObject LoadFile(int lp, PouCfc cfc, PouCfcObject parent)
        {
            // get header.
            var z_enum = ( Enum_PouCfcObject ) ( ( FileHeader_CodeSys_CfcObject ) FileFormat.GetHeader(lp, FileHeaderTypes.CodeSys_CfcObject) ).bEnum;
            switch(z_enum)
            {
                // A route is owned by the argument it starts from; a parent that is not an
                // argument leaves it without an owner.
                case Enum_PouCfcObject.Route:
                    {
                        // new.
                        var route = new PouCfcRoute(parent is PouCfcArgument ? ( PouCfcArgument ) parent : null);
                        // header.
                        var hd_route = ( FileHeader_CodeSys_CfcRoute ) FileFormat.GetHeader(lp, FileHeaderTypes.CodeSys_CfcRoute);
                        // set.
                        route.Cfc = cfc;
                        route.Load(hd_route);
                        // ret.
                        return route;
                    }
                // A route target can only belong to a route, so any other parent gives null. The
                // target is created with a null target argument before Load runs.
                case Enum_PouCfcObject.RouteTarget:
                    {
                        // assert.
                        if(!(parent is PouCfcRoute)) return null;
                        // new.
                        PouCfcRouteTarget target = new PouCfcRouteTarget(( PouCfcRoute ) parent, null);
                        // header.
                        var hd_route = ( FileHeader_CodeSys_CfcRouteTarget ) FileFormat.GetHeader(lp, FileHeaderTypes.CodeSys_CfcRouteTarget);
                        // set.
                        target.Cfc = cfc;
                        target.Load(hd_route);
                        // ret.
                        return target;
                    }
                case Enum_PouCfcObject.Argument:
                    {
                        // new.
                        var arg = new PouCfcArgument(parent);
                        // header.
                        var hd_arg = ( FileHeader_CodeSys_CfcArgument ) FileFormat.GetHeader(lp, FileHeaderTypes.CodeSys_CfcArgument);
                        // set.
                        arg.Cfc = cfc;
                        arg.Load(hd_arg);
                        // ret.
                        return arg;
                    }
                case Enum_PouCfcObject.Rect:
                    {
                        // new.
                        var rect = new PouCfcRect(cfc);
                        // header.
                        var hd_rect = ( FileHeader_CodeSys_CfcRectangle ) FileFormat.GetHeader(lp, FileHeaderTypes.CodeSys_CfcRectangle);
                        // set.
                        rect.Load(hd_rect);
                        // ret.
                        return rect;
                    }
                case Enum_PouCfcObject.Combiner:
                    {
                        // new.
                        var combiner = new PouCfcCombiner(cfc);
                        // header.
                        var hd_combiner = ( FileHeader_CodeSys_CfcCombiner ) FileFormat.GetHeader(lp, FileHeaderTypes.CodeSys_CfcCombiner);
                        // set.
                        combiner.Load(hd_combiner);
                        // ret.
                        return combiner;
                    }
                case Enum_PouCfcObject.Selector:
                    {
                        // new.
                        var selector = new PouCfcSelector(cfc);
                        // header.
                        var hd_selector = ( FileHeader_CodeSys_CfcSelector ) FileFormat.GetHeader(lp, FileHeaderTypes.CodeSys_CfcSelector);
                        // set.
                        selector.Load(hd_selector);
                        // ret.
                        return selector;
                    }
                // Input, output, jump and label all use the shared single-object header; the class
                // chosen by kind decides how that header is read.
                case Enum_PouCfcObject.Input:
                    {
                        // new.
                        var input = new PouCfcInput(cfc);
                        // header.
                        var hd_input = ( FileHeader_CodeSys_CfcSingle ) FileFormat.GetHeader(lp, FileHeaderTypes.CodeSys_CfcSingle);
                        // set.
                        input.Load(hd_input);
                        // ret.
                        return input;
                    }
                case Enum_PouCfcObject.Output:
                    {
                        // new.
                        var output = new PouCfcOutput(cfc);
                        // header.
                        var hd_output = ( FileHeader_CodeSys_CfcSingle ) FileFormat.GetHeader(lp, FileHeaderTypes.CodeSys_CfcSingle);
                        // set.
                        output.Load(hd_output);
                        // ret.
                        return output;
                    }
                case Enum_PouCfcObject.Jump:
                    {
                        // new.
                        var jump = new PouCfcJump(cfc);
                        // header.
                        var hd_jump = ( FileHeader_CodeSys_CfcSingle ) FileFormat.GetHeader(lp, FileHeaderTypes.CodeSys_CfcSingle);
                        // set.
                        jump.Load(hd_jump);
                        // ret.
                        return jump;
                    }
                case Enum_PouCfcObject.Label:
                    {
                        // new.
                        var label = new PouCfcLabel(cfc);
                        // header.
                        var hd_label = ( FileHeader_CodeSys_CfcSingle ) FileFormat.GetHeader(lp, FileHeaderTypes.CodeSys_CfcSingle);
                        // set.
                        label.Load(hd_label);
                        // ret.
                        return label;
                    }
            }
            return null;
        }

        /// <summary>
        /// Only stores the owner and kind; geometry starts at zero and no view is attached.
        /// </summary>
        public PouCfcObject(PouCfc _cfc, Enum_PouCfcObject _e)
        {
            // set.
            cfc = _cfc;
            // set.
            e = _e;
        }

        public Enum_PouCfcObject E { get { return e; } }

        public PouCfc Cfc
        {
            get { return cfc; }
            set { _SetCfc(value); }
        }

        IPouCfc IPouCfcObject.Cfc { get { return Cfc; } }

        public IPouCfcViewObject View
        {
            get { return view; }
            set { _SetView(value); }
        }

        public int X
        {
            get { return x; }
            set { _SetX(value); }
        }

        public int Y
        {
            get { return y; }
            set { _SetY(value); }
        }

        public int Width {
            get { return width; }
            set { _SetWidth(value); }
        }

        public int Height
        {
            get { return height; }
            set { _SetHeight(value); }
        }

        public int Identify
        {
            get { return identify; }
            set { _SetIdentify(value); }
        }

        public int Tick0
        {
            get { return tick0; }
            set { _SetTick0(value); }
        }

        public int Tick1
        {
            get { return tick1; }
            set { _SetTick1(value); }
        }

        protected void _SetCfc(PouCfc value)
        {
            // set.
            cfc = value;
            // event.
            IvProp("Cfc");
        }

        /// <summary>
        /// After storing the view, a non-null view sets Width and Height from its size and places
        /// every argument: outputs at X = Width and inputs at X = -1, each side counting rows from
        /// its own start. Rectangles start both sides at row 2, inputs start at row 0, and all
        /// other kinds start at row 1. Example: a combiner whose view is 4 wide puts its output at
        /// (4, 1) and its two inputs at (-1, 1) and (-1, 2). Setting null only raises the View
        /// change.
        /// </summary>
        protected void _SetView(IPouCfcViewObject value)
        {
            // set.
            view = value;
            // event.
            IvProp("View");
            // assert.
            if(null != view)
            {
                Width = view.IntWidth;
                Height = view.IntHeight;
                // tab.
                int at_input = 0, at_output = 0;
                // specify posotion.
                if(this is PouCfcRect)
                {
                    at_input = 2;
                    at_output = 2;
                }
                else if(!(this is PouCfcInput))
                {
                    at_input = 1;
                    at_output = 1;
                }
                // foreach.
                foreach(PouCfcArgument arg in GetArguments())
                    // specify position.
                    if(arg.IsOutput)
                    {
                        // The foreach casts each yielded item to PouCfcArgument, so GetArguments
                        // must yield only arguments; rows advance in the order the arguments come.
                        arg.X = Width;
                        arg.Y = at_output++;
                    }
                    else
                    {
                        // Inputs sit left of column 0.
                        arg.X = -1;
                        arg.Y = at_input++;
                    }
            }
        }

        /// <summary>
        /// Each setter stores the value and then raises PropertyChanged, even when the value did
        /// not change.
        /// </summary>
        protected void _SetX(int value)
        {
            // set.
            x = value;
            // event.
            IvProp("X");
        }

        protected void _SetY(int value)
        {
            // set.
            y = value;
            // event.
            IvProp("Y");
        }

        protected void _SetWidth(int value)
        {
            // set.
            width = value;
            // event.
            IvProp("Width");
        }

        protected void _SetHeight(int value)
        {
            // set.
            height = value;
            // event.
            IvProp("Height");
        }

        protected void _SetIdentify(int value)
        {
            // set.
            identify = value;
            // event.
            IvProp("Identify");
        }

        protected void _SetTick0(int value)
        {
            // set.
            tick0 = value;
            // event.
            IvProp("Tick0");
        }

        protected void _SetTick1(int value)
        {
            // set.
            tick1 = value;
            // event.
            IvProp("Tick1");
        }

        #region PouCfcObject

        /// <summary>
        /// Copies through Load(PouCfcObject), so the copy gets position, size and Identify, but not
        /// Tick0, Tick1 or the view. Subclasses override this to build their own type.
        /// </summary>
        public virtual PouCfcObject Clone()
        {
            // new.
            PouCfcObject _ret = new PouCfcObject(cfc, e);
            // set.
            _ret.Load(this);
            // ret.
            return _ret;
        }

        #endregion

        #region IFileHeader

        /// <summary>
        /// Goes through the setters, so each copied property raises its change event.
        /// </summary>
        public virtual void Load(PouCfcObject that)
        {
            X = that.X;
            Y = that.Y;
            Width = that.Width;
            Height = that.Height;
            Identify = that.Identify;
        }

        public virtual FileHeaderTypes GetHeaderType() { return FileHeaderTypes.CodeSys_CfcObject; }
        
        /// <summary>
        /// Each call asks FileFormat for a header of the type GetHeaderType reports. Subclasses use
        /// it to place child arguments before saving them.
        /// </summary>
        public virtual LocatedFileHeader LocateFileHeader() { return FileFormat.AllocHeader(GetHeaderType()); }

        /// <summary>
        /// Writes the kind as a byte, and writes geometry only when the header is a locate header.
        /// In the default unchecked context the ushort casts keep the low 16 bits, so an X of -1 is
        /// stored as 65535 and is read back as 65535.
        /// </summary>
        public virtual void Save(FileHeader_CodeSys_CfcObject hd)
        {
            // set.
            hd.bEnum = ( byte ) e;
            // with locate.
            if(hd is FileHeader_CodeSys_CfcLocate)
            {
                var locate = ( FileHeader_CodeSys_CfcLocate ) hd;
                locate.wX = ( ushort ) X;
                locate.wY = ( ushort ) Y;
                locate.wWidth = ( ushort ) Width;
                locate.wHeight = ( ushort ) Height;
            }
        }

        public virtual void Load(FileHeader_CodeSys_CfcObject hd)
        {
            // Replaces the kind given to the constructor with the one stored in the file.
            e = ( Enum_PouCfcObject ) hd.bEnum;
            // with locate.
            if(hd is FileHeader_CodeSys_CfcLocate)
            {
                var locate = ( FileHeader_CodeSys_CfcLocate ) hd;
                X = locate.wX;
                Y = locate.wY;
                Width = locate.wWidth;
                Height = locate.wHeight;
            }
        }

        #endregion

        /// <summary>
        /// By default there are no arguments. Subclasses with connection points yield them, and
        /// _SetView lays out whatever is yielded.
        /// </summary>
        public virtual IEnumerable<IPouCfcArgument> GetArguments()
        {
            // empty.
            yield break;
        }

        /// <summary>
        /// Clearing first raises a View change for null before the new view is assigned. The
        /// non-null assignment then reruns the size copy and argument layout in _SetView.
        /// </summary>
        public void InvalidateView()
        {
            // make view is null.
            View = null;
            // reload.
            View = App.MC.CodeSysCfcViewObjectCreate(this);
        }

        /// <summary>
        /// Empty hook that subclasses may override.
        /// </summary>
        public virtual void NameApply()
        {
            // does not nothing.
        }

        #region INotifyPropertyChanged.
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given property name when anyone is subscribed.
        /// </summary>
        protected void IvProp(string name)
        {
            // event invoke.
            if(null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        #endregion
    }
}
