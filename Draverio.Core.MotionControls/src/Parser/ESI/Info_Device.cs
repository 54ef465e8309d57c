/*
 * Turns a device's timing element into six integer timeouts. Load starts from a new instance, so
 * each field begins at its initializer value, then walks the StateMachine and MailBox children and
 * overwrites only the values whose elements are present. The properties have no setters, so
 * outside code only reads the values, while Load and Clone, inside the class, are the only code
 * that assigns them.
 */
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// Device timeouts, with defaults kept for any value the file leaves out.
    /// </summary>
    public class Info_Device : IInfo_Device, ICloneable
    {
        /// <summary>
        /// Defaults: 3000, 10000, 5000 and 200 for the state machine, 100 and 1000 for the mailbox,
        /// in the units the file uses.
        /// </summary>
        int preoptimeout = 3000;
        int safeoptimeout = 10000;
        int backtoinittimeout = 5000;
        int backtosafeoptimeout = 200;
        int requesttimeout = 100;
        int responsetimeout = 1000;

        #region ( Public Properties )

        public int PreopTimeout { get { return this.preoptimeout; } }
        public int SafeopTimeout { get { return this.safeoptimeout; } }
        public int BackToInitTimeout { get { return this.backtoinittimeout; } }
        public int BackToSafeopTimeout { get { return this.backtosafeoptimeout; } }
        public int RequestTimeout { get { return this.requesttimeout; } }
        public int ResponseTimeout { get { return this.responsetimeout; } }

        public static Info_Device Load(XElement xe)
        {
            // Every value the file leaves out keeps its default: a file giving only PreopTimeout
            // 2000 yields PreopTimeout 2000, SafeopTimeout 10000 and ResponseTimeout 1000.
            Info_Device res = new Info_Device();
            // Only StateMachine and MailBox children are read; other elements are ignored.
            foreach (XElement e in xe.Elements())
            {
                string n = e.Name.LocalName;
                if (n == "StateMachine")
                {
                    // A repeated child overwrites the earlier value, so PreopTimeout 1000 followed
                    // by PreopTimeout 2000 leaves 2000.
                    foreach (XElement s in e.Elements())
                    {
                        // Only the local name is compared, so a namespace on the element does not
                        // matter; the match is case-sensitive and unknown names fall through with
                        // nothing changed.
                        switch (s.Name.LocalName)
                        {
                            case "PreopTimeout":
                                // int.Parse throws on an empty or non-numeric value, which fails
                                // the whole file load.
                                res.preoptimeout = int.Parse(s.Value);
                                break;
                            // The file's SafeopOpTimeout element feeds the SafeopTimeout property.
                            case "SafeopOpTimeout":
                                res.safeoptimeout = int.Parse(s.Value);
                                break;
                            case "BackToInitTimeout":
                                res.backtoinittimeout = int.Parse(s.Value);
                                break;
                            case "BackToSafeopTimeout":
                                res.backtosafeoptimeout = int.Parse(s.Value);
                                break;
                        }
                    }
                    continue;
                }
                // This check expects "MailBox" with a capital B, while Module looks for "Mailbox";
                // string equality is case-sensitive, so each matches only its own spelling.
                if (n == "MailBox")
                {
                    foreach (XElement s in e.Elements())
                    {
                        switch (s.Name.LocalName)
                        {
                            case "RequestTimeout":
                                res.requesttimeout = int.Parse(s.Value);
                                break;
                            case "ResponseTimeout":
                                res.responsetimeout = int.Parse(s.Value);
                                break;
                        }
                    }
                    continue;
                }
            }
            return res;
        }

        #endregion

        #region ( Clone )

        public Info_Device Clone()
        {
            // The initializer runs after the field defaults and overwrites all six, so the copy
            // matches the source exactly; being ints, nothing is shared between them.
            return new Info_Device()
            {
                preoptimeout = this.preoptimeout,
                safeoptimeout = this.safeoptimeout,
                backtoinittimeout = this.backtoinittimeout,
                backtosafeoptimeout = this.backtosafeoptimeout,
                requesttimeout = this.requesttimeout,
                responsetimeout = this.responsetimeout,
            };
        }

        /// <summary>
        /// The explicit interface version lets ICloneable callers get an object, while callers
        /// holding an Info_Device get the typed copy without a cast.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
