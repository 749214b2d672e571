using System;
using System.Globalization;

namespace Vortex.Drawing
{
  /// <summary>
  /// Axis-aligned rectangle given by its edges: left, top, right, bottom.
  /// </summary>
  public struct Rect
  {
    #region Constructors
    public Rect(float left, float top, float right, float bottom)
    {
      m_Left = left;
      m_Top = top;
      m_Right = right;
      m_Bottom = bottom;
    }

    /// <summary>
    /// Builds a rectangle of the given size whose centre is the given point.
    /// </summary>
    public static Rect FromPoint(Vector2 center, Vector2 size)
    {
      float halfWidth = size.X * 0.5f, halfHeight = size.Y * 0.5f;
      return new Rect(center.X - halfWidth, center.Y - halfHeight, center.X + halfWidth, center.Y + halfHeight);
    }

    /// <summary>
    /// Parses four comma-separated numbers in the constructor's order (left, top, right, bottom),
    /// in the invariant culture. Content files give rectangles this way.
    /// </summary>
    public static Rect Parse(string text)
    {
      string[] parts = text.Split(',');
      if (parts.Length != 4)
      {
        throw new FormatException(String.Format("'{0}' is not a rectangle: four numbers are expected", text));
      }
      float[] values = Array.ConvertAll(parts, part => float.Parse(part.Trim(), CultureInfo.InvariantCulture));
      return new Rect(values[0], values[1], values[2], values[3]);
    }
    #endregion

    #region Properties
    public float Left { get { return m_Left; } }
    public float Top { get { return m_Top; } }
    public float Right { get { return m_Right; } }
    public float Bottom { get { return m_Bottom; } }
    public float Width { get { return m_Right - m_Left; } }
    public float Height { get { return m_Bottom - m_Top; } }

    public Vector2 Center
    {
      get { return new Vector2((m_Left + m_Right) * 0.5f, (m_Top + m_Bottom) * 0.5f); }
    }

    public Vector2 SizeVector
    {
      get { return new Vector2(Width, Height); }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Edges are inside: a point on the left or top edge is contained, one on the right or bottom
    /// edge is not.
    /// </summary>
    public bool Contains(Vector2 point)
    {
      return point.X >= m_Left && point.X < m_Right && point.Y >= m_Top && point.Y < m_Bottom;
    }

    /// <summary>
    /// Moves the left and right edges in by dx and the top and bottom edges in by dy.
    /// </summary>
    public Rect Deflate(float dx, float dy)
    {
      return new Rect(m_Left + dx, m_Top + dy, m_Right - dx, m_Bottom - dy);
    }

    /// <summary>
    /// Moves each edge in by the matching edge of the padding.
    /// </summary>
    public Rect Deflate(Rect padding)
    {
      return new Rect(m_Left + padding.Left, m_Top + padding.Top, m_Right - padding.Right, m_Bottom - padding.Bottom);
    }

    public static Rect operator +(Rect rect, Vector2 offset)
    {
      return new Rect(rect.m_Left + offset.X, rect.m_Top + offset.Y, rect.m_Right + offset.X, rect.m_Bottom + offset.Y);
    }

    public override string ToString()
    {
      return String.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", m_Left, m_Top, m_Right, m_Bottom);
    }
    #endregion

    #region Data members
    private float m_Left;
    private float m_Top;
    private float m_Right;
    private float m_Bottom;
    #endregion
  }
}
