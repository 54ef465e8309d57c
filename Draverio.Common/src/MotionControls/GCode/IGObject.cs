/*
 * Base of the parsed node tree. Each node records its place in the text (line, column, offset and
 * length) and keeps DownMove fields that pair with DownMove(). Change updates a node after a text
 * edit. The query methods find the node at an offset and gather foldings, related nodes and
 * errors.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGObject: IEquatable<IGObject>, IDisposable
    {
        int Line { get; set; }
        int LineHeight { get; set; }
        int Column { get; set; }

        int TextOffset { get; set; }
        int TextLength { get; set; }

        int DownMoveLine { get; set; }
        int DownMoveTextOffset { get; set; }

        void DownMove();
        void Change(IList<char> text, int start, int count, int delta);

        bool Contains(int start);
        bool Intersect(int start, int count);
        IGObject GetObject(int start);
        T GetObject<T>(int start) where T:IGObject;
        IGObject GetObject(int start, Type type);

        /// <summary>
        /// These collectors append to a list the caller supplies, so child nodes can add to the
        /// same list; IGProgram's counterparts return lists instead.
        /// </summary>
        void GetFoldings(IList<IGObject> list);
        void GetRelateds(IList<IGObject> list, IGObject obj, int start, int count);
        void GetErrors(IList<IGObject> list, int start, int count);
    }
}
