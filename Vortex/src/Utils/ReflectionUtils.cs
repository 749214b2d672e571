using System.Reflection;

namespace Vortex.Utils
{
    /// <summary>
    /// Provides useful methods that simplify working
    /// with fields using .NET reflection
    /// </summary>
    public static class ReflectionUtils
    {
        /// <summary>
        /// Sets the value of specified field where type member and
        /// field name are specified as strings.
        /// </summary>
        /// <param name="targetObject">Target object</param>
        /// <param name="fieldName">Field name</param>
        /// <param name="value">Field value</param>
        public static void SetFieldValue(object targetObject, string fieldName, object value)
        {
            // check
            if (targetObject != null)
            {
                // cache field info
                FieldInfo fieldInfo = targetObject.GetType().GetField(fieldName);
                
                // check
                if (fieldInfo != null)
                {
                    // set value
                    fieldInfo.SetValue(targetObject, value);
                }
                // field not found, throw
                else
                {
                    // GetField(string) finds only public fields, matching the name with case, so
                    // private fields also end here. FieldInfo.SetValue throws ArgumentException
                    // when the value does not fit the field type.
                    throw new System.ArgumentException(string.Format(
                        "Object of type '{0}' hasn't field with name '{1}'",
                        targetObject.GetType().FullName, fieldName));
                }
            }
            // exception
            else
            {
                // The target is checked first, so a null target throws before the field name is
                // looked at.
                throw new System.ArgumentNullException("targetObject");
            }
        }
    }
}
