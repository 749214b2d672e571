using System;

namespace Vortex.SceneGraph
{
	/// <summary>
	/// Mouse event types enum
	/// </summary>
	public enum MouseEventType
	{
		/// <summary>
		/// No event stored
		/// </summary>
		None, 

		/// <summary>
		/// Simple mouse motion
		/// </summary>
		MouseMove, 

		/// <summary>
		/// Mouse button press
		/// </summary>
		MouseDown, 

		/// <summary>
		/// Mouse button release
		/// </summary>
		MouseUp,		
		
		/// <summary>
		/// Mouse click - generated when mouse button is pressed and released without moving mouse cursor
		/// </summary>
		Click,
		
		/// <summary>
		/// Mouse double click - occurs when mouse button is pressed and released twice in short period of time and not moving mouse cursor
		/// </summary>
		DoubleClick,

		/// <summary>
		/// Mouse over event - generated when mouse cursor moves over element
		/// </summary>
		MouseOver,

		/// <summary>
		/// Mouse out event  - generated when mouse cursor moves out from element bounds
		/// </summary>
		MouseOut,
        
        /// <summary>
        /// Mouse wheel event
        /// </summary>
        MouseWheel
	}

	/// <summary>
	/// Keyboard event types enum
	/// </summary>
	public enum KeyboardEventType
	{
		/// <summary>
		/// No event stored
		/// </summary>
		None, 

		/// <summary>
		/// Keyboard key press event
		/// </summary>
		KeyDown, 

		/// <summary>
		/// Keyboard key release event
		/// </summary>
		KeyUp,

		/// <summary>
		/// Character input event, raised after <see cref="KeyDown"/> event
		/// </summary>
		Char,		
	}

	/// <summary>
	/// Delegate for element mouse event
	/// </summary>
	public delegate void MouseEventHandler(Element sender, MouseEventArgs args);

	/// <summary>
	/// Delegate for element keyboard event
	/// </summary>
	public delegate void KeyboardEventHandler(Element sender, KeyboardEventArgs args);
}
