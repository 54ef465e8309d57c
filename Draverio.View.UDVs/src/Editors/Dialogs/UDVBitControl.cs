using Draverio.Common.Programs.Ladders;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.ComponentModel;
using static Draverio.Common.App;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// 由一个位控制的状态准则。
    /// </summary>
    public class UDVBitControl : INotifyPropertyChanged
    {
        private ILadVal plcvalue;
        public UDVBitControl()
        {
            plcvalue = new UDVPlcValue<bool>().PlcValue;
            // The bit's Text change re-raises Name, so the displayed rule follows edits. A register
            // value has no ladder value until 030 joins the build.
            if (plcvalue != null)
                plcvalue.PropertyChanged += PlcValue_PropertyChanged;
        }
        /// <summary>
        /// 控制位。
        /// </summary>
        public ILadVal PlcValue
        {
            get { return plcvalue; }
        }
        /// <summary>
        /// 显示文本。
        /// </summary>
        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(plcvalue?.ShowName)) return "未指定位！";
                return $"{plcvalue.ShowName}为ON";
            }
        }
        /// <summary>
        /// 创建条件：位本身。
        /// </summary>
        public IUDVValue<bool> GetCondition()
        {
            UDVPlcValue<bool> d0 = new UDVPlcValue<bool>();
            if (d0.PlcValue != null)
                d0.PlcValue.Text = plcvalue?.Text;
            return d0;
        }
        /// <summary>
        /// 位的上一步：bit[n] 按 bit[n-2], bit[n-1] 递推。
        /// </summary>
        public void Step(UDVBitControl bc0, UDVBitControl bc1, uint mask)
        {
            // Bit 0 of mask steps the bit; without a previous row the bit stays unset.
            if ((mask & 1u) == 0) return;
            ILadVal lad0 = bc0?.PlcValue;
            ILadVal lad1 = bc1?.PlcValue;
            if (lad1 != null) PlcValue?.Step(lad0, lad1);
        }
        #region Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion
        private void PlcValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ILadVal.Text))
                MW.DispatcherInvoke(new Action(() => IvProp(nameof(Name))));
        }
    }
}
