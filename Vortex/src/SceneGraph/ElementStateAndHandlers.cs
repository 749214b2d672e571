using System;

namespace Vortex.SceneGraph
{
	/// <summary>
	/// Delegate to element visual state perform event
	/// </summary>
	public delegate void DrawEventHandler(Element sender, DrawElementEventArgs eventArgs);

	/// <summary>
	/// Delegate to element visual state initiating event
	/// </summary>
	/// <param name="sender">Object of raised event</param>
	public delegate void EventHandler(Element sender);

    /// <summary>
    /// UI Element states enumeration.
    /// </summary>
    public enum ElementState
    {
        /// <summary>
        /// Element is just usual visible
        /// </summary>
        Normal,
        /// <summary>
        /// Element has mouse cursor over it
        /// </summary>
        Hovered,
        /// <summary>
        /// Element has focus right now (ready to accept keyboard events)
        /// </summary>
        Focused,
        /// <summary>
        /// Element is pressed right now
        /// </summary>
        Pressed,
        /// <summary>
        /// Element is disabled
        /// </summary>
        Disabled
    }
}
