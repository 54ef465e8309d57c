using System;
using System.Xml.Linq;

namespace Draverio.Common.Maths.Geometries
{
  /// <summary>
  /// 単精度の平面のアフィン変換行列です。点は行ベクトル (x, y, 1) として右から掛けます:
  /// x' = x * M11 + y * M21 + OffsetX, y' = x * M12 + y * M22 + OffsetY。
  /// 既定値 (new MatrixF()) は単位行列です。
  /// </summary>
  [Serializable]
  public struct MatrixF
  {
    /// <summary>
    /// All zero in the default value. M11 and M22 read as 1 while type is TRANSFORM_IS_IDENTITY.
    /// </summary>
    private float m11, m12, m21, m22, offsetx, offsety;

    // 既定値の行列は TRANSFORM_IS_IDENTITY のまま、要素の格納値 0 は使いません。
    private MatrixTypes type;

    public MatrixF(float m11, float m12, float m21, float m22, float offsetX, float offsetY)
    {
      this.m11 = m11;
      this.m12 = m12;
      this.m21 = m21;
      this.m22 = m22;
      this.offsetx = offsetX;
      this.offsety = offsetY;
      // Any constructed matrix leaves the default state, even Identity, so its stored values are
      // used.
      this.type = MatrixTypes.TRANSFORM_IS_UNKNOWN;
    }

    public static MatrixF Identity => new MatrixF(1, 0, 0, 1, 0, 0);

    private bool IsDefault => type == MatrixTypes.TRANSFORM_IS_IDENTITY;

    public float M11 { get => IsDefault ? 1 : m11; set { Materialize(); m11 = value; } }

    public float M12 { get => m12; set { Materialize(); m12 = value; } }

    public float M21 { get => m21; set { Materialize(); m21 = value; } }

    public float M22 { get => IsDefault ? 1 : m22; set { Materialize(); m22 = value; } }

    public float OffsetX { get => offsetx; set { Materialize(); offsetx = value; } }

    public float OffsetY { get => offsety; set { Materialize(); offsety = value; } }

    private void Materialize()
    {
      if (IsDefault) this = Identity;
    }

    /// <summary>
    /// 逆行列に置き換えます。
    /// </summary>
    /// <exception cref="InvalidOperationException">逆行列を持たない場合。</exception>
    public void Invert()
    {
      // Computed in double to reduce cancellation in the 2x2 determinant.
      double det = (double)M11 * M22 - (double)M12 * M21;
      if (det == 0) throw new InvalidOperationException("MatrixF is not invertible.");
      // All values are read through the getters before this is overwritten, so a default value
      // inverts as the identity.
      float a = M11, b = M12, c = M21, d = M22, e = OffsetX, f = OffsetY;
      // Example: M11 = M22 = 2 with OffsetX = 4 gives det 4, M11 = 0.5 and OffsetX = (0 − 2·4)/4 =
      // −2. So 1 → 6 → 1.
      this = new MatrixF(
        (float)(d / det), (float)(-b / det),
        (float)(-c / det), (float)(a / det),
        (float)((c * (double)f - d * (double)e) / det), (float)((b * (double)e - a * (double)f) / det));
    }

    /// <summary>
    /// この変換の後に平行移動を加えます。
    /// </summary>
    public void Translate(float offsetX, float offsetY)
    {
      // Clears the default flag so the stored diagonal holds 1 before the offsets change.
      Materialize();
      // With row vectors, a translation applied after this one only adds to the offsets.
      offsetx += offsetX;
      offsety += offsetY;
    }

    /// <summary>
    /// この変換の後に指定点まわりの回転 (度数、反時計回り) を加えます。
    /// </summary>
    public void RotateAt(float angle, float centerX, float centerY)
    {
      double rad = angle * Math.PI / 180;
      float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
      // The offsets keep the center fixed. Example: 90° about (1,0) gives offsets (1,−1), and
      // (1,0) maps to itself (cos is only approximately 0 in float).
      this *= new MatrixF(cos, sin, -sin, cos, centerX * (1 - cos) + centerY * sin, centerY * (1 - cos) - centerX * sin);
    }

