/*
 * Builds a tree of scene nodes, each with a parent, an ordered child list and a local transform
 * made from location, rotation and scaling. Setting any of those three rebuilds a cached matrix,
 * which Draw pushes onto the canvas around the element's own drawing and its children, and which
 * FindElementAtPoint reverses to test points in local space. Input arrives through the Dispatch
 * methods, which run an overridable hook and then raise the matching public event. Hover, press
 * and focus are read from static Screen state rather than stored here, and Screen is told whenever
 * a child is detached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vortex.Drawing;
using Vortex.Input;

namespace Vortex.SceneGraph 
{
	/// <summary>
	/// Basic element of graphical scene
	/// </summary>
	public class Element
	{
		#region Members

		/// <summary>
		/// Written only by AddChild and RemoveChild; the Parent setter goes through them so both
		/// sides of the link stay in step.
		/// </summary>
		Element m_Parent;
		List<Element> m_Children = new List<Element>();
		string m_Name;
		
		Vector2 m_Location;
		float m_Rotation;
		Vector2 m_Scaling = Vector2.One;
		/// <summary>
		/// Rebuilt by the constructor and by every transform setter, so it is never stale after a
		/// change.
		/// </summary>
		Matrix2D m_Transformation;

		bool m_Enabled = true;
		/// <summary>
		/// When true the element itself is skipped by hit-testing, while its children can still be
		/// hit.
		/// </summary>
		bool m_Transient = false;
		bool m_Visible = true;
		bool m_Focusable = false;
		bool m_BubbleEvents = false;
		protected CursorType m_CursorType = CursorType.None;
		#endregion

		#region .ctor
		public Element()
		{
			UpdateMatrix();
		}

		#endregion 

		#region Children

		public IEnumerable<Element> Children
		{
			get { return m_Children; }
		}

		public int ChildrenCount
		{
			get { return m_Children.Count; }
		}

		public bool HasChildren
		{
			get { return m_Children.Count > 0; }
		}

		public Element this[int index]
		{
			get { return m_Children[index]; }
		}

		public Element Parent
		{
			get { return m_Parent; }
			// Setting the current parent again detaches and re-attaches, moving the element to the
			// end of the child list, so it draws last and is hit-tested first; null only detaches.
			set 
			{
				if (m_Parent != null)					// detach this element from old parent
				{
					m_Parent.RemoveChild(this);
				}
				if (value != null)						// attach this element to new parent
				{
					value.AddChild(this);
				}
			}
		}

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/// <summary>
		/// A child already under any parent, this one included, is detached first, so it is never
		/// listed twice and re-adding moves it to the end.
		/// </summary>
		public void AddChild(Element childElement)
		{
			if (childElement.Parent != null)		// detach element from its old parent
			{
				childElement.Parent.RemoveChild(childElement);
			}
			m_Children.Add(childElement);
			childElement.m_Parent = this;
		}

		public bool RemoveChild(Element childElement)
		{
			// Only a real child is detached and reported to Screen; for any other element this
			// returns false and changes nothing.
			if (m_Children.Remove(childElement))
			{
				childElement.m_Parent = null;
				Screen.NotifyElementIsOutOfGraph(childElement);
				return true;
			}
			return false;
		}

		public void RemoveAllChildren()
		{
			// Copied because RemoveChild edits m_Children during the loop.
			Element[] children = m_Children.ToArray();
			foreach (var child in children)
			{
				RemoveChild(child);
			}
		}
		#endregion

		#region Transformation

		public Vector2 Location
		{
			get { return m_Location; }
			set 
			{ 
				m_Location = value;
				UpdateMatrix();
			}
		}

		public Vector2 Scaling
		{
			get { return m_Scaling; }
			set
			{
				m_Scaling = value;
				UpdateMatrix();
			}
		}

		public float Rotation
		{
			get { return m_Rotation; }
			set
			{
				m_Rotation = value;
				UpdateMatrix();
			}
		}

		public Matrix2D Transformation
		{
			get { return m_Transformation; }
		}

		#endregion

		#region Methods

		private void UpdateMatrix()
		{
			Matrix2D scaling;
			Matrix2D.CreateScaling(m_Scaling, out scaling);

			Matrix2D rotation;				
			Matrix2D.CreateRotation(m_Rotation, out rotation);

			Matrix2D translation;
			Matrix2D.CreateTranslation(m_Location, out translation);
			
			// The product order fixes how the three parts combine; since matrix products don't
			// commute, changing it moves where the element and its children land.
			m_Transformation = scaling * rotation * translation;
		}

		#endregion

		#region Options

		public bool Visible
		{
			get { return m_Visible; }
			set { m_Visible = value; }
		}

		public bool Transient
		{
			get { return m_Transient; }
			set { m_Transient = value; }
		}

		public bool Enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool Focusable
		{
			get { return m_Focusable; }
			set { m_Focusable = value; }
		}

		public bool BubbleEvents
		{
			get { return m_BubbleEvents; }
			set { m_BubbleEvents = value; }
		}

		public CursorType CursorType
		{
			get { return m_CursorType; }
			set { m_CursorType = value; }
		}
		#endregion

		#region Spatial

		public virtual bool ContainsPoint(Vector2 point)
		{
			// Default hit area is an open 20 by 20 square around the local origin: (9.9, 0) hits,
			// (10, 0) does not.
			const float R = 10;
			return point.X > -R && point.X < R && point.Y > -R && point.Y < R;
		}

		public Element FindElementAtPoint(Vector2 point)
		{
			// An invisible element hides its whole subtree from hit-testing.
			if (!Visible) return null;

			// The point is taken into this element's local space and passed on, so each child
			// converts it once more into its own space.
			Vector2 p = m_Transformation.ReverseTransform(point);

			// Children are tested from last to first, matching the draw order in which later
			// children are painted on top.
			for (int i = ChildrenCount - 1; i >= 0; i--)
			{
				Element element = this[i].FindElementAtPoint(p);
				if (element != null) return element;
			}

			if (Transient) return null;

			return ContainsPoint(p) ? this : null;
		}

		#endregion

		#region Event Processing

		public virtual void Update(GameTime time)
		{
		}
		
		#region Drawing

		public virtual void Draw(Canvas2D canvas)
		{
			if(!Visible) return;

			// Push and pop bracket this element, so children draw in its space and siblings don't
			// inherit it; its own drawing comes first, so children appear over it.
			canvas.PushMatrix(ref m_Transformation);
			DrawSelf(canvas);
			DrawChildren(canvas);
			canvas.PopTransformation();
		}

		protected virtual void DrawSelf(Canvas2D canvas)
		{
			if (OnDraw != null)
			{
				OnDraw(this, new DrawElementEventArgs(canvas));
			}
		}

		protected virtual void DrawChildren(Canvas2D canvas)
		{
			foreach (var child in Children)
			{
				child.Draw(canvas);
			}
		}

		#endregion

		#region Input Events

		#region Protocol Methods
		/// <summary>
		/// Separates synchronous event handling method.
		/// </summary>
		/// <remarks>
		/// Synchronous processing is done first, so you got a 
		/// chance to prevent event from delegating to outer code
		/// by setting <c>eventArgs.Handled</c> to true.
		/// </remarks>
		/// <param name="eventArgs"></param>
		protected internal virtual void DispatchMouseEvent(MouseEventArgs eventArgs)
		{
			// The hook runs before subscribers; event types not listed here are ignored.
			switch (eventArgs.EventType)
			{
				case MouseEventType.MouseMove:
					MouseMove(eventArgs);
					if (OnMouseMove != null)
					{
						OnMouseMove(this, eventArgs);
					}
					break;

				case MouseEventType.MouseDown:
					MouseDown(eventArgs);
					if (OnMouseDown != null)
					{
						OnMouseDown(this, eventArgs);
					}
					break;
				case MouseEventType.MouseUp:
					MouseUp(eventArgs);
					if (OnMouseUp != null)
					{
						OnMouseUp(this, eventArgs);
					}
					break;
				case MouseEventType.Click:
					Click(eventArgs);
					if (OnClick != null)
					{
						OnClick(this, eventArgs);
					}
					break;
				case MouseEventType.DoubleClick:
					DoubleClick(eventArgs);
					if (OnDoubleClick != null)
					{
						OnDoubleClick(this, eventArgs);
					}
					break;
				case MouseEventType.MouseOver:
					MouseOver(eventArgs);
					if (OnMouseOver != null)
					{
						OnMouseOver(this, eventArgs);
					}
					break;
				case MouseEventType.MouseOut:
					MouseOut(eventArgs);
					if (OnMouseOut != null)
					{
						OnMouseOut(this, eventArgs);
					}
					break;
			}
		}

		protected internal virtual void DispatchKeyboardEvent(KeyboardEventArgs eventArgs)
		{
			switch (eventArgs.EventType)
			{ 
				case KeyboardEventType.KeyDown:
					KeyDown(eventArgs);
					if (OnKeyDown != null)
					{
						OnKeyDown(this, eventArgs);
					}
					break;
				case KeyboardEventType.KeyUp:
					KeyUp(eventArgs);
					if (OnKeyUp != null)
					{
						OnKeyUp(this, eventArgs);
					}
					break;
				case KeyboardEventType.Char:
				    Char(eventArgs);
				    if (OnChar != null)
				    {
				        OnChar(this, eventArgs);
				    }
				    break;
			}
		}

		protected internal virtual void DispatchFocusEvent(bool focused)
		{
			// True runs Focused then OnFocus; false runs Blurred then OnBlur.
			if (focused)
			{
				Focused();
				if (OnFocus != null)
				{
					OnFocus(this);
				}
			}
			else
			{
				Blurred();
				if (OnBlur != null)
				{
					OnBlur(this);
				}
			}
		}

		#endregion

		#region Hooks
		protected virtual void MouseMove(MouseEventArgs eventArgs) { }
		protected virtual void MouseDown(MouseEventArgs eventArgs) { }
		protected virtual void MouseUp (MouseEventArgs eventArgs) { }
		protected virtual void Click(MouseEventArgs eventArgs) { }
		protected virtual void DoubleClick(MouseEventArgs eventArgs) { }
		protected virtual void MouseOver(MouseEventArgs eventArgs) { }
		protected virtual void MouseOut(MouseEventArgs eventArgs) { }
		protected virtual void KeyDown(KeyboardEventArgs eventArgs) { }
		protected virtual void KeyUp(KeyboardEventArgs eventArgs) { }
		protected virtual void Char(KeyboardEventArgs eventArgs) { }
		protected virtual void Focused() { }
		protected virtual void Blurred() { }
		#endregion

		#region Events

		public event MouseEventHandler OnMouseOver;
		public event MouseEventHandler OnMouseOut;
		public event MouseEventHandler OnMouseMove;
		public event MouseEventHandler OnMouseDown;
		public event MouseEventHandler OnMouseUp;
		public event MouseEventHandler OnClick;
		public event MouseEventHandler OnDoubleClick;
		public event KeyboardEventHandler OnKeyDown;
		public event KeyboardEventHandler OnKeyUp;
		public event KeyboardEventHandler OnChar;
		public event EventHandler OnFocus;
		public event EventHandler OnBlur;

		public event DrawEventHandler OnDraw;

		#endregion

		#region Logical States

		public bool IsUnderCursor
		{
			// All four states compare against a single static Screen value, so at most one element
			// holds each state at a time.
			get { return this == Screen.ElementUnderCursor; }
		}

		public bool IsHovered
		{
			get { return this == Screen.HoveredElement; }
		}

		public bool IsPressed
		{
			get { return this == Screen.PressedElement;  }
		}

		public bool IsFocused
		{
			get { return this == Screen.FocusedElement; }
		}

		public MouseButton PressedWithButton
		{
			// None whenever this element is not the pressed one.
			get { return IsPressed ? Screen.PressedButton : MouseButton.None; }
		}

		public virtual ElementState VisualState
		{
			get
			{
				// Checks run in priority order, so an element both pressed and focused reports
				// Pressed, and a disabled one reports Disabled whatever else holds.
				if (!Enabled) return ElementState.Disabled;
				
				if (IsPressed) return ElementState.Pressed;
				
				if (IsHovered) return ElementState.Hovered;
				
				if (IsFocused) return ElementState.Focused;
				
				return ElementState.Normal;
			}
		}

		#endregion
	

		#endregion

		#endregion
	}
}
