namespace Vortex.Core
{
	/// <summary>
	/// Time event delegate - <see cref="Time.OnEvent"/> 
	/// </summary>
	/// <param name="e">Event data</param>
	public delegate void TimeEventHandler( TimeEvent e );
}
