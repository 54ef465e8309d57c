/*
 * Maps one named register of a TECAM parameter or data block to an absolute D address and a
 * display comment. The constructor reads the word offset from the digits in the enum member's
 * name, picks the parameter or data block from its "Para" prefix, and adds 10 words for each index
 * step. Address adds that offset to the parent's current ParaAddr or DataAddr on every read, so it
 * follows base changes made after construction. Comment and Label return the same resource text.
 */
using System;

using Draverio.Common.Properties;

using static Draverio.Common.App;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Datas
{
    /// <summary>
    /// Represents a D address relative to TECAMDataSet.
    /// </summary>
    public class TECAMDataSetAddress
    {
        /// <summary>
        /// Index 0 addresses the first ten-word group of the block.
        /// </summary>
        public TECAMDataSetAddress(TECAMDataSet _parent, Enum_TECAMDataSetAddress _e)
            : this(_parent, _e, 0)
        { }
        public TECAMDataSetAddress(TECAMDataSet _parent, Enum_TECAMDataSetAddress _e, int _index)
        {
            this.parent = _parent;
            this.e = _e;
            this.index = _index;
            this.offset = 0;
            this.ispara = true;

            String e_str = this.e.ToString();
            // "Para_D" and "Data_D" are both six characters, so the same start position finds the
            // offset digits for either block.
            int propnameIndex = "Para_D".Length;
            int offsetIndex = "Para_D".Length;
            // This overwrites the default set above: any name not starting with "Para" addresses
            // the data block.
            this.ispara = e_str.StartsWith("Para");
            // Walks forward over the digits after the prefix. For example, "Para_D14_YRMov" stops
            // at the underscore after "14".
            while (char.IsDigit(e_str[offsetIndex]))
                offsetIndex++;
            // If no digits were found the parse fails and offset is left at 0.
            int.TryParse(e_str.SafeSub(propnameIndex, offsetIndex - propnameIndex), out this.offset);
            // Each index step moves 10 words. For example, Data_D2_Y with index 3 gives offset 2 +
            // 30 = 32, so with DataAddr 2000 Address is "D2032".
            this.offset += index * 10;
        }

        //field
        private TECAMDataSet parent;
        /// <summary>
        /// Enum member that names the field; it gives both the offset and the Comment text.
        /// </summary>
        private Enum_TECAMDataSetAddress e;

        /// <summary>
        /// True when the field lives in the parameter block (ParaAddr base), false for the data
        /// block (DataAddr base).
        /// </summary>
        private bool ispara;
        /// <summary>
        /// Word offset from the chosen block base, already including index * 10.
        /// </summary>
        private int offset;
        /// <summary>
        /// Zero-based group number; Comment shows it as index + 1.
        /// </summary>
        private int index;

        //property
        public string Address { get { return "D" + ((this.ispara ? this.parent.ParaAddr : this.parent.DataAddr) + this.offset).ToString(); } }
        public string Comment
        {
            get
            {
                // Some members share a numeric offset, for example Para_D14_YRMov and
                // Para_D14_YDiameter. They resolve to the same address but get different comments.
                switch (this.e)
                {
                    case Enum_TECAMDataSetAddress.Para_D0_ParaIndex: return Draverio.Common.Properties.Resources.TECAM_ParaIndex_Comment;
                    case Enum_TECAMDataSetAddress.Para_D2_KeyPointCount: return Draverio.Common.Properties.Resources.TECAM_KeyPointCount_Comment;
                    case Enum_TECAMDataSetAddress.Para_D4_XPower: return Draverio.Common.Properties.Resources.TECAM_XPower;
                    case Enum_TECAMDataSetAddress.Para_D6_YPower: return Draverio.Common.Properties.Resources.TECAM_YPower;
                    case Enum_TECAMDataSetAddress.Para_D8_KeyPointUnit: return Draverio.Common.Properties.Resources.TECAM_KeyPointUnit_Comment;
                    case Enum_TECAMDataSetAddress.Para_D10_XRMov: return Draverio.Common.Properties.Resources.TECAM_XRoundMove;
                    case Enum_TECAMDataSetAddress.Para_D12_XRPls: return Draverio.Common.Properties.Resources.TECAM_XRoundPulse;
                    case Enum_TECAMDataSetAddress.Para_D14_YRMov: return Draverio.Common.Properties.Resources.TECAM_YRoundMove;
                    case Enum_TECAMDataSetAddress.Para_D16_YRPls: return Draverio.Common.Properties.Resources.TECAM_YRoundPulse;
                    case Enum_TECAMDataSetAddress.Para_D14_YDiameter: return Draverio.Common.Properties.Resources.TECAM_YDiameter;
                    case Enum_TECAMDataSetAddress.Para_D18_YLimitedVelocity: return Draverio.Common.Properties.Resources.TECAM_YLimitedVelocity;

                    case Enum_TECAMDataSetAddress.Data_D0_XTotalLen: return Draverio.Common.Properties.Resources.TECAM_XTotalLength;
                    case Enum_TECAMDataSetAddress.Data_D2_SyncDegree: return Draverio.Common.Properties.Resources.TECAM_SyncDegree;
                    case Enum_TECAMDataSetAddress.Data_D4_KnifeNumber: return Draverio.Common.Properties.Resources.TECAM_KnifeNumber;
                    case Enum_TECAMDataSetAddress.Data_D6_CurveType: return Draverio.Common.Properties.Resources.TECAM_CurveType;
                    case Enum_TECAMDataSetAddress.Data_D8_SyncStartDegree: return Draverio.Common.Properties.Resources.TECAM_SyncStartDegree;
                    case Enum_TECAMDataSetAddress.Data_D10_SyncStartX: return Draverio.Common.Properties.Resources.TECAM_SyncStartX;
                    case Enum_TECAMDataSetAddress.Data_D12_StartVelocity: return Draverio.Common.Properties.Resources.TECAM_StartVelocity;
                    case Enum_TECAMDataSetAddress.Data_D2_XAcceLen: return Draverio.Common.Properties.Resources.TECAM_XAcceLength;
                    case Enum_TECAMDataSetAddress.Data_D4_XSyncLen: return Draverio.Common.Properties.Resources.TECAM_XSyncLength;
                    case Enum_TECAMDataSetAddress.Data_D6_XDeceLen: return Draverio.Common.Properties.Resources.TECAM_XDeceLength;
                    case Enum_TECAMDataSetAddress.Data_D8_XPToNLen: return Draverio.Common.Properties.Resources.TECAM_XPtonLength;
                    case Enum_TECAMDataSetAddress.Data_D10_XNToPLen: return Draverio.Common.Properties.Resources.TECAM_XNtopLength;
                    case Enum_TECAMDataSetAddress.Data_D12_YLimitLen: return Draverio.Common.Properties.Resources.TECAM_YLimitLength;
                    case Enum_TECAMDataSetAddress.Data_D14_XPerWaitLen: return Draverio.Common.Properties.Resources.TECAM_XPreWaitLength;

                    // Key-point fields are numbered from 1 in the text, so index 0 is shown as key
                    // point 1.
                    case Enum_TECAMDataSetAddress.Data_D0_X: return String.Format(Draverio.Common.Properties.Resources.Format_KeyPointX_0Index, this.index + 1);
                    case Enum_TECAMDataSetAddress.Data_D2_Y: return String.Format(Draverio.Common.Properties.Resources.Format_KeyPointY_0Index, this.index + 1);
                    case Enum_TECAMDataSetAddress.Data_D4_LineType: return String.Format(Draverio.Common.Properties.Resources.Format_KeyPointLineType_0Index, this.index + 1);
                    case Enum_TECAMDataSetAddress.Data_D6_K: return String.Format(Draverio.Common.Properties.Resources.Format_KeyPointK_0Index, this.index + 1);
                    case Enum_TECAMDataSetAddress.Data_D8_Resolution: return String.Format(Draverio.Common.Properties.Resources.Format_KeyPointResolution_0Index, this.index + 1);

                    // Members without a case here get an empty comment, and Label is then empty
                    // too.
                    default: return string.Empty;
                }
            }
        }
        /// <summary>
        /// Returns exactly the Comment text.
        /// </summary>
        public string Label { get { return this.Comment; } }
    }
}
