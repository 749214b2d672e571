namespace Vortex.Drawing
{
	/// <summary>
	/// Animation playback completion event
	/// </summary>
	public delegate void AnimationCompleteEventHandler(SpriteAnimation sender);

	/// <summary>
	/// Sprite animation; its completion event reports the instance that finished.
	/// </summary>
	public class SpriteAnimation
	{
	}
}
