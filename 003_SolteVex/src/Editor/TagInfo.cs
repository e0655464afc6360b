using System;

namespace SolteVex
{
    // FormattingFlags and ElementType are declared in VS_WFrm_SourceDesignSetup.cs.
    internal enum WhiteSpaceType
    {
        Significant,
        NotSignificant,
        CarryThrough
    }

    /// <summary>
    /// How the source formatter treats one tag: its flags, the white space around and inside it
    /// and which tags it may hold.
    /// </summary>
    internal class TagInfo
    {
        private string _tagName;
        private FormattingFlags _flags;
        private WhiteSpaceType _innerWhiteSpace;
        private WhiteSpaceType _followingWhiteSpace;
        private ElementType _type;

        public TagInfo(string tagName, FormattingFlags flags, WhiteSpaceType innerWhiteSpace, WhiteSpaceType followingWhiteSpace, ElementType type)
        {
            _tagName = tagName;
            _flags = flags;
            _innerWhiteSpace = innerWhiteSpace;
            _followingWhiteSpace = followingWhiteSpace;
            _type = type;
        }

        public string TagName
        {
            get { return _tagName; }
        }

        public ElementType Type
        {
            get { return _type; }
        }

        public virtual bool CanContainTag(TagInfo info)
        {
            return true;
        }
    }
}
