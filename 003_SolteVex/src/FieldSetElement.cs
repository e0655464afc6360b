/*
 * Wraps an mshtml fieldset element so the designer can select it and edit its align, disabled,
 * onResize and onScroll attributes as typed properties. Each property reads and writes the
 * underlying HTML attribute through the typed helpers of SelectableElement. The Category,
 * Description and DefaultValue attributes control how each property appears in the property grid.
 * The toolbox attribute gives the fieldset and legend markup inserted for the GroupBox entry.
 */
using System.Web.UI.WebControls;
using System.ComponentModel;

using i = mshtml;

namespace SolteVex
{
    [ToolBoxHtmlAttribute("<fieldset><legend>Legend</legend></fieldset>", "GroupBox")]
    public sealed class FieldSetElement : SelectableElement
    {
        /// <summary>
        /// The constructor is internal, so only code in this assembly can wrap a peer element.
        /// </summary>
        internal FieldSetElement(i.IHTMLElement peer) : base(peer) { }

        [Category("Appearance")]
        [DefaultValue(HorizontalAlign.NotSet)]
        [Description("The alignment of the content of the cell")]
        public HorizontalAlign align
        {
            get
            {
                // The getter and the setter both receive NotSet as the fallback, the same value
                // named in DefaultValue, so the grid treats NotSet as the unchanged state.
                return (HorizontalAlign)GetEnumAttribute("align", HorizontalAlign.NotSet);
            }
            set
            {
                SetEnumAttribute("align", value, HorizontalAlign.NotSet);
            }
        }

        [Category("Behavior")]
        [Description("True if this object is disabled")]
        [DefaultValue(false)]
        public bool disabled
        {
            get
            {
                // Maps the HTML disabled attribute to a plain true or false value.
                return GetBooleanAttribute("disabled");
            }
            set
            {
                SetBooleanAttribute("disabled", value);
            }
        }

        [Description("Event raised when the size of this object changes")]
        [DefaultValue(null)]
        [Category("Events")]
        public string onResize
        {
            get
            {
                // Event attributes hold script text as plain strings, and null is the default
                // shown in the grid.
                return GetStringAttribute("onResize");
            }
            set
            {
                SetStringAttribute("onResize", value);
            }
        }

        [Description("Event raised when the user changes the scrolling position of this object")]
        [DefaultValue(null)]
        [Category("Events")]
        public string onScroll
        {
            get
            {
                return GetStringAttribute("onScroll");
            }
            set
            {
                SetStringAttribute("onScroll", value);
            }
        }
    }
}
