using System;

namespace Vortex.Drawing
{
  /// <summary>
  /// 2D affine transformation for row vectors: a point p maps to p * M. The product a * b applies
  /// a first, then b, so an element's matrix is scaling * rotation * translation and a child's
  /// screen matrix is child * parent.
  /// </summary>
  public struct Matrix2D
  {
    #region Construction
    public static readonly Matrix2D Identity = new Matrix2D(1, 0, 0, 1, 0, 0);

    public Matrix2D(float m11, float m12, float m21, float m22, float m31, float m32)
    {
      M11 = m11; M12 = m12;
      M21 = m21; M22 = m22;
      M31 = m31; M32 = m32;
    }

    public static void CreateScaling(Vector2 scaling, out Matrix2D result)
    {
      result = new Matrix2D(scaling.X, 0, 0, scaling.Y, 0, 0);
    }

    /// <summary>
    /// The angle is in radians; a positive angle turns the x axis towards the y axis.
    /// </summary>
    public static void CreateRotation(float angle, out Matrix2D result)
    {
      float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
      result = new Matrix2D(cos, sin, -sin, cos, 0, 0);
    }

    public static void CreateTranslation(Vector2 offset, out Matrix2D result)
    {
      result = new Matrix2D(1, 0, 0, 1, offset.X, offset.Y);
    }
    #endregion

    #region Operations
    public static Matrix2D operator *(Matrix2D a, Matrix2D b)
    {
      return new Matrix2D(
        a.M11 * b.M11 + a.M12 * b.M21, a.M11 * b.M12 + a.M12 * b.M22,
        a.M21 * b.M11 + a.M22 * b.M21, a.M21 * b.M12 + a.M22 * b.M22,
        a.M31 * b.M11 + a.M32 * b.M21 + b.M31, a.M31 * b.M12 + a.M32 * b.M22 + b.M32);
    }

    /// <summary>
    /// Maps a point through the inverse of this transformation. A singular matrix (a zero scale)
    /// gives non-finite coordinates, which no element contains.
    /// </summary>
    public Vector2 ReverseTransform(Vector2 point)
    {
      float determinant = M11 * M22 - M12 * M21;
      float x = point.X - M31, y = point.Y - M32;
      return new Vector2((x * M22 - y * M21) / determinant, (y * M11 - x * M12) / determinant);
    }

    internal System.Drawing.Drawing2D.Matrix ToGdiMatrix()
    {
      return new System.Drawing.Drawing2D.Matrix(M11, M12, M21, M22, M31, M32);
    }
    #endregion

    #region Data members
    public float M11, M12;
    public float M21, M22;
    public float M31, M32;
    #endregion
  }
}
