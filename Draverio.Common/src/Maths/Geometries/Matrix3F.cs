using System;

namespace Draverio.Common.Maths.Geometries
{
  /// <summary>
  /// 単精度の空間の 4x4 変換行列です。点は行ベクトル (x, y, z, 1) として右から掛けます。
  /// 4 行目は (OffsetX, OffsetY, OffsetZ, M44)、4 列目は (M14, M24, M34, M44) で射影を表します。
  /// 既定値 (new Matrix3F()) は単位行列です。
  /// </summary>
  [Serializable]
  public struct Matrix3F
  {
    /// <summary>
    /// All sixteen are zero in the default value, so the diagonal getters return 1 until isset is
    /// true.
    /// </summary>
    private float m11, m12, m13, m14, m21, m22, m23, m24, m31, m32, m33, m34, offsetx, offsety, offsetz, m44;

    // 偽なら既定値の単位行列で、格納値は使いません。
    private bool isset;

    public Matrix3F(float m11, float m12, float m13, float m14, float m21, float m22, float m23, float m24,
      float m31, float m32, float m33, float m34, float offsetX, float offsetY, float offsetZ, float m44)
    {
      this.m11 = m11; this.m12 = m12; this.m13 = m13; this.m14 = m14;
      this.m21 = m21; this.m22 = m22; this.m23 = m23; this.m24 = m24;
      this.m31 = m31; this.m32 = m32; this.m33 = m33; this.m34 = m34;
      this.offsetx = offsetX; this.offsety = offsetY; this.offsetz = offsetZ; this.m44 = m44;
      this.isset = true;
    }

    public static Matrix3F Identity => new Matrix3F(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);

    /// <summary>
    /// Only the diagonal getters test isset, because the stored zeros off the diagonal already
    /// match the identity.
    /// </summary>
    public float M11 { get => isset ? m11 : 1; set { Materialize(); m11 = value; } }
    public float M12 { get => m12; set { Materialize(); m12 = value; } }
    public float M13 { get => m13; set { Materialize(); m13 = value; } }
    public float M14 { get => m14; set { Materialize(); m14 = value; } }
    public float M21 { get => m21; set { Materialize(); m21 = value; } }
    public float M22 { get => isset ? m22 : 1; set { Materialize(); m22 = value; } }
    public float M23 { get => m23; set { Materialize(); m23 = value; } }
    public float M24 { get => m24; set { Materialize(); m24 = value; } }
    public float M31 { get => m31; set { Materialize(); m31 = value; } }
    public float M32 { get => m32; set { Materialize(); m32 = value; } }
    public float M33 { get => isset ? m33 : 1; set { Materialize(); m33 = value; } }
    public float M34 { get => m34; set { Materialize(); m34 = value; } }
    public float OffsetX { get => offsetx; set { Materialize(); offsetx = value; } }
    public float OffsetY { get => offsety; set { Materialize(); offsety = value; } }
    public float OffsetZ { get => offsetz; set { Materialize(); offsetz = value; } }
    public float M44 { get => isset ? m44 : 1; set { Materialize(); m44 = value; } }

    private void Materialize()
    {
      // Replacing the whole struct first means setting one element on a default value keeps the
      // other diagonal entries at 1.
      if (!isset) this = Identity;
    }

    /// <summary>
    /// 行優先に並べた要素です (M11, M12, M13, M14, M21, ..., OffsetX, OffsetY, OffsetZ, M44)。
    /// GL の mat4 として列優先で読むと、列ベクトルに左から掛ける同じ変換になります。
    /// </summary>
    public float[] GetData()
    {
      // Reads through the getters, so a default value yields the identity elements.
      return new float[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, OffsetX, OffsetY, OffsetZ, M44 };
    }

    private static Matrix3F FromData(double[] d)
    {
      // Each double is rounded to float once here, after all the arithmetic is done.
      return new Matrix3F((float)d[0], (float)d[1], (float)d[2], (float)d[3], (float)d[4], (float)d[5], (float)d[6], (float)d[7],
        (float)d[8], (float)d[9], (float)d[10], (float)d[11], (float)d[12], (float)d[13], (float)d[14], (float)d[15]);
    }

