/*
 * Builds a module description from one XML element. Load walks the element's children by local
 * name, filling single values, appending names and PDOs in file order, and loading mailbox and
 * profile through their own Load methods; the icon is read from the module element afterwards.
 * Pdos chains the receive and transmit lists into one sequence. Clone copies the values and clones
 * the nested objects, while Dispose disposes them and empties the lists.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// A plug-in module with its PDOs, mailbox and profile. Mailbox, profile and the text fields
    /// stay null when the file omits them.
    /// </summary>
    public class Module : IModule, ICloneable, IDisposable
    {
        private HexDecValue moduleident;
        private string moduleclass;
        private string type;
        private List<NameType> names;
        private List<IPdoType> rxpdos;
        private List<IPdoType> txpdos;
        private IMailBox mailbox;
        private IProfileType profile;
        private string dcopmodename;
        private System.Windows.Media.ImageSource icon;

        #region ( Public Properties )

        /// <summary>
        /// Only the three lists exist after construction; the ident keeps its default and the other
        /// references are null until Load assigns them.
        /// </summary>
        public Module()
        {
            this.names = new List<NameType>();
            this.rxpdos = new List<IPdoType>();
            this.txpdos = new List<IPdoType>();
        }

        public void Dispose()
        {
            // Items are disposed before the lists are cleared, so they are no longer usable
            // afterwards.
            this.rxpdos.Dispose();
            this.txpdos.Dispose();

            this.names.Clear();
            this.rxpdos.Clear();
            this.txpdos.Clear();

            ((IDisposable)this.mailbox)?.Dispose();
            // Nulling the references means MailBox and Profile return null after Dispose, and a
            // later Dispose skips them through the null-conditional calls.
            this.mailbox = null;
            ((IDisposable)this.profile)?.Dispose();
            this.profile = null;

            this.icon = null;
        }

        #endregion

        #region ( IModule Interface )

        public HexDecValue ModuleIdent
        {
            get { return this.moduleident; }
        }

        public string ModuleClass
        {
            get { return this.moduleclass; }
        }

        public string Type
        {
            get { return this.type; }
        }
        public IList<NameType> Names
        {
            get { return this.names; }
        }
        public IList<IPdoType> RxPdos
        {
            get { return this.rxpdos; }
        }
        public IList<IPdoType> TxPdos
        {
            get { return this.txpdos; }
        }

        /// <summary>
        /// RxPdos first, then TxPdos, evaluated lazily on each enumeration.
        /// </summary>
        public IEnumerable<IPdoType> Pdos
        {
            // Because this is an iterator, each enumeration reads the lists as they are at that
            // time: receive PDOs A and B with transmit PDO C yield A, B, C; adding to either list
            // during an enumeration makes the List enumerator throw.
            get
            {
                if (this.rxpdos != null)
                {
                    foreach (IPdoType pdo in this.rxpdos)
                    {
                        yield return pdo;
                    }
                }
                if (this.txpdos != null)
                {
                    foreach (IPdoType pdo in this.txpdos)
                    {
                        yield return pdo;
                    }
                }
            }
        }

        public IMailBox MailBox
        {
            get { return this.mailbox; }
        }

        public IProfileType Profile
        {
            get { return this.profile; }
        }

        public string DcOpModeName
        {
            get { return this.dcopmodename; }
        }

        public System.Windows.Media.ImageSource Icon
        {
            get { return this.icon; }
        }

        #endregion

        #region ( Load / Clone )

        public static Module Load(XElement xe)
        {
            Module res = new Module();
            // Unknown child names are ignored, and a repeated single-valued element such as Type
            // or Profile replaces the earlier one.
            foreach (XElement e in xe.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "ModuleIdent":
                        res.moduleident = HexDecValue.Parse(e.Value);
                        break;
                    case "ModuleClass":
                        res.moduleclass = e.Value;
                        break;
                    case "Type":
                        res.type = e.Value;
                        break;
                    case "Name":
                        res.names.Add(NameType.Load(e));
                        break;
                    case "Profile":
                        res.profile = ProfileType.Load(e);
                        break;
                    case "RxPdo":
                        // Several RxPdo and TxPdo elements add up, keeping file order.
                        res.rxpdos.Add(PdoType.Load(e));
                        break;
                    case "TxPdo":
                        // TxPdo entries go to their own list, so Pdos returns them after all RxPdo
                        // entries however the two were interleaved in the file.
                        res.txpdos.Add(PdoType.Load(e));
                        break;
                    case "DcOpModeName":
                        res.dcopmodename = e.Value;
                        break;
                    case "Mailbox":
                        // The element name is spelled "Mailbox" here.
                        res.mailbox = Draverio.Core.MotionControls.Parser.ESI.MailBox.Load(e);
                        break;
                }
            }
            // Icon elements are read from the module element itself, after its other children.
            res.icon = ESIParser.TryParseImage(xe);
            return res;
        }

        /// <summary>
        /// The icon is not copied, so a clone has no icon. Names are shared; the PDO lists, mailbox
        /// and profile are cloned.
        /// </summary>
        public Module Clone()
        {
            // The module ident, class, type and op-mode name are copied as values or immutable
            // strings, so clone and source stay independent for them.
            Module res = new Module() { moduleident = this.moduleident, moduleclass = moduleclass, type = type };
            res.names.AddRange(this.names);
            res.rxpdos.AddRange(this.rxpdos.Clone());
            res.txpdos.AddRange(this.txpdos.Clone());
            // A module loaded without a mailbox or profile clones to one without them, since the
            // null-conditional call yields null instead of calling Clone.
            res.mailbox = ((ICloneable)this.mailbox)?.Clone() as IMailBox;
            res.profile = ((ICloneable)this.profile)?.Clone() as IProfileType;
            res.dcopmodename = this.dcopmodename;
            return res;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
