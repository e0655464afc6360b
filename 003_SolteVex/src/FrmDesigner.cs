/*
 * Declares the fields of the designer's main window, which holds its menus, toolbars, tab pages,
 * panels and a docking panel, along with two Win32 imports and the disposal override. Nearly every
 * field is a private control reference. A few are public, static or protected internal, so code
 * outside this class can reach the dock panel, the main menu, the design drop-down button, the
 * HTML elements and the Doc* panes. The static fields mInitialize and fpro are shared by every
 * FrmDesigner instance, while ffile, fcode and fcss belong to each instance. Dispose releases the
 * components container before handing off to the Form base class.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace SolteVex
{
    public partial class FrmDesigner : Form
    {
        /// <summary>
        /// 关闭按钮尺寸
        /// </summary>
        public const int CLOSE_SIZE = 12;

        /// <summary>
        /// A bare file name with no directory part, so any full path built from it has to supply
        /// the folder. Because it is a const, the compiler copies the string into each place that
        /// uses it. It is separate from the m_DockConfig field, which starts out null.
        /// </summary>
        private const string DockConfig = "DockConfig.dat";

        /// <summary>
        /// Win32 call from user32.dll that releases mouse capture from whichever window in the
        /// current thread holds it. The native nonzero/zero result is marshalled as a bool.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Win32 SendMessage from user32.dll. It does not return until the target window procedure
        /// has handled the message, and the int it returns is that procedure's result. Both message
        /// parameters are declared as int here.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// Dialog used to choose a file. It stays null until it is created and assigned.
        /// </summary>
        private OpenFileDialog openSiteFileDialog;
        private ToolStripLabel toolStripLabel1;
        private Panel panel_border;
        private Panel panel6;
        private Panel panel14;
        private Panel plDesign;
        private Panel panel2;
        /// <summary>
        /// Tab control whose TabPage fields below (tabForm, tabBase, tabBaseControl,
        /// tabUserControl, tabText, tabCollect, tabCustomerControl, tabModel, tabMaterial,
        /// tabShare) are declared alongside it. Several of these pages have a matching ToolStrip
        /// field.
        /// </summary>
        private ShoveTabControl shoveTabControl1;
        /// <summary>
        /// Toolbar that the toolStripButton/toolStripLabel buttons and the drop-down buttons
        /// declared just after it are listed with.
        /// </summary>
        private ToolStrip TsBase;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripLabel2;
        private ToolStripButton toolStripLabel3;
        private ToolStripButton toolStripLabel4;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripButton toolStripLabel5;
        private ToolStripButton toolStripLabel6;
        private ToolStripButton toolStripLabel8;
        private ToolStripButton toolStripLabel9;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripMenuItem toolStripMenuItem15;
        private ToolStripMenuItem toolStripMenuItem16;
        private ToolStripMenuItem toolStripMenuItem17;
        private ToolStripMenuItem toolStripMenuItem18;
        private ToolStripMenuItem toolStripMenuItem19;
        private ToolStripMenuItem toolStripMenuItem8;
        private ToolStripButton toolStripLabel10;
        private ToolStripButton toolStripLabel11;
        private ToolStripDropDownButton toolStripDropDownButton2;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripMenuItem toolStripMenuItem9;
        private ToolStripMenuItem toolStripMenuItem10;
        private ToolStripMenuItem toolStripMenuItem12;
        private ToolStripMenuItem toolStripMenuItem11;
        private ToolStripMenuItem toolStripMenuItem7;
        private ToolStripMenuItem toolStripMenuItem14;
        private ToolStripMenuItem toolStripMenuItem13;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripButton toolStripButton4;
        private ToolStripButton toolViewInBrowser;
        /// <summary>
        /// Paired with tsForm. The buttons and separators that follow, from toolStripLabel13
        /// through toolStripLabel25, are declared as one run.
        /// </summary>
        private TabPage tabForm;
        private ToolStrip tsForm;
        private ToolStripButton toolStripLabel13;
        private ToolStripSeparator toolStripSeparator21;
        private ToolStripButton toolStripLabel14;
        private ToolStripButton toolStripLabel12;
        private ToolStripSeparator toolStripSeparator23;
        private ToolStripButton toolStripLabel15;
        private ToolStripButton toolStripLabel16;
        private ToolStripButton toolStripLabel17;
        private ToolStripButton toolStripLabel18;
        private ToolStripSeparator toolStripSeparator27;
        private ToolStripButton toolStripLabel19;
        private ToolStripButton toolStripLabel20;
        private ToolStripSeparator toolStripSeparator29;
        private ToolStripButton toolStripLabel21;
        private ToolStripButton toolStripLabel22;
        private ToolStripButton toolStripLabel23;
        private ToolStripSeparator toolStripSeparator32;
        private ToolStripButton toolStripLabel24;
        private ToolStripButton toolStripLabel25;
        private TabPage tabBaseControl;
        private ToolStrip tsBaseControl;
        private TabPage tabUserControl;
        private ToolStrip tsUserControls;
        private TabPage tabText;
        private ToolStrip tsText;
        private Panel panel3;
        private Panel plMenu;
        private Panel panel4;
        private Panel panel9;
        /// <summary>
        /// The minimize, maximize and close items are held as PictureBox controls rather than
        /// Button controls, so any click or hover behavior has to come from event handlers.
        /// </summary>
        private PictureBox picMin;
        private PictureBox picMax;
        private PictureBox picClose;
        private Panel panel1;
        private TabPage tabBase;
        /// <summary>
        /// A second run of buttons, separators and a drop-down button, declared after tabBase.
        /// Every button here is a ToolStripButton even though the names say Label.
        /// </summary>
        private ToolStripButton toolStripLabel39;
        private ToolStripButton toolStripLabel40;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripLabel41;
        private ToolStripButton toolStripLabel42;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripLabel43;
        private ToolStripButton toolStripLabel44;
        private ToolStripButton toolStripLabel45;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripLabel46;
        private ToolStripButton toolStripLabel47;
        private ToolStripButton toolStripLabel48;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripLabel49;
        private ToolStripButton toolStripLabel50;
        private ToolStripButton toolStripLabel51;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton toolStripLabel52;
        private ToolStripButton toolStripLabel53;
        private ToolStripButton toolStripLabel54;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton toolStripLabel55;
        private ToolStripButton toolStripLabel56;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripDropDownButton toolStripDropDownButton3;
        private ToolStripMenuItem toolStripMenuItem20;
        private ToolStripMenuItem toolStripMenuItem22;
        private ToolStripMenuItem toolStripMenuItem26;
        private ToolStripMenuItem toolStripMenuItem25;
        private ToolStripMenuItem toolStripMenuItem24;
        private ToolStripMenuItem toolStripMenuItem28;
        private ToolStripMenuItem toolStripMenuItem27;
        private ToolStripMenuItem toolStripMenuItem23;
        private ToolStripMenuItem toolStripMenuItem31;
        private ToolStripMenuItem toolStripMenuItem30;
        private ToolStripMenuItem toolStripMenuItem29;
        private ToolStripMenuItem toolStripMenuItem21;
        private TabPage tabCollect;
        private Label label1;
        /// <summary>
        /// Marked protected internal rather than private, so subclasses and any code in the same
        /// assembly can reach the docking panel directly.
        /// </summary>
        protected internal DockPanel dockPanel1;
        private TabPage tabCustomerControl;
        private TabPage tabModel;
        private ToolStrip tsModel;
        private TabPage tabMaterial;
        private TabPage tabShare;
        /// <summary>
        /// Also protected internal, unlike the other menu fields, so the main menu strip can be
        /// reached from outside this class within the assembly.
        /// </summary>
        protected internal MenuStrip menuStrip1;
        private ToolStripMenuItem ExplodeAllPageToolStripMenuItem;

        private ToolStripMenuItem AddPageMarkStripMenuItem;
        #region 工具栏的菜单
        /// <summary>
        /// Menu items grouped under the toolbar-menu region. Most are plain ToolStripMenuItem
        /// fields. saveAsModelToolStripMenuItem is a ShoveToolStripMenu, and two entries are
        /// ToolStripSeparator fields that only draw dividers.
        /// </summary>
        private ToolStripMenuItem UpdateViewToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem33;
        private ToolStripMenuItem AddPageToolStripMenuItem;
        /// <summary>
        /// Public, so code outside the form can reach this drop-down button directly.
        /// </summary>
        public ToolStripDropDownButton toolStripDropDownButtonDesign;
        private ToolStripMenuItem quickStartToolStripMenuItem;
        private ToolStripMenuItem feedBackToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem32;
        private ToolStripMenuItem ExplodeOnePageToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem35;
        private ToolStripMenuItem newToolStripMenuItem;
        private ShoveToolStripMenu saveAsModelToolStripMenuItem;
        #endregion
        private ToolStrip tsMaterial;
        private ToolStrip tsShare;
        private Panel panel18;
        /// <summary>
        /// Static, so one slot is shared by all FrmDesigner instances. It reads null until
        /// something assigns it, and a later assignment replaces the earlier reference for every
        /// reader.
        /// </summary>
        public static FrmDesigner mInitialize;
        /// <summary>
        /// Public WinForms HtmlElement references. Both stay null until they are assigned.
        /// </summary>
        public HtmlElement htmlElement;
        public HtmlElement newElement;
        private Label label2;
        private Panel panel5;
        /// <summary>
        /// Static like mInitialize, so a single DocPro reference is shared across instances. By
        /// contrast, ffile, fcode and fcss below are per-instance fields.
        /// </summary>
        public static DocPro fpro;
        public DocFile ffile;
        public DocCode fcode;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator9;
        public DocCss fcss;
        /// <summary>
        /// ToolStripLabel items with separators between them. Labels display text and do not act as
        /// pressable buttons in the way the ToolStripButton fields do.
        /// </summary>
        private ToolStripLabel tslVipModel;
        private ToolStripLabel tslUserModel;
        private ToolStripLabel tslMaterialPSD;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripLabel tslMaterialImage;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripLabel tslMaterialFlash;
        private ToolStripLabel tslShareSiteModel;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripLabel tslShareControl;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripLabel tslShareFlash;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripLabel tslShareImage;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripLabel tslSharePSD;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripLabel tslSystemModel;

        private ToolStripButton toolStripButton2;
        /// <summary>
        /// Labels and a panel that share the user-info naming (pUserInfo). None of them holds any
        /// data until it is assigned.
        /// </summary>
        private Label lbl1;
        private Label lblLoginOut;
        private Label lblEIMSID;
        private Label lblIntity;
        private Label lblUserName;
        private Panel pUserInfo;
        /// <summary>
        /// Point is a value type, so formPoint starts at (0,0) rather than null. The same applies
        /// to opoint.
        /// </summary>
        private Point formPoint;
        #region 菜单

        /// <summary>
        /// Top-level and sub-menu items, mostly plain ToolStripMenuItem fields.
        /// </summary>
        private ToolStripMenuItem fullScreenToolStripMenuItem;
        private ToolStripMenuItem toolToolStripMenuItem;
        private ToolStripMenuItem userRightsToolStripMenuItem;
        private ToolStripMenuItem publishSiteToeimsToolStripMenuItem;
        private ToolStripMenuItem publishSiteToFTPToolStripMenuItem;
        private ToolStripMenuItem siteinformationManagerToolStripMenuItem;
        private ToolStripMenuItem localAdminToolStripMenuItem;
        private ToolStripMenuItem opensiteManagerItem;
        private ToolStripMenuItem customSiteToolStripMenuItem;
        private ToolStripMenuItem materialToolStripMenuItem;
        private ToolStripMenuItem serverAdminToolStripMenuItem;
        private ToolStripMenuItem databaseManageToolStripMenuItem;
        private ToolStripMenuItem webFolderListToolStripMenuItem;
        private ToolStripMenuItem identityToolStripMenuItem;
        private ToolStripMenuItem exportSiteToolStripMenuItem;
        private ToolStripMenuItem accountToolStripMenuItem;
        private ToolStripMenuItem buyDomainToolStripMenuItem;
        private ToolStripMenuItem activeSoftToolStripMenuItem;
        private ToolStripMenuItem goEimsToolStripMenuItem;
        private ToolStripMenuItem studyCenterToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutUsToolStripMenuItem;
        private ToolStripMenuItem controlStoreToolStripMenuItem;
        private ToolStripMenuItem siteStoreToolStripMenuItem;
        private ToolStripMenuItem materialStoreToolStripMenuItem;
        private ToolStripMenuItem myfriendToolStripMenuItem;
        private ToolStripMenuItem modelSiteToolStripMenuItem;
        private ToolStripMenuItem mysiteToolStripMenuItem;
        private ToolStripMenuItem siteRecentToolStripMenuItem;
        private ToolStripMenuItem newFileToolStripMenuItem;
        private ShoveToolStripMenu saveAsToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem myCreateHistoryEIMSIdToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem createEIMSIdToolStripMenuItem;

        /// <summary>
        /// The edit and window commands below are typed as ShoveToolStripMenu rather than
        /// ToolStripMenuItem, while editToolStripMenuItem, closeToolStripMenuItem,
        /// propertyToolStripMenuItem, windowToolStripMenuItem and the Doc* items keep the standard
        /// type.
        /// </summary>
        private ShoveToolStripMenu saveToolStripMenuItem;
        private ShoveToolStripMenu cutToolStripMenuItem;
        private ShoveToolStripMenu copyToolStripMenuItem;
        private ShoveToolStripMenu undoToolStripMenuItem;
        private ShoveToolStripMenu reduToolStripMenuItem;
        private ShoveToolStripMenu paseToolStripMenuItem;
        private ShoveToolStripMenu deleteToolStripMenuItem;
        private ShoveToolStripMenu selectAllToolStripMenuItem;
        private ShoveToolStripMenu findToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ShoveToolStripMenu closeAllFileToolStripMenuItem;
        private ToolStripMenuItem propertyToolStripMenuItem;
        private ToolStripMenuItem windowToolStripMenuItem;
        private ShoveToolStripMenu nextWindowToolStripMenuItem;
        private ShoveToolStripMenu previewWindowToolStripMenuItem;
        private ShoveToolStripMenu viewInBrowerToolStripMenuItem;
        private ToolStripMenuItem docCssToolStripMenuItem;
        private ToolStripMenuItem docCodeToolStripMenuItem;
        private ToolStripMenuItem docFileToolStripMenuItem;



        #endregion

        /// <summary>
        /// Instance string field that starts out null, unlike the constant DockConfig, which always
        /// holds its fixed file name.
        /// </summary>
        private string m_DockConfig;

        private Point opoint;

        /// <summary>
        /// 释放所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing is true, Dispose was called explicitly and the managed components
            // container is released. When it is false, the call came from finalization and managed
            // objects are left alone. The null check covers a form whose container was never
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs in both cases, so the Form base class always gets to release its own resources,
            // even when components is null or disposing is false.
            base.Dispose(disposing);
        }
    }
}
