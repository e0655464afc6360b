/*
 * Holds the state of a Windows Forms window that is split across partial class declarations. The
 * controls it shows include a left menu built from panel-and-label pairs inside flow layouts, a
 * data grid with checkbox and text columns, a pager made of link labels, a page combo box and a
 * total label, a search area and an embedded web browser. It also holds non-control fields for
 * paging, filter values, a context menu, a background thread and several flags. The only method is
 * the Dispose override, which releases the component container together with the form. Nothing
 * here creates or assigns the control fields, so each one is null until the form sets it.
 */
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Shove;
using Shove.Database;
using SolteVex.UControl;
using SolteVex.UControl.Detail;

namespace SolteVex
{
    public partial class FrmSiteAnalysis : Form
    {
        /// <summary>
        /// Container for non-visual components; it may stay null, which is why Dispose checks it
        /// before use.
        /// </summary>
        private IContainer components;
        private Panel panel2;
        private Panel plFirstSiteList;
        private Label lblFirstSiteList;
        private TableLayoutPanel rightgrid;
        private Panel plPager;
        private Label label5;
        private ComboBox cbPages;
        private Label label4;
        private Label label1;
        private Label lblTotal;
        private Label label2;
        private LinkLabel lnkFirst;
        private LinkLabel lnkPrev;
        private LinkLabel lnkNext;
        private LinkLabel lnkLast;
        private Panel plSearch;
        private ComboBox cb_SearchType;
        /// <summary>
        /// Public, unlike most controls here, so code outside the form can read or change this
        /// label directly.
        /// </summary>
        public Label lblTypeName;
        private Panel panel3;
        private TextBox tbKey;
        private Panel pl_app_list;
        private Button btn_add_message;
        private Button btn_seach;
        private Panel panel5;
        private TextBox tb_app_notify_name;
        private ComboBox cb_app_list;
        private Panel panel4;
        /// <summary>
        /// Internal rather than private, so other types in the same assembly can reach this picture
        /// box.
        /// </summary>
        internal PictureBox webLoading;
        private WebBrowser wbNotifyManager;
        private DataGridView dgv;
        private Panel plLeftMenu;
        private FlowLayoutPanel leftlayout_list;
        private Panel plMyOwnedSites;
        private Label lblMyOwnedSites;
        private Panel plMyUsedSites;
        private Label lblMyUsedSites;
        private Panel plMyFamilySites;
        private Label lblMyFamilySites;
        private Panel plNotifyManager;
        private Label lbNotifyManager;
        private Panel panel10;
        private Label lblSpeedAnalysis;
        private Panel plStart;
        private Label label69;
        private Panel plvisitedbd_survey;
        private Label label38;
        private Panel plvisitedbd_trend;
        private Label lblTrend;
        private Panel plvisitedbd_from;
        private Label label7;
        private Panel plvisitedbd_page;
        private Label label8;
        private Panel plvisitedbd_customer;
        private Label label20;
        private Panel plvisitedbd_customized;
        private Label label26;
        private Panel plvisitedbd_optimization;
        private Label label32;
        private Panel plQuickHelp;
        private Label label68;
        private FlowLayoutPanel leftlayout_visited;
        private Panel plvisited_area;
        private Label lblWebPageSpeed;
        private FlowLayoutPanel visitedsub3_area;
        private Panel panel11;
        private Label label39;
        private Panel panel16;
        private Label label40;
        private Panel plvisited_device;
        private Label label41;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel panel22;
        private Label label42;
        private Panel panel28;
        private Label label43;
        private Panel panel34;
        private Label label44;
        private Panel panel40;
        private Label label45;
        private Panel panel41;
        private Label label46;
        private Panel plvisited_from;
        private Label label47;
        private FlowLayoutPanel visitedsub3_from;
        private Panel panel42;
        private Label label48;
        private Panel panel43;
        private Label label49;
        private Panel panel44;
        private Label label50;
        private Panel plvisited_content;
        private Label label51;
        private FlowLayoutPanel visitedsub3_content;
        private Panel panel45;
        private Label label52;
        private Panel panel46;
        private Label label53;
        private Panel panel47;
        private Label label54;
        private Panel panel48;
        private Label label55;
        private Panel panel49;
        private Label label56;
        private Panel panel50;
        private Label label57;
        private Panel plvisited_customer;
        private Label label58;
        private FlowLayoutPanel visitedsub3_customer;
        private Panel panel51;
        private Label label59;
        private Panel panel52;
        private Label label60;
        private Panel panel53;
        private Label label61;
        private Panel panel54;
        private Label label62;
        private Panel panel55;
        private Label label63;
        private Panel panel56;
        private Label label64;
        private Panel plvisited_member;
        private Label label65;
        private FlowLayoutPanel visitedsub3_member;
        private Panel panel57;
        private Label label66;
        private Panel panel58;
        private Label label67;
        private Panel panel1;
        private Panel panel59;
        private Panel panel60;
        /// <summary>
        /// WeldeTix is a type from outside this file; these two fields only store instances of it.
        /// </summary>
        private WeldeTix btnDelete;
        private WeldeTix btnSearch;
        /// <summary>
        /// Column fields typed for a grid: one checkbox column followed by ten text columns. Their
        /// order here does not by itself set the display order.
        /// </summary>
        private DataGridViewCheckBoxColumn col1;
        private DataGridViewTextBoxColumn unifyid;
        private DataGridViewTextBoxColumn indexno;
        private DataGridViewTextBoxColumn username;
        private DataGridViewTextBoxColumn sitename;
        private DataGridViewTextBoxColumn domain;
        private DataGridViewTextBoxColumn createtime;
        private DataGridViewTextBoxColumn sitestate;
        private DataGridViewTextBoxColumn sitepath;
        private DataGridViewTextBoxColumn owner;
        private DataGridViewTextBoxColumn option;
        private Panel panel_spline;
        private Label lbSelectName;
        /// <summary>
        /// Public for the same reason as lblTypeName: outside code can set its text.
        /// </summary>
        public Label label_wintype;
        private Panel sitelay_list;
        private FlowLayoutPanel leftlayout_baiduvisited;
        private FlowLayoutPanel visitedbaidu_trend;
        private Panel panel6;
        private Label label10;
        private Panel panel7;
        private Label label11;
        private Panel panel8;
        private Label label3;
        private Panel panel9;
        private Label label6;
        private FlowLayoutPanel visitedbaidu_from;
        private Panel panel12;
        private Label label12;
        private Panel panel13;
        private Label label13;
        private Panel panel14;
        private Label label14;
        private Panel panel15;
        private Label label15;
        private FlowLayoutPanel visitedbaidu_page;
        private Panel panel17;
        private Label label9;
        private Panel panel18;
        private Label label16;
        private Panel panel19;
        private Label label17;
        private Panel panel20;
        private Label label18;
        private Panel panel21;
        private Label label19;
        private FlowLayoutPanel visitedbaidu_customer;
        private Panel panel23;
        private Label label21;
        private Panel panel24;
        private Label label22;
        private Panel panel25;
        private Label label23;
        private Panel panel26;
        private Label label24;
        private Panel panel27;
        private Label label25;
        private FlowLayoutPanel visitedbaidu_customized;
        private Panel panel29;
        private Label label27;
        private Panel panel30;
        private Label label28;
        private Panel panel31;
        private Label label29;
        private Panel panel32;
        private Label label30;
        private Panel panel33;
        private Label label31;
        private FlowLayoutPanel visitedbaidu_optimize;
        private Panel panel35;
        private Label label33;
        private Panel panel36;
        private Label label34;
        private Panel panel37;
        private Label label35;
        private Panel panel38;
        private Label label36;
        private Panel panel39;
        private Label label37;
        private ComboBox cb_ReleaseState;
        private Label label70;
        /// <summary>
        /// Also public, so its text and visibility can be changed from outside the form.
        /// </summary>
        public Label label71;

