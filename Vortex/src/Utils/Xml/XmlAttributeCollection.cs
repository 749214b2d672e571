using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Vortex.Utils.Xml
{
    /// <summary>
    /// Implements a collection of XmlAttribute objects
    /// </summary>
    public class XmlAttributeCollection : ICollection<XmlAttribute>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlAttributeCollection"/> class.
        /// </summary>
        public XmlAttributeCollection()
        {
            // Attributes are keyed by name with the default string comparer, so lookups here are
            // case-sensitive, unlike XmlNode.Is.
            m_container = new Dictionary<string, XmlAttribute>();
        }

        Dictionary<string, XmlAttribute> m_container;

        /// <summary>
        /// Attribute value getter/setter
        /// </summary>
        /// <param name="attrName">The attribute name.</param>
        /// <returns>The 'attrName' attribute value.</returns>
        /// <exception cref="ArgumentException">If Name is null or empty</exception>
        /// <exception cref="ArgumentException">If Value is null</exception>
        public string this[string attrName]
        {
            get
            {
                // Returns null for a missing attribute or a null or empty name; it does not throw.
                return GetAttributeValue(attrName);
            }
            set
            {
                // Assigning goes through Add, so it replaces any existing value and throws
                // ArgumentException for a null or empty name.
                Add(attrName, value);
            }
        }

        /// <summary>
        /// Finds the attribute with specified name.
        /// </summary>
        /// <param name="attrName">Name of the attribute.</param>
        /// <returns>Attribute object, if attribute is not found - method returns null</returns>
        public XmlAttribute GetAttribute(string attrName)
        {
            // check
            if (!string.IsNullOrEmpty(attrName))
            {
                // A null or empty name returns null here instead of throwing, unlike Contains.
                XmlAttribute attr = null;
                m_container.TryGetValue(attrName, out attr);
                return attr;
            }
            return null;
        }

        /// <summary>
        /// Gets the attribute value.
        /// </summary>
        /// <param name="attrName">Name of the attribute.</param>
        /// <returns></returns>
        public string GetAttributeValue(string attrName)
        {
            XmlAttribute attr = GetAttribute(attrName);
            // return result
            return attr != null ? attr.Value : null;
        }

        /// <summary>
        /// Determines whether a the specified attribute is in the collection
        /// </summary>
        /// <param name="attrName">Name of the attribute.</param>
        /// <returns>
        /// 	<c>true</c> if specified attribute is defined; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentException">If Name is null or empty</exception>
        public bool Contains(string attrName)
        {
            // check
            if (!string.IsNullOrEmpty(attrName))
            {
                return m_container.ContainsKey(attrName);
            }
            // Unlike GetAttribute and Remove, this throws for a null or empty name, and every Add
            // relies on that check.
            throw new ArgumentException("Attribute name can't be null or empty");
        }

        /// <summary>
        /// Adds the specified attribute name to the collection.
        /// </summary>
        /// <param name="attrName">Name of the attribute.</param>
        /// <param name="value">The attribute value (can't be null)</param>
        /// <returns>true if overwrite is occured, else - false</returns>
        /// <exception cref="ArgumentException">Value is null</exception>
        public bool Add(string attrName, string value)
        {
            // The check runs first, so a null or empty name throws before anything is removed. An
            // existing entry is removed and replaced, and true reports the replacement.
            bool hasAttribute = Contains(attrName);
            if (hasAttribute)
            {
                m_container.Remove(attrName);
            }
            m_container.Add(attrName, new XmlAttribute(attrName, value));
            return hasAttribute;
        }

        /// <summary>
        /// Removes the specified attribute.
        /// </summary>
        /// <param name="attrName">Name of the attribute.</param>
        /// <returns>
        /// true if item is successfully removed; otherwise, false. This method also returns false if item was not found in the original collection. 
        /// </returns>
        public bool Remove(string attrName)
        {
            if (!string.IsNullOrEmpty(attrName))
            {
                // A null or empty name, or a name that is not present, returns false.
                return m_container.Remove(attrName);
            }
            return false;
        }

        /// <summary>
        /// Determines whether this instance is empty.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEmpty
        {
            get
            {
                return m_container.Count == 0;
            }
        }
        #region ICollection<XmlAttribute> Members

        public void Add(XmlAttribute item)
        {
            // Replacement works the same as in Add(string, string) and is keyed by item.Name.
            if (item != null)
            {
                bool hasAttribute = Contains(item.Name);
                if (hasAttribute)
                {
                    m_container.Remove(item.Name);
                }
                m_container.Add(item.Name, item);
            }
            else
                throw new ArgumentNullException("Can't add 'null' attribute to collection");
        }

        public void Clear()
        {
            m_container.Clear();
        }

        public bool Contains(XmlAttribute item)
        {
            // ContainsValue scans every entry, so this is linear in Count and matches according to
            // XmlAttribute's equality.
            return item != null && m_container.ContainsValue(item);
        }

        public void CopyTo(XmlAttribute[] array, int arrayIndex)
        {
            // Attributes are copied in the dictionary's enumeration order.
            m_container.Values.CopyTo(array, arrayIndex);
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

        public bool Remove(XmlAttribute item)
        {
            // check
            if (item != null)
            {
                // Removal is by name, so any attribute with this name is removed, even when it is
                // a different instance with a different value.
                return Remove(item.Name);
            }
            return false;
        }

        #endregion

        #region IEnumerable<XmlAttribute> Members

        public IEnumerator<XmlAttribute> GetEnumerator()
        {
            return m_container.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_container.Values.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Returns the collection as one liner in xml
        /// </summary>
        /// <returns>
        /// String with xml representation (attribute="value" for each defined attribute)
        /// </returns>
        public virtual string ToXml()
        {
            StringBuilder builder = new StringBuilder();
            
            // Each attribute is prefixed with a space, so the output can follow the tag name
            // directly, as in <node a="1" b="2". An empty collection yields an empty string.
            foreach (var attr in m_container.Values)
            {
                builder.Append(" ");
                builder.Append(attr.ToXml());
            }
            return builder.ToString();
        }

        /// <summary>
        /// Function determine if attribute collection contains only predefined attributes
        /// </summary>
        /// <param name="args">Required attribute names</param>
        /// <returns>True if attribute collection contains only predefined attributes, else - false</returns>
        public bool ContainsExactly(params string[] args)
        {
            // An empty argument list matches only an empty collection. A null or empty name in the
            // arguments throws through Contains.
            if (Count == args.Length)
            {
                foreach (string name in args)
                {
                    if (!Contains(name))
                        return false;
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Function determine if attribute collection contains at least predefined attributes
        /// </summary>
        /// <param name="args">Required attribute names</param>
        /// <returns>True if attribute collection contains at least predefined attributes, else - false</returns>
        public bool ContainsAll(params string[] args)
        {
            // An empty argument list returns true, and attributes that are not listed are allowed.
            foreach (string name in args)
            {
                if (!Contains(name))
                    return false;
            }
            return true;
        }
    }
}