    /// <summary>
    /// 行列式です。部分ピボット選択の消去法で求めます。
    /// </summary>
    private double Determinant
    {
      get
      {
        double[] a = Array.ConvertAll(GetData(), f => (double)f);
        double det = 1;
        for (int c = 0; c < 4; c++)
        {
          int p = c;
          // Uses the largest magnitude in the column as the pivot, to limit rounding error.
          for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r * 4 + c]) > Math.Abs(a[p * 4 + c])) p = r;
          // An all-zero column makes the matrix singular. The test is exact, so a nearly singular
          // matrix returns a tiny nonzero value.
          if (a[p * 4 + c] == 0) return 0;
          if (p != c)
          {
            for (int k = 0; k < 4; k++) (a[c * 4 + k], a[p * 4 + k]) = (a[p * 4 + k], a[c * 4 + k]);
            // Each row swap flips the sign of the determinant.
            det = -det;
          }
          // The determinant is the signed product of the pivots. For example, diag(2, 3, 4, 1)
          // gives 24.
          det *= a[c * 4 + c];
          for (int r = c + 1; r < 4; r++)
          {
            double f = a[r * 4 + c] / a[c * 4 + c];
            for (int k = c; k < 4; k++) a[r * 4 + k] -= f * a[c * 4 + k];
          }
        }
        return det;
      }
    }

    public bool HasInverse => Determinant != 0;

    /// <summary>
    /// 逆行列に置き換えます (Gauss-Jordan 法)。
    /// </summary>
    /// <exception cref="InvalidOperationException">逆行列を持たない場合。</exception>
    public void Invert()
    {
      double[] a = Array.ConvertAll(GetData(), f => (double)f);
      double[] inv = Array.ConvertAll(Identity.GetData(), f => (double)f);
      for (int c = 0; c < 4; c++)
      {
        int p = c;
        for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r * 4 + c]) > Math.Abs(a[p * 4 + c])) p = r;
        // The test is exact, so a nearly singular matrix passes and can give very large elements.
        if (a[p * 4 + c] == 0) throw new InvalidOperationException("Matrix3F is not invertible.");
        // Rows of a and inv are swapped together so that inv records the same row operations. When
        // p == c the swap does nothing.
        for (int k = 0; k < 4; k++)
        {
          (a[c * 4 + k], a[p * 4 + k]) = (a[p * 4 + k], a[c * 4 + k]);
          (inv[c * 4 + k], inv[p * 4 + k]) = (inv[p * 4 + k], inv[c * 4 + k]);
        }
        // Dividing the pivot row by d makes the pivot 1.
        double d = a[c * 4 + c];
        for (int k = 0; k < 4; k++)
        {
          a[c * 4 + k] /= d;
          inv[c * 4 + k] /= d;
        }
        // Clears the column in every other row, above and below the pivot. a ends as the identity
        // and inv ends as the inverse.
        for (int r = 0; r < 4; r++)
        {
          if (r == c) continue;
          double f = a[r * 4 + c];
          for (int k = 0; k < 4; k++)
          {
            a[r * 4 + k] -= f * a[c * 4 + k];
            inv[r * 4 + k] -= f * inv[c * 4 + k];
          }
        }
      }
      this = FromData(inv);
    }

    /// <summary>
    /// この変換の後に四元数の回転を加えます。
    /// </summary>
    public void Rotate(QuaternionF q)
    {
      float x = q.X, y = q.Y, z = q.Z, w = q.W;
      // This is the transpose of the column-vector form because points are row vectors. For 90°
      // about Z (z = w = √½), (1,0,0) maps to (0,1,0). It is a pure rotation only when the
      // quaternion is a unit quaternion.
      this *= new Matrix3F(
        1 - 2 * (y * y + z * z), 2 * (x * y + w * z), 2 * (x * z - w * y), 0,
        2 * (x * y - w * z), 1 - 2 * (x * x + z * z), 2 * (y * z + w * x), 0,
        2 * (x * z + w * y), 2 * (y * z - w * x), 1 - 2 * (x * x + y * y), 0,
        0, 0, 0, 1);
    }

    /// <summary>
    /// m0 の変換の後に m1 の変換を行う行列です。
    /// </summary>
    public static Matrix3F operator *(Matrix3F m0, Matrix3F m1)
    {
      // Reads through GetData, so a default operand counts as the identity.
      float[] a = m0.GetData(), b = m1.GetData();
      double[] c = new double[16];
      for (int r = 0; r < 4; r++)
        for (int k = 0; k < 4; k++)
          for (int i = 0; i < 4; i++) c[r * 4 + k] += (double)a[r * 4 + i] * b[i * 4 + k];
      return FromData(c);
    }

    public static bool operator ==(Matrix3F m0, Matrix3F m1) => m0.GetData().AsSpan().SequenceEqual(m1.GetData());

    public static bool operator !=(Matrix3F m0, Matrix3F m1) => !(m0 == m1);

    // 既定値と単位行列は格納値が違っても等しいので、フィールド比較の既定の Equals は使えません。
    public override bool Equals(object obj) => obj is Matrix3F m && this == m;

    /// <summary>
    /// Uses a subset of the elements, but equal matrices still always get equal hashes.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(M11, M22, M33, OffsetX, OffsetY, OffsetZ, M44);
  }
}
