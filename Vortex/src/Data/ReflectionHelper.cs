using System;
using System.Reflection;

namespace Vortex.Data
{
  internal class ReflectionHelper
  {
    public static readonly string PARSE_METHOD_NAME = "Parse";

    /// <summary>
    /// Check if member has at least one custom attribute of the specified type
    /// </summary>
    public static bool HasAttribute<AttributeType>(MemberInfo member)
    {
      // Matches subclasses of AttributeType too. Attributes inherited from base members are not
      // examined.
      object[] attributes = member.GetCustomAttributes(false);
      foreach (object attr in attributes) 
      {
        if (typeof(AttributeType).IsInstanceOfType(attr))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Check if member has one (and only one) custom attribute of the specified type
    /// </summary>
    public static bool HasSingleAttribute<AttributeType>(MemberInfo member)
    {
      // True only for exactly one attribute declared directly on the member.
      object[] attributes = member.GetCustomAttributes(typeof(AttributeType), false);
      return (attributes.Length == 1 && typeof(AttributeType).IsInstanceOfType(attributes[0]));
    }

    /// <summary>
    /// Check if method returns void
    /// </summary>
    public static bool DoesMethodReturnVoid(MethodInfo method)
    {
      return typeof(void).Equals(method.ReturnType);
    }

    /// <summary>
    /// Check if method is generic
    /// </summary>
    public static bool IsGenericMethod(MethodInfo method)
    {
      return method.IsGenericMethod;
    }

    /// <summary>
    /// Invoke Type::Parse
    /// </summary>
    public static bool InvokeTryParse(Type type, string expression, out object result)
    {
      result = null;

      // Looks for a public static Parse(string) that returns the type itself. Returns false if
      // none exists or if Parse throws; result stays null on failure.
      MethodInfo parseMethod = FindMethod(type, BindingFlags.Public | BindingFlags.Static, PARSE_METHOD_NAME, type, new Type[] { typeof(string) });
      if (parseMethod != null)
      {
          try
          {
            result = parseMethod.Invoke(null, new object[] { expression });
          }
          catch (Exception)
          {
            return false;
          }

          return true;
      }

      return false;
    }

    public static MethodInfo FindMethod(Type type, BindingFlags bindingFlags, string methodName, Type returnType, params Type[] paramTypes)
    {
      // Returns the first match in GetMethods order. A null name or return type matches any.
      MethodInfo[] array = type.GetMethods(bindingFlags);

      foreach (MethodInfo method in array)
      {
        if (DoesMethodMatchTypeSignature(method, paramTypes))
        {
          if ((methodName == null || method.Name.Equals(methodName)))
          {
            if (returnType == null || returnType == method.ReturnType)
            {
              return method;
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Find the type specified attribute associated with informator
    /// </summary>
    public static AttributeType GetAttribute<AttributeType>(MemberInfo info) where AttributeType : Attribute
    {
      object[] attrArray = info.GetCustomAttributes(typeof(AttributeType), false);
      if (attrArray.Length > 0)
      {
        return (AttributeType)attrArray[0];
      }

      // For attribute classes the default is null.
      return default(AttributeType);
    }

    /// <summary>
    /// Check if method has the same signature
    /// </summary>
    public static bool DoesMethodMatchTypeSignature(MethodInfo method, params Type[] types)
    {
      ParameterInfo[] paramInfoArray = method.GetParameters();
      if (paramInfoArray.Length == types.Length)
      {
        Int32 length = types.Length;
        if (length > 0)
        {
          for (Int32 i = 0; i < length; i++)
          {
            // A null entry acts as a wildcard for that parameter position, but the parameter count
            // must still match exactly.
            if (types[i] != null)
            {
              if (!types[i].Equals(paramInfoArray[i].ParameterType))
              {
                return false;
              }
            }
          }
        }

        return true;
      }

      return false;
    }
  }
}
