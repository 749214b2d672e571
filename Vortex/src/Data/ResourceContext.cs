/*
 * Keeps a registry of objects keyed by string ID and resolves text expressions against it. Objects
 * enter through Add, or through Load, which hands this context to a ResourceContextLoader. They
 * leave through Remove, Unload or Dispose, and every entry lives in the one dictionary
 * m_objectMap. Resolve and the internal ResolveExpression turn text either into a literal value
 * (string, enum, built-in number or a type with a TryParse) or into an object found by ID and then
 * walked through property and indexer steps. ReflectOn uses Resolve to fill members marked with
 * ContextRefAttribute on any instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


namespace Vortex.Data
{
    /// <summary>
    /// Class implements resource context and loading.
    /// Resource Context is an object referencing system. It allows to load object from XML documents
    /// referencing each other, providing Dependency Inversion principle compliant API to make 
    /// flexible, reusable, engine-independed assets.
    /// </summary>
    /// <example>
    /// Resource context loader allows to generate init sequence from XML file.
    /// </example>
    public sealed class ResourceContext : IDisposable
    {
        #region .ctor

        /// <summary>
        /// Internal, so contexts are only created inside this assembly; the map starts empty.
        /// </summary>
        internal ResourceContext()
        {
        }

        #endregion

        #region Loading and Unloading

        /// <summary>
        /// Create object using context loader
        /// </summary>
        public void Load(string fileName)
        {
            // A fresh loader is made on every call and given this context, so whatever it loads is
            // added here and no loader state survives between calls.
            ResourceContextLoader loader = new ResourceContextLoader(this);
            loader.Load(fileName);
        }

        /// <summary>
        /// Paired procedure. Unload all objects loaded with <c>Load</c>
        /// </summary>
        public void Unload(string fileName)
        {
            // Counts removed entries only so that an Unload which matched nothing can be logged as
            // a warning.
            int unloadCounter = 0;

            // The values are copied first because Remove changes the dictionary, and changing a
            // Dictionary while enumerating it throws InvalidOperationException.
            List<ContextObjectInfo> values = new List<ContextObjectInfo>(m_objectMap.Values);
            
            foreach (var value in values)
            {
                if (value.BelongsToGroup(fileName))
                {
                    // Each matched entry is removed by its own ID with disposal on, so IDisposable
                    // instances are disposed as they leave.
                    Remove(value.Id, true);
                    ++unloadCounter;
                }
            }

            if (unloadCounter == 0)
            {
                Debug.Warning("Resource.Context.Unload('{0}') didn't process any value", fileName);
            }
        }

        #endregion

        #region Context Operation Methods

        /// <summary>
        /// Add object to resource. groupName is assigned to default, data-file-relative context
        /// </summary>
        public void Add(string objectId, object instance)
        {
            // Passes a null group; the instance and ID checks of the three-argument overload still
            // apply.
            Add(objectId, instance, null);
        }

        /// <summary>
        /// Add object to resource context, assigning ID to group.
        /// ID can be like 'data.sprite_id'
        /// </summary>
        /// <param name="objectId">Base for object ID</param>
        /// <param name="instance">Instance to be added</param>
        /// <param name="groupName">Group name</param>
        public void Add(string objectId, object instance, string groupName)
        {
	        // Checks run in order: a null instance throws ArgumentNullException, then Contains
	        // validates the ID (null or invalid throws), then a duplicate throws
	        // ResourceContextException, so an existing entry is never replaced.
	        if (instance == null)
	        {
		        throw new ArgumentNullException("instance");
	        }
            if (Contains(objectId))
            {
                throw new ResourceContextException("Object with id '{0}' already exists in context", objectId);
            }

            m_objectMap.Add(objectId, new ContextObjectInfo(objectId, instance, groupName));
        }

        /// <summary>
        /// Disposes object on remove.
        /// Good idea to use as default behavior.
        /// </summary>
        public bool Remove(string objectId)
        {
            return Remove(objectId, true);
        }

        /// <summary>
        /// Disposes objects on remove if <c>disposeOnRemove</c> flag is set.
        /// </summary>
        public bool Remove(string objectId, bool disposeOnRemove)
        {
            // Contains validates the ID, so a null or invalid ID throws instead of returning
            // false; an unknown valid ID gives false and nothing is disposed.
            if (Contains(objectId))
            {
                if (disposeOnRemove)
                {
                    // Disposal happens while the entry is still in the map, which is why Get can
                    // still find the instance here.
                    object instance = Get(objectId);
                    if (instance is IDisposable)
                    {
                        (instance as IDisposable).Dispose();
                    }
                }

                m_objectMap.Remove(objectId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shared guard for Contains and Get: null gives ArgumentNullException, and any ID that
        /// SecurityHelper.IsValidObjectId rejects gives ArgumentException.
        /// </summary>
        private static void ValidateObjectId(string objectId)
        {
            if (objectId == null)
            {
                throw new ArgumentNullException("Resource Object ID can not be null");
            }
            if (!SecurityHelper.IsValidObjectId(objectId))
            {
                throw new ArgumentException(String.Format("'{0}' is not valid object ID", objectId));
            }
        }

        /// <summary>
        /// Checks if context contains object with specified ID.
        /// </summary>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public bool Contains(string objectId)
        {
            ValidateObjectId(objectId);

            return m_objectMap.ContainsKey(objectId);
        }

        /// <summary>
        /// Returns the reference to object by its full id
        /// </summary>
        public object Get(string objectId)
        {
            ValidateObjectId(objectId);

            ContextObjectInfo coi = null;
            // A missing ID leaves coi null, so Get returns null rather than throwing; only an
            // invalid ID throws.
            m_objectMap.TryGetValue(objectId, out coi);

            if (coi != null)
            {
                return coi.Instance;
            }
            return null;
        }

        /// <summary>
        /// Get object of specified type. Throws exception if specified type couldn't be casted to object type.
        /// </summary>
        public ObjectType Get<ObjectType>(string objectId)
        {
            // A missing ID gives null, which casts to a reference type but throws
            // NullReferenceException for a non-nullable value type; a stored object of an
            // unrelated type throws InvalidCastException.
            return (ObjectType)Get(objectId);
        }

        /// <summary>
        /// Resolve reference expression to object of specified type.
        /// Throws exception if reference can't be resolved.
        /// </summary>
        public object Resolve(string contextExpression, Type targetType)
        {
            if (contextExpression == null)
            {
                throw new ArgumentNullException("contextExpression");
            }
            if (targetType == null)
            {
                throw new ArgumentNullException("targetType");
            }

            // The expression is always treated as a reference, and silent is set. An unknown
            // primary id, or a null link in the chain, therefore gives null, while a bad property,
            // indexer or type still throws.
            return ResolveExpression(targetType, "", contextExpression, true, true);
        }

        /// <summary>
        /// Resolve reference expression to object of specified type.
        /// Throws exception if reference can't be resolved.
        /// </summary>
        public TargetType Resolve<TargetType>(string contextExpression)
        {
            if (contextExpression == null)
            {
                throw new ArgumentNullException("contextExpression");
            }
            // Same rules as the non-generic overload; a null result fails the cast only when
            // TargetType is a non-nullable value type.
            return (TargetType)ResolveExpression(typeof(TargetType), "", contextExpression, true, true);
        }

        /// <summary>
        /// Returns collection of all ids registered in this context.
        /// </summary>
        public IEnumerable<string> Ids
        {
            // Returns the dictionary's live key collection, so it reflects later Add and Remove
            // calls, and enumerating it while the context changes throws
            // InvalidOperationException.
            get { return m_objectMap.Keys; }
        }

        #endregion

        #region Disposing

        public void Dispose()
        {
            foreach (var o in m_objectMap.Values)
            {
                if (o is IDisposable)
                {
                    (o as IDisposable).Dispose();
                }
            }
            // The map is emptied afterwards, so Ids is empty and Contains returns false for every
            // valid ID.
            m_objectMap.Clear();
        }

        #endregion

        #region Expression Evaluating

        /// <summary>
        /// Non-silent form: an unknown primary ID or a null link in the chain throws instead of
        /// giving null.
        /// </summary>
        internal object ResolveExpression(Type type, string currentNamespace, string expression, bool forceReferenceExpression)
        {
            return ResolveExpression(type, currentNamespace, expression, forceReferenceExpression, false);
        }

        internal object ResolveExpression(Type type, string currentNamespace, string expression, bool forceReferenceExpression, bool silent)
        {
            // A null or empty expression always throws, whatever the flags; reference mode is
            // chosen by the caller's force flag or when ParseHelper sees the text as dynamic, and
            // only then is the body extracted.
            if (!String.IsNullOrEmpty(expression))
            {
                if (forceReferenceExpression || ParseHelper.IsDynamicExpression(expression))
                {
                    return ResolveDynamicExpression(type, currentNamespace, ParseHelper.GetDynamicExpressionBody(expression), silent);
                }
                else
                {
                    return ResolveStaticExpression(type, expression);
                }
            }
            throw new ResourceContextExpressionException("Can't resolve expression '{0}' to instance of type {1}", expression, type.FullName);
        }

        #region Static Expressions

        /// <summary>
        /// Tries enum, then string, then the nine built-in numeric types, then a reflected
        /// TryParse; the first matching type decides, and no context lookup happens.
        /// </summary>
        private static object ResolveStaticExpression(Type type, string expression)
        {
            if (type.IsEnum)
            {
                return ResolveEnum(type, expression);
            }

            if (typeof(string).Equals(type))
            {
                return expression;
            }
            else if (typeof(short).Equals(type))
            {
                // Numeric Parse calls use the current culture and throw FormatException or
                // OverflowException themselves; for example '70000' as short overflows, since
                // short stops at 32767.
                return short.Parse(expression);
            }
            else if (typeof(ushort).Equals(type))
            {
                return ushort.Parse(expression);
            }
            else if (typeof(int).Equals(type))
            {
                return int.Parse(expression);
            }
            else if (typeof(uint).Equals(type))
            {
                return uint.Parse(expression);
            }
            else if (typeof(long).Equals(type))
            {
                return long.Parse(expression);
            }
            else if (typeof(ulong).Equals(type))
            {
                return ulong.Parse(expression);
            }
            else if (typeof(float).Equals(type))
            {
                return float.Parse(expression);
            }
            else if (typeof(double).Equals(type))
            {
                return double.Parse(expression);
            }
            else if (typeof(decimal).Equals(type))
            {
                return decimal.Parse(expression);
            }
            else
            {
                object result = null;
                // Any other type, such as bool or byte, goes through the TryParse that
                // ReflectionHelper invokes; a false result falls through to the exception below.
                if (ReflectionHelper.InvokeTryParse(type, expression, out result))
                {
                    return result;
                }
            }
            throw new ResourceContextExpressionException("Can't resolve expression '{0}' into type '{1}'", expression, type.FullName);
        }

        private static object ResolveEnum(Type type, string expression)
        {
            // Name matching ignores case, numeric text and comma-separated flag names are accepted
            // too, and an unknown name throws ArgumentException.
            return Enum.Parse(type, expression, true);
        }

        #endregion

        #region Dynamic Expressions

        /// <summary>
        /// Splits the body into a primary ID and the remaining chain, finds the primary object,
        /// walks the chain one step at a time, then checks the result against the requested type.
        /// </summary>
        private object ResolveDynamicExpression(Type type, string currentNamespace, string dynExpressionBody, bool silent)
        {
            string objectId;
            string expressionBody;
            if (ParseHelper.GetPrimaryObjectIdFromExpression(dynExpressionBody, out objectId, out expressionBody))
            {
                object result = ResolveContextObject(currentNamespace, objectId);
                if (result == null)
                {
                    if (silent) return null;
                    throw new ResourceContextExpressionException("Object with Id = '{0}' doesn't contain in resource context", objectId);
                }

                // Each pass consumes one property or indexer step and returns the rest of the
                // text, until nothing is left. A null before the end of the chain is treated as
                // an unknown primary object; a null at its end is the result.
                while (!String.IsNullOrEmpty(expressionBody))
                {
                    if (result == null)
                    {
                        if (silent) return null;
                        throw new ResourceContextExpressionException("Reference expression '{0}' holds null before '{1}'", dynExpressionBody, expressionBody);
                    }
                    result = ResolveExpressionProperty(result, expressionBody, out expressionBody);
                }

                // A null result skips the type check and is returned as is; a non-null one must be
                // assignable, so a derived object passes for a base-type request but a boxed int
                // fails a request for long.
                if (result != null && !type.IsAssignableFrom(result.GetType()))
                {
                    throw new ResourceContextExpressionException("Reference expression '{0}' is resolved, but result object type '{1}' is not assignable to required '{2}'.",
                                                                 dynExpressionBody, result.GetType().FullName, type.FullName);
                }

                return result;
            }
            // Reached when ParseHelper finds no primary ID in the body; this throws even in silent
            // mode.
            throw new ResourceContextExpressionException("Reference expression '{0}' can't be resolved", dynExpressionBody);
        }

        /// <summary>
        /// The namespaced ID is tried before the plain one, joined with no separator: with 'menu.'
        /// and 'button' it tries 'menu.button' and then 'button'. Get validates both, so an invalid
        /// joined ID throws instead of falling back.
        /// </summary>
        private object ResolveContextObject(string currentNamespace, string objectLocalId)
        {
            object obj = Get(currentNamespace + objectLocalId);
            if (obj == null)
            {
                obj = Get(objectLocalId);
            }
            return obj;
        }

        private static object ResolveExpressionProperty(object obj, string expression, out string restOfExpression)
        {
            string currentChainExpression;
            // ParseHelper yields the kind of the next step, its text and the rest of the
            // expression, which the caller loops on.
            ExpressionPropertyType propertyType = ParseHelper.GetNextChainFromExpression(expression, out currentChainExpression, out restOfExpression);

            switch (propertyType)
            {
                case ExpressionPropertyType.Property:
                    // Only public properties are found, by exact case-sensitive name, and the
                    // value is read with no index arguments.
                    PropertyInfo property = obj.GetType().GetProperty(currentChainExpression);
                    if (property != null)
                    {
                        return property.GetValue(obj, null);
                    }
                    throw new ResourceContextExpressionException("Can't resolve property '{0}' for type '{1}'.", currentChainExpression, obj.GetType().FullName);

                case ExpressionPropertyType.Indexer:
                    return ResolveIndexedExpressionProperty(obj, currentChainExpression);
            }
            // Any other step kind throws, in silent mode as well.
            throw new ResourceContextExpressionException("Can't resolve subexpression '{0}'.", expression);
        }

        private static object ResolveIndexedExpressionProperty(object obj, string chainExpression)
        {
            // Each comma-separated part becomes one index argument, so '2, 3' needs an indexer
            // with two parameters.
            string[] indexExpressions = chainExpression.Split(',');
            // Only public properties are searched and the indexer is picked by parameter count
            // alone; zero or several candidates throw below, so a type with both this[int] and
            // this[string] can't be indexed with one argument.
            PropertyInfo[] availableIndexers = Array.FindAll(obj.GetType().GetProperties(), (propertyInfo) =>
            {
                return propertyInfo.GetIndexParameters().Length == indexExpressions.Length;
            });
            if (availableIndexers.Length == 1)
            {
                PropertyInfo indexer = availableIndexers[0];
                ParameterInfo[] indexParameters = indexer.GetIndexParameters();
                object[] indexArguments = new object[indexParameters.Length];
                for (int i = 0; i < indexArguments.Length; i++)
                {
                    // Arguments are parsed as literals after trimming, so an index can't itself be
                    // a reference; '2, 3' against this[int, int] gives 2 and 3.
                    indexArguments[i] = ResolveStaticExpression(indexParameters[i].ParameterType, indexExpressions[i].Trim());
                }
                return indexer.GetValue(obj, indexArguments);
            }
            throw new ResourceContextExpressionException("Object of type '{0}' doesn't have single proper indexer for resolving [{1}]", obj.GetType().FullName, chainExpression);
        }

        #endregion

        #endregion

        #region Reflection

        /// <summary>
        /// Reflects into object injecting object references in public or non-public instance properties and fields with this context
        /// </summary>
        /// <param name="instance"></param>
        public void ReflectOn(object instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            Type instanceType = instance.GetType();
            using(Debug.TraceUp("Reflection context on instance of type '{0}'", instanceType.FullName))
            {
                // Public and non-public instance properties are scanned first, then fields, so if
                // a later member throws, the earlier ones have already been set.
                PropertyInfo[] properties = instanceType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
                foreach (PropertyInfo propertyInfo in properties)
                {
                    ContextRefAttribute crefAttr = ReflectionHelper.GetAttribute<ContextRefAttribute>(propertyInfo);
                    if (crefAttr != null)
                    {
                        // A marked property with no setter throws before any resolution is tried.
                        if (!propertyInfo.CanWrite)
                        {
                            throw new ResourceContextReflectionException("Property '{0}' is marked as ContextRef but it is readonly", propertyInfo.Name);
                        }
                        // With no Expression on the attribute the member name is the reference, so
                        // a property named Player looks up the ID 'Player'.
                        string expression = crefAttr.Expression == null ? propertyInfo.Name : crefAttr.Expression;
                        // Resolve is silent, so an unknown ID or a null link yields null and is
                        // judged by Required below; a wrong type or a bad property step still
                        // throws.
                        object value = Resolve(expression, propertyInfo.PropertyType);
                        if (value != null)
                        {
                            // Null is never written, so an unresolved optional member keeps its
                            // current value.
                            propertyInfo.SetValue(instance, value, new object[0]);
                            Debug.Details("Property {0} ('{1}') is populated from context", propertyInfo.Name, expression);
                        }
                        else if (crefAttr.Required)
                        {
                            throw new ResourceContextReflectionException("Property '{0}' can't be resolved with expression '{1}' from resource context", propertyInfo.Name, expression);
                        }
                        else
                        {
                            Debug.Warning("Property {0} ('{1}') is populated from context", propertyInfo.Name, expression);
                        }
                    }
                }
                // Fields follow the same rules as properties, without the writability check.
                FieldInfo[] fields = instanceType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
                foreach (FieldInfo fieldInfo in fields)
                {
                    ContextRefAttribute crefAttr = ReflectionHelper.GetAttribute<ContextRefAttribute>(fieldInfo);
                    if (crefAttr != null)
                    {
                        string expression = crefAttr.Expression == null ? fieldInfo.Name : crefAttr.Expression;
                        object value = Resolve(expression, fieldInfo.FieldType);
                        if (value != null)
                        {
                            fieldInfo.SetValue(instance, value);
                            Debug.Details("Field {0} ('{1}') is populated from context", fieldInfo.Name, expression);
                        }
                        else if (crefAttr.Required)
                        {
                            throw new ResourceContextReflectionException("Property '{0}' can't be resolved with expression '{1}' from resource context", fieldInfo.Name, expression);
                        }
                        else
                        {
                            Debug.Details("Field {0} ('{1}') is not populated from context", fieldInfo.Name, expression);
                        }
                    }
                }

            }
        }

        #endregion

        #region Data

        /// <summary>
        /// Keyed by full object ID with the default ordinal, case-sensitive comparer, so 'Hero' and
        /// 'hero' are separate entries; each value holds the instance, its ID and its group.
        /// </summary>
        private Dictionary<string, ContextObjectInfo> m_objectMap = new Dictionary<string, ContextObjectInfo>();

        #endregion
    }
}
