/*
 * Gives an element a size from which its bounds and its hit area are derived.
 */
using System;
using System.Linq;
using Vortex.Drawing;

namespace Vortex.SceneGraph.Gui 
{
	/// <summary>
	/// This class implements basic Gui element.
	/// </summary>
	public class Widget : Element
	{
		Rect m_Margin;
		Vector2 m_Size;

		public Rect Margin
		{
			get { return m_Margin; }
			set { m_Margin = value; }
		}

		public Rect Bounds
		{
			get { return Rect.FromPoint(Location, Size); }
			set 
			{
				// Location becomes the rectangle's center and both setters run, so the transform
				// matrix is rebuilt.
				Location = value.Center;
				Size = value.SizeVector;
			}
		}

		public Rect RelativeBounds
		{
			get { return Rect.FromPoint(Vector2.Zero, Size); }
		}

		public Vector2 Size
		{
			get { return m_Size; }
			set 
			{
				m_Size = value;
				SizeChanged(value);
			}
		}

		#region Overriden Functions

		public override bool ContainsPoint(Vector2 point)
		{
			// Hit-testing uses the size-based local rectangle in place of Element's fixed square.
			return RelativeBounds.Contains(point);
		}

		#endregion

		#region Event Handling

		protected void SizeChanged(Vector2 newSize)
		{
		}

		#endregion
	}
}