    /// <summary>
    /// この変換の後に原点を中心とする拡大縮小を加えます。
    /// </summary>
    public void Scale(float scaleX, float scaleY)
    {
      ScaleAt(scaleX, scaleY, 0, 0);
    }

    /// <summary>
    /// この変換の後に指定点を中心とする拡大縮小を加えます。
    /// </summary>
    public void ScaleAt(float scaleX, float scaleY, float centerX, float centerY)
    {
      // The offset center − scale·center keeps the center fixed. Example: scale 2 at (10,10) gives
      // offset −10, and 10 maps to 2·10 − 10 = 10.
      this *= new MatrixF(scaleX, 0, 0, scaleY, centerX - scaleX * centerX, centerY - scaleY * centerY);
    }

    public PointF Transform(PointF p) => new PointF(p.X * M11 + p.Y * M21 + OffsetX, p.X * M12 + p.Y * M22 + OffsetY);

    /// <summary>
    /// m0 の変換の後に m1 の変換を行う行列です。
    /// </summary>
    public static MatrixF operator *(MatrixF m0, MatrixF m1) => new MatrixF(
      m0.M11 * m1.M11 + m0.M12 * m1.M21, m0.M11 * m1.M12 + m0.M12 * m1.M22,
      m0.M21 * m1.M11 + m0.M22 * m1.M21, m0.M21 * m1.M12 + m0.M22 * m1.M22,
      m0.OffsetX * m1.M11 + m0.OffsetY * m1.M21 + m1.OffsetX, m0.OffsetX * m1.M12 + m0.OffsetY * m1.M22 + m1.OffsetY);

    /// <summary>
    /// Each double element is narrowed to float.
    /// </summary>
    public static explicit operator MatrixF(System.Windows.Media.Matrix m) => new MatrixF((float)m.M11, (float)m.M12, (float)m.M21, (float)m.M22, (float)m.OffsetX, (float)m.OffsetY);

    /// <summary>
    /// Compares through the getters, so a default value equals Identity.
    /// </summary>
    public static bool operator ==(MatrixF m0, MatrixF m1) => m0.M11 == m1.M11 && m0.M12 == m1.M12 && m0.M21 == m1.M21 && m0.M22 == m1.M22 && m0.OffsetX == m1.OffsetX && m0.OffsetY == m1.OffsetY;

    public static bool operator !=(MatrixF m0, MatrixF m1) => !(m0 == m1);

    // 既定値と単位行列は格納値が違っても等しいので、フィールド比較の既定の Equals は使えません。
    public override bool Equals(object obj) => obj is MatrixF m && this == m;

    public override int GetHashCode() => HashCode.Combine(M11, M12, M21, M22, OffsetX, OffsetY);


    /// <summary>
    /// GL の mat3 として列優先で並べた要素です。各列は (M11, M12, 0), (M21, M22, 0), (OffsetX, OffsetY, 1)。
    /// std140 なら各列の後に詰め物を置き、12 要素になります。
    /// </summary>
    public float[] GetData(bool std140)
    {
      // Under std140 each mat3 column occupies a vec4 slot, so a zero follows every column.
      if (std140) return new float[] { M11, M12, 0, 0, M21, M22, 0, 0, OffsetX, OffsetY, 1, 0 };
      return new float[] { M11, M12, 0, M21, M22, 0, OffsetX, OffsetY, 1 };
    }

    /// <summary>
    /// 行列を属性 M11, M12, M21, M22, OffsetX, OffsetY を持つ指定名の要素にします。
    /// </summary>
    public static XElement GetData(MatrixF m, string name)
    {
      XElement xe = new XElement(name);
      xe.SetF("M11", m.M11);
      xe.SetF("M12", m.M12);
      xe.SetF("M21", m.M21);
      xe.SetF("M22", m.M22);
      xe.SetF("OffsetX", m.OffsetX);
      xe.SetF("OffsetY", m.OffsetY);
      return xe;
    }

    /// <summary>
    /// GetData の要素から行列を読みます。無い属性は単位行列の値です。
    /// </summary>
    public static MatrixF LoadData(XElement xe) => new MatrixF(xe.GetF("M11", 1), xe.GetF("M12"), xe.GetF("M21"), xe.GetF("M22", 1), xe.GetF("OffsetX"), xe.GetF("OffsetY"));
  }
}
