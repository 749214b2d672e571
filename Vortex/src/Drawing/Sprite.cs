using Vortex.Data;

namespace Vortex.Drawing
{
  /// <summary>
  /// A region of a texture, drawn as one picture.
  /// </summary>
  [Entity("Sprite")]
  public class Sprite
  {
    [Constructor]
    public Sprite(Texture texture, Rect region)
    {
      m_Texture = texture;
      m_Region = region;
    }

    public Texture Texture
    {
      get { return m_Texture; }
    }

    public Rect Region
    {
      get { return m_Region; }
    }

    #region Data members
    private Texture m_Texture;
    private Rect m_Region;
    #endregion
  }
}