        /// <summary>
        /// 分页总页数
        /// </summary>
        private int totalPages = 1;
        /// <summary>
        /// Reference to another form's instance. It is neither created nor disposed here, so its
        /// lifetime is managed elsewhere.
        /// </summary>
        private FrmApplicationDesk Frm_ApplicationDesk;
        /// <summary>
        /// Declared as long and starting at 0; the same holds for type on the next line.
        /// </summary>
        private long releaseState = 0;
        private long type = 0;
        /// <summary>
        /// Context menu held in a field of its own. It is not registered with components, so
        /// Dispose does not release it through that container.
        /// </summary>
        private ContextMenuStrip cms;
        private Sites site;
        /// <summary>
        /// Starts false, so until it is set the field reads as no permission granted.
        /// </summary>
        private bool is_notify_Competence = false;
        private int ImageType;
        /// <summary>
        /// An int rather than a bool, so it can hold more than two states; its default is 0.
        /// </summary>
        private int baidu_isLogin;
        private bool baidu_IsMove;
        /// <summary>
        /// Table field with no initializer, so it is null until assigned. Code that reads it must
        /// allow for null.
        /// </summary>
        private DataTable baidu_Info;
        private bool baidu_IsAdd;
        /// <summary>
        /// Background thread reference. Dispose does not stop or join it, so the thread can outlive
        /// the form unless something else ends it.
        /// </summary>
        private Thread initMenu;

        /// <summary>
        /// Standard Windows Forms dispose pattern. When disposing is true the call came from
        /// Dispose(), so managed components are released. When it is false the call came from a
        /// finalizer, and only the base cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Both checks are needed: managed objects must not be touched during finalization, and
            // components is null when no container was ever created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Runs on both paths, so the Form base class always frees its window handle and child
            // controls, even when components is null.
            base.Dispose(disposing);
        }
    }
}
