/*
 * Designer wrapper for an HTML <input type="image"> element. The alt, hSpace, src and vSpace
 * properties read and write attributes of the wrapped element through the base-class helpers. The
 * class attribute supplies the markup and label used to place the element from a toolbox.
 */
using System.ComponentModel;

namespace SolteVex
{
    [ToolBoxHtmlAttribute("<input type=\"image\" >", "Image Button")]
    public sealed class InputImageElement : InputElement
    {
        protected override string type
        {
            get
            {
                return "image";
            }
        }

        [DefaultValue(null), Category("Behavior"), Description("Alternate text can be used if this image is unavailable")]
        public string alt
        {
            get
            {
                return GetStringAttribute("alt");
            }
            set
            {
                SetStringAttribute("alt", value);
            }
        }

        [DefaultValue(0), Category("Layout"), Description("The amount of padding to the left and right of this object")]
        public int hSpace
        {
            get
            {
                return GetIntegerAttribute("hSpace", 0);
            }
            set
            {
                SetIntegerAttribute("hSpace", value, 0);
            }
        }

        [DefaultValue(null), Category("Behavior"), Description("The URL used to locate the image")]
        public string src
        {
            get
            {
                // The stored URL goes through GetRelativeUrl before it is returned, so reading src
                // may not give back exactly what was set.
                string url = GetStringAttribute("src");
                return GetRelativeUrl(url);
            }
            set
            {
                SetStringAttribute("src", value);
            }
        }

        [DefaultValue(0), Category("Layout"), Description("The amount of padding above and below this object")]
        public int vSpace
        {
            get
            {
                return GetIntegerAttribute("vSpace", 0);
            }
            set
            {
                SetIntegerAttribute("vSpace", value, 0);
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly wraps an existing element peer in this class.
        /// </summary>
        internal InputImageElement(Interop.IHTMLElement peer)
            : base(peer)
        {
        }
    }
}
