/*
 * Wraps an mshtml element as a list-selection control and exposes its multiple and size HTML
 * attributes as properties in a designer property grid. Reads and writes go through the attribute
 * helpers inherited from SelectElement. The Category, Description and DefaultValue attributes only
 * affect how the properties are grouped, described and reset in the designer.
 */
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.ComponentModel;

using Interop = mshtml;

namespace SolteVex
{
    /// <include file='doc\ListBoxElement.uex' path='docs/doc[@for="ListBoxElement"]/*' />
    /// <devdoc>
    /// <para>Represents a List Selection control.</para>
    /// </devdoc>
    public class ListBoxElement : SelectElement
    {
        internal ListBoxElement(Interop.IHTMLElement peer) : base(peer)
        {}

        /// <include file='doc\ListBoxElement.uex' path='docs/doc[@for="ListBoxElement.multiple"]/*' />
        [
        Category("Behavior"),
        Description("Indicates whether the user can select multiple items"),
        DefaultValue(false)
        ]
        public bool multiple
        {
            get
            {
                return GetBooleanAttribute("multiple");
            }
            set
            {
                SetBooleanAttribute("multiple", value);
            }
        }

        /// <include file='doc\ListBoxElement.uex' path='docs/doc[@for="ListBoxElement.size"]/*' />
        [
        DefaultValue(3),
        Description("The vertical size of this control, measured in rows of text"),
        Category("Layout")
        ]
        public int size
        {
            get
            {
                // The fallback 3 is passed to both the getter and setter helpers, and it matches
                // the DefaultValue(3) declared on the property.
                return GetIntegerAttribute("size", 3);
            }

            set
            {
                SetIntegerAttribute("size", value, 3);
            }
        }
    }

}
