/*
 * Attribute that tags an element class with the HTML snippet and display name it adds to a
 * toolbox. Null arguments read back as empty strings, and an instance equal to Default, whose
 * values are both empty, counts as the default attribute.
 */
using System;

namespace SolteVex
{
	/// <summary>
	/// Marks an element class with the HTML it inserts from the toolbox
	/// </summary>
	[AttributeUsage( AttributeTargets.Class )]
	public sealed class ToolBoxHtmlAttribute : Attribute
	{
		private string _html;
		private string _name;

		public static readonly ToolBoxHtmlAttribute Default = new ToolBoxHtmlAttribute( string.Empty, string.Empty );

		public ToolBoxHtmlAttribute( string html, string name )
		{
			_html = html;
			_name = name;
		}

		public string Html
		{
			get
			{
				if ( _html == null )
				{
					return string.Empty;
				}
				return _html;
			}
		}

		public string Name
		{
			get
			{
				if ( _name == null )
				{
					return string.Empty;
				}
				return _name;
			}
		}

		public override bool Equals( object obj )
		{
			if ( obj == this )
			{
				return true;
			}

			ToolBoxHtmlAttribute other = obj as ToolBoxHtmlAttribute;
			// Compares through the other instance's Html and Name getters, so a null value there
			// reads as empty.
			return other != null && other.Html.Equals( _html ) && other.Name.Equals( _name );
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool IsDefaultAttribute()
		{
			return Equals( Default );
		}
	}
}
