using System;
using System.Text.RegularExpressions;
using Vortex.Utils.Xml;

namespace Vortex.Data
{
	/// <summary>
	/// Class to help validating identifiers
	/// </summary>
	class SecurityHelper
	{
		public static string GENERIC_NAME_PATTERN = @"^([A-Za-z_][A-Za-z0-9_]*)$";
		/// <summary>
		/// Tag names start with a letter, end with a letter or digit and may hold hyphens between,
		/// so "a-b" passes, "a-" and "ab_" fail; a single letter also fails.
		/// </summary>
		public static string GENERIC_TAGNAME_PATTERN = @"^([a-zA-Z]([a-zA-Z0-9\-])*[a-zA-Z0-9])$";
		

		/// <summary>
		/// Matches one leading backslash not followed by a second, so "\data" passes but the UNC
		/// form "\\host" does not.
		/// </summary>
		public static string APPBASE_PATH_PATTERN = @"^[\\][^\\].*$";

		// object id validation pattern
		public static string OBJECTID_PATTERN =		
			@"^([A-Za-z_][A-Za-z0-9_]*([:][A-Za-z_][A-Za-z0-9_]*)*)$";

		public static string OBJECTID_LOCAL_PATTERN = @"^([A-Za-z_][A-Za-z0-9_]*)$";

		/// <summary>
		/// Check if <paramref name="name"/> is valid namespace name
		/// </summary>
		public static bool IsValidNamespaceName(string name)
		{
			return Regex.IsMatch(name, GENERIC_NAME_PATTERN);
		}

		/// <summary>
		/// Check if <paramref name="tagPath"/> is valid tag path
		/// </summary>
		public static bool IsValidTagPath(string tagPath)
		{
			// Split never returns an empty array, so an empty path yields one empty part that
			// fails the tag name pattern; "a>>b" fails the same way.
			string[] parts = tagPath.Split( new char[]{'>'});
			if (parts.Length > 0)
			{
				foreach (string part in parts)
				{
					if (!Regex.IsMatch(part, GENERIC_TAGNAME_PATTERN))
					 return false;
				}
				return true;
			}
			else
			 return false;
		}

		/// <summary>
		/// Check if constant name is validly defined
		/// </summary>
		public static bool IsValidConstantName(string constName)
		{
			return Regex.IsMatch(constName, GENERIC_NAME_PATTERN);
		}

		public static void ValidateSimpleTag(XmlNode node)
		{
			if (! node.IsEmpty)
			 throw new ResourceContextFileParseException(
			     "Tag <{0}> is used in complex mode. Should be used in simple form. No sub-tags or inner value is allowed",
			     node.FullName);
		}


		/// <summary>
		/// Check if path is absolute
		/// </summary>
		public static bool IsAbsolutePath(string path)
		{
			// Any colon counts as absolute, so a drive path such as "C:x" or any string with a
			// colon passes.
			return path.StartsWith(@"\\") || path.Contains(":");
		}


		/// <summary>
		/// Check if path is APPBASE based
		/// </summary>
		public static bool IsAppBaseRelativePath(string path)
		{
			return Regex.IsMatch(path, APPBASE_PATH_PATTERN);
		}

		/// <summary>
		/// Convert appbase based path to local (without appbase prefix)
		/// </summary>
		public static string EscapeAppBaseRelativePath(string path)
		{
			// Drops only the first character; callers are expected to have checked the path with
			// IsAppBaseRelativePath first.
			if (path.Length > 0)
			 return path.Substring(1);
			else
			 return path;
		}


		/// <summary>
		/// Check if <paramref name="objectId"/> is valid object id
		/// </summary>
		public static bool IsValidObjectId(string objectId)
		{
			if (objectId == null)
			 return false;
			
			return Regex.IsMatch(objectId, OBJECTID_PATTERN);
		}

		/// <summary>
		/// Check if <paramref name="objectId"/> is local object id
		/// </summary>
		public static bool IsValidLocalObjectId(string objectId)
		{
			if (objectId == null)
			 return false;
			
			return Regex.IsMatch(objectId, OBJECTID_LOCAL_PATTERN);
		}

	
		/// <summary>
		/// Check if given name is valid NS argument name (same as xml tag name)
		/// </summary>
		public static bool IsValidArgumentName(string argName)
		{
			return Regex.IsMatch(argName, GENERIC_TAGNAME_PATTERN);
		}


		/// <summary>
		/// Check if tag name is valid
		/// </summary>
		public static bool IsValidTagName(string tagName)
		{
			return Regex.IsMatch(tagName, GENERIC_TAGNAME_PATTERN);
		}


		/// <summary>
		/// Check if given name is valid property name
		/// </summary>
		public static bool IsValidPropertyName(string propName)
		{
			return Regex.IsMatch(propName, OBJECTID_LOCAL_PATTERN);
		}

	}
}
