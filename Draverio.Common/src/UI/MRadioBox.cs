/*
 * A RadioButton that centers itself vertically in its layout slot by default; nothing else differs
 * from the base control.
 */
namespace Draverio.Common.UI
{
    using System.Windows;
    using System.Windows.Controls;

    #region MRadioBox

    public class MRadioBox : RadioButton
    {
        #region コンストラクタ（インスタンス）

        public MRadioBox()
        {
            this.VerticalAlignment = VerticalAlignment.Center;
        }

        #endregion
    }

    #endregion
}
