/*
 * Builds the designer form's main menu bar in code: seven top-level menus (file, edit, view, tool,
 * window, help, account) and their drop-down entries, each with a name, text, size, optional
 * shortcut and Click handler. CreateMenu first constructs every item, then attaches the top-level
 * menus to menuStrip1, then fills each drop-down in turn and configures its children, so
 * menuStrip1 must already exist when it runs. Every item typed ShoveToolStripMenu gets a numeric
 * CommandID and is registered under that same number with the CommandManage held in _manage, so it
 * can be reached by ID. Plain ToolStripMenuItem entries are never registered. Most entries start
 * disabled; the New submenu, Open, Exit, the folder list and material views, the site-manager
 * window entry and the help entries start enabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Linq;
using System.Web;

using Shove;
using Shove.Database;
using Shove.IO;
using Shove.Data.Linq;
using Shove.Security;
using Shove.Web;
using Shove.Windows;
using Shove.Cryptography;

using WeifenLuo.WinFormsUI.Docking;

using SolteVex.MessageTrans;

using SolteVex.Business;
using SolteVex.Controls;
using SolteVex.CoreCommon;
using SolteVex.FrmControlGroups;
using SolteVex.FrmSite;
using SolteVex.FrmSite.SiteManageLocal;
using SolteVex.MessageClient;
using SolteVex.FrmSite.ActiveOperation;
using ShoveEIMSSite.IO;
using ShoveEIMSSite;
using SolteVex.GuideOp;
using SolteVex.FrmMaterial;
using SolteVex.Dialog;
using TelviRen;
using ICSharpCode.TextEditor;

using BrareLin;
namespace SolteVex
{
    public partial class FrmDesigner : System.Windows.Forms.Form
    {
        /// <summary>
        /// Menu fields have no initializers, so each one is null until CreateMenu constructs it;
        /// reading any of them before that call gives null.
        /// </summary>
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem modelSiteToolStripMenuItem;
        private ToolStripMenuItem customSiteToolStripMenuItem;
        private ToolStripMenuItem newFileToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        /// <summary>
        /// Declared as ShoveToolStripMenu rather than ToolStripMenuItem because CreateMenu sets a
        /// CommandID on it and registers it with _manage. The same holds for each of the fifteen
        /// ShoveToolStripMenu fields here; every one of them is registered, and no plain
        /// ToolStripMenuItem is.
        /// </summary>
        private ShoveToolStripMenu saveAsModelToolStripMenuItem;
        private ShoveToolStripMenu saveToolStripMenuItem;
        private ShoveToolStripMenu saveAsToolStripMenuItem;
        private ShoveToolStripMenu viewInBrowerToolStripMenuItem;
        private ToolStripMenuItem siteRecentToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ShoveToolStripMenu undoToolStripMenuItem;
        private ShoveToolStripMenu reduToolStripMenuItem;
        private ShoveToolStripMenu findToolStripMenuItem;
        private ShoveToolStripMenu cutToolStripMenuItem;
        private ShoveToolStripMenu copyToolStripMenuItem;
        private ShoveToolStripMenu paseToolStripMenuItem;
        private ShoveToolStripMenu deleteToolStripMenuItem;
        private ShoveToolStripMenu selectAllToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem webFolderListToolStripMenuItem;
        private ToolStripMenuItem propertyToolStripMenuItem;
        private ToolStripMenuItem materialToolStripMenuItem;
        private ToolStripMenuItem fullScreenToolStripMenuItem;
        private ToolStripMenuItem docFileToolStripMenuItem;
        private ToolStripMenuItem docCssToolStripMenuItem;
        private ToolStripMenuItem docCodeToolStripMenuItem;
        private ToolStripMenuItem toolToolStripMenuItem;
        private ToolStripMenuItem localAdminToolStripMenuItem;
        private ToolStripMenuItem serverAdminToolStripMenuItem;
        private ToolStripMenuItem databaseManageToolStripMenuItem;
        private ToolStripMenuItem publishSiteToeimsToolStripMenuItem;
        private ToolStripMenuItem publishSiteToFTPToolStripMenuItem;
        private ToolStripMenuItem siteinformationManagerToolStripMenuItem;
        private ToolStripMenuItem exportSiteToolStripMenuItem;
        private ToolStripMenuItem buyDomainToolStripMenuItem;
        private ToolStripMenuItem controlStoreToolStripMenuItem;
        private ToolStripMenuItem siteStoreToolStripMenuItem;
        private ToolStripMenuItem materialStoreToolStripMenuItem;
        private ToolStripMenuItem windowToolStripMenuItem;
        private ShoveToolStripMenu nextWindowToolStripMenuItem;
        private ShoveToolStripMenu previewWindowToolStripMenuItem;
        /// <summary>
        /// Unlike the other three window entries, this one is a plain ToolStripMenuItem, so it
        /// carries no CommandID and is not registered with _manage.
        /// </summary>
        private ToolStripMenuItem opensiteManagerItem;
        private ShoveToolStripMenu closeAllFileToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem activeSoftToolStripMenuItem;
        private ToolStripMenuItem quickStartToolStripMenuItem;
        private ToolStripMenuItem studyCenterToolStripMenuItem;
        private ToolStripMenuItem userRightsToolStripMenuItem;
        private ToolStripMenuItem feedBackToolStripMenuItem;
        private ToolStripMenuItem aboutUsToolStripMenuItem;
        private ToolStripMenuItem goEimsToolStripMenuItem;
        private ToolStripMenuItem accountToolStripMenuItem;
        private ToolStripMenuItem identityToolStripMenuItem;
        private ToolStripMenuItem mysiteToolStripMenuItem;
        private ToolStripMenuItem myfriendToolStripMenuItem;
        private ToolStripMenuItem createEIMSIdToolStripMenuItem;
        private ToolStripMenuItem myCreateHistoryEIMSIdToolStripMenuItem;
        /// <summary>
        /// Registry that CreateMenu fills with each command item paired with its number. CreateMenu
        /// assigns a new instance each time it runs, so a second call would leave this field
        /// holding only the registrations made by that later call.
        /// </summary>
        private CommandManage _manage;

        /// <summary>
        /// Works in three phases: construct every item, add the seven top-level menus to
        /// menuStrip1, then for each top-level menu fill its drop-down and configure the children.
        /// AddRange appends, so a second call would add a second set of top-level menus to
        /// menuStrip1 beside the first.
        /// </summary>
        private void CreateMenu()
        {
            // Created before any item is configured because the AddMenu calls further down need an
            // instance to register into.
            this._manage = new CommandManage();
            // Every item is constructed before any AddRange runs, so the collections built below
            // receive the new instances rather than fields still holding null.
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.newToolStripMenuItem = new ToolStripMenuItem();
            this.modelSiteToolStripMenuItem = new ToolStripMenuItem();
            this.customSiteToolStripMenuItem = new ToolStripMenuItem();
            this.newFileToolStripMenuItem = new ToolStripMenuItem();
            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.closeToolStripMenuItem = new ToolStripMenuItem();
            this.saveAsModelToolStripMenuItem = new ShoveToolStripMenu();
            this.saveToolStripMenuItem = new ShoveToolStripMenu();
            this.saveAsToolStripMenuItem = new ShoveToolStripMenu();
            this.viewInBrowerToolStripMenuItem = new ShoveToolStripMenu();
            this.siteRecentToolStripMenuItem = new ToolStripMenuItem();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.editToolStripMenuItem = new ToolStripMenuItem();
            this.undoToolStripMenuItem = new ShoveToolStripMenu();
            this.reduToolStripMenuItem = new ShoveToolStripMenu();
            this.findToolStripMenuItem = new ShoveToolStripMenu();
            this.cutToolStripMenuItem = new ShoveToolStripMenu();
            this.copyToolStripMenuItem = new ShoveToolStripMenu();
            this.paseToolStripMenuItem = new ShoveToolStripMenu();
            this.deleteToolStripMenuItem = new ShoveToolStripMenu();
            this.selectAllToolStripMenuItem = new ShoveToolStripMenu();
            this.viewToolStripMenuItem = new ToolStripMenuItem();
            this.webFolderListToolStripMenuItem = new ToolStripMenuItem();
            this.propertyToolStripMenuItem = new ToolStripMenuItem();
            this.materialToolStripMenuItem = new ToolStripMenuItem();
            this.fullScreenToolStripMenuItem = new ToolStripMenuItem();
            this.docFileToolStripMenuItem = new ToolStripMenuItem();
            this.docCssToolStripMenuItem = new ToolStripMenuItem();
            this.docCodeToolStripMenuItem = new ToolStripMenuItem();
            this.toolToolStripMenuItem = new ToolStripMenuItem();
            this.localAdminToolStripMenuItem = new ToolStripMenuItem();
            this.serverAdminToolStripMenuItem = new ToolStripMenuItem();
            this.databaseManageToolStripMenuItem = new ToolStripMenuItem();
            this.publishSiteToeimsToolStripMenuItem = new ToolStripMenuItem();
            this.publishSiteToFTPToolStripMenuItem = new ToolStripMenuItem();
            this.siteinformationManagerToolStripMenuItem = new ToolStripMenuItem();
            this.exportSiteToolStripMenuItem = new ToolStripMenuItem();
            this.buyDomainToolStripMenuItem = new ToolStripMenuItem();
            this.controlStoreToolStripMenuItem = new ToolStripMenuItem();
            this.siteStoreToolStripMenuItem = new ToolStripMenuItem();
            this.materialStoreToolStripMenuItem = new ToolStripMenuItem();
            this.windowToolStripMenuItem = new ToolStripMenuItem();
            this.nextWindowToolStripMenuItem = new ShoveToolStripMenu();
            this.previewWindowToolStripMenuItem = new ShoveToolStripMenu();
            this.opensiteManagerItem = new ToolStripMenuItem();
            this.closeAllFileToolStripMenuItem = new ShoveToolStripMenu();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.activeSoftToolStripMenuItem = new ToolStripMenuItem();
            this.quickStartToolStripMenuItem = new ToolStripMenuItem();
            this.studyCenterToolStripMenuItem = new ToolStripMenuItem();
            this.userRightsToolStripMenuItem = new ToolStripMenuItem();
            this.feedBackToolStripMenuItem = new ToolStripMenuItem();
            this.aboutUsToolStripMenuItem = new ToolStripMenuItem();
            this.goEimsToolStripMenuItem = new ToolStripMenuItem();
            this.accountToolStripMenuItem = new ToolStripMenuItem();
            this.identityToolStripMenuItem = new ToolStripMenuItem();
            this.mysiteToolStripMenuItem = new ToolStripMenuItem();
            this.myfriendToolStripMenuItem = new ToolStripMenuItem();
            this.myCreateHistoryEIMSIdToolStripMenuItem = new ToolStripMenuItem();
            this.createEIMSIdToolStripMenuItem = new ToolStripMenuItem();
            this.myCreateHistoryEIMSIdToolStripMenuItem = new ToolStripMenuItem();

            // Array order is the left-to-right order on the menu bar: file, edit, view, tool,
            // window, help, account. menuStrip1 must already be constructed at this point.
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
                this.fileToolStripMenuItem,
                this.editToolStripMenuItem,
                this.viewToolStripMenuItem,
                this.toolToolStripMenuItem,
                this.windowToolStripMenuItem,
                this.helpToolStripMenuItem,
                this.accountToolStripMenuItem});

            // 文件
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.newToolStripMenuItem,
                this.openToolStripMenuItem,
                this.closeToolStripMenuItem,
                this.saveAsModelToolStripMenuItem,
                this.saveToolStripMenuItem,
                this.saveAsToolStripMenuItem,
                this.viewInBrowerToolStripMenuItem,
                this.siteRecentToolStripMenuItem,
                this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            // Top-level entries all get 59 by 20. With AutoSize left at its default of true, the
            // strip's layout sizes items from their content, so these values are not what ends up
            // on screen.
            this.fileToolStripMenuItem.Size = new Size(59, 20);
            // The ampersand makes the following letter a mnemonic: F is shown underlined and Alt+F
            // opens this menu. The other top-level menus follow the same pattern with E, V, T, W
            // and H.
            this.fileToolStripMenuItem.Text = "文件(&F)";

            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            // ShortcutKeyDisplayString replaces the text the menu would otherwise derive from
            // ShortcutKeys, so this entry shows just N even though the bound combination on the
            // next line is Alt+N.
            this.newToolStripMenuItem.ShortcutKeyDisplayString = "N";
            this.newToolStripMenuItem.ShortcutKeys = Keys.Alt | Keys.N;
            this.newToolStripMenuItem.Size = new Size(195, 22);
            this.newToolStripMenuItem.Text = "新建";
            // This entry is a submenu container with no Click handler of its own; its three
            // children appear in array order: model site, custom site, new file.
            this.newToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.modelSiteToolStripMenuItem,
                this.customSiteToolStripMenuItem,
                this.newFileToolStripMenuItem});

            this.modelSiteToolStripMenuItem.Name = "modelSiteToolStripMenuItem";
            this.modelSiteToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+N";
            this.modelSiteToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.N;
            // Drop-down children of the file menu mostly share a 195 by 22 size, subject to the
            // same AutoSize behaviour as the top-level entries.
            this.modelSiteToolStripMenuItem.Size = new Size(195, 22);
            this.modelSiteToolStripMenuItem.Text = "模型网站";
            this.modelSiteToolStripMenuItem.Click += new EventHandler(this.modelSiteToolStripMenuItem_Click);

            this.customSiteToolStripMenuItem.Name = "customSiteToolStripMenuItem";
            this.customSiteToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+N";
            this.customSiteToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.N;
            this.customSiteToolStripMenuItem.Size = new Size(195, 22);
            this.customSiteToolStripMenuItem.Text = "自定义建站";
            this.customSiteToolStripMenuItem.Click += new EventHandler(this.customSiteToolStripMenuItem_Click);

            this.newFileToolStripMenuItem.Name = "newFileToolStripMenuItem";
            this.newFileToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+N";
            // Ctrl+N creates a single file, while the Ctrl+Shift+N combination is used by the
            // site-creation entries above.
            this.newFileToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.N;
            this.newFileToolStripMenuItem.Size = new Size(195, 22);
            this.newFileToolStripMenuItem.Text = "新建文件";
            this.newFileToolStripMenuItem.Click += new EventHandler(this.newFileToolStripMenuItem_Click);

            // AutoSize is turned off for this entry alone, so the 171 by 22 Size set below is kept
            // as given, whereas its 195-wide siblings are sized by layout.
            this.openToolStripMenuItem.AutoSize = false;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+O";
            this.openToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.O;
            this.openToolStripMenuItem.Size = new Size(171, 22);
            this.openToolStripMenuItem.Text = "打开网站";
            this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);

            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+F4";
            this.closeToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.F4;
            this.closeToolStripMenuItem.Size = new Size(195, 22);
            this.closeToolStripMenuItem.Text = "关闭网站";
            // Starts disabled. Being a plain item it is not registered with _manage, so it cannot
            // be looked up there by command number; its Enabled state can only change through this
            // field.
            this.closeToolStripMenuItem.Enabled = false;
            this.closeToolStripMenuItem.Click += new EventHandler(this.closeToolStripMenuItem_Click);

            this.saveAsModelToolStripMenuItem.Name = "saveAsModelToolStripMenuItem";
            this.saveAsModelToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+M";
            this.saveAsModelToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.M;
            this.saveAsModelToolStripMenuItem.Size = new Size(195, 22);
            this.saveAsModelToolStripMenuItem.Text = "另存为模型";
            this.saveAsModelToolStripMenuItem.Click += new EventHandler(this.saveAsModelToolStripMenuItem_Click);
            // CommandID and the number passed to AddMenu are equal at every registration in this
            // method. Across the method the numbers are 1050 through 1063 with no gaps, plus 1200
            // for find, and each appears once. A new command entry that follows this pattern would
            // set both to the same unused number.
            this.saveAsModelToolStripMenuItem.CommandID = 1063;
            // Every registered command entry starts disabled, except find, which is enabled but
            // hidden.
            this.saveAsModelToolStripMenuItem.Enabled = false;
            // Registration comes after the CommandID is set, so the item handed to _manage already
            // carries its number.
            this._manage.AddMenu(this.saveAsModelToolStripMenuItem, 1063);

            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+S";
            this.saveToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.S;
            this.saveToolStripMenuItem.Size = new Size(195, 22);
            this.saveToolStripMenuItem.Text = "保存";
            this.saveToolStripMenuItem.Click += new EventHandler(this.saveToolStripMenuItem_Click);
            // Ctrl+S is both displayed and bound here, because ShortcutKeys is set alongside the
            // display string.
            this.saveToolStripMenuItem.CommandID = 1050;
            this.saveToolStripMenuItem.Enabled = false;
            this._manage.AddMenu(this.saveToolStripMenuItem, 1050);

            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+S";
            this.saveAsToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
            this.saveAsToolStripMenuItem.Size = new Size(195, 22);
            // The visible label reads as save-all, while the field, the handler and command number
            // 1051 follow the saveAs naming. What the entry does is decided by the Click handler,
            // not by the name.
            this.saveAsToolStripMenuItem.Text = "全部保存";
            this.saveAsToolStripMenuItem.Click += new EventHandler(this.saveAsToolStripMenuItem_Click);
            this.saveAsToolStripMenuItem.CommandID = 1051;
            this.saveAsToolStripMenuItem.Enabled = false;
            this._manage.AddMenu(this.saveAsToolStripMenuItem, 1051);

            this.viewInBrowerToolStripMenuItem.Name = "viewInBrowerToolStripMenuItem";
            this.viewInBrowerToolStripMenuItem.ShortcutKeyDisplayString = "F12";
            // F12 alone, with no modifier, is bound to this entry; it is the only file entry bound
            // to a function key.
            this.viewInBrowerToolStripMenuItem.ShortcutKeys = Keys.F12;
            this.viewInBrowerToolStripMenuItem.Size = new Size(195, 22);
            this.viewInBrowerToolStripMenuItem.Text = "在浏览器中预览";
            this.viewInBrowerToolStripMenuItem.Click += new EventHandler(this.viewInBrowerToolStripMenuItem_Click);
            this.viewInBrowerToolStripMenuItem.CommandID = 1052;
            this.viewInBrowerToolStripMenuItem.Enabled = false;
            // Registered as 1052, which completes the run 1050 to 1052 for the save and preview
            // entries, while save-as-model sits at the end of the range with 1063.
            this._manage.AddMenu(this.viewInBrowerToolStripMenuItem, 1052);

            this.siteRecentToolStripMenuItem.Name = "siteRecentToolStripMenuItem";
            this.siteRecentToolStripMenuItem.Size = new Size(195, 22);
            this.siteRecentToolStripMenuItem.Text = "最近使用的网站";

            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Q";
            // Exit is a plain entry that stays enabled and is not registered; Ctrl+Q is both
            // displayed and bound.
            this.exitToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Q;
            this.exitToolStripMenuItem.Size = new Size(195, 22);
            this.exitToolStripMenuItem.Text = "退出";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);

            // 编辑
            this.editToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.undoToolStripMenuItem,
                this.reduToolStripMenuItem,
                this.cutToolStripMenuItem,
                this.findToolStripMenuItem,
                this.copyToolStripMenuItem,
                this.paseToolStripMenuItem,
                this.deleteToolStripMenuItem,
                this.selectAllToolStripMenuItem});
            // Drop-down order above places cut before the hidden find entry, so the visible order
            // is undo, redo, cut, copy, paste, delete, select all, while find still occupies a
            // slot in the collection.
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new Size(59, 20);
            this.editToolStripMenuItem.Text = "编辑(&E)";

            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            // Only ShortcutKeyDisplayString is set, not ShortcutKeys, so Ctrl+Z is shown beside
            // the entry but the menu itself does not bind that keystroke. The same applies to
            // redo, cut, copy, paste and select all below.
            this.undoToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Z";
            this.undoToolStripMenuItem.Size = new Size(159, 22);
            this.undoToolStripMenuItem.Text = "撤消";
            this.undoToolStripMenuItem.Click += new EventHandler(this.undoToolStripMenuItem_Click);
            this.undoToolStripMenuItem.CommandID = 1053;
            this.undoToolStripMenuItem.Enabled = false;
            // Undo and redo take the consecutive numbers 1053 and 1054, and the editing entries
            // that follow continue from 1055 to 1059.
            this._manage.AddMenu(this.undoToolStripMenuItem, 1053);

            this.reduToolStripMenuItem.Name = "reduToolStripMenuItem";
            this.reduToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Y";
            this.reduToolStripMenuItem.Size = new Size(159, 22);
            this.reduToolStripMenuItem.Text = "重做";
            this.reduToolStripMenuItem.Click += new EventHandler(this.reduToolStripMenuItem_Click);
            this.reduToolStripMenuItem.CommandID = 1054;
            this.reduToolStripMenuItem.Enabled = false;
            this._manage.AddMenu(this.reduToolStripMenuItem, 1054);

            this.findToolStripMenuItem.Name = "findToolStripMenuItem";
            this.findToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+F";
            this.findToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.F;
            // Unlike its siblings, this entry has no Size assignment and, unlike undo through
            // select all, it does bind its shortcut through ShortcutKeys.
            this.findToolStripMenuItem.Text = "查找";
            this.findToolStripMenuItem.Click += new EventHandler(this.findToolStripMenuItem_Click);
            this.findToolStripMenuItem.CommandID = 1200;
            this.findToolStripMenuItem.Enabled = true;
            // Hidden from the drop-down while enabled and registered under 1200, the only number
            // outside the 1050 to 1063 run.
            this.findToolStripMenuItem.Visible = false;
            this._manage.AddMenu(this.findToolStripMenuItem, 1200);

            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+X";
            this.cutToolStripMenuItem.Size = new Size(159, 22);
            this.cutToolStripMenuItem.Text = "剪切";
            this.cutToolStripMenuItem.Click += new EventHandler(this.cutToolStripMenuItem_Click);
            this.cutToolStripMenuItem.CommandID = 1055;
            this.cutToolStripMenuItem.Enabled = false;
            this._manage.AddMenu(this.cutToolStripMenuItem, 1055);

            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+C";
            this.copyToolStripMenuItem.Size = new Size(159, 22);
            this.copyToolStripMenuItem.Text = "复制";
            this.copyToolStripMenuItem.Click += new EventHandler(this.copyToolStripMenuItem_Click);
            this.copyToolStripMenuItem.CommandID = 1056;
            this.copyToolStripMenuItem.Enabled = false;
            this._manage.AddMenu(this.copyToolStripMenuItem, 1056);

            this.paseToolStripMenuItem.Name = "paseToolStripMenuItem";
            this.paseToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+V";
            this.paseToolStripMenuItem.Size = new Size(159, 22);
            this.paseToolStripMenuItem.Text = "粘贴";
            this.paseToolStripMenuItem.Click += new EventHandler(this.paseToolStripMenuItem_Click);
            this.paseToolStripMenuItem.CommandID = 1057;
            this.paseToolStripMenuItem.Enabled = false;
            this._manage.AddMenu(this.paseToolStripMenuItem, 1057);

            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            // Delete has neither a displayed nor a bound shortcut.
            this.deleteToolStripMenuItem.Size = new Size(159, 22);
            this.deleteToolStripMenuItem.Text = "删除";
            this.deleteToolStripMenuItem.Click += new EventHandler(this.deleteToolStripMenuItem_Click);
            this.deleteToolStripMenuItem.CommandID = 1058;
            this.deleteToolStripMenuItem.Enabled = false;
            this._manage.AddMenu(this.deleteToolStripMenuItem, 1058);

            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+A";
            this.selectAllToolStripMenuItem.Size = new Size(159, 22);
            this.selectAllToolStripMenuItem.Text = "全部选中";
            this.selectAllToolStripMenuItem.Click += new EventHandler(this.selectAllToolStripMenuItem_Click);
            this.selectAllToolStripMenuItem.CommandID = 1059;
            this.selectAllToolStripMenuItem.Enabled = false;
            // Select all is registered as 1059, the last of the editing commands; the window
            // commands continue from 1060.
            this._manage.AddMenu(this.selectAllToolStripMenuItem, 1059);

            // 视图
            this.viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.webFolderListToolStripMenuItem,
                this.docFileToolStripMenuItem,
                this.docCssToolStripMenuItem,
                this.propertyToolStripMenuItem,
                this.docCodeToolStripMenuItem,
                this.materialToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new Size(59, 20);
            // The view menu's six children are all plain entries, none registered with _manage.
            this.viewToolStripMenuItem.Text = "视图(&V)";

            this.webFolderListToolStripMenuItem.Name = "webFolderListToolStripMenuItem";
            this.webFolderListToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Alt+L";
            // Ctrl+Alt+L is displayed and bound for the folder list.
            this.webFolderListToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Alt | Keys.L;
            this.webFolderListToolStripMenuItem.Size = new Size(219, 22);
            this.webFolderListToolStripMenuItem.Text = "站点文件夹列表";
            // Explicitly enabled, while the four panel entries after it start disabled.
            this.webFolderListToolStripMenuItem.Enabled = true;
            this.webFolderListToolStripMenuItem.Click += new EventHandler(this.webFolderListToolStripMenuItem_Click);

            this.docFileToolStripMenuItem.Name = "docFileToolStripMenuItem";
            this.docFileToolStripMenuItem.ShortcutKeyDisplayString = "F2";
            // The panel entries take F2, F3, F4 and F6. F5 is bound by no entry in this method,
            // and F12 belongs to the browser preview.
            this.docFileToolStripMenuItem.ShortcutKeys = Keys.F2;
            this.docFileToolStripMenuItem.Size = new Size(219, 22);
            this.docFileToolStripMenuItem.Text = "站点目录";
            this.docFileToolStripMenuItem.Enabled = false;
            this.docFileToolStripMenuItem.Click += new EventHandler(this.docFileToolStripMenuItem_Click);

            this.docCssToolStripMenuItem.Name = "docCssToolStripMenuItem";
            this.docCssToolStripMenuItem.ShortcutKeyDisplayString = "F3";
            this.docCssToolStripMenuItem.ShortcutKeys = Keys.F3;
            this.docCssToolStripMenuItem.Size = new Size(219, 22);
            this.docCssToolStripMenuItem.Text = "CSS样式";
            this.docCssToolStripMenuItem.Enabled = false;
            this.docCssToolStripMenuItem.Click += new EventHandler(this.docCssToolStripMenuItem_Click);

            this.propertyToolStripMenuItem.Name = "propertyToolStripMenuItem";
            this.propertyToolStripMenuItem.ShortcutKeyDisplayString = "F4";
            // F4 alone here is a different combination from Ctrl+F4 on the close-site entry.
            this.propertyToolStripMenuItem.ShortcutKeys = Keys.F4;
            this.propertyToolStripMenuItem.Size = new Size(219, 22);
            this.propertyToolStripMenuItem.Text = "属性";
            this.propertyToolStripMenuItem.Enabled = false;
            this.propertyToolStripMenuItem.Click += new EventHandler(this.propertyToolStripMenuItem_Click);

            this.docCodeToolStripMenuItem.Name = "docCodeToolStripMenuItem";
            this.docCodeToolStripMenuItem.ShortcutKeyDisplayString = "F6";
            this.docCodeToolStripMenuItem.ShortcutKeys = Keys.F6;
            this.docCodeToolStripMenuItem.Size = new Size(219, 22);
            this.docCodeToolStripMenuItem.Text = "页面元素代码";
            this.docCodeToolStripMenuItem.Enabled = false;
            this.docCodeToolStripMenuItem.Click += new EventHandler(this.docCodeToolStripMenuItem_Click);

            this.materialToolStripMenuItem.Name = "materialToolStripMenuItem";
            // No shortcut is set, and Enabled is left at its default of true.
            this.materialToolStripMenuItem.Size = new Size(219, 22);
            this.materialToolStripMenuItem.Text = "素材";
            this.materialToolStripMenuItem.Click += new EventHandler(this.materialToolStripMenuItem_Click);

            // 工具
            this.toolToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.localAdminToolStripMenuItem,
                this.serverAdminToolStripMenuItem,
                this.databaseManageToolStripMenuItem,
                this.publishSiteToeimsToolStripMenuItem,
                this.publishSiteToFTPToolStripMenuItem,
                this.siteinformationManagerToolStripMenuItem,
                this.exportSiteToolStripMenuItem,
                this.buyDomainToolStripMenuItem,
                this.controlStoreToolStripMenuItem,
                this.siteStoreToolStripMenuItem,
                this.materialStoreToolStripMenuItem});
            // The tool menu holds eleven plain entries, each of which is set to start disabled and
            // none of which is registered with _manage.
            this.toolToolStripMenuItem.Name = "toolToolStripMenuItem";
            this.toolToolStripMenuItem.Size = new Size(59, 20);
            this.toolToolStripMenuItem.Text = "工具(&T)";

            this.localAdminToolStripMenuItem.Name = "siteAdminToolStripMenuItem";
            // Width 142 is shared by all eleven tool entries.
            this.localAdminToolStripMenuItem.Size = new Size(142, 22);
            this.localAdminToolStripMenuItem.Text = "管理本地数据";
            this.localAdminToolStripMenuItem.Enabled = false;
            this.localAdminToolStripMenuItem.Click += new EventHandler(this.localAdminToolStripMenuItem_Click);

            this.serverAdminToolStripMenuItem.Name = "siteAdminToolStripMenuItem";
            this.serverAdminToolStripMenuItem.Size = new Size(142, 22);
            this.serverAdminToolStripMenuItem.Text = "管理服务器数据";
            this.serverAdminToolStripMenuItem.Enabled = false;
            this.serverAdminToolStripMenuItem.Click += new EventHandler(this.serverAdminToolStripMenuItem_Click);

            this.databaseManageToolStripMenuItem.Name = "databaseManageToolStripMenuItem";
            this.databaseManageToolStripMenuItem.Size = new Size(142, 22);
            this.databaseManageToolStripMenuItem.Text = "站点数据库管理";
            this.databaseManageToolStripMenuItem.Enabled = false;
            this.databaseManageToolStripMenuItem.Click += new EventHandler(this.databaseManageToolStripMenuItem_Click);

            this.publishSiteToeimsToolStripMenuItem.Name = "publishSiteToeimsToolStripMenuItem";
            this.publishSiteToeimsToolStripMenuItem.Size = new Size(142, 22);
            this.publishSiteToeimsToolStripMenuItem.Text = "发布网站至犀牛云服务器";
            this.publishSiteToeimsToolStripMenuItem.Click += new EventHandler(this.publishSiteToeimsToolStripMenuItem_Click);
            // Enabled is set after the Click wiring here but before it for the entries above; the
            // order of these property assignments does not change the result.
            this.publishSiteToeimsToolStripMenuItem.Enabled = false;

            this.publishSiteToFTPToolStripMenuItem.Name = "publishSiteToFTPToolStripMenuItem";
            this.publishSiteToFTPToolStripMenuItem.Size = new Size(142, 22);
            this.publishSiteToFTPToolStripMenuItem.Text = "发布网站至FTP";
            this.publishSiteToFTPToolStripMenuItem.Click += new EventHandler(this.publishSiteToFTPToolStripMenuItem_Click);
            this.publishSiteToFTPToolStripMenuItem.Enabled = false;

            this.siteinformationManagerToolStripMenuItem.Name = "siteinformationManagerToolStripMenuItem";
            this.siteinformationManagerToolStripMenuItem.Size = new Size(142, 22);
            this.siteinformationManagerToolStripMenuItem.Text = "网站基本信息";
            this.siteinformationManagerToolStripMenuItem.Click += new EventHandler(this.siteinformationManagerToolStripMenuItem_Click);
            this.siteinformationManagerToolStripMenuItem.Enabled = false;

            this.exportSiteToolStripMenuItem.Name = "exportSiteToolStripMenuItem";
            this.exportSiteToolStripMenuItem.Size = new Size(142, 22);
            this.exportSiteToolStripMenuItem.Text = "导出网站文件包";
            this.exportSiteToolStripMenuItem.Click += new EventHandler(this.exportSiteToolStripMenuItem_Click);
            this.exportSiteToolStripMenuItem.Enabled = false;

            this.buyDomainToolStripMenuItem.Name = "buyDomainToolStripMenuItem";
            this.buyDomainToolStripMenuItem.Size = new Size(142, 22);
            this.buyDomainToolStripMenuItem.Text = "购买域名";
            this.buyDomainToolStripMenuItem.Click += new EventHandler(this.buyDomainToolStripMenuItem_Click);
            // Like the other tool entries, this one has no shortcut, so it can only be reached
            // through the menu.
            this.buyDomainToolStripMenuItem.Enabled = false;

            this.controlStoreToolStripMenuItem.Name = "controlStoreToolStripMenuItem";
            this.controlStoreToolStripMenuItem.Size = new Size(142, 22);
            this.controlStoreToolStripMenuItem.Text = "控件库Control store";
            this.controlStoreToolStripMenuItem.Click += new EventHandler(this.controlStoreToolStripMenuItem_Click);
            this.controlStoreToolStripMenuItem.Enabled = false;

            this.siteStoreToolStripMenuItem.Name = "siteStoreToolStripMenuItem";
            this.siteStoreToolStripMenuItem.Size = new Size(142, 22);
            this.siteStoreToolStripMenuItem.Text = "模型库Site Store";
            this.siteStoreToolStripMenuItem.Click += new EventHandler(this.siteStoreToolStripMenuItem_Click);
            this.siteStoreToolStripMenuItem.Enabled = false;

            this.materialStoreToolStripMenuItem.Name = "materialStoreToolStripMenuItem";
            this.materialStoreToolStripMenuItem.Size = new Size(142, 22);
            this.materialStoreToolStripMenuItem.Text = "素材库Material store";
            this.materialStoreToolStripMenuItem.Click += new EventHandler(this.materialStoreToolStripMenuItem_Click);
            this.materialStoreToolStripMenuItem.Enabled = false;

            // 窗口
            this.windowToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.nextWindowToolStripMenuItem,
                this.previewWindowToolStripMenuItem,
                this.opensiteManagerItem,
                this.closeAllFileToolStripMenuItem});
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            this.windowToolStripMenuItem.Size = new Size(59, 20);
            // The window menu's mnemonic is W; its four entries follow in array order.
            this.windowToolStripMenuItem.Text = "窗口(&W)";

            this.nextWindowToolStripMenuItem.Name = "nextWindowToolStripMenuItem";
            this.nextWindowToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Tab";
            // Ctrl+Tab steps forward and Ctrl+Shift+Tab steps back; both entries are command items
            // registered as 1060 and 1061.
            this.nextWindowToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Tab;
            this.nextWindowToolStripMenuItem.Size = new Size(219, 22);
            this.nextWindowToolStripMenuItem.Text = "下一个窗口";
            this.nextWindowToolStripMenuItem.Click += new EventHandler(this.nextWindowToolStripMenuItem_Click);
            this.nextWindowToolStripMenuItem.CommandID = 1060;
            this.nextWindowToolStripMenuItem.Enabled = false;
            this._manage.AddMenu(this.nextWindowToolStripMenuItem, 1060);

            this.previewWindowToolStripMenuItem.Name = "previewWindowToolStripMenuItem";
            this.previewWindowToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+Tab";
            this.previewWindowToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.Tab;
            this.previewWindowToolStripMenuItem.Size = new Size(219, 22);
            this.previewWindowToolStripMenuItem.Text = "前一个窗口";
            this.previewWindowToolStripMenuItem.Click += new EventHandler(this.previewWindowToolStripMenuItem_Click);
            this.previewWindowToolStripMenuItem.CommandID = 1061;
            this.previewWindowToolStripMenuItem.Enabled = false;
            this._manage.AddMenu(this.previewWindowToolStripMenuItem, 1061);

            this.opensiteManagerItem.Name = "previewWindowToolStripMenuItem";
            this.opensiteManagerItem.Size = new Size(219, 22);
            this.opensiteManagerItem.Text = "打开网站管理平台";
            // A plain entry with no shortcut; it stays enabled and is not registered, unlike the
            // other three window entries.
            this.opensiteManagerItem.Click += new EventHandler(this.opensiteManagerItem_Click);

            this.closeAllFileToolStripMenuItem.Name = "closeAllFileToolStripMenuItem";
            this.closeAllFileToolStripMenuItem.Size = new Size(219, 22);
            this.closeAllFileToolStripMenuItem.Text = "关闭所有文件";
            this.closeAllFileToolStripMenuItem.Click += new EventHandler(this.closeAllFileToolStripMenuItem_Click);
            // Close-all has no shortcut and is registered as 1062, leaving 1063 to save-as-model.
            this.closeAllFileToolStripMenuItem.CommandID = 1062;
            this.closeAllFileToolStripMenuItem.Enabled = false;
            this._manage.AddMenu(this.closeAllFileToolStripMenuItem, 1062);

            // 帮助
            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.activeSoftToolStripMenuItem,
                this.feedBackToolStripMenuItem,
                this.aboutUsToolStripMenuItem,
                this.goEimsToolStripMenuItem});
            // The help drop-down holds four entries in array order: activation, feedback, about,
            // and visiting the service.
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new Size(59, 20);
            this.helpToolStripMenuItem.Text = "帮助(&H)";

            this.activeSoftToolStripMenuItem.Name = "activeSoftToolStripMenuItem";
            this.activeSoftToolStripMenuItem.Size = new Size(135, 22);
            this.activeSoftToolStripMenuItem.Text = "犀牛云账号 激活";
            this.activeSoftToolStripMenuItem.Click += new EventHandler(this.activeSoftToolStripMenuItem_Click);

            this.feedBackToolStripMenuItem.Name = "feedBackToolStripMenuItem";
            this.feedBackToolStripMenuItem.Size = new Size(135, 22);
            this.feedBackToolStripMenuItem.Text = "意见反馈";
            this.feedBackToolStripMenuItem.Click += new EventHandler(this.feedBackToolStripMenuItem_Click);

            this.aboutUsToolStripMenuItem.Name = "aboutUsToolStripMenuItem";
            this.aboutUsToolStripMenuItem.Size = new Size(135, 22);
            this.aboutUsToolStripMenuItem.Text = "关于我们";
            this.aboutUsToolStripMenuItem.Click += new EventHandler(this.aboutUsToolStripMenuItem_Click);

            this.goEimsToolStripMenuItem.Name = "goEimsToolStripMenuItem";
            this.goEimsToolStripMenuItem.Size = new Size(135, 22);
            this.goEimsToolStripMenuItem.Text = "访问犀牛云";
            // Each help entry keeps the default Enabled of true, has no shortcut and only a Click
            // handler, and none is registered with _manage, so any later change to them goes
            // through their fields.
            this.goEimsToolStripMenuItem.Click += new EventHandler(this.goEimsToolStripMenuItem_Click);
        }
    }
}
