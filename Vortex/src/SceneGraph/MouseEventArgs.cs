using System;
using Vortex.Drawing;
using Vortex.Input;

namespace Vortex.SceneGraph
{
	/// <summary>
	/// Data for one mouse event on a scene element. Location is in the space of the element that
	/// receives it. The canceled flag starts false, and Cancel only sets it.
	/// </summary>
	public class MouseEventArgs
	{
		private Element m_Target;

		private MouseEventType m_EventType;
		private Vector2 m_Location;
		private MouseButton m_Button;

		private ModificationKeys m_ModKeys;

		private Boolean m_Canceled;

		public MouseEventArgs(Element target, MouseEventType eventType, Vector2 location, MouseButton button, ModificationKeys modKeys)
		{
			m_Target = target;

			m_EventType = eventType;
			m_Location = location;
			m_Button = button;
			m_ModKeys = modKeys;
		}

		public void Cancel()
		{
			m_Canceled = true;
		}

		public bool IsCanceled
		{
			get
			{
				return m_Canceled;
			}
		}

		public Element Target
		{
			get { return m_Target; }
		}

		public MouseEventType EventType
		{
			get { return m_EventType; }
		}

		public Vector2 Location
		{
			get { return m_Location; }
		}

		public MouseButton Button
		{
			get { return m_Button; }
		}

		public ModificationKeys ModKeys
		{
			get { return m_ModKeys; }
		}
	}
}
