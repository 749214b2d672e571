/*
 * Splits one texture region into nine sprites around an inner rectangle (corners, edges and
 * centre) for stretchable frames. Each constructor supplies a texture and a source region, taken
 * from a sprite, from the whole texture extent or from an explicit rectangle. It hands them to
 * Initialize, which prepares a 3x3 grid in the base class and then fills its sprite array.
 */
using Vortex.Core;
using Vortex.Data;

namespace Vortex.Drawing
{
  /// <summary>
  /// Base class for 3x3 bitmap-set. Can be used for window frame skinning or text background
  /// </summary>
  [Entity("SpriteFrame3x3")]
  public class SpriteFrame3x3 : SpriteGrid, ISpriteFrame3x3
  {
    #region Constructors

    [Constructor]
    public SpriteFrame3x3(Sprite sprite, [Param("frame-width")] float frameWidth, [Param("frame-height")] float frameHeight)
    {
      Initialize(sprite.Texture, sprite.Region, frameWidth, frameHeight);
    }

    [Constructor]
    public SpriteFrame3x3(Texture texture, [Param("frame-width")] float frameWidth, [Param("frame-height")] float frameHeight)
    {
      Initialize(texture, texture.Extent, frameWidth, frameHeight);
    }

    [Constructor]
    public SpriteFrame3x3(Texture texture, Rect region, [Param("frame-width")] float frameWidth, [Param("frame-height")] float frameHeight)
    {
      Initialize(texture, region, frameWidth, frameHeight);
    }

    void Initialize(Texture texture, Rect srcRegion, float frameWidth, float frameHeight)
    {
      // The grid must be prepared before the array slots below are written; srcRegion is passed by
      // reference, so the edges used below are the ones Preinit leaves in it.
      base.Preinit(texture, ref srcRegion, 3, 3);

      m_frameWidth = frameWidth; 
      m_frameHeight = frameHeight;

      // Slots run row by row, with 0 to 2 along the top. With source edges 0,0,100,60 and an inner
      // region of 10,8,90,52, slot 0 spans 0..10 by 0..8, slot 4 spans 10..90 by 8..52 and slot 8
      // spans 90..100 by 52..60.
      Rect region = srcRegion.Deflate(frameWidth, frameHeight);

      m_sprites[0] = new Sprite(texture, new Rect(srcRegion.Left, srcRegion.Top, region.Left, region.Top));
      m_sprites[1] = new Sprite(texture, new Rect(region.Left, srcRegion.Top, region.Right, region.Top));
      m_sprites[2] = new Sprite(texture, new Rect(region.Right, srcRegion.Top, srcRegion.Right, region.Top));

      m_sprites[3] = new Sprite(texture, new Rect(srcRegion.Left, region.Top, region.Left, region.Bottom));
      m_sprites[4] = new Sprite(texture, new Rect(region.Left, region.Top, region.Right, region.Bottom));
      m_sprites[5] = new Sprite(texture, new Rect(region.Right, region.Top, srcRegion.Right, region.Bottom));

      m_sprites[6] = new Sprite(texture, new Rect(srcRegion.Left, region.Bottom, region.Left, srcRegion.Bottom));
      m_sprites[7] = new Sprite(texture, new Rect(region.Left, region.Bottom, region.Right, srcRegion.Bottom));
      m_sprites[8] = new Sprite(texture, new Rect(region.Right, region.Bottom, srcRegion.Right, srcRegion.Bottom));
    }

    #endregion

    #region Properties

    public float FrameWidth { get { return m_frameWidth; } }
    public float FrameHeight { get { return m_frameHeight; } }

    #region ISpriteFrame3x3 members
    Texture ISpriteFrame3x3.Texture
    {
      get
      {
        return base.Texture;
      }
    }

    #endregion

    #endregion

    #region Data members
    private float m_frameWidth;
    private float m_frameHeight;
    #endregion
  }
}
