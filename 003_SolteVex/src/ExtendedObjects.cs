/*
 * Exposes a textarea, a label and a radio input as typed objects. Their properties read and write
 * attributes of the wrapped mshtml element through base-class helpers. ToolBoxHtmlAttribute pairs
 * each type with a markup snippet and a caption. The Category, Description and DefaultValue
 * attributes drive how a PropertyGrid groups, explains and marks each property.
 */
using System;
using System.Windows.Forms;

using Interop = mshtml;
using System.ComponentModel;

namespace SolteVex
{
	[ToolBoxHtmlAttribute("<textarea></textarea>", "TextArea")]
	public sealed class TextAreaElement : SelectableElement
	{
		/// <summary>
		/// Only code in this assembly can construct it, always around an existing element.
		/// </summary>
		internal TextAreaElement(Interop.IHTMLElement peer) : base(peer) {}
		[
		Category("Appearance"),
		Description("The number of columns of text to be shown"),
		DefaultValue(20)
		]
		public int cols {
			// The fallback 20 matches DefaultValue(20) and is passed to both the getter and the
			// setter; rows uses 2 the same way.
			get { return GetIntegerAttribute("cols", 20); }
			set { SetIntegerAttribute("cols", value, 20); }
		}
		[
		Category("Behavior"),
		Description("True if this object is disabled"),
		DefaultValue(false)
		]
		public bool disabled {
			get { return GetBooleanAttribute("disabled"); }
			set { SetBooleanAttribute("disabled", value); }
		}
		[
		Category("Default"),
		Description("The name that identifies this object when submitting form data"),
		DefaultValue(null)
		]
		public string name {
			get { return GetStringAttribute("name"); }
			set { SetStringAttribute("name", value); }
		}
		[
		Category("Events"),
		Description("Event raised when the text has changed"),
		DefaultValue(null)
		]
		public string onChange {
			get { return GetStringAttribute("onChange"); }
			set { SetStringAttribute("onChange", value); }
		}
		[
		Category("Events"),
		Description("Event raised when the user changes the scrolling position"),
		DefaultValue(null)
		]
		public string onScroll {
			get { return GetStringAttribute("onScroll"); }
			set { SetStringAttribute("onScroll", value); }
		}
		[
		Category("Behavior"),
		Description("True if the control is read-only"),
		DefaultValue(false)
		]
		public bool readOnly {
			get { return GetBooleanAttribute("readOnly"); }
			set { SetBooleanAttribute("readOnly", value); }
		}
		[
		Category("Appearance"),
		Description("The number of rows of text to be shown"),
		DefaultValue(2)
		]
		public int rows {
			get { return GetIntegerAttribute("rows", 2); }
			set { SetIntegerAttribute("rows", value, 2); }
		}
	}
    [ToolBoxHtmlAttribute("<span ><label>Label</label></span>", "Label")]
    public sealed class LabelElement : StyledElement
    {
        internal LabelElement(Interop.IHTMLElement peer) : base(peer) {}
        [
            Category("Behavior"),
            Description("The shortcut key for the label's associated element"),
            DefaultValue(null)
        ]
        public string accessKey {
            get { return GetStringAttribute("accessKey"); }
            set {
                // Null is accepted. Any other string, including an empty one, must be exactly one
                // character, or ArgumentException is thrown before the element is touched.
                if (value != null && value.Length != 1) {
                    throw new ArgumentException("AccessKey cannot be longer than one character");
                }
                SetStringAttribute("accessKey", value);
            }
        }
        [
            Category("Behavior"),
            Description("The object to which the label corresponds"),
            DefaultValue(null)
        ]
        public string @for {
            // The @ escape lets the C# keyword for serve as a property name; it maps to the DOM
            // property htmlFor.
            get { return GetStringAttribute("htmlFor"); }
            set { SetStringAttribute("htmlFor", value); }
        }
    }

	[ToolBoxHtmlAttribute("<input type=\"radio\" >", "Radio Button")]
	public sealed class InputRadioElement : InputCheckboxElement
	{
		internal InputRadioElement(Interop.IHTMLElement peer) : base(peer) {}
		
		/// <summary>
		/// Inherits every checkbox property and only changes the reported type to radio.
		/// </summary>
		override protected string type { get { return "radio"; } }
		
	}
}
