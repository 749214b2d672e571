/*
 * Holds two float components as a mutable value type, with component-wise addition, subtraction of
 * one scalar from both components, and scaling by a factor.
 */
using System;

namespace Vortex.Drawing
{
  /// <summary>
  /// Two-component float vector used for positions, sizes and offsets.
  /// </summary>
  public struct Vector2
  {
    #region Constructors
    public Vector2(float x, float y)
    {
      X = x;
      Y = y;
    }

    /// <summary>
    /// The integer coordinates are widened to float, so (3, 4) becomes (3.0, 4.0).
    /// </summary>
    public Vector2(System.Drawing.Point point)
    {
      X = point.X;
      Y = point.Y;
    }
    #endregion

    #region Static
    public static readonly Vector2 Zero = new Vector2(0, 0);
    public static readonly Vector2 One = new Vector2(1, 1);
    #endregion

    #region Operators
    public static Vector2 operator +(Vector2 a, Vector2 b)
    {
      return new Vector2(a.X + b.X, a.Y + b.Y);
    }

    /// <summary>
    /// Subtracts the value from both components.
    /// </summary>
    public static Vector2 operator -(Vector2 a, float value)
    {
      return new Vector2(a.X - value, a.Y - value);
    }

    public static Vector2 operator *(Vector2 a, float factor)
    {
      return new Vector2(a.X * factor, a.Y * factor);
    }
    #endregion

    public override string ToString()
    {
      // The current culture is used, so under a culture with a decimal comma (1.5, 2) prints as
      // (1,5, 2).
      return String.Format("({0}, {1})", X, Y);
    }

    #region Data members
    public float X;
    public float Y;
    #endregion
  }
}
