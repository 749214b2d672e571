/*
 * Carries one keyboard event for a scene element: the target, event type, virtual key, character
 * and modifier keys, all fixed at construction.
 */
using System;
using Vortex.Input;

namespace Vortex.SceneGraph
{
	public class KeyboardEventArgs
	{
		private Element m_Target;

		private KeyboardEventType m_EventType;
		private VirtualKey m_Key;

		private Char m_Char;
		
		private ModificationKeys m_ModKeys;
		
		private Boolean m_Canceled;
	
		public KeyboardEventArgs(Element target, KeyboardEventType eventType,VirtualKey key, Char charCode, ModificationKeys modKeys)
		{
			m_Target = target;
			
			m_EventType = eventType;
			m_Key = key;
			m_Char = charCode;
			m_ModKeys = modKeys;
		}
		
		/// <summary>
		/// Cancellation is one-way: nothing in this class clears the flag once Cancel has been
		/// called.
		/// </summary>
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
		
		public KeyboardEventType EventType
		{
			get { return m_EventType; }
		}
		
		public VirtualKey Key
		{
			get { return m_Key; }
		}
		
		public Char Char
		{
			get { return m_Char; }
		}
		
		public ModificationKeys ModKeys
		{
			get { return m_ModKeys; }
		}
	}
}
