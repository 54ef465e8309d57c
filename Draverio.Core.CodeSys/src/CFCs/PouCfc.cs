/*
 * Keeps a CFC diagram as a width-by-height grid of cells stored in three row-major lists: one for
 * blocks, one for horizontal route segments and one for vertical route segments. A separate list
 * numbers registered objects in reading order. Set and Remove paint or clear an object's rectangle
 * or a route target's path, the Get methods read cells back, and AcceptPlace checks a proposed
 * position against its neighbours. Save visits each distinct object on the grid once, gathers the
 * routes its arguments use and writes both into file headers placed back to back. Load reads those
 * headers in sequence and reconnects arguments to routes by the saved indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Common.Files;

namespace Draverio.Core.CodeSys.CFCs
{
    // CFCのプログラムクラス
    public class PouCfc : IPouCfc
    {
        private Pou parent;

        /// <summary>
        /// Grid size in cells; every list index is y * width + x, so changing width without Resize
        /// would misplace every cell after the first row.
        /// </summary>
        private int width;
        private int height;

        protected PouCfcCaret caret;

        /// <summary>
        /// Block occupancy per cell: an object covering several cells is stored in each of them,
        /// which is why Save and GetAll stamp objects with a tick to keep one copy.
        /// </summary>
        private List<PouCfcObject> os;
        /// <summary>
        /// Route segments per cell: horizontal runs go into hs and vertical ones into vs, so a
        /// corner cell appears in both.
        /// </summary>
        private List<PouCfcObject> hs;
        private List<PouCfcObject> vs;

        /// <summary>
        /// Registered objects sorted by Y, then X; each one's Identify equals its position here.
        /// </summary>
        private List<PouCfcObject> idens;

        public PouCfc(Pou _parent)
            : base()
        {
            parent = _parent;

            // Default grid of 32 by 32 cells; the lists below are padded with nulls to 1024
            // entries so every in-range index can be read and written.
            width = 32;
            height = 32;

            os = new List<PouCfcObject>();
            hs = new List<PouCfcObject>();
            vs = new List<PouCfcObject>();

            idens = new List<PouCfcObject>();

            caret = new PouCfcCaret();

            Fill(os);
            Fill(hs);
            Fill(vs);
        }

        public Pou Parent
        {
            get
            {
                return parent;
            }
        }
        IPou IPouCfc.Parent
        {
            get
            {
                return Parent;
            }
        }

        public int Width
        {
            get
            {
                return width;
            }
        }
        public int Height
        {
            get
            {
                return height;
            }
        }

        public PouCfcCaret Caret
        {
            get
            {
                return caret;
            }
        }
        IPouCfcCaret IPouCfc.Caret
        {
            get
            {
                return Caret;
            }
        }

        public void Save(FileHeader_CodeSys_Cfc hd)
        {
            // A fresh tick marks what this pass has already visited, so an object found in several
            // cells, or a route shared by several arguments, is written once.
            int tick = MC.CreateTick();

            List<PouCfcRoute> routelist = new List<PouCfcRoute>();
            List<PouCfcObject> objectlist = new List<PouCfcObject>();

            hd.dwWidth = Width;
            hd.dwHeight = Height;

            foreach (PouCfcObject obj in os)
            {
                if (obj == null)
                    continue;

                if (obj.Tick1 == tick)
                    continue;

                obj.Tick1 = tick;

                objectlist.Add(obj);
            }

            foreach (PouCfcObject obj in objectlist)
            {
                foreach (PouCfcArgument arg in obj.GetArguments())
                {
                    if (arg == null)
                        continue;

                    if (arg.Tick1 == tick)
                        continue;

                    arg.Tick1 = tick;

                    // Unconnected arguments add nothing; a connected route gets SavedIndex equal
                    // to its position in routelist, the number PouCfcArgument.Save writes so Load
                    // can find the route again.
                    if (arg.Route == null)
                        continue;

                    if (arg.Route.Tick1 == tick)
                        continue;

                    arg.Route.Tick1 = tick;
                    arg.Route.SavedIndex = routelist.Count();

                    routelist.Add((PouCfcRoute)arg.Route);
                }
            }

            // Every record is placed in the file before any is filled, so the CFC header can point
            // at the first route and first object; an empty list leaves its pointer at -1.
            var routes = routelist.Select(_route => _route.LocateFileHeader()).ToArray();
            var objects = objectlist.Select(_obj => _obj.LocateFileHeader()).ToArray();

            hd.dwRoutesCount = routes.Length;
            hd.dwObjectsCount = objects.Length;
            hd.lpRoutes = routes.FirstOrDefault()?.LPHeader ?? -1;
            hd.lpObjects = objects.FirstOrDefault()?.LPHeader ?? -1;

            for( int i = 0; i < routelist.Count(); i++)
            {
                FileHeader_CodeSys_CfcRoute lhd = routes[i].Header as FileHeader_CodeSys_CfcRoute;
                routelist[i].Save(lhd);
            }
            for (int i = 0; i < objectlist.Count(); i++)
            {
                FileHeader_CodeSys_CfcObject lhd = objects[i].Header as FileHeader_CodeSys_CfcObject;
                objectlist[i].Save(lhd);
            }
        }
        public void Load(FileHeader_CodeSys_Cfc hd)
        {
            // A non-positive size in the header is ignored by Resize, and the current size is
            // kept.
            Resize(hd.dwWidth, hd.dwHeight);

            List<PouCfcRoute> routelist = new List<PouCfcRoute>();
            List<PouCfcObject> objectlist = new List<PouCfcObject>();

            int ptrroute = hd.lpRoutes;
            int ptrobject = hd.lpObjects;

            // Records lie back to back from lpRoutes: each step reads the generic object header
            // only to learn HeaderSize and move to the next record. A record that does not load as
            // a route is not added to routelist.
            for (int i = 0; i < hd.dwRoutesCount; i++)
            {
                FileHeader_CodeSys_CfcObject objhd = (FileHeader_CodeSys_CfcObject)FileFormat.GetHeader(ptrroute, FileHeaderTypes.CodeSys_Cfc_Object);
                PouCfcRoute route = PouCfcObject.LoadFile(ptrroute, this, null) as PouCfcRoute;

                ptrroute += objhd.HeaderSize;

                if (route != null)
                {
                    routelist.Add(route);
                }
            }
            // Objects are read the same way from lpObjects, and entries that fail to load are left
            // out.
            for (int i = 0; i < hd.dwObjectsCount; i++)
            {
                FileHeader_CodeSys_CfcObject objhd = (FileHeader_CodeSys_CfcObject)FileFormat.GetHeader(ptrobject, FileHeaderTypes.CodeSys_Cfc_Object);
                PouCfcObject obj = PouCfcObject.LoadFile(ptrobject, this, null);

                ptrobject += objhd.HeaderSize;

                if (obj != null)
                {
                    objectlist.Add(obj);
                }
            }

            // Links are rebuilt only after every route exists. An argument whose RouteIndex is in
            // range is attached: an output becomes the route's Source, and an input fills the
            // target slot at RouteTargetIndex. An index of -1 or past the end leaves the argument
            // unconnected.
            foreach (PouCfcObject obj in objectlist)
            {
                foreach (PouCfcArgument arg in obj.GetArguments())
                {
                    if ((arg.RouteIndex >= 0) && (arg.RouteIndex < routelist.Count()))
                    {
                        PouCfcRoute route = routelist[arg.RouteIndex];
                        arg.Route = route;

                        if (arg.IsOutput)
                        {
                            route.Source = arg;
                        }
                        else
                        {
                            if ((arg.RouteTargetIndex >= 0) && (arg.RouteTargetIndex < route.Targets.Count()))
                            {
                                route.Targets[arg.RouteTargetIndex].Target = arg;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pads with nulls up to width * height; lists are never shortened here.
        /// </summary>
        private void Fill(List<PouCfcObject> list)
        {
            Fill(list, width * height);
        }
        private void Fill(List<PouCfcObject> list, int size)
        {
            while (list.Count() < size)
            {
                list.Add(null);
            }
        }

        /// <summary>
        /// Sizes of zero or less are ignored. Because the lists are row-major, changing the width
        /// moves every row to a new offset, while a height change with the same width only pads.
        /// </summary>
        public void Resize(int newwidth, int newheight)
        {
            if (newwidth <= 0)
                return;

            if (newheight <= 0)
                return;

            // Growing width: the lists are padded to the new size first. Copying then runs from
            // the last cell backwards, because each newindex is at or beyond its oldindex and a
            // forward copy would overwrite cells not yet read. Example: width 32 to 40 moves cell
            // (1,1) from 33 to 41.
            if (width < newwidth)
            {
                Fill(hs, newwidth * newheight);
                Fill(vs, newwidth * newheight);
                Fill(os, newwidth * newheight);

                for (int y = newheight - 1; y >= 0; y--)
                {
                    for (int x = newwidth - 1; x >= 0; x--)
                    {
                        int newindex = y * newwidth + x;
                        int oldindex = y * width + x;

                        // Cells past the old width or height get null rather than whatever lay at
                        // that flat index.
                        bool outside = (x >= width) || (y >= height);
                        hs[newindex] = outside ? null : hs[oldindex];
                        vs[newindex] = outside ? null : vs[oldindex];
                        os[newindex] = outside ? null : os[oldindex];
                    }
                }
                width = newwidth;
                height = newheight;
            }
            else if (width > newwidth)
            {
                // Shrinking width: rows are still read at the old stride, so the lists must reach
                // width * newheight. Copying runs forward because each newindex is at or before
                // its oldindex; for example, width 40 to 32 moves (1,1) from 41 to 33.
                Fill(hs, width * newheight);
                Fill(vs, width * newheight);
                Fill(os, width * newheight);

                for (int y = 0; y < newheight; y++)
                {
                    for (int x = 0; x < newwidth; x++)
                    {
                        int newindex = y * newwidth + x;
                        int oldindex = y * width + x;

                        hs[newindex] = hs[oldindex];
                        vs[newindex] = vs[oldindex];
                        os[newindex] = os[oldindex];
                    }
                }
                width = newwidth;
                height = newheight;
            }
            else
            {
                // Same width: no index moves, so only the size is updated and the lists padded.
                width = newwidth;
                height = newheight;
                Fill(hs);
                Fill(vs);
                Fill(os);
            }
        }

        /// <summary>
        /// Only the flat index is checked, so an x outside 0..width-1 reads a neighbouring row;
        /// with width 32, GetO(-1, 1) returns cell (31, 0). An index outside the list gives null.
        /// </summary>
        public PouCfcObject GetO(int x, int y)
        {
            int index = y * width + x;

            if( index < 0 )
                return null;
            if( index >= os.Count() )
                return null;

            return os[index];
        }
        IPouCfcObject IPouCfc.GetO(int x, int y)
        {
            return GetO(x, y);
        }

        public PouCfcObject GetH(int x, int y)
        {
            int index = y * width + x;

            if (index < 0)
                return null;
            if (index >= hs.Count())
                return null;

            return hs[index];
        }
        IPouCfcObject IPouCfc.GetH(int x, int y)
        {
            return GetH(x, y);
        }

        public PouCfcObject GetV(int x, int y)
        {
            int index = y * width + x;

            if (index < 0)
                return null;
            if (index >= vs.Count())
                return null;

            return vs[index];
        }
        IPouCfcObject IPouCfc.GetV(int x, int y)
        {
            return GetV(x, y);
        }

        /// <summary>
        /// An argument sits in a cell beside its owner. The lookup therefore goes through the
        /// object on the left, then the one on the right, and matches the argument whose owner
        /// position plus offset equals (x, y). Returns null when neither neighbour has one there.
        /// </summary>
        public PouCfcArgument GetA(int x, int y)
        {
            PouCfcObject left = GetO(x - 1, y);
            PouCfcObject right = GetO(x + 1, y);

            return (PouCfcArgument)(left?.GetArguments()?.FirstOrDefault(_arg => (left.X + _arg.X == x) && (left.Y + _arg.Y == y)) ??
                                right?.GetArguments()?.FirstOrDefault(_arg => (right.X + _arg.X == x) && (right.Y + _arg.Y == y)));
        }
        IPouCfcArgument IPouCfc.GetA(int x, int y)
        {
            return GetA(x, y);
        }

        /// <summary>
        /// Returns each distinct object once, in the order it is first met scanning the grid row by
        /// row.
        /// </summary>
        public IEnumerable<PouCfcObject> GetAll()
        {
            List<PouCfcObject> result = new List<PouCfcObject>();
            int tick = MC.CreateTick();

            foreach (PouCfcObject obj in os)
            {
                if (obj == null)
                    continue;

                if (obj.Tick1 == tick)
                    continue;

                obj.Tick1 = tick;

                result.Add(obj);
            }

            return result;
        }
        IEnumerable<IPouCfcObject> IPouCfc.GetAll()
        {
            return GetAll().Cast<IPouCfcObject>();
        }

        /// <summary>
        /// Out-of-range indices are ignored silently, as in the getters; the same holds for _SetH
        /// and _SetV.
        /// </summary>
        protected void _SetO(int x, int y, PouCfcObject obj)
        {
            int index = y * width + x;

            if (index < 0)
                return;
            if (index >= os.Count())
                return;

            os[index] = obj;
        }
        protected void _SetH(int x, int y, PouCfcObject obj)
        {
            int index = y * width + x;

            if (index < 0)
                return;
            if (index >= hs.Count())
                return;

            hs[index] = obj;
        }
        protected void _SetV(int x, int y, PouCfcObject obj)
        {
            int index = y * width + x;

            if (index < 0)
                return;
            if (index >= vs.Count())
                return;

            vs[index] = obj;
        }
        /// <summary>
        /// A route has no cells of its own, so each target's path is painted instead. Any other
        /// object fills every cell of its X..X+Width-1 by Y..Y+Height-1 rectangle in os.
        /// </summary>
        public void Set(IPouCfcObject obj)
        {
            if (obj is PouCfcRoute)
            {
                foreach (PouCfcRouteTarget target in ((PouCfcRoute)obj).Targets)
                {
                    Set(target);
                }
            }
            else
            {
                for (int x = obj.X; x < obj.X + obj.Width; x++)
                {
                    for (int y = obj.Y; y < obj.Y + obj.Height; y++)
                    {
                        _SetO(x, y, (PouCfcObject)obj);
                    }
                }
            }
        }
        /// <summary>
        /// Direct targets are not drawn. The path starts at the source argument's absolute cell,
        /// and Moves alternates direction: even entries run along x into hs, odd ones along y into
        /// vs, both ends included. Example: source at (5,3) with Moves {4,-2} marks hs at (5..9,3),
        /// then vs at (9,1..3).
        /// </summary>
        public void Set(IPouCfcRouteTarget target)
        {
            if (target.IsDirect)
                return;

            IPouCfcArgument source = target.Route.Source;
            IPouCfcObject parentobj = source.Parent;

            int x = parentobj.X + source.X;
            int y = parentobj.Y + source.Y;

            for (int i = 0; i < target.Moves.Count(); i++)
            {
                if( ( i & 1 ) == 0 )
                {
                    int move = target.Moves[i];

                    // A zero move draws nothing but still uses its turn, so the next entry keeps
                    // the other direction.
                    if (move == 0)
                        continue;

                    int min = Math.Min(x, x + move);
                    int max = Math.Max(x, x + move);

                    for (int j = min; j <= max; j++ )
                    {
                        _SetH(j, y, (PouCfcObject)target.Route);
                    }

                    x += move;
                }
                else
                {
                    int move = target.Moves[i];

                    if (move == 0)
                        continue;

                    int min = Math.Min(y, y + move);
                    int max = Math.Max(y, y + move);

                    for (int j = min; j <= max; j++)
                    {
                        _SetV(x, j, (PouCfcObject)target.Route);
                    }

                    y       += move;
                }
            }
        }
        /// <summary>
        /// Mirror of Set: routes clear each target's path, and other objects clear their rectangle
        /// in os.
        /// </summary>
        public void Remove(IPouCfcObject obj)
        {
            if (obj is PouCfcRoute)
            {
                foreach (PouCfcRouteTarget target in ((PouCfcRoute)obj).Targets)
                {
                    Remove(target);
                }
            }
            else
            {
                for (int x = obj.X; x < obj.X + obj.Width; x++)
                {
                    for (int y = obj.Y; y < obj.Y + obj.Height; y++)
                    {
                        _SetO(x, y, null);
                    }
                }
            }
        }
        /// <summary>
        /// Walks the same path as Set(IPouCfcRouteTarget) and writes null into every cell on it,
        /// whichever route currently holds the cell.
        /// </summary>
        public void Remove(IPouCfcRouteTarget target)
        {
            if (target.IsDirect)
                return;

            IPouCfcArgument source = target.Route.Source;
            IPouCfcObject parentobj = source.Parent;

            int x = parentobj.X + source.X;
            int y = parentobj.Y + source.Y;

            for (int i = 0; i < target.Moves.Count(); i++)
            {
                if ((i & 1) == 0)
                {
                    int move = target.Moves[i];

                    if (move == 0)
                        continue;

                    int min = Math.Min(x, x + move);
                    int max = Math.Max(x, x + move);

                    for (int j = min; j <= max; j++)
                    {
                        _SetH(j, y, null);
                    }

                    x += move;
                }
                else
                {
                    int move = target.Moves[i];

                    if (move == 0)
                        continue;

                    int min = Math.Min(y, y + move);
                    int max = Math.Max(y, y + move);

                    for (int j = min; j <= max; j++)
                    {
                        _SetV(x, j, null);
                    }

                    y       += move;
                }
            }
        }

        /// <summary>
        /// Inserts in reading order: before the first entry on a lower row, or on the same row
        /// further right, so equal positions go after existing ones. Entries from the insert point
        /// on are renumbered. Example: with entries at (2,1), (5,1) and (0,4), an object at (3,1)
        /// gets 1, and the next two become 2 and 3.
        /// </summary>
        public void IdenRegist(IPouCfcObject obj)
        {
            int i;

            for (i = 0; i < idens.Count(); i++)
            {
                PouCfcObject cmpobj = idens[i];

                if ( cmpobj.Y > obj.Y)
                    break;
                if ((cmpobj.Y == obj.Y) && (cmpobj.X > obj.X))
                    break;
            }

            obj.Identify = i;
            idens.Insert(i, (PouCfcObject)obj);
            for (; i < idens.Count(); i++)
            {
                idens[i].Identify = i;
            }
        }
        /// <summary>
        /// Drops the first matching entry and renumbers everything from 0, so Identify stays equal
        /// to list position.
        /// </summary>
        public void IdenRemove(IPouCfcObject obj)
        {
            idens.Remove((PouCfcObject)obj);

            for (int i = 0; i < idens.Count(); i++)
            {
                idens[i].Identify = i;
            }
        }
        /// <summary>
        /// Checks are cumulative: a higher level also runs every lower check, and a negative level
        /// accepts any position. Level 0 needs X of at least 1 and Y of at least 0. Level 1 needs
        /// the columns just left and right of the object free of other objects. Level 2 needs its
        /// own rectangle free of others, and level 3 checks argument cells.
        /// </summary>
        public bool AcceptPlace(IPouCfcObject obj, int level)
        {
            if (level >= 0)
            {
                if (obj.X <= 0)
                    return false;
                if (obj.Y < 0)
                    return false;
            }

            if( level >= 1)
            {
                for(int y = obj.Y; y < obj.Y+ obj.Height; y++)
                {
                    int x;

                    x = obj.X - 1;
                    IPouCfcObject objL = GetO(x, y);
                    if( ( objL != null ) && ( objL != obj ) )
                        return false;

                    x = obj.X + obj.Width;
                    IPouCfcObject objR = GetO(x, y);
                    if ((objR != null) && (objR != obj))
                        return false;
                }
            }

            if( level >= 2)
            {
                for (int x = obj.X; x < obj.X + obj.Width; x++)
                {
                    for (int y = obj.Y; y < obj.Y + obj.Height; y++)
                    {
                        IPouCfcObject cmpobj = GetO(x, y);

                        if( cmpobj != null )
                        {
                            if( cmpobj != obj)
                                return false;
                        }
                    }
                }
            }

            if( level >= 3)
            {
                // An argument's cell can also hold an argument of the neighbouring object: an
                // input looks at the object to its left, an output at the one to its right. If
                // either of the two is routed, both must be on the same route.
                foreach (PouCfcArgument arg in obj.GetArguments())
                {
                    int x = obj.X + arg.X;
                    int y = obj.Y + arg.Y;

                    if (arg.IsInput)
                    {
                        IPouCfcArgument argL = GetO(x - 1, y)?.GetArguments()?.FirstOrDefault(_arg => (GetO(x - 1, y).X + _arg.X == x) && (GetO(x - 1, y).Y + _arg.Y == y));

                        if (argL != null)
                        {
                            if ((argL.Route != null) || (arg.Route != null))
                            {
                                if (argL.Route != arg.Route)
                                    return false;
                            }
                        }

                    }
                    else
                    {
                        IPouCfcArgument argR = GetO(x + 1, y)?.GetArguments()?.FirstOrDefault(_arg => (GetO(x + 1, y).X + _arg.X == x) && (GetO(x + 1, y).Y + _arg.Y == y));

                        if (argR != null)
                        {
                            if ((argR.Route != null) || (arg.Route != null))
                            {
                                if (argR.Route != arg.Route)
                                    return false;
                            }
                        }

                    }
                }
            }

            return true;
        }
    }
}
