
namespace Draverio.Common.Maths.QR
{
  /// <summary>
  /// QRコードの誤り訂正レベル
  /// </summary>
  public enum QRErrorCorrectLevel
  {
    /// <summary>
    /// 7％まで許容
    /// </summary>
    L = 1,
    /// <summary>
    /// 15％まで許容
    /// </summary>
    M = 0,
    /// <summary>
    /// 25％まで許容
    /// </summary>
    Q = 3,
    /// <summary>
    /// 30％まで許容
    /// </summary>
    H = 2
  }

  /// <summary>
  /// QRコードエンコード方法が複数種類あるが、それぞれのエンコードで可能な文字種とその制限。
  /// </summary>
  public enum QRMode
  {
    /// <summary>
    /// 数値モード、数字１０種類のみでエンコードする方法。
    /// </summary>
    Number = 1,

    /// <summary>
    /// 英数モード、45字(数字含む)。
    /// </summary>
    Alpha_Num = 2,

    /// <summary>
    /// ８ビットバイト?モード、基本的に８ビットで表現できる文字を選ぶ。
    /// </summary>
    Bit8_Byte = 4,

    /// <summary>
    /// 漢字モード、シフトJIS２文字を対応する位相符号化方式で表現する方法。
    /// </summary>
    Kanji = 8
  }

  /// <summary>
  /// 試行錯誤が必要なQRコードを生成時にどのように回避するかを指定します。
  /// </summary>
  public enum QRHowToHandleOverflow
  {
    /// <summary>
    /// 良く分からないので0
    /// </summary>
    None = 0,
    /// <summary>
    /// バージョン自動選択時、最大バージョンを超えるデータでは
    /// 例外とします。
    /// </summary>
    ThrowExceptionOnly = 0,

    /// <summary>
    /// バージョン指定時、そのバージョンに文字数が足りない場合は
    /// 誤り訂正レベルを上げます。
    /// </summary>
    ReduceErrorCorrect = 1,

    /// <summary>
    /// バージョン指定時に文字数が足りない場合は指定したバージョンより高いバージョンに
    /// 上げます。
    /// </summary>
    RaiseVersion = 2
  }
}
