/*
 * Holds a mailbox's data-link-layer flag and its CoE settings. Load reads both from child
 * elements, Clone copies the flag and clones the CoE object, and Dispose disposes the CoE object
 * and drops it.
 */
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// Mailbox settings; CoE starts as an empty CoEType so it is never null after construction or
    /// Load.
    /// </summary>
    public class MailBox : IMailBox, IDisposable, ICloneable
    {
        bool datalinklayer;
        ICoEType coe;

        #region ( Public Properties )

        public MailBox()
        {
            this.coe = new CoEType();
        }

        public void Dispose()
        {
            ((IDisposable)this.coe)?.Dispose();
            // After Dispose the CoE property returns null, so a disposed mailbox's CoE must not be
            // used.
            this.coe = null;
        }

        #endregion

        #region ( IMailbox Interface )

        public bool DataLinkLayer
        {
            get { return this.datalinklayer; }
            // Unlike CoE, the flag has a public setter, so it can change after Load.
            set { this.datalinklayer = value; }
        }

        public ICoEType CoE
        {
            get { return this.coe; }
        }

        #endregion

        #region ( Load / Clone )

        public static MailBox Load(XElement xe)
        {
            MailBox res = new MailBox();
            foreach (XElement e in xe.Elements())
            {
                // Child names are matched case-sensitively; other children are skipped.
                switch (e.Name.LocalName)
                {
                    case "DataLinkLayer":
                        // Accepts "0"/"1" style numbers as well as "true"/"false".
                        res.DataLinkLayer = ESIParser.ParseStringToBool(e.Value);
                        break;
                    case "CoE":
                        // A later CoE element replaces the default or an earlier one.
                        res.coe = CoEType.Load(e);
                        break;
                }
            }
            return res;
        }

        /// <summary>
        /// Cloning after Dispose gives a copy whose CoE is null, because the null-conditional call
        /// skips Clone when coe is null.
        /// </summary>
        public MailBox Clone()
        {
            return new MailBox()
            {
                datalinklayer = this.datalinklayer,
                coe = ((ICloneable)this.coe)?.Clone() as ICoEType,
            };
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
