/*
 * Holds the file name, measure, size, path and full name of one page element as plain settable
 * properties, with no behaviour of its own.
 */
namespace SolteVex.Site.Business.Others
{
	using System;
	
	/// <summary>
	/// PageElement 的摘要说明
	/// </summary>
	public class PageElement
	{
		public String FileName
		{
			get;
			set;
		}
		public String Measure
		{
			get;
			set;
		}
		public Int64 Size
		{
			get;
			set;
		}
		public String Path
		{
			get;
			set;
		}
		public String FullName
		{
			get;
			set;
		}
		
		
		public PageElement(){}
	}
}
