/*
 * Builds, by reflection, the mapping data for a type marked with EntityAttribute: its tag name,
 * its attributed constructors keyed by argument-name signature, and its attributed handler methods
 * keyed by handler signature. All parsing runs once in the constructor, and any mapping error
 * throws EntityMappingException there. So an existing instance holds a tag name that passed
 * IsValidTagName and at least one constructor. The loader later matches an XML node's attributes
 * to these keys through FindConstructor and FindHandler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vortex.Utils;
using System.Reflection;

namespace Vortex.Data
{
	public class EntityInfo
	{
		public EntityInfo(Type entityType)
		{
			m_entityType = entityType;
			
			m_constructors = new Dictionary<string, EntityConstructorInfo>();
			m_handlers = new Dictionary<string, EntityHandlerInfo>();
			
			Debug.Trace("Parsing EntityInfo for type '{0}' ...", EntityType.FullName);
			
			ParseEntityType();
			
			Debug.Trace("EntityInfo is created. Tag name <{2}>. {0} constructor(s), {1} handler(s)",
				m_constructors.Count, m_handlers.Count, TagName);
		}

		#region Properties

		public Type EntityType
		{
			get
			{
				return m_entityType;
			}
		}
		
		public string TagName
		{
			get
			{
				return m_tagName;
			}
		}
		
		#endregion

		#region Query methods
		
		/// <summary>
		/// Returns null rather than throwing when no constructor has this signature; the loader
		/// turns that into its own error.
		/// </summary>
		internal EntityConstructorInfo FindConstructor(string argNameSignature)
		{
			EntityConstructorInfo ctor = null;
			
			m_constructors.TryGetValue(argNameSignature, out ctor);
			
			return ctor;
		}
		
		internal EntityHandlerInfo FindHandler(string handlerSignature)
		{
			EntityHandlerInfo handler = null;
			
			m_handlers.TryGetValue(handlerSignature, out handler);
			
			return handler;
		}
		
		#endregion

		#region Parsing
		
		private void ParseEntityType()
		{
			// A type without the attribute is rejected outright; a null tag name becomes an empty
			// string before it is validated.
			EntityAttribute attribute = ReflectionHelper.GetAttribute<EntityAttribute>(EntityType);
			
			if (attribute != null)
			{
				m_tagName = ParseHelper.NullToEmptyStr(attribute.TagName);
				
				if (SecurityHelper.IsValidTagName(m_tagName))
				{
					// Constructors are parsed before handlers, so a type with bad constructors and
					// bad handlers reports the constructor error first.
					ParseConstructors();
				
					ParseHandlers();
				}
				else
				{
					throw new EntityMappingException("Type '{0}' is not properly mapped as [Entity]. Tag name '{1}' is not valid.",
						EntityType.FullName, m_tagName);
				}
			}
			else
			{
				throw new EntityMappingException("Type '{0}' is not properly mapped as [Entity]", EntityType.FullName);
			}
		}
		
		private void ParseConstructors()
		{
			// GetConstructors without binding flags returns public instance constructors only, so
			// an attributed non-public constructor is not picked up.
			ConstructorInfo[] ctors = EntityType.GetConstructors();
			
			foreach(ConstructorInfo ctor in ctors)
			{
				ConstructorAttribute ctorAttr = ReflectionHelper.GetAttribute<ConstructorAttribute>(ctor);
		
				if (ctorAttr != null)
				{
					EntityConstructorInfo info = new EntityConstructorInfo(ctor);
	
					String signature = info.Signature;
					
					if (m_constructors.ContainsKey(signature))
					{
						throw new EntityMappingException("Entity type '{0}' has duplicated constructors with argument name signature '{1}",
							EntityType.FullName, signature);
					}
	
					m_constructors.Add(signature, info);
				}
			}
			
			// At least one attributed constructor is required, because no XML node could otherwise
			// create this entity.
			if (m_constructors.Count < 1)
			{
				throw new EntityMappingException("Entity type '{0}' has no specified entity constructors. Should have at least one",
					EntityType.FullName);
			}
		}
		
		private void ParseHandlers()
		{
			// GetMethods returns public methods, inherited ones included; only those carrying
			// HandlerAttribute are kept.
			MethodInfo[] methods = EntityType.GetMethods();
			
			foreach (MethodInfo method in methods)
			{
				HandlerAttribute handlerAttr = ReflectionHelper.GetAttribute<HandlerAttribute>(method);
				
				if (handlerAttr != null)
				{
					string methodTagName = ParseHelper.NullToEmptyStr(handlerAttr.InnerTagName);
				
					// The tag name is validated before the generic and static checks, so an
					// invalid name is reported even for a method that would also fail those
					// checks.
					if (SecurityHelper.IsValidTagName(methodTagName))
					{
						if (method.IsGenericMethod)
						{
							throw new EntityMappingException("Handler methods can't be generic");
						}
						
						if (method.IsStatic)
						{
							throw new EntityMappingException("Handler methods can't be static");
						}
						
						EntityHandlerInfo info = new EntityHandlerInfo(methodTagName, method);
						
						String signature = info.Signature;
						
						if (m_handlers.ContainsKey(signature))
						{
							throw new EntityMappingException("Entity type '{0}' has duplicated handler method with argument name signature '{1}",
								EntityType.FullName, signature);
						}

						m_handlers.Add(signature, info);
					}
					else
					{
						throw new EntityMappingException("Tag name '{0}' specified for handler method '{1}' is not valid",
							methodTagName, method.Name);
					}
				}
			}
		}
		
		#endregion
		
		#region Data
		
		protected Type m_entityType;
		
		protected string m_tagName;
		
		Dictionary<string, EntityConstructorInfo> m_constructors;
		
		Dictionary<string, EntityHandlerInfo> m_handlers;
		
		#endregion
	}
}
