/*
 * Reads XML content files into a ResourceContext. Load parses a file and checks its single root
 * tag, then ParseNodes dispatches namespace, constant, include and object-update tags and treats
 * every other tag as an entity to construct. An entity is built by matching its attribute names to
 * an EntityInfo constructor signature and resolving each argument through constants and the
 * context's expression resolver. Property and handler child tags are then applied to it. Two
 * stacks carry state through nested calls: namespaces prefix the registered ids and directories
 * anchor relative paths, so an include is loaded in the middle of its parent's walk.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System;
using Vortex.IO;
using Vortex.Utils.Xml;
using Vortex.Utils;

namespace Vortex.Data
{
	public class ResourceContextLoader
	{	
		#region Constructors
		
		internal ResourceContextLoader(ResourceContext context)
		{
			m_Context = context;
			
			UpdateNamespacePath();
		}
		
		#endregion
		
		#region Utils
		
		protected static ResourceEntityMap EntityMap
		{
			get
			{
				return m_entityMap;
			}
		}
		
		protected ConstantMap ConstantMap
		{
			get
			{
				return m_ConstantMap;
			}
		}
		
		#endregion
		
		public void Load(String fileName)
		{
			ResourceFile contentFile = new ResourceFile(fileName);
			
			// The entity map is static: it is scanned only on the first Load of any loader and
			// then shared by every later loader.
			if (m_entityMap == null)
			{
				m_entityMap = new ResourceEntityMap();
				
				m_entityMap.ScanEntities();
			}
			
			// Only the first file loaded keeps its name here, so objects from included files are
			// registered in the context under this main file name.
			if (m_MainFileName == null)
			{
				m_MainFileName = fileName;
			}
			
			// The directory of the file being read is pushed before parsing, so ResolvePath
			// resolves paths in this file, including nested includes, against it.
			m_DirectoryStack.Push(contentFile.DirectoryPath);
			
			Debug.Important("Loading content file '{0}'", fileName);
			
			using (Debug.TraceUp())
			{
				using (Stream stream = contentFile.GetStream())
				{
					System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stream);
					// With no resolver, the reader fetches no external resources, such as DTDs or
					// external entities, that the file refers to.
					reader.XmlResolver = null;
					
					XmlDocument doc = new XmlDocument(reader);
					
					LoadContent(doc);
				}
				
				m_DirectoryStack.Pop();
			}
		}

		#region Private methods
		
		private void LoadContent(XmlDocument document)
		{
			// Anything other than exactly one root node, or a root other than the content tag, is
			// rejected.
			if (document.Nodes.Count == 1)
			{
				XmlNode node = document.Nodes[0];
				
				if (node.Is(Constants.CONTENT_TAGNAME))
				{
					ParseNodes(node.Children);
				}
				else
				{
					throw new ContentLoadException("Root tag-node for content file should be <{0}>", Constants.CONTENT_TAGNAME);
				}
			}
			else
			{
				throw new ContentLoadException("Xml document contains more than one root node");
			}
		}
		
		private void ParseNodes(XmlNodeCollection nodes)
		{
			foreach (XmlNode contextNode in nodes)
			{
				using (Debug.TraceUp("Processing tag <{0}{1}>{2}</{0}> ...", contextNode.FullName, contextNode.Attributes.ToXml(),
					                 ParseHelper.NullToEmptyStr(contextNode.Value)))
				try
				{
					if (contextNode.Is(Constants.NAMESPACE_TAGNAME))
					{
						NamespaceInfo ns = ParseHelper.ParseNamespace(contextNode);
						
						// Namespace children are parsed between entering and leaving, so ids
						// declared inside get the extended prefix.
						EnterNamespace(ns);
						
						ParseNodes(contextNode.Children);
						
						LeaveNamespace();
					}
					else if (contextNode.Is(Constants.CONST_TAGNAME))
					{
						ConstantInfo constInfo = ParseHelper.ParseConstant(contextNode);
						
						Debug.Details("Set constant (name = '{0}', value = '{1}')", constInfo.Name, constInfo.Value);
						
						ConstantMap.Add(constInfo);
					}
					else if (contextNode.Is(Constants.INCLUDE_TAGNAME))
					{
						IncludeInfo include = ParseHelper.ParseInclude(contextNode);
						
						DoInclude(include);
					}
					else if (contextNode.Is(Constants.OBJECT_UPDATE_TAGNAME))
					{
						InitializeObject(contextNode);
					}
					else
					{
						ResolveContextEntity(contextNode);
					}
				}
				catch (Exception ex)
				{					
					// Every failure, including one already wrapped at a nested level, is wrapped
					// again with this tag's name and source position, so the message builds
					// outward from the innermost failing tag.
					string failureCause = String.Format("Resource loading failed.\n\nError processing tag <{0}> @ {1}\n\nCause: {2}",
						contextNode.FullName, contextNode.SourceInfo.ToString(), ex.Message);
					
					throw new ContentLoadException(ex, failureCause);
				}
			}
		}
		
		private void DoInclude(IncludeInfo info)
		{
			using (Debug.TraceUp(">>> Including other context (file-path = '{0}')", info.FileName))
			{
				// The include path is resolved against the including file's directory before
				// recursing; the nested Load pushes and pops its own directory.
				Load(ResolvePath(info.FileName));
				
				Debug.Trace("<<< Include end");
			}
		}
		
		private void EnterNamespace(NamespaceInfo ns)
		{			
			Debug.Important("Entering namespace (name = '{0}')", ns.Name);
			
			m_NamespaceStack.Push(ns);
			
			UpdateNamespacePath();
		}
		
		private void LeaveNamespace()
		{
			m_NamespaceStack.Pop();
			
			UpdateNamespacePath();
			Debug.Important("Leaving namespace");
		}
		
		private void UpdateNamespacePath()
		{
			// Stack enumeration runs from the most recently entered namespace outward, so entering
			// 'a' and then 'b' yields 'b:a:'; with no namespace the path is empty.
			if (m_NamespaceStack.Count > 0)
			{				
				StringBuilder sb = new StringBuilder();
				
				foreach (NamespaceInfo ns in m_NamespaceStack)
				{
					sb.Append(ns.Name + ":");
				}
				
				m_NamespacePath = sb.ToString();
			}
			else
			{
				m_NamespacePath = "";
			}
		}
		
		protected string ResolvePath(String path)
		{
			// Null or empty paths throw; absolute paths pass through unchanged, and app-base
			// relative paths are escaped by SecurityHelper.
			if (String.IsNullOrEmpty(path))
			{
				throw new ArgumentException("Invalid file path is specified");
			}
			
			if (SecurityHelper.IsAbsolutePath(path))
			{
				return path;
			}
			else if (SecurityHelper.IsAppBaseRelativePath(path))
			{
				return SecurityHelper.EscapeAppBaseRelativePath(path);
			}
			
			string directory = m_DirectoryStack.Peek();
			
			if (String.IsNullOrEmpty(directory))
			{
				return path;
			}
			else
			{
				return directory + "\\" + path;
			}
		}
		
		protected string NamespacePath
		{
			get
			{
				return m_NamespacePath;
			}
		}
			
		#endregion
		
		#region Initialization Helpers
		
		private void InitializeObject(XmlNode node)
		{
			// The update tag must carry exactly one attribute, the name of an object already in
			// the context, and only property child tags are allowed.
			if (node.Attributes.Contains(Constants.NAME_ATTRIBUTE) && (node.Attributes.Count == 1))
			{
				String objName = node.Attributes[Constants.NAME_ATTRIBUTE];
				
				if (SecurityHelper.IsValidObjectId(objName))
				{
					Object obj = m_Context.Get(objName);
					
					if (obj != null)
					{
						foreach (XmlNode subNode in node.Children)
						{
							if ((Constants.PROPERTY_TAGNAME.Equals(subNode.FullName)) ||
							    (Constants.PROPERTY_ALT_TAGNAME.Equals(subNode.FullName)))
							{								
								ResolveProperty(obj, subNode);
							}
							else
							{
								throw new ResourceContextFileParseException("Object initializer support only property tags");
							}
						}
					}
					else
					{
						throw new ResourceContextFileParseException("Object with name '{0}' is not found in current context", objName);
					}
				}
				else
				{
					throw new ResourceContextFileParseException("Object name '{0}' is invalid", objName);
				}
			}
			else
			{
				throw new ResourceContextFileParseException("'Tag <object> should have only one attribute 'name'");
			}
		}
		
		#endregion
			
		#region Core
		
		private void ResolveContextEntity(XmlNode node)
		{			
			string id = node.Attributes[Constants.ID_ATTRIBUTE];
			
			if (String.IsNullOrEmpty(id))
			{
				// An unnamed entity gets the prefix plus a static counter shared by all loaders,
				// so generated ids stay distinct across loaders.
				id = Constants.UNNAMED_ENTITYID_PREFIX + m_UnnamedObjectsCounter++;
			}
			else if (!SecurityHelper.IsValidLocalObjectId(id))
			{
				throw new ResourceContextFileParseException("'{0}' is not valid object id", id);
			}
			
			// Ids are registered with the current namespace prefix; for example, path 'ui:' and id
			// 'button' give 'ui:button'.
			String fullId = NamespacePath + id;
			
			object entity = ResolveEntity(node);
						
			m_Context.Add(fullId, entity, m_MainFileName);
						
			Debug.Details("    Created object (id = '{0}', type = '{1}')", fullId, entity.GetType().FullName);
		}
		
		private object ResolveEntity(XmlNode node)
		{			
			EntityInfo entity = EntityMap.FindEntity(node.FullName);

			if (entity != null)
			{
				// A node with exactly two attributes, one of them the reference attribute, refers
				// to an existing object of the entity type instead of creating a new one, and it
				// must have no inner tags or text.
				if ((node.Attributes.Count == 2) && (node.Attributes.Contains(Constants.REF_ATTRIBUTE)))
				{
					if (node.IsEmpty == false)
					{
						throw new ResourceContextFileParseException("Entity reference tag construction contains inner tags or tag text");
					}
					
					string reference = node.Attributes[Constants.REF_ATTRIBUTE];
					
					return ResolveExpression(entity.EntityType, reference, true);
				}
				else
				{
					// The constructor key comes from the node's attribute names, with the '-ref'
					// suffix and the id attribute passed to the helper; if nothing matches, the
					// call throws.
					string argNameSignature = ParseHelper.MakeNameSignature(node.Attributes, SERVICE_PARAM_SUFFIXES, Constants.ID_ATTRIBUTE);
				
					EntityConstructorInfo constructor = entity.FindConstructor(argNameSignature);
					
					if (constructor != null)
					{
						object[] args = ResolveArguments(constructor.Arguments, node);
						
						object instance = constructor.CreateObject(args);
						
						using (Debug.TraceUp())
						{
							// Child tags are applied only after construction, since property
							// setters and handler methods need the instance.
							PostInitObject(node, entity, instance);
						}
					
						return instance;
					}
					else
					{
						throw new ResourceContextFileParseException("Can't find constructor with name signature '{0}' for type '{1}'",
							argNameSignature, entity.EntityType.FullName);
					}
				}
			}
			else
			{
				throw new ResourceContextFileParseException("No entity type associated with tag name '{0}'", node.FullName);
			}
		}
		
		private void PostInitObject(XmlNode node, EntityInfo entityInfo, object obj)
		{
			foreach (XmlNode subNode in node.Children)
			{
				// A property tag, in either spelling, sets a property; any other child tag is
				// treated as a handler call.
				if ((Constants.PROPERTY_TAGNAME.Equals(subNode.FullName)) ||
				    (Constants.PROPERTY_ALT_TAGNAME.Equals(subNode.FullName)))
				{
					ResolveProperty(obj, subNode);
				}
				else
				{
					ResolveHanlder(obj, entityInfo, subNode);
				}
			}
		}
		
		private void ResolveHanlder(object obj, EntityInfo entityInfo, XmlNode node)
		{
			// The handler key combines the child's tag name with its attribute-name signature,
			// matching the keys EntityInfo built from HandlerAttribute methods.
			string handlerSignature = EntityHandlerInfo.MakeHandlerSignature(node.FullName,
					ParseHelper.MakeNameSignature(node.Attributes, SERVICE_PARAM_SUFFIXES));
			
			EntityHandlerInfo handlerInfo = entityInfo.FindHandler(handlerSignature);
			
			if (handlerInfo != null)
			{
				object[] args = ResolveArguments(handlerInfo.Arguments, node);
					
				handlerInfo.Invoke(obj, args);
				
				Debug.Details("Resolving handler <{0}{1}>{2}</{0}", node.FullName, node.Attributes.ToXml(), node.IsEmpty ? "" : "...");
			}
			else
			{
				throw new ResourceContextFileParseException("Can't find proper entity handler for tag <{0}>", node.FullName);
			}
		}
		
		private void ResolveProperty(object obj, XmlNode subNode)
		{
			string name = subNode.Attributes[Constants.NAME_ATTRIBUTE];
			
			if (SecurityHelper.IsValidPropertyName(ParseHelper.NullToEmptyStr(name)))
			{
				PropertyInfo prop = obj.GetType().GetProperty(name);
						
				if (prop == null)
				{
					throw new ResourceContextFileParseException("Property '{0}' doesn't exist for type '{1}'", name, obj.GetType().FullName);
				}
				
				object arg = null;
				
				// A property takes its value from exactly one source: the reference attribute, the
				// value attribute or the tag's content. Having both attributes, or an attribute
				// together with content, throws.
				bool isResource = subNode.Attributes.Contains(Constants.REF_ATTRIBUTE);
				bool isValue = subNode.Attributes.Contains(Constants.VALUE_ATTRIBUTE);
				
				if (isResource || isValue)
				{
					if ((isResource && (isValue)) || (subNode.IsEmpty == false))
					{
						throw new ResourceContextFileParseException("Ambiguous between property value specification");
					}
					
					string originalExpression = isResource ? subNode.Attributes[Constants.REF_ATTRIBUTE] :
															 subNode.Attributes[Constants.VALUE_ATTRIBUTE];
					
					arg = ResolveExpression(prop.PropertyType, originalExpression, isResource);
				}
				else
				{
					object value = ResolveValueArgument(subNode);
					
					// A content value that already fits the property type, such as a nested
					// entity, is assigned directly; a string is parsed as an expression for that
					// type, and anything else throws.
					if (prop.PropertyType.IsInstanceOfType(value))
					{
						arg = value;
					}
					else if (value.GetType().Equals(typeof(string)))
					{
						arg = ResolveExpression(prop.PropertyType, (string)value, false);
					}
					else
					{
						throw new ResourceContextFileParseException("Property '{0}' with type '{1}' can be initialized with object of type '{2}'",
							name, prop.PropertyType.FullName, value.GetType().FullName);
					}
				}
				
				prop.SetValue(obj, arg, null);
			}
			else
			{
				throw new ResourceContextFileParseException("Property name is not specified");
			}
		}
		
		private object[] ResolveArguments(ArgumentInfo[] argumentInfo, XmlNode node)
		{			
			return Array.ConvertAll<ArgumentInfo, object>(argumentInfo, argInfo => {
					
				bool forceRef = false;
				string originalExpression;
			
				// An ordinary argument comes from the attribute named after the parameter. If that
				// is absent, the same name with '-ref' is tried and forces reference resolution,
				// and if both are absent the call throws.
				if (argInfo.IsValue == false)
				{
					originalExpression = node.Attributes[argInfo.Name];
					
					if (originalExpression == null)
					{
						originalExpression = node.Attributes[argInfo.Name + SERVICE_SUFFIX_REF];
						
						forceRef = true;
						
						if (originalExpression == null)
						{
							throw new ContentLoadException("Unexpected argument '{0}' to attribute binding exception", argInfo.Name);
						}
					}
				}
				else
				{
					// A value argument comes from the tag's content: text is resolved as an
					// expression below, while a nested entity is returned as is only when its type
					// equals the parameter type exactly, so a subclass is rejected.
					object value = ResolveValueArgument(node);
					
					if (typeof(String).IsInstanceOfType(value))
					{
						originalExpression = (String)value;
					}
					else if (argInfo.ArgumentType.Equals(value.GetType()))
					{
						return value;
					}
					else
					{
						throw new ResourceContextFileParseException("Value argument type mismatch");
					}
				}
				
				originalExpression = ConstantMap.ResolveConstants(originalExpression);
				
				// File-path arguments skip expression resolution and are resolved against the
				// current directory instead.
				if (argInfo.IsFilePath)
				{					
					return ResolvePath(originalExpression);
				}
				else
				{
					return ResolveExpression(argInfo.ArgumentType, originalExpression, forceRef);
				}
			});
		}
		
		private object ResolveValueArgument(XmlNode node)
		{
			// Exactly one child tag is built as an entity; with no children, the tag's text value
			// is returned.
			if (node.HasChildren)
			{
				if (node.Children.Count == 1)
				{
					return ResolveEntity(node.Children[0]);
				}
				else
				{
					throw new ResourceContextFileParseException("More than one entity inside the initializer(handler) tag <{0}>", node.FullName);
				}
			}
			else
			{
				return node.Value;
			}
		}
		
		private object ResolveExpression(Type type, String originalExpression, Boolean forceRef)
		{			
			// resolving imported constants
			string resolvedExpression = ConstantMap.ResolveConstants(originalExpression);
			
			// resolving expression
			return m_Context.ResolveExpression(type, NamespacePath, resolvedExpression, forceRef);
		}
		
		#endregion
		
		#region Data		
		
		private ConstantMap m_ConstantMap = new ConstantMap();
		private ResourceContext m_Context;
		
		private Stack<NamespaceInfo> m_NamespaceStack = new Stack<NamespaceInfo>();
		
		private Stack<string> m_DirectoryStack = new Stack<string>();
		
		private string m_MainFileName;
		
		private string m_NamespacePath;
		
		private static ResourceEntityMap m_entityMap;
		
		private static int m_UnnamedObjectsCounter = 0;
		
		private String[] SERVICE_PARAM_SUFFIXES = { SERVICE_SUFFIX_REF };
		
		private const String SERVICE_SUFFIX_REF = "-ref";
		
		#endregion
	}
}
