using System.Drawing;

namespace Vortex.Drawing
{
  /// <summary>
  /// Font that canvas text is drawn with.
  /// </summary>
  public class SpriteFont
  {
    public SpriteFont(string familyName, float size)
    {
      m_Font = new Font(familyName, size, GraphicsUnit.Pixel);
    }

    /// <summary>
    /// The monospace font of debug output and of widgets without a font of their own.
    /// </summary>
    public static readonly SpriteFont Console = new SpriteFont(FontFamily.GenericMonospace.Name, 13);

    internal Font Font
    {
      get { return m_Font; }
    }

    private Font m_Font;
  }
}
