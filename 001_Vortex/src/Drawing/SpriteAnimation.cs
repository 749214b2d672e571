namespace Vortex.Drawing
{
	/// <summary>
	/// Animation playback completion event
	/// </summary>
	public delegate void AnimationCompleteEventHandler(SpriteAnimation sender);
}
