/*
 * Adds a ladder unit type to a text rectangle and raises the minimum width to 7 units.
 */
namespace Draverio.View.GXWorks3.FBDs.Core.Objects
{
    using Draverio.Common.Programs.Ladders;
    using System;

    /// <summary>
    /// コイルクラス
    /// </summary>
    public class GXW3FbdCoil : GXW3FbdRectIncludeText
    {
        #region Private Value

        private ILadUnitType type;

        #endregion

        #region Various Property

        /// <summary>
        /// Replaces the base minimum of 5 that Resize uses.
        /// </summary>
        public override int MinUnitWidth => 7;

        public ILadUnitType Type
        {
            get => type;
            set
            {
                type = value;
                IvProp("Type");
            }
        }

        #endregion
    }
}
