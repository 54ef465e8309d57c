/*
 * Reads one start-up command element into its transitions, index, subindex, data and comment. Load
 * fills a new instance by child element name, collecting each Transition entry in file order and
 * overwriting the single values. Clone gives a copy with its own transition list, and Dispose
 * empties that list.
 */
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// One start-up command sent during the listed state transitions.
    /// </summary>
    public class InitCmd_CoE : IInitCmd_CoE, ICloneable, IDisposable
    {
        private List<Transition> transitions;
        private HexDecValue index;
        private HexDecValue subindex;
        private HexData data;
        private string comment;

        #region ( Public Properties )

        public InitCmd_CoE()
        {
            this.transitions = new List<Transition>();

            // Comment starts empty rather than null, and Load only assigns XElement.Value, which
            // is never null, so Comment is never null.
            this.comment = string.Empty;
        }

        public void Dispose()
        {
            // Only the transition list is emptied; index, subindex, data and comment keep their
            // values, and Transitions still returns the same, now empty, list.
            this.transitions.Clear();
        }

        #endregion

        #region ( IInitCmd_CoE Interface )

        public IList<Transition> Transitions
        {
            get { return this.transitions; }
        }

        public HexDecValue Index
        {
            get { return this.index; }
        }

        public HexDecValue SubIndex
        {
            get { return this.subindex; }
        }

        public HexData Data
        {
            get { return this.data; }
        }

        public string Comment
        {
            get { return this.comment; }
        }

        #endregion

        #region ( Load / Clone )

        public static InitCmd_CoE Load(XElement xe)
        {
            InitCmd_CoE res = new InitCmd_CoE();
            // Child order does not matter; a repeated Index, SubIndex, Data or Comment element
            // replaces the earlier value, and unknown names are ignored.
            foreach (XElement e in xe.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "Transition":
                        // Enum.Parse is case-sensitive and throws on names not in Transition,
                        // failing the file load. A command may list several transitions.
                        res.Transitions.Add((Transition)Enum.Parse(typeof(Transition), e.Value));
                        break;
                    case "Index":
                        res.index = HexDecValue.Parse(e.Value);
                        break;
                    case "SubIndex":
                        res.subindex = HexDecValue.Parse(e.Value);
                        break;
                    case "Data":
                        // Index, SubIndex and Data keep their default values when the element is
                        // absent.
                        res.data = HexData.Parse(e.Value);
                        break;
                    case "Comment":
                        res.comment = e.Value;
                        break;
                }
            }
            return res;
        }

        /// <summary>
        /// The transition list is new; the other values are copied as they are.
        /// </summary>
        public InitCmd_CoE Clone()
        {
            InitCmd_CoE res = new InitCmd_CoE();
            // Transition values are enum members, so copying them into a new list makes the
            // clone's transitions independent: adding to one list leaves the other unchanged.
            res.transitions.AddRange(this.transitions);
            res.index = index;
            res.subindex = subindex;
            res.data = data;
            res.comment = comment;
            return res;
        }

        /// <summary>
        /// The explicit ICloneable version returns the typed Clone result as an object.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
