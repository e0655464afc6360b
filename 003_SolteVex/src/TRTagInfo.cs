/*
 * Tag rules for tr: whitespace around and inside it is not significant. It accepts tags of type
 * Any, or tags named th or td in any letter case.
 */
using System;
using mshtml;
using System.ComponentModel.Design;
using System.Resources;
using Microsoft.Win32;
using System.Drawing.Design;
using ICSharpCode.TextEditor;
using System.Windows.Forms;
using System.Xml.Schema;

namespace SolteVex
{
    internal sealed class TRTagInfo : TagInfo
    {
        public TRTagInfo()
            : base("tr", FormattingFlags.None, WhiteSpaceType.NotSignificant, WhiteSpaceType.NotSignificant, ElementType.Other)
        {
        }

        public override bool CanContainTag(TagInfo info)
        {
            if (info.Type == ElementType.Any)
            {
                return true;
            }
            // The non-short-circuit | evaluates both checks; "TD" matches after ToLower.
            if (info.TagName.ToLower().Equals("th") | info.TagName.ToLower().Equals("td"))
            {
                return true;
            }
            return false;
        }
    }
}
