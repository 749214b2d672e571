/*
 * Records a position in XML source, a file plus a line and column, and formats it for error
 * messages.
 */
using System;

namespace Vortex.Utils.Xml
{
	public class XmlSourceInfo
	{
		/// <summary>
		/// Shared placeholder with no file and -1 for both line and column.
		/// </summary>
		public static readonly XmlSourceInfo Unknown = new XmlSourceInfo(null, -1, -1);
		
		public XmlSourceInfo(XmlSourceFileInfo fileInfo, int line, int column)
		{
			m_fileInfo = fileInfo;
			m_line = line;
			m_column = column;
		}
		
		public XmlSourceFileInfo FileInfo
		{
			get
			{
				return m_fileInfo;
			}
		}
		
		public int Line
		{
			get
			{
				return m_line;
			}
		}
		
		public int Column
		{
			get
			{
				return m_column;
			}
		}
		
		public override string ToString()
		{
			string positionInfo = String.Format("(Line: {0}, Col: {1})", Line, Column);
			
			if (FileInfo == null)
			{
				return positionInfo;
			}
			else
			{
				return String.Format("{0} {1}", FileInfo.ToString(), positionInfo);
			}
		}
		
		private XmlSourceFileInfo m_fileInfo;
		
		private int m_line;
		
		private int m_column;
	}
}
