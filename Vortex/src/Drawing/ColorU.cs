/*
 * Wraps a System.Drawing colour built from alpha, red, green and blue bytes, which Canvas2D reads
 * through ToColor.
 */
namespace Vortex.Drawing
{
  /// <summary>
  /// 32-bit ARGB colour.
  /// </summary>
  public struct ColorU
  {
    private ColorU(byte a, byte r, byte g, byte b)
    {
      m_Color = System.Drawing.Color.FromArgb(a, r, g, b);
    }

    /// <summary>
    /// DrawSprite skips its colour matrix only for this ARGB value.
    /// </summary>
    public static readonly ColorU White = new ColorU(255, 255, 255, 255);
    public static readonly ColorU Black = new ColorU(255, 0, 0, 0);
    /// <summary>
    /// The untinted colour: white.
    /// </summary>
    public static readonly ColorU Default = White;

    internal System.Drawing.Color ToColor()
    {
      return m_Color;
    }

    private System.Drawing.Color m_Color;
  }
}
