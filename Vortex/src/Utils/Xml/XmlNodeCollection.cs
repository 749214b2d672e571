/*
 * Holds a list of XML nodes and keeps each node's OwningCollection pointing back at the collection
 * that holds it. Add first detaches a node from its previous collection, and Remove and Clear
 * reset the back-pointer. The search and export methods walk nodes recursively through their
 * Children collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Vortex.Utils.Xml
{
	public class XmlNodeCollection : ICollection<XmlNode>
	{
		private XmlNode m_owner;
		private List<XmlNode> m_container = new List<XmlNode>();
	
		public XmlNodeCollection()
		{
  
		}
	
		public XmlNodeCollection(XmlNode owner)
		{
  			m_owner = owner;
		}

		public XmlNode this[int index]
		{
			get
			{
				return m_container[index];
			}
		}
		
		public XmlNode Owner
		{
			get
			{
				return m_owner;
			}
		}
		
		public List<XmlNode> FindAll(Predicate<XmlNode> match)
		{
			return m_container.FindAll(match);
		}
		
		public List<XmlNode> GetElementsByTagName(String name)
		{
			var retVal = new List<XmlNode>();
			
			// A null or empty name, or an empty collection, gives an empty list.
			if ((String.IsNullOrEmpty(name) == false) && (IsEmpty == false))
			{
				// Depth-first: a node whose Name matches is added and its own children are not
				// searched, while a node that does not match is searched below. So a match nested
				// inside another match is skipped.
				Action<XmlNode> action = item => {
					if (name.Equals(item.Name))
					{
						retVal.Add(item);
					}
					else
					{
						retVal.AddRange(item.Children.GetElementsByTagName(name));
					}
				};
				
				m_container.ForEach(action);
			}
				
			return retVal;
		}

		#region ICollection<XmlNode> Members


		public bool IsEmpty
		{
			get
			{
				return m_container.Count == 0;
			}
		}
		
		public void Add(XmlNode item)
		{
			if (item != null)
			{
				// Re-adding a node already held here removes it and appends it again, moving it to
				// the end.
				if (item.OwningCollection != null)
				{
					item.OwningCollection.Remove(item);
				}
				
				m_container.Add(item);
				item.OwningCollection = this;
			}
			else
			{
				throw new ArgumentNullException("Can't add null XML Node");
			}
		}

		public void Clear()
		{
			foreach (XmlNode node in m_container)
			{
				node.OwningCollection = null;
			}
			
			m_container.Clear();
		}

		public bool Contains(XmlNode item)
		{
			if (item != null)
			{
				return m_container.Contains(item);
			}
			
			return false;
		}

		public void CopyTo(XmlNode[] array, int arrayIndex)
		{
			m_container.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get
			{
				return m_container.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public bool Remove(XmlNode item)
		{
			// The back-pointer is cleared only when the node was actually in this list.
			if ((item != null) && (m_container.Remove(item)))
			{
				item.OwningCollection = null;
			
				return true;
			}
			
			return false;
		}

		#endregion

		#region IEnumerable<XmlNode> Members

		public IEnumerator<XmlNode> GetEnumerator()
		{
			return m_container.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_container.GetEnumerator();
		}

		#endregion
		
		#region Xml Export Functionality

        public string ToXml()
        {
            return ToXml(0);
        }
        
        public string ToXml(int level)
        {
            StringBuilder sb = new StringBuilder();
            
            foreach (XmlNode node in m_container)
            {
                sb.Append(node.ToXml(level));
                // Each node's XML at the given level is followed by a newline, the last one
                // included.
                sb.Append("\n");
            }
            
            return sb.ToString();
        }
        #endregion
	}
}
