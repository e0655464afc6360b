/*
 * Wraps an mshtml table row element and exposes its bgColor, borderColor and height attributes as
 * typed, grid-editable properties. Each property reads and writes the HTML attribute through the
 * typed helpers of StyledElement.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.ComponentModel;

using i = mshtml;

namespace SolteVex
{
    public sealed class TableRowElement : StyledElement
    {
        internal TableRowElement(i.IHTMLElement peer)
            : base(peer)
        {
        }

        /// <summary>
        /// WebColorConverter lets the property grid show and accept colour values as HTML colour
        /// text instead of the default Color editor text.
        /// </summary>
        [Description("The color of the table background")]
        [TypeConverterAttribute(typeof(WebColorConverter))]
        [Category("Appearance")]
        [DefaultValue(typeof(Color), null)]
        public Color bgColor
        {
            get
            {
                return GetColorAttribute("bgColor");
            }
            set
            {
                SetColorAttribute("bgColor", value);
            }
        }
        [TypeConverterAttribute(typeof(WebColorConverter))]
        [Description("The color of the row border")]
        [Category("Appearance")]
        [DefaultValue(typeof(Color), null)]
        public Color borderColor
        {
            get
            {
                // Same colour handling as bgColor, but applied to the row's borderColor attribute.
                return GetColorAttribute("borderColor");
            }
            set
            {
                SetColorAttribute("borderColor", value);
            }
        }

        [Description("The height of the row in pixels")]
        [Category("Appearance")]
        [DefaultValue(25)]
        public int height
        {
            get
            {
                // The getter, the setter and DefaultValue all use 25 pixels, so the grid treats 25
                // as the unchanged height.
                return GetIntegerAttribute("height", 25);
            }
            set
            {
                SetIntegerAttribute("height", value, 25);
            }
        }
    }

}
