namespace Vortex.Drawing
{
  /// <summary>
  /// Sprites cut from one texture and laid out in columns and rows, stored row by row. Subclasses
  /// call Preinit and then fill m_sprites.
  /// </summary>
  public class SpriteGrid : ISpriteCollection
  {
    #region Initialization
    /// <summary>
    /// Stores the texture and makes room for columns * rows sprites. A region that reaches past the
    /// texture is clipped to the texture's extent.
    /// </summary>
    protected void Preinit(Texture texture, ref Rect region, int columns, int rows)
    {
      m_texture = texture;
      Rect extent = texture.Extent;
      region = new Rect(
        System.Math.Max(region.Left, extent.Left), System.Math.Max(region.Top, extent.Top),
        System.Math.Min(region.Right, extent.Right), System.Math.Min(region.Bottom, extent.Bottom));
      m_sprites = new Sprite[columns * rows];
    }
    #endregion

    #region Properties
    public Texture Texture
    {
      get { return m_texture; }
    }

    public int Count
    {
      get { return m_sprites.Length; }
    }

    public Sprite this[int index]
    {
      get { return m_sprites[index]; }
    }
    #endregion

    #region Data members
    protected Sprite[] m_sprites;
    private Texture m_texture;
    #endregion
  }
}
