using System;
using System.Reflection;

namespace Vortex.Data
{
	/// <summary>
	/// Binds one constructor or handler parameter to the XML: by attribute name, as a file path, or
	/// as the tag's inner value.
	/// </summary>
	internal class ArgumentInfo
	{
		#region Construction
		
		public ArgumentInfo(ParameterInfo paramInfo)
		{
			m_paramInfo = paramInfo;
			// The name defaults to the parameter name; the setter lets the attribute name differ
			// from it.
			m_name = paramInfo.Name;
			m_filePath = false;
			m_value = false;
		}
		
		#endregion

		#region Properties
		
		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}
		
		/// <summary>
		/// When set, the loader resolves the text as a path relative to the current content file
		/// instead of as an expression.
		/// </summary>
		public bool IsFilePath
		{
			get
			{
				return m_filePath;
			}
			set
			{
				m_filePath = value;
			}
		}
		
		/// <summary>
		/// Return System.Type object refers to the type of argument can be resolved for this binding.
		/// </summary>
		public Type ArgumentType
		{
			get
			{
				return m_paramInfo.ParameterType;
			}
		}
		
		/// <summary>
		/// Indicates wether or not this parameter is specifies value that should
		/// be create by the corresponding xml value.
		/// </summary>
		public bool IsValue
		{
			get
			{
				return m_value;
			}
			set
			{
				m_value = value;
			}
		}
		#endregion

		#region Data
		
		private ParameterInfo m_paramInfo;

		#endregion

		private string m_name;
		
		private bool m_filePath;
		
		private bool m_value;
	}
}
