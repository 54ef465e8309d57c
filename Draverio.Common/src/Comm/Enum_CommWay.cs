namespace Draverio.Common.Comm
{
    /// <summary>
    /// 通訊接続手法です。
    /// </summary>
    public enum Enum_CommWay
    {
        /// <summary>
        /// Simulate and Superior follow the physical links, so their values depend on this order.
        /// </summary>
        Serial, // シリアル通訊
        Usb, // USB通訊
        UsbSerial, // USBシリアル通訊
        Net, // イーサネット通訊
        Simulate, // 時間試験
        Superior, // 上位リンク通訊
        TcpIp = Net,
        SerialToIAP = UsbSerial, // through a USB serial converter
        USBToIAP = Usb,
        SerialToCan = Superior + 1,
        /// <summary>
        /// Every way at once (CommSystem.UIApply sets up all cores).
        /// </summary>
        All,
        /// <summary>
        /// The program file itself, as the HMI's step and discrete runs load it.
        /// </summary>
        PROGRAM_FILE,
        Hid, // USB HID通訊
        Invalid, // 未指定 (a superior download runner's UI way, which selects nothing)
    }
}
