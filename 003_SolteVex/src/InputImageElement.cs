using System.Drawing;
using System.Security.Permissions;
using System.ComponentModel;
using Interop = mshtml;

namespace SolteVex
{
	/// <summary>
	/// Represents the &lt;IMG TYPE=IMAGE&gt; element of the HTML DOM
	/// </summary>
	[ToolBoxHtml( "<input type=\"image\" >", "Image Button" )]
	public sealed class InputImageElement : InputElement
	{
		/// <summary>
		/// Wraps an existing DOM element. It can only be created inside this assembly.
		/// </summary>
		internal InputImageElement( Interop.IHTMLElement peer ) : base( peer )
		{
		}

		/// <summary>
		/// Alternate text can be used if this image is unavailable
		/// </summary>
		[
		Category("Behavior"),
		Description("Alternate text can be used if this image is unavailable"),
		DefaultValue( null )
		]
		public string alt
		{
			get
			{
				return GetStringAttribute( "alt" );
			}
			set
			{
				SetStringAttribute( "alt", value );
			}
		}

		/// <summary>
		/// The amount of padding to the left and right of this object
		/// </summary>
		[
		Category("Layout"),
		Description("The amount of padding to the left and right of this object"),
		DefaultValue( 0 )
		]
		public int hSpace
		{
			get
			{
				// Reads 0 when the attribute is absent, matching DefaultValue(0).
				return GetIntegerAttribute("hSpace", 0);
			}
			set
			{
				SetIntegerAttribute( "hSpace", value, 0 );
			}
		}

		/// <summary>
		/// The URL used to locate the image
		/// </summary>
		[
		Category("Behavior"),
		Description("The URL used to locate the image"),
		DefaultValue( null ),
		]
		public string src
		{
			get
			{
				string href = GetStringAttribute("src");
				// The stored value is passed through GetRelativeUrl, so reading it back may not
				// return the exact text that was written.
				return GetRelativeUrl( href );
			}
			set
			{
				SetStringAttribute("src", value);
			}
		}

		/// <summary>
		/// The amount of padding above and below this object
		/// </summary>
		[
		Category("Layout"),
		Description("The amount of padding above and below this object"),
		DefaultValue( 0 )
		]
		public int vSpace
		{
			get
			{
				return GetIntegerAttribute( "vSpace", 0 );
			}
			set
			{
				SetIntegerAttribute("vSpace", value, 0);
			}
		}

		#region elementa methods

		/// <summary>
		/// Fixes the input type as image, matching the toolbox HTML.
		/// </summary>
		protected override string type
		{
			get { return "image"; }
		}

		#endregion
	}
}
