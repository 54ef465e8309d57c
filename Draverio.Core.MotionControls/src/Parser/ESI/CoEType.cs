/*
 * Reads a CoE mailbox element into five feature flags taken from its attributes and, in document
 * order, one init command for each InitCmd child; other attributes and children are skipped. Load
 * builds the object, Count and the indexer give read-only access to the commands, Clone copies the
 * flags and clones each command where it can, and Dispose disposes and drops the commands.
 */
using Draverio.Common.MotionControls.Parser.ESI;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// メールボックスのCoE設定（ESIのCoE要素）：属性の機能フラグと、初期化コマンド（InitCmd）の並び。
    /// </summary>
    public class CoEType : ICoEType, ICloneable, IDisposable
    {
        /// <summary>
        /// Order matches the InitCmd children in the file, so the indexer returns the commands in
        /// the order the file lists them.
        /// </summary>
        private List<IInitCmd_CoE> initcmds = new List<IInitCmd_CoE>();
        private bool sdoinfo;
        private bool pdoassign;
        private bool pdoconfig;
        private bool completeaccess;
        private bool segmentedsdo;

        public void Dispose()
        {
            // Only commands that implement IDisposable are disposed; Clear then drops all of them,
            // and Count becomes 0.
            foreach (var c in this.initcmds) (c as IDisposable)?.Dispose();
            this.initcmds.Clear();
        }

        public int Count { get { return this.initcmds.Count; } }

        /// <summary>
        /// Valid ids run from 0 to Count - 1; anything else makes the list throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IInitCmd_CoE this[int id] { get { return this.initcmds[id]; } }

        public bool SdoInfo { get { return this.sdoinfo; } }

        public bool PdoAssign { get { return this.pdoassign; } }

        public bool PdoConfig { get { return this.pdoconfig; } }

        public bool CompleteAccess { get { return this.completeaccess; } }

        public bool SegmentedSdo { get { return this.segmentedsdo; } }

        public static CoEType Load(XElement xe)
        {
            var v = new CoEType();
            // A flag whose attribute is absent stays false, so a bare CoE element reports every
            // feature as off.
            foreach (var a in xe.Attributes())
            {
                switch (a.Name.LocalName)
                {
                    case "SdoInfo":
                        // ParseStringToBool decides which attribute texts count as true, and all
                        // five flags go through it.
                        v.sdoinfo = ESIParser.ParseStringToBool(a.Value);
                        break;
                    case "PdoAssign":
                        v.pdoassign = ESIParser.ParseStringToBool(a.Value);
                        break;
                    case "PdoConfig":
                        v.pdoconfig = ESIParser.ParseStringToBool(a.Value);
                        break;
                    case "CompleteAccess":
                        v.completeaccess = ESIParser.ParseStringToBool(a.Value);
                        break;
                    case "SegmentedSdo":
                        v.segmentedsdo = ESIParser.ParseStringToBool(a.Value);
                        break;
                }
            }
            foreach (var e in xe.Elements())
            {
                if (e.Name.LocalName == "InitCmd")
                    v.initcmds.Add(InitCmd_CoE.Load(e));
            }
            return v;
        }

        public CoEType Clone()
        {
            var v = new CoEType()
            {
                sdoinfo = this.sdoinfo,
                pdoassign = this.pdoassign,
                pdoconfig = this.pdoconfig,
                completeaccess = this.completeaccess,
                segmentedsdo = this.segmentedsdo,
            };
            // A command that is ICloneable and clones to an IInitCmd_CoE is replaced by its clone;
            // any other command is put into the copy as the same instance, so disposing either
            // object then disposes that shared command.
            foreach (var c in this.initcmds) v.initcmds.Add((c as ICloneable)?.Clone() as IInitCmd_CoE ?? c);
            return v;
        }
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
