namespace Vortex.Drawing
{
  /// <summary>
  /// A sprite placed in the scene. Canvas2D.DrawObject draws it centred on Position.
  /// </summary>
  public class SpriteObject
  {
    public Vector2 Position { get; set; }

    /// <summary>
    /// Nothing is drawn while this is null.
    /// </summary>
    public Sprite Sprite { get; set; }
  }
}
