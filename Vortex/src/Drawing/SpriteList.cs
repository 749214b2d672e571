/*
 * Holds an ordered, mutable list of sprites behind ISpriteCollection; attributes from Vortex.Data
 * mark its entity name, its constructors and its item handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vortex.Data;
using System.Collections;

namespace Vortex.Drawing
{
    [Entity("SpriteList")]
    public class SpriteList : ISpriteCollection, IEnumerable
    {
        private List<Sprite> m_List;

        [Constructor]
        public SpriteList()
        {
            m_List = new List<Sprite>();
        }

        [Constructor]
        public SpriteList([Param("copy-from")] SpriteList prototype)
        {
            // Copies the prototype's list, so later changes to either list don't affect the other,
            // though the sprites themselves are shared.
            m_List = new List<Sprite>(prototype.m_List);
        }

        public SpriteList(params Sprite[] sprites)
        {
            m_List = new List<Sprite>(sprites);
        }

        public List<Sprite> List
        {
            // Returns the inner list itself, so changes made through it change this collection.
            get { return m_List; }
        }

        [Handler("item")]
        public void Add([Param(Value=true)] Sprite sprite)
        {
            m_List.Add(sprite);
        }

        public void Remove(Sprite sprite)
        {
            // Removes only the first occurrence; a sprite not in the list is ignored.
            m_List.Remove(sprite);
        }

        public bool Contains(Sprite sprite)
        {
            return m_List.Contains(sprite);
        }

        public int Count
        {
            get { return m_List.Count; }
        }

        public int IndexOf(Sprite sprite)
        {
            return m_List.IndexOf(sprite);
        }

        public Sprite this[int index]
        {
            get { return m_List[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_List.GetEnumerator();
        }
    }
}
