using System.ComponentModel;
using Interop = mshtml;

namespace SolteVex
{
	/// <summary>
	/// A button element
	/// </summary>
	[ToolBoxHtml("<button style=\"position: absolute; \">Button</button>", "DHTML Button")]
	public sealed class ButtonElement : SelectableElement
	{
		/// <summary>
		/// Wraps an existing MSHTML element; only code in this assembly can create one.
		/// </summary>
		internal ButtonElement(Interop.IHTMLElement peer) : base(peer) { }

		/// <summary>
		/// True if this object is disabled
		/// </summary>
		[Category("Behavior")]
		[Description("True if this object is disabled")]
		[DefaultValue(false)]
		public bool disabled {
			// The value lives in the element's disabled attribute, not in a field, so it always
			// reflects the HTML.
			get { return GetBooleanAttribute("disabled"); }
			set { SetBooleanAttribute("disabled", value); }
		}

	
		/// <summary>
		/// The name used to identify this link when submitting form data
		/// </summary>
		[Category("Default")]
		[Description("The name used to identify this link when submitting form data")]
		[DefaultValue(null)]
		public string name {
			get { return GetStringAttribute("name"); }
			set { SetStringAttribute("name", value); }
		}
	}
}
