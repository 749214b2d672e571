namespace Vortex.Drawing
{
  /// <summary>
  /// Indexed, read-only set of sprites.
  /// </summary>
  public interface ISpriteCollection
  {
    int Count { get; }

    Sprite this[int index] { get; }
  }

  /// <summary>
  /// Nine-slice sprite set cut from one texture.
  /// </summary>
  public interface ISpriteFrame3x3
  {
    Texture Texture { get; }
  }
}
