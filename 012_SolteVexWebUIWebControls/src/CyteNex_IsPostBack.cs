/*
 * Runs a block of code text held in Ec during the page's Load phase. It hands that text, together
 * with the page, to DynamicCode.CShap.ExecuteCodeBlock and writes any messages that call returns
 * straight into the response. The block runs on the first request for a page and, only when
 * IsPostBackRun is true, on postbacks as well. Apart from a marker image shown when
 * PublicFunction.DataPath is set, the control renders nothing, and it hides most inherited styling
 * members from the designer. Two lazily created ArrayList collections hold designer-edited items,
 * and Dispose empties and drops them; NavigateItemEditor is a collection editor that adds
 * NavigateItem entries one at a time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.Drawing.Design;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Web.Security;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// @T SolteVex.Web.UI.WebControls.CyteNex_IsPostBack:前后台自定义代码执行控件<br />
    /// @P EIMS3逻辑控件类型<br />
    /// </summary>
    [ParseChildren( true, "AttributeList" ), ToolboxData( "<{0}:CyteNex_IsPostBack runat=server></{0}:CyteNex_IsPostBack>" ), DefaultProperty( "Ec" )]
    public class CyteNex_IsPostBack : WebControl
    {
        /// <summary>
        /// 控件隐藏，前后台自定义代码执行控件
        /// </summary>
        #region 控件隐藏

        [Browsable( false )]
        public override short TabIndex
        {
            get
            {
                return base.TabIndex;
            }
            set
            {
                base.TabIndex = value;
            }
        }

        /// <summary>
        /// Every override in this region just forwards to the base member; Browsable(false) only
        /// removes it from the designer's property grid, so markup and code can still set these
        /// values.
        /// </summary>
        [Browsable( false )]
        public override string AccessKey
        {
            get
            {
                return base.AccessKey;
            }
            set
            {
                base.AccessKey = value;
            }
        }

        [Browsable( false )]
        public override Unit Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }

        [Browsable( false )]
        public override Unit Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        [Browsable( false )]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        [Browsable( false )]
        public override Color BorderColor
        {
            get
            {
                return base.BorderColor;
            }
            set
            {
                base.BorderColor = value;
            }
        }

        [Browsable( false )]
        public override BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            set
            {
                base.BorderStyle = value;
            }
        }

        [Browsable( false )]
        public override Unit BorderWidth
        {
            get
            {
                return base.BorderWidth;
            }
            set
            {
                base.BorderWidth = value;
            }
        }

        [Browsable( false )]
        public override string CssClass
        {
            get
            {
                return base.CssClass;
            }
            set
            {
                base.CssClass = value;
            }
        }

        /// <summary>
        /// Only a getter here, because the base Font is read-only and is changed through the
        /// FontInfo object it returns.
        /// </summary>
        [Browsable( false )]
        public override FontInfo Font
        {
            get
            {
                return base.Font;
            }
        }

        [Browsable( false )]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        [Browsable( false )]
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        [Browsable( false )]
        public override bool EnableTheming
        {
            get
            {
                return base.EnableTheming;
            }
            set
            {
                base.EnableTheming = value;
            }
        }

        [Browsable( false )]
        public override bool EnableViewState
        {
            get
            {
                return base.EnableViewState;
            }
            set
            {
                base.EnableViewState = value;
            }
        }

        [Browsable( false )]
        public override string SkinID
        {
            get
            {
                return base.SkinID;
            }
            set
            {
                base.SkinID = value;
            }
        }

        [Browsable( false )]
        public override string ToolTip
        {
            get
            {
                return base.ToolTip;
            }
            set
            {
                base.ToolTip = value;
            }
        }

        [Browsable( false )]
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        #endregion

        public CyteNex_IsPostBack()
        {

        }

        /// <summary>
        /// Backing list for AttributeList, created on its first read.
        /// </summary>
        private ArrayList _AttributeList;
        /// <summary>
        /// 前后台自定义代码执行属性集合
        /// </summary>
        [Category( "自定义属性" ), DisplayName( "自定义代码" ), Description( "自定义代码" ), DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
        public ExecCode Ec
        {
            // There is no setter; the designer edits the existing ExecCode's contents, which
            // Content serialization persists into the markup.
            get
            {
                return this.ec;
            }
        }
        /// <summary>
        /// Backing list for SearchAttributeList, created on its first read.
        /// </summary>
        private ArrayList _SearchAttributeList;
        /// <summary>
        /// 控件属性集合
        /// </summary>
        [Category( "自定义属性" ), DisplayName( "控件属性集合" ), Description( "控件属性集合" ), DesignerSerializationVisibility( DesignerSerializationVisibility.Content ), PersistenceMode( System.Web.UI.PersistenceMode.InnerProperty ), Editor( typeof( AttributeItemEditor ), typeof( UITypeEditor ) ), MergableProperty( false )]
        public virtual ArrayList AttributeList
        {
            get
            {
                // Lazy creation means the getter never returns null, which the page parser relies
                // on when it adds child items under ParseChildren(true, "AttributeList"); after
                // Dispose, a new read returns a fresh empty list.
                if( _AttributeList == null )
                {
                    _AttributeList = new ArrayList();
                }
                return _AttributeList;
            }
        }

        /// <summary>
        /// 搜索属性集合
        /// </summary>
        [Category( "个性化属性" ), DisplayName( "搜索属性集合" ), Description( "配置搜索控件属性" ), DesignerSerializationVisibility( DesignerSerializationVisibility.Content ), PersistenceMode( System.Web.UI.PersistenceMode.InnerProperty ), Editor( typeof( SearchEditor ), typeof( UITypeEditor ) ), NotifyParentProperty( true )]
        public virtual ArrayList SearchAttributeList
        {
            get
            {
                if( _SearchAttributeList == null )
                {
                    _SearchAttributeList = new ArrayList();
                }
                return _SearchAttributeList;
            }
        }

        /// <summary>
        /// Defaults to false, so by default the code runs only when the page is first requested.
        /// </summary>
        private bool _IsPostBackRun;

        /// <summary>
        /// 提交是否执行
        /// </summary>
        [Category( "自定义属性" ), DisplayName( "提交是否执行" ), Description( "提交是否执行" ), NotifyParentProperty( true )]
        public virtual bool IsPostBackRun
        {
            get
            {
                return _IsPostBackRun;
            }
            set
            {
                _IsPostBackRun = value;
            }
        }

        /// <summary>
        /// Created together with the control and set to null in Dispose; after that, Ec returns
        /// null.
        /// </summary>
        private ExecCode ec = new ExecCode();

        protected override void OnLoad( EventArgs e )
        {
            // The cases: not a postback means the code runs; a postback with IsPostBackRun false
            // means Load exits here; a postback with IsPostBackRun true means the code runs.
            if( !IsPostBackRun && this.Page.IsPostBack )
            {
                return;
            }
            // With no code text, nothing is passed to the dynamic code runner and Load ends.
            if( !string.IsNullOrEmpty( this.Ec.Code ) )
            {
                IList<string> msg = null;
                // msg goes in as null and by ref, so only the runner can supply a list; the
                // namespace, entry method name and code text all come from Ec, and the page is
                // passed so the code can reach it.
                DynamicCode.CShap.ExecuteCodeBlock( this.Ec.NameSpace, this.Ec.MainMethod, this.Ec.Code, ref msg, this.Page );
                if( msg != null )
                {
                    for( int i = 0; i < msg.Count; i++ )
                    {
                        // Messages are written to the response during Load, so they appear in the
                        // output ahead of the markup the page renders later.
                        System.Web.HttpContext.Current.Response.Write( msg[ i ] );
                    }
                    // The list is emptied after its messages are written.
                    msg.Clear();
                    msg = null;
                }
            }
        }

        protected override void Render( HtmlTextWriter writer )
        {
            // Rendering is replaced entirely: when DataPath is empty the control writes no markup
            // at all, not even a wrapper tag.
            if( !string.IsNullOrEmpty( PublicFunction.DataPath ) )
            {
                writer.Write( "<img src=\"eims3_edit.gif\" />" );
            }
        }

        public override void Dispose()
        {
            // Lists are cleared before being dropped, and base.Dispose runs last, after this
            // control's own state is released.
            ec = null;
            if( _AttributeList != null )
            {
                _AttributeList.Clear();
            }
            _AttributeList = null;
            if( _SearchAttributeList != null )
            {
                _SearchAttributeList.Clear();
            }
            _SearchAttributeList = null;
            base.Dispose();
        }
    }
    #region 编辑器类关系

    /// <summary>
    /// @T SolteVex.Web.UI.WebControls.NavigateItemEditor:导航条编辑器<br />
    /// </summary>
    public class NavigateItemEditor : CollectionEditor
    {
        /// <summary>
        /// 导航条编辑器构造函数
        /// @P type:类型<br />
        /// </summary>
        /// <param name="type"></param>
        public NavigateItemEditor( Type type ) : base( type )
        {

        }

        /// <summary>
        /// 能否选择多个实例
        /// </summary>
        /// <returns></returns>
        protected override bool CanSelectMultipleInstances()
        {
            // Stops the collection editor from selecting several items at once.
            return false;
        }

        /// <summary>
        /// 创建导航条类型实体
        /// </summary>
        /// <returns></returns>
        protected override Type CreateCollectionItemType()
        {
            // New entries added in the editor are created as NavigateItem instances.
            return typeof( NavigateItem );
        }
    }
    #endregion
}
