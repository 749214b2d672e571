using System;
using Vortex.Utils;

namespace Vortex.SceneGraph
{
	/// <summary>
	/// Delegate for <see cref="Element.OnTextChange"/>
	/// </summary>
	/// <param name="sender">element raised event</param>
    /// <param name="oldText">text before changing</param>
    /// <param name="newText">new element text</param>
	public delegate void TextChangedHandler(Element sender, string newText, string oldText);
}
