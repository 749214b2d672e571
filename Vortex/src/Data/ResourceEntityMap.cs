/*
 * Registry of entity descriptions keyed by tag name, filled one type at a time or by scanning
 * loaded assemblies for types that carry exactly one Entity attribute. Adding a type whose tag is
 * already present replaces the earlier entry, and enumeration yields the stored descriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Vortex.Data
{
  public class ResourceEntityMap : System.Collections.Generic.IEnumerable<EntityInfo>
  {
    public ResourceEntityMap()
    {
      m_map = new Dictionary<string, EntityInfo>();
      m_typeMap = new Dictionary<Type, EntityInfo>();
    }

    public ResourceEntityMap(ResourceEntityMap prototype)
    {
      // New dictionaries are built, so later changes to either map do not affect the other, though
      // the EntityInfo objects are shared.
      m_map = new Dictionary<string, EntityInfo>(prototype.m_map);
      m_typeMap = new Dictionary<Type, EntityInfo>(prototype.m_typeMap);
    }

    public bool AddEntity<EntityType>()
    {
      return AddEntity(typeof(EntityType));
    }

    public bool AddEntity(Type type)
    {
      EntityInfo entityInfo = new EntityInfo(type);
      // Removing first lets Add succeed for a duplicate tag; the result is true only when an entry
      // was replaced.
      bool replaced = RemoveEntity(entityInfo.TagName);
      m_map.Add(entityInfo.TagName, entityInfo);
      return replaced;
    }

    public bool RemoveEntity(string tagName)
    {
      EntityInfo entityInfo = FindEntity(tagName);
      if (entityInfo != null)
      {
        m_map.Remove(tagName);
        m_typeMap.Remove(entityInfo.EntityType);
        return true;
      }
      return false;
    }

    public bool RemoveEntity<EntityType>()
    {
      // Builds a description only to learn the tag name for the type.
      EntityInfo entityInfo = new EntityInfo(typeof(EntityType));
      if (m_map.ContainsKey(entityInfo.TagName))
      {
        m_map.Remove(entityInfo.TagName);
        m_typeMap.Remove(entityInfo.EntityType);
        return true;
      }
      return false;
    }

    public EntityInfo FindEntity(string tagName)
    {
      if (tagName == null)
      {
        // A null tag throws here instead of reaching the dictionary; an unknown tag returns null.
        throw new ArgumentNullException("Argument 'tagName' can't be null");
      }

      EntityInfo entityInfo = null;
      m_map.TryGetValue(tagName, out entityInfo);
      return entityInfo;
    }

    public IEnumerator<EntityInfo> GetEnumerator()
    {
      return m_map.Values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return m_map.Values.GetEnumerator();
    }

    public void ScanEntities()
    {
      using (Debug.TraceUp("Scanning loaded assemblies for [Entity] types"))
      {
        System.Reflection.Assembly[] assemblyArray = System.AppDomain.CurrentDomain.GetAssemblies();
        foreach (System.Reflection.Assembly assembly in assemblyArray)
        {
          // When two scanned types share a tag, the one met last stays registered.
          Type[] types = assembly.GetTypes();
          foreach (Type type in types)
          {
            if (ReflectionHelper.HasSingleAttribute<EntityAttribute>(type))
            {
              AddEntity(type);
            }
          }
        }
      }
    }

    public bool IsEmpty
    {
      get { return m_map.Count == 0; }
    }

    #region Data members
    private Dictionary<string, EntityInfo> m_map;
    private Dictionary<Type, EntityInfo> m_typeMap;
    #endregion
  }
}
