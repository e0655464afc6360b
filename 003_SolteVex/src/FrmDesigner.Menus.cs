/*
 * Builds the designer window's menu bar in code. CreateMenu first allocates every menu item, then
 * appends the top-level menus to menuStrip1, and then walks the menus in display order, setting
 * each item's caption, size, shortcut, starting Enabled state and Click handler. Items typed as
 * ShoveToolStripMenu also get a numeric CommandID and are registered under that same number with
 * the CommandManage kept in _manage. That registry is created at the top of the method so it
 * exists before the first AddMenu call. Most entries that work on an open site or document start
 * disabled, while the creation, open, exit, folder-list, material, window-manager and help entries
 * start enabled.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Drawing;
using System.Drawing.Design;
using System.Collections.Generic;
using System.IO.Compression;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using TelviRen;
using System.Security.Cryptography;
using ICSharpCode.TextEditor;
using SolteVex.Ajax;
using SolteVex.MessageClient;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security;
using SolteVex.MessageTrans;
namespace SolteVex
{
    public partial class FrmDesigner:Form 
    {
        #region Menu & ToolBar

        /// <summary>
        /// Builds the menu in one pass and needs menuStrip1 to exist already. AddRange appends, so
        /// a second call would put a second set of top-level menus beside the first, all bound to
        /// new item objects.
        /// </summary>
        private void CreateMenu()
        {
            // The registry is created before any item is configured because each
            // ShoveToolStripMenu below is passed to AddMenu on it. Assigning it here also replaces
            // whatever CommandManage an earlier call left in _manage.
            _manage = new CommandManage();
                // Every item is allocated before any is configured. The AddRange calls further
                // down name items whose own setup comes later, so allocating all of them first
                // means those arrays hold real objects rather than nulls.
                this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.modelSiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.customSiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.newFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                // Items built as ShoveToolStripMenu carry a CommandID and are handed to _manage.
                // The plain ToolStripMenuItem entries are never registered, so their Enabled state
                // changes only when code sets it on them directly.
                this.saveAsModelToolStripMenuItem = new ShoveToolStripMenu();
                this.saveToolStripMenuItem = new ShoveToolStripMenu();
                this.saveAsToolStripMenuItem = new ShoveToolStripMenu();
                this.viewInBrowerToolStripMenuItem = new ShoveToolStripMenu();
                this.siteRecentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.undoToolStripMenuItem = new ShoveToolStripMenu();
                this.reduToolStripMenuItem = new ShoveToolStripMenu();
                this.findToolStripMenuItem = new ShoveToolStripMenu();
                this.cutToolStripMenuItem = new ShoveToolStripMenu();
                this.copyToolStripMenuItem = new ShoveToolStripMenu();
                this.paseToolStripMenuItem = new ShoveToolStripMenu();
                this.deleteToolStripMenuItem = new ShoveToolStripMenu();
                this.selectAllToolStripMenuItem = new ShoveToolStripMenu();
                this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.webFolderListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();                    
                this.propertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();    
                this.materialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();                    
                this.fullScreenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.docFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.docCssToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.docCodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.toolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.localAdminToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.serverAdminToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.databaseManageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.publishSiteToeimsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.publishSiteToFTPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.siteinformationManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.exportSiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.buyDomainToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.controlStoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.siteStoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.materialStoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.nextWindowToolStripMenuItem = new ShoveToolStripMenu();
                this.previewWindowToolStripMenuItem = new ShoveToolStripMenu();
                this.opensiteManagerItem = new System.Windows.Forms.ToolStripMenuItem();
                this.closeAllFileToolStripMenuItem = new ShoveToolStripMenu();
                this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.activeSoftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.quickStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.studyCenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.userRightsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.feedBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.aboutUsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.goEimsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.accountToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.identityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.mysiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.myfriendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.myCreateHistoryEIMSIdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.createEIMSIdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.myCreateHistoryEIMSIdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

                // The order of this array is the left-to-right order on the menu bar: File, Edit,
                // View, Tool, Window, Help, then the account menu last.
                this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                            this.fileToolStripMenuItem,
                                            this.editToolStripMenuItem,
                                            this.viewToolStripMenuItem,
                                            this.toolToolStripMenuItem,
                                            this.windowToolStripMenuItem,
                                            this.helpToolStripMenuItem,
                                            this.accountToolStripMenuItem});
                // 
                // fileToolStripMenuItem
                // 
                this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {                                    
                                    this.newToolStripMenuItem,
                                    this.openToolStripMenuItem,
                                    this.closeToolStripMenuItem,
                                    this.saveAsModelToolStripMenuItem,
                                    this.saveToolStripMenuItem,
                                    this.saveAsToolStripMenuItem,                                   
                                    this.viewInBrowerToolStripMenuItem ,
                                    this.siteRecentToolStripMenuItem ,
                                    this.exitToolStripMenuItem});
                // The array just above fixes the File menu's top-to-bottom order. The New submenu
                // comes first and Exit comes last, with the recent-sites entry just before Exit.
                this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
                // All top-level menus use 59 by 20. Items inside one drop-down share a single
                // width: 195 for File, 159 for Edit, 219 for View, 142 for Tool, 219 for Window
                // and 135 for Help.
                this.fileToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
                // The ampersand makes F the mnemonic, so Alt+F opens this menu and the letter is
                // underlined. The other top-level captions follow the same pattern with E, V, T, W
                // and H.
                this.fileToolStripMenuItem.Text = "文件(&F)";
                // 
                // newToolStripMenuItem
                // 
                this.newToolStripMenuItem.Name = "newToolStripMenuItem";
                // ShortcutKeyDisplayString replaces the hint text drawn beside the item. The menu
                // therefore shows just "N", while the combination actually bound on the next line
                // is Alt+N.
                this.newToolStripMenuItem.ShortcutKeyDisplayString = "N";
                this.newToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Alt)));                
                this.newToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
                this.newToolStripMenuItem.Text = "新建";
                // Giving New its own drop-down makes it a submenu holder. Pointing at it opens the
                // model-site, custom-site and new-file entries listed here, which carry the actual
                // Click handlers.
                this.newToolStripMenuItem.DropDown.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {                                    
                                    this.modelSiteToolStripMenuItem,
                                    this.customSiteToolStripMenuItem,
                                    this.newFileToolStripMenuItem
                                     });
                // 
                // modelSiteToolStripMenuItem
                //            
                this.modelSiteToolStripMenuItem.Name = "modelSiteToolStripMenuItem";
                this.modelSiteToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+N";
                // Keys is a flags enumeration, so OR-ing Control, Shift and N yields one value
                // that describes the whole chord. The outer cast just keeps the result typed as
                // Keys.
                this.modelSiteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                            | System.Windows.Forms.Keys.N))));
                this.modelSiteToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
                // Creates a site from a model. This entry and the custom-site entry below are both
                // plain items, enabled from the start and not registered with _manage.
                this.modelSiteToolStripMenuItem.Text = "模型网站";
                this.modelSiteToolStripMenuItem.Click += new EventHandler(modelSiteToolStripMenuItem_Click);
                
                // 
                // customSiteToolStripMenuItem
                //            
                this.customSiteToolStripMenuItem.Name = "customSiteToolStripMenuItem";
                this.customSiteToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+N";
                // The same Ctrl+Shift+N chord is built here as for the model-site entry above.
                this.customSiteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                            | System.Windows.Forms.Keys.N))));                
                this.customSiteToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
                // Caption means custom site building. The Click goes to
                // customSiteToolStripMenuItem_Click.
                this.customSiteToolStripMenuItem.Text = "自定义建站";
                this.customSiteToolStripMenuItem.Click += new EventHandler(customSiteToolStripMenuItem_Click);                
                // 
                // newFileToolStripMenuItem
                //            
                this.newFileToolStripMenuItem.Name = "newFileToolStripMenuItem";
                this.newFileToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+N";
                // Plain Ctrl+N creates a single file, whereas the two site-creating entries above
                // add Shift to the same letter.
                this.newFileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));                
                this.newFileToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
                this.newFileToolStripMenuItem.Text = "新建文件";
                this.newFileToolStripMenuItem.Click += new EventHandler(newFileToolStripMenuItem_Click);

                // 
                // openToolStripMenuItem
                // 
                this.openToolStripMenuItem.AutoSize = false;
                // AutoSize was switched off just above, so this item keeps the fixed 171 by 22 set
                // below instead of being measured from its caption and shortcut text.
                this.openToolStripMenuItem.Name = "openToolStripMenuItem";
                this.openToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+O";
                // Ctrl+O opens a site. Like the New entries, it is enabled from the start and not
                // a command item.
                this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));                
                this.openToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
                this.openToolStripMenuItem.Text = "打开网站";
                this.openToolStripMenuItem.Click += new EventHandler(openToolStripMenuItem_Click);
                // 
                // closeToolStripMenuItem
                // 
                this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
                // Ctrl+F4 closes the site. Plain F4 is bound separately to the properties entry in
                // the View menu, so the two chords stay distinct.
                this.closeToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+F4";
                this.closeToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Control)));                
                this.closeToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
                this.closeToolStripMenuItem.Text = "关闭网站";
                // Starts disabled. As a plain item it is not registered with _manage, so only code
                // that sets Enabled on it directly can turn it on.
                this.closeToolStripMenuItem.Enabled = false;
                this.closeToolStripMenuItem.Click += new EventHandler(closeToolStripMenuItem_Click);                    
                // 
                // saveAsModelToolStripMenuItem
                // 
                this.saveAsModelToolStripMenuItem.Name = "saveAsModelToolStripMenuItem";
                // Ctrl+M saves the current site as a model.
                this.saveAsModelToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+M";
                this.saveAsModelToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Control)));                
                this.saveAsModelToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
                this.saveAsModelToolStripMenuItem.Text = "另存为模型";
                this.saveAsModelToolStripMenuItem.Click += new EventHandler(saveAsModelToolStripMenuItem_Click);
                // The same number is written to CommandID and passed to AddMenu two lines down.
                // The IDs in this method are 1050 through 1063, plus 1200 for Find, and each is
                // used exactly once.
                this.saveAsModelToolStripMenuItem.CommandID = 1063;
                // Every command item in this method starts disabled except Find, which is enabled
                // but hidden.
                this.saveAsModelToolStripMenuItem.Enabled = false;
                // Each command item follows the same sequence here: caption, handler, CommandID
                // and Enabled first, then registration with _manage last.
                _manage.AddMenu(this.saveAsModelToolStripMenuItem, 1063);
                // 
                // saveToolStripMenuItem
                // 
                this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
                this.saveToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+S";
                // Ctrl+S is bound to Save, which is registered as command 1050, the lowest ID used
                // in this method.
                this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)));                
                this.saveToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
                this.saveToolStripMenuItem.Text = "保存";
                this.saveToolStripMenuItem.Click += new EventHandler(saveToolStripMenuItem_Click);
                this.saveToolStripMenuItem.CommandID = 1050;
                this.saveToolStripMenuItem.Enabled = false;
                _manage.AddMenu(this.saveToolStripMenuItem, 1050);
                // 
                // saveAsToolStripMenuItem
                // 
                this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
                this.saveAsToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+S";
                // Adding Shift to the Save chord gives Ctrl+Shift+S. The field is named saveAs,
                // but the caption set below reads "Save All", and the Click goes to
                // saveAsToolStripMenuItem_Click.
                this.saveAsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                            | System.Windows.Forms.Keys.S))));                
                this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
                this.saveAsToolStripMenuItem.Text = "全部保存";
                this.saveAsToolStripMenuItem.Click += new EventHandler(saveAsToolStripMenuItem_Click);
                // Registered as command 1051, right after Save.
                this.saveAsToolStripMenuItem.CommandID = 1051;
                this.saveAsToolStripMenuItem.Enabled = false;
                _manage.AddMenu(this.saveAsToolStripMenuItem, 1051);
                // 
                // viewInBrowerToolStripMenuItem
                // 
                this.viewInBrowerToolStripMenuItem.Name = "viewInBrowerToolStripMenuItem";
                this.viewInBrowerToolStripMenuItem.ShortcutKeyDisplayString = "F12";
                // F12 is bound with no modifier. WinForms accepts a function key on its own as a
                // shortcut, which is also how F2, F3, F4 and F6 are bound in the View menu.
                this.viewInBrowerToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F12 )));                
                this.viewInBrowerToolStripMenuItem.Size = new System.Drawing.Size(195,22);
                // Caption means preview in browser. The entry is command 1052 and starts disabled
                // like the save entries.
                this.viewInBrowerToolStripMenuItem.Text = "在浏览器中预览";
                this.viewInBrowerToolStripMenuItem.Click += new EventHandler(viewInBrowerToolStripMenuItem_Click);            
                this.viewInBrowerToolStripMenuItem.CommandID = 1052;
                this.viewInBrowerToolStripMenuItem.Enabled = false;
                _manage.AddMenu(this.viewInBrowerToolStripMenuItem, 1052);                      
                //最近网站
                this.siteRecentToolStripMenuItem.Name = "siteRecentToolStripMenuItem";
                // The recent-sites entry gets only a name, size and caption here. No shortcut,
                // Click handler or drop-down items are attached in this method.
                this.siteRecentToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
                this.siteRecentToolStripMenuItem.Text = "最近使用的网站";

                // 
                // exitToolStripMenuItem
                // 
                this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
                this.exitToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Q";
                // Ctrl+Q runs the exit handler. Exit is a plain item and is enabled from the
                // start.
                this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Q | System.Windows.Forms.Keys.Control)));
                this.exitToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
                this.exitToolStripMenuItem.Text = "退出";
                this.exitToolStripMenuItem.Click += new EventHandler(exitToolStripMenuItem_Click);
                // 
                // editToolStripMenuItem
                // 
                this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                            this.undoToolStripMenuItem,
                                            this.reduToolStripMenuItem,
                                            this.cutToolStripMenuItem,
                                            this.findToolStripMenuItem,
                                            this.copyToolStripMenuItem,
                                            this.paseToolStripMenuItem,
                                            this.deleteToolStripMenuItem,
                                            this.selectAllToolStripMenuItem});
                // The array above places Find between Cut and Copy. Because Find is hidden, the
                // visible order is Undo, Redo, Cut, Copy, Paste, Delete, Select All.
                this.editToolStripMenuItem.Name = "editToolStripMenuItem";
                this.editToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
                this.editToolStripMenuItem.Text = "编辑(&E)";
                // 
                // undoToolStripMenuItem
                // 
                this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
                // Only a display string is set, with no ShortcutKeys, so the menu shows Ctrl+Z but
                // does not itself intercept that keystroke. Redo, Cut, Copy, Paste and Select All
                // below work the same way.
                this.undoToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Z";
                this.undoToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
                this.undoToolStripMenuItem.Text = "撤消";
                this.undoToolStripMenuItem.Click += new EventHandler(undoToolStripMenuItem_Click);
                // Undo is command 1053 and Redo follows as 1054, so the edit commands take
                // consecutive IDs from 1053 to 1059, except Find.
                this.undoToolStripMenuItem.CommandID = 1053;
                this.undoToolStripMenuItem.Enabled = false;
                _manage.AddMenu(this.undoToolStripMenuItem, 1053);
                // 
                // reduToolStripMenuItem
                // 
                this.reduToolStripMenuItem.Name = "reduToolStripMenuItem";
                // Ctrl+Y appears only as hint text; no ShortcutKeys are set on this item.
                this.reduToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Y";                
                this.reduToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
                this.reduToolStripMenuItem.Text = "重做";
                this.reduToolStripMenuItem.Click += new EventHandler(reduToolStripMenuItem_Click);
                this.reduToolStripMenuItem.CommandID = 1054;
                this.reduToolStripMenuItem.Enabled = false;
                _manage.AddMenu(this.reduToolStripMenuItem, 1054);
                // 
                // findToolStripMenuItem
                // 
                this.findToolStripMenuItem.Name = "findToolStripMenuItem";
                this.findToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+F";
                // Find is the only Edit entry bound through real ShortcutKeys, in this case
                // Ctrl+F.
                this.findToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
                // No Size is set on Find, unlike its siblings, which use 159 by 22.
                this.findToolStripMenuItem.Text = "查找";
                this.findToolStripMenuItem.Click += new EventHandler(findToolStripMenuItem_Click);
                this.findToolStripMenuItem.CommandID = 1200;
                // Find is the only command item created enabled, but the next line hides it, so it
                // is missing from the Edit menu as built. Its ID, 1200, sits outside the 1050 to
                // 1063 run used by the others.
                this.findToolStripMenuItem.Enabled = true;
                this.findToolStripMenuItem.Visible = false;
                _manage.AddMenu(this.findToolStripMenuItem, 1200);
                // 
                // cutToolStripMenuItem
                // 
                this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
                // As with Undo, Ctrl+X is only a hint; the handler runs on click.
                this.cutToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+X";                
                this.cutToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
                this.cutToolStripMenuItem.Text = "剪切";
                this.cutToolStripMenuItem.Click += new EventHandler(cutToolStripMenuItem_Click);
                this.cutToolStripMenuItem.CommandID = 1055;
                this.cutToolStripMenuItem.Enabled = false;
                _manage.AddMenu(this.cutToolStripMenuItem, 1055);
                // 
                // copyToolStripMenuItem
                // 
                this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
                // The Ctrl+C hint is text only; this is command 1056.
                this.copyToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+C";                
                this.copyToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
                this.copyToolStripMenuItem.Text = "复制";
                this.copyToolStripMenuItem.Click += new EventHandler(copyToolStripMenuItem_Click);
                this.copyToolStripMenuItem.CommandID = 1056;
                this.copyToolStripMenuItem.Enabled = false;
                _manage.AddMenu(this.copyToolStripMenuItem, 1056);
                // 
                // paseToolStripMenuItem
                // 
                this.paseToolStripMenuItem.Name = "paseToolStripMenuItem";
                // The Ctrl+V hint is text only; this is command 1057.
                this.paseToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+V";               
                this.paseToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
                this.paseToolStripMenuItem.Text = "粘贴";
                this.paseToolStripMenuItem.Click += new EventHandler(paseToolStripMenuItem_Click);
                this.paseToolStripMenuItem.CommandID = 1057;
                this.paseToolStripMenuItem.Enabled = false;
                _manage.AddMenu(this.paseToolStripMenuItem, 1057);
                // 
                // deleteToolStripMenuItem
                // 
                this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
                // Delete gets neither a display string nor ShortcutKeys, so no key hint appears
                // beside it.
                this.deleteToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
                this.deleteToolStripMenuItem.Text = "删除";
                this.deleteToolStripMenuItem.Click += new EventHandler(deleteToolStripMenuItem_Click);
                this.deleteToolStripMenuItem.CommandID = 1058;
                this.deleteToolStripMenuItem.Enabled = false;
                _manage.AddMenu(this.deleteToolStripMenuItem, 1058);
                // 
                // selectAllToolStripMenuItem
                // 
                this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
                // The Ctrl+A hint is text only. This is command 1059, the last of the Edit IDs.
                this.selectAllToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+A";
                this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
                this.selectAllToolStripMenuItem.Text = "全部选中";
                this.selectAllToolStripMenuItem.Click += new EventHandler(selectAllToolStripMenuItem_Click);
                this.selectAllToolStripMenuItem.CommandID = 1059;
                this.selectAllToolStripMenuItem.Enabled = false;
                _manage.AddMenu(this.selectAllToolStripMenuItem, 1059);
                // 
                // viewToolStripMenuItem
                // 
                this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                            this.webFolderListToolStripMenuItem,
                                            this.docFileToolStripMenuItem,
                                            this.docCssToolStripMenuItem,
                                            this.propertyToolStripMenuItem ,
                                            this.docCodeToolStripMenuItem,
                                            this.materialToolStripMenuItem});
                // The array above gives the View order: folder list, site directory, CSS,
                // properties, element code, material. Properties comes before element code even
                // though it is configured after CSS.
                this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
                this.viewToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
                this.viewToolStripMenuItem.Text = "视图(&V)";
                //webFolderList
                this.webFolderListToolStripMenuItem.Name = "webFolderListToolStripMenuItem";
                this.webFolderListToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Alt+L";
                // The chord is built from L, Control and Alt, which matches the Ctrl+Alt+L hint on
                // the previous line.
                this.webFolderListToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.L

                | System.Windows.Forms.Keys.Control)
                | System.Windows.Forms.Keys.Alt)));
                this.webFolderListToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
                this.webFolderListToolStripMenuItem.Text = "站点文件夹列表";
                // The folder list is set enabled explicitly. Together with Material, it is one of
                // the only two View entries not created disabled.
                this.webFolderListToolStripMenuItem.Enabled = true;
                this.webFolderListToolStripMenuItem.Click += new EventHandler(webFolderListToolStripMenuItem_Click);
                // 
                // docFileToolStripMenuItem
                // 
                this.docFileToolStripMenuItem.Name = "docFileToolStripMenuItem";
                this.docFileToolStripMenuItem.ShortcutKeyDisplayString = "F2";
                // F2 is bound on its own and opens the site directory. The entry starts disabled.
                this.docFileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F2 )));                
                this.docFileToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
                this.docFileToolStripMenuItem.Text = "站点目录";
                this.docFileToolStripMenuItem.Enabled = false;
                this.docFileToolStripMenuItem.Click += new EventHandler(docFileToolStripMenuItem_Click);            
                // 
                // docCssToolStripMenuItem
                // 
                this.docCssToolStripMenuItem.Name = "docCssToolStripMenuItem";
                this.docCssToolStripMenuItem.ShortcutKeyDisplayString = "F3";
                // F3 is bound on its own for the CSS panel. The entry starts disabled.
                this.docCssToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F3 )));
                this.docCssToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
                this.docCssToolStripMenuItem.Text = "CSS样式";
                this.docCssToolStripMenuItem.Enabled = false;
                this.docCssToolStripMenuItem.Click += new EventHandler(docCssToolStripMenuItem_Click);
                // 
                // propertyToolStripMenuItem
                //
                this.propertyToolStripMenuItem.Name = "propertyToolStripMenuItem";
                this.propertyToolStripMenuItem.ShortcutKeyDisplayString = "F4";
                // Plain F4 opens properties. This does not clash with the Ctrl+F4 bound to closing
                // the site in the File menu.
                this.propertyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4)));
                this.propertyToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
                this.propertyToolStripMenuItem.Text = "属性";
                this.propertyToolStripMenuItem.Enabled = false;
                this.propertyToolStripMenuItem.Click += new EventHandler(propertyToolStripMenuItem_Click);
                // 
                // docCodeToolStripMenuItem
                //
                this.docCodeToolStripMenuItem.Name = "docCodeToolStripMenuItem";
                this.docCodeToolStripMenuItem.ShortcutKeyDisplayString = "F6";
                // F6 is bound for the page element code view; F5 is not assigned anywhere in this
                // method.
                this.docCodeToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F6)));
                this.docCodeToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
                this.docCodeToolStripMenuItem.Text = "页面元素代码";
                this.docCodeToolStripMenuItem.Enabled = false;
                this.docCodeToolStripMenuItem.Click += new EventHandler(docCodeToolStripMenuItem_Click);
                // 
                // materialToolStripMenuItem
                // 
                this.materialToolStripMenuItem.Name = "materialToolStripMenuItem";
                // Material sets no Enabled and no shortcut, so it keeps the ToolStripItem default
                // of enabled.
                this.materialToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
                this.materialToolStripMenuItem.Text = "素材";
                this.materialToolStripMenuItem.Click += new EventHandler(materialToolStripMenuItem_Click);

                // 
                // toolToolStripMenuItem
                // 
                this.toolToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
                // The Tool menu lists local data, server data, database management, two publish
                // targets, site information, export, buying a domain, and then the three stores.
                // All eleven entries start disabled, none have shortcuts, and none are registered
                // with _manage.
                this.toolToolStripMenuItem.Name = "toolToolStripMenuItem";
                this.toolToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
                this.toolToolStripMenuItem.Text = "工具(&T)";
                // 
                // localAdminToolStripMenuItem
                // 
                this.localAdminToolStripMenuItem.Name = "siteAdminToolStripMenuItem";
                this.localAdminToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
                // Caption means manage local data. The Click goes to
                // localAdminToolStripMenuItem_Click.
                this.localAdminToolStripMenuItem.Text = "管理本地数据";
                this.localAdminToolStripMenuItem.Enabled = false;
                this.localAdminToolStripMenuItem.Click += new EventHandler(localAdminToolStripMenuItem_Click);
                // 
                // serverAdminToolStripMenuItem
                // 
                this.serverAdminToolStripMenuItem.Name = "siteAdminToolStripMenuItem";
                this.serverAdminToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
                // Caption means manage server data. This entry has its own handler,
                // serverAdminToolStripMenuItem_Click.
                this.serverAdminToolStripMenuItem.Text = "管理服务器数据";
                this.serverAdminToolStripMenuItem.Enabled = false;
                this.serverAdminToolStripMenuItem.Click += new EventHandler(serverAdminToolStripMenuItem_Click);
                // 
                // databaseManageToolStripMenuItem 
                // 
                this.databaseManageToolStripMenuItem.Name = "databaseManageToolStripMenuItem";
                this.databaseManageToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
                // Caption means site database management. The entry starts disabled.
                this.databaseManageToolStripMenuItem.Text = "站点数据库管理";
                this.databaseManageToolStripMenuItem.Enabled = false;
                this.databaseManageToolStripMenuItem.Click += new EventHandler(databaseManageToolStripMenuItem_Click);
                // 
                // publishSiteToeimsToolStripMenuItem
                // 
                this.publishSiteToeimsToolStripMenuItem.Name = "publishSiteToeimsToolStripMenuItem";
                this.publishSiteToeimsToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
                // Publishes the site to the hosted cloud server. In this menu, Enabled is set
                // after the handler, which has no effect on the result.
                this.publishSiteToeimsToolStripMenuItem.Text = "发布网站至犀牛云服务器";                                
                this.publishSiteToeimsToolStripMenuItem.Click += new EventHandler(publishSiteToeimsToolStripMenuItem_Click);                
                this.publishSiteToeimsToolStripMenuItem.Enabled = false;
                // 
                // publishSiteToFTPToolStripMenuItem
                // 
                this.publishSiteToFTPToolStripMenuItem.Name = "publishSiteToFTPToolStripMenuItem";
                this.publishSiteToFTPToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
                // Publishes the site over FTP. The entry is a plain item that starts disabled.
                this.publishSiteToFTPToolStripMenuItem.Text = "发布网站至FTP";                
                this.publishSiteToFTPToolStripMenuItem.Click += new EventHandler(publishSiteToFTPToolStripMenuItem_Click);   
                this.publishSiteToFTPToolStripMenuItem.Enabled = false;
                // 
                // siteinformationManagerToolStripMenuItem
                //
                this.siteinformationManagerToolStripMenuItem.Name = "siteinformationManagerToolStripMenuItem";
                this.siteinformationManagerToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
                // Caption means basic site information. The Click goes to
                // siteinformationManagerToolStripMenuItem_Click.
                this.siteinformationManagerToolStripMenuItem.Text = "网站基本信息";
                this.siteinformationManagerToolStripMenuItem.Click += new EventHandler(siteinformationManagerToolStripMenuItem_Click);
                this.siteinformationManagerToolStripMenuItem.Enabled = false;
                // 
                // exportSiteToolStripMenuItem
                //
                this.exportSiteToolStripMenuItem.Name = "exportSiteToolStripMenuItem";
                this.exportSiteToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
                // Caption means export site file package. The entry starts disabled.
                this.exportSiteToolStripMenuItem.Text = "导出网站文件包";                
                this.exportSiteToolStripMenuItem.Click += new EventHandler(exportSiteToolStripMenuItem_Click);
                this.exportSiteToolStripMenuItem.Enabled = false;
                // 
                // buyDomainToolStripMenuItem 
                //
                this.buyDomainToolStripMenuItem.Name = "buyDomainToolStripMenuItem";
                this.buyDomainToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
                // Caption means buy a domain. The entry starts disabled.
                this.buyDomainToolStripMenuItem.Text = "购买域名";                
                this.buyDomainToolStripMenuItem.Click += new EventHandler(buyDomainToolStripMenuItem_Click);
                this.buyDomainToolStripMenuItem.Enabled = false;
                // 
                // controlStoreToolStripMenuItem
                //
                this.controlStoreToolStripMenuItem.Name = "controlStoreToolStripMenuItem";
                this.controlStoreToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
                // The store captions pair Chinese text with an English name. This entry, the
                // control store, starts disabled.
                this.controlStoreToolStripMenuItem.Text = "控件库Control store";
                this.controlStoreToolStripMenuItem.Click += new EventHandler(controlStoreToolStripMenuItem_Click);
                this.controlStoreToolStripMenuItem.Enabled = false;
                // 
                // siteStoreToolStripMenuItem 
                //
                this.siteStoreToolStripMenuItem.Name = "siteStoreToolStripMenuItem";
                this.siteStoreToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
                // Site (model) store entry, also disabled at first.
                this.siteStoreToolStripMenuItem.Text = "模型库Site Store";              
                this.siteStoreToolStripMenuItem.Click += new EventHandler(siteStoreToolStripMenuItem_Click);
                this.siteStoreToolStripMenuItem.Enabled = false;
                // 
                //  materialStoreToolStripMenuItem 
                //
                this.materialStoreToolStripMenuItem.Name = "materialStoreToolStripMenuItem";
                this.materialStoreToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
                // Material store entry, last in the Tool menu, disabled at first.
                this.materialStoreToolStripMenuItem.Text = "素材库Material store";         
                this.materialStoreToolStripMenuItem.Click += new EventHandler(materialStoreToolStripMenuItem_Click);
                this.materialStoreToolStripMenuItem.Enabled = false;
                // 
                // windowToolStripMenuItem
                // 
                this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                            this.nextWindowToolStripMenuItem,
                                            this.previewWindowToolStripMenuItem, 
                                            this.opensiteManagerItem,                                             
                                            this.closeAllFileToolStripMenuItem});
                // The Window menu lists next window, previous window, the site management
                // platform, and close all files, in that order.
                this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
                this.windowToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
                this.windowToolStripMenuItem.Text = "窗口(&W)";

                // 
                // nextWindowToolStripMenuItem
                // 
                this.nextWindowToolStripMenuItem.Name = "nextWindowToolStripMenuItem";
                this.nextWindowToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Tab";
                // Keys.LButton is 1 and Keys.Back is 8, and OR-ing them gives 9, which is the
                // value of Keys.Tab. Adding Control makes this exactly Ctrl+Tab, matching the hint
                // above.
                this.nextWindowToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.LButton
                            | System.Windows.Forms.Keys.Back)
                            | System.Windows.Forms.Keys.Control)));
                this.nextWindowToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
                this.nextWindowToolStripMenuItem.Text = "下一个窗口";
                this.nextWindowToolStripMenuItem.Click += new EventHandler(nextWindowToolStripMenuItem_Click);
                // Next window is command 1060 and starts disabled.
                this.nextWindowToolStripMenuItem.CommandID = 1060;
                this.nextWindowToolStripMenuItem.Enabled = false;
                _manage.AddMenu(this.nextWindowToolStripMenuItem, 1060);
                // 
                // previewWindowToolStripMenuItem
                // 
                this.previewWindowToolStripMenuItem.Name = "previewWindowToolStripMenuItem";
                this.previewWindowToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+Tab";
                // By the same arithmetic, LButton (1) OR Back (8) equals Tab (9); with Shift and
                // Control added, this is Ctrl+Shift+Tab.
                this.previewWindowToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.LButton
                            | System.Windows.Forms.Keys.Back)
                            | System.Windows.Forms.Keys.Shift
                            | System.Windows.Forms.Keys.Control)));
                this.previewWindowToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
                this.previewWindowToolStripMenuItem.Text = "前一个窗口";
                this.previewWindowToolStripMenuItem.Click += new EventHandler(previewWindowToolStripMenuItem_Click);
                // Previous window is command 1061, one above next window.
                this.previewWindowToolStripMenuItem.CommandID = 1061;
                this.previewWindowToolStripMenuItem.Enabled = false;
                _manage.AddMenu(this.previewWindowToolStripMenuItem, 1061);


                //  打开网站管理平台
                //
                this.opensiteManagerItem.Name = "previewWindowToolStripMenuItem";                
                // Caption means open the site management platform. This is a plain item with no
                // shortcut, enabled by default and not registered with _manage.
                this.opensiteManagerItem.Size = new System.Drawing.Size(219, 22);
                this.opensiteManagerItem.Text = "打开网站管理平台";
                this.opensiteManagerItem.Click += new EventHandler(opensiteManagerItem_Click);

                // 
                // closeAllFileToolStripMenuItem
                //
                this.closeAllFileToolStripMenuItem.Name = "closeAllFileToolStripMenuItem";
                // Close all files has no shortcut or hint. It is command 1062 and starts disabled.
                this.closeAllFileToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
                this.closeAllFileToolStripMenuItem.Text = "关闭所有文件";
                this.closeAllFileToolStripMenuItem.Click += new EventHandler(closeAllFileToolStripMenuItem_Click);
                this.closeAllFileToolStripMenuItem.CommandID = 1062;
                this.closeAllFileToolStripMenuItem.Enabled = false;
                _manage.AddMenu(this.closeAllFileToolStripMenuItem, 1062);                
                // 
                // helpToolStripMenuItem
                // 
                this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                            this.activeSoftToolStripMenuItem,
                                            this.feedBackToolStripMenuItem,
                                            this.aboutUsToolStripMenuItem,
                                            this.goEimsToolStripMenuItem});
                // The Help menu holds four entries: account activation, feedback, about, and a
                // link to the hosted service. None of them are disabled or have shortcuts.
                this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
                this.helpToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
                this.helpToolStripMenuItem.Text = "帮助(&H)";
                // 
                // activeSoftToolStripMenuItem
                // 
                this.activeSoftToolStripMenuItem.Name = "activeSoftToolStripMenuItem";
                this.activeSoftToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
                // Caption means activate the cloud account. The Click goes to
                // activeSoftToolStripMenuItem_Click.
                this.activeSoftToolStripMenuItem.Text = "犀牛云账号 激活";
                this.activeSoftToolStripMenuItem.Click += new EventHandler(activeSoftToolStripMenuItem_Click);
                // 
                // feedBackToolStripMenuItem
                // 
                this.feedBackToolStripMenuItem.Name = "feedBackToolStripMenuItem";
                this.feedBackToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
                // Caption means feedback. This entry is enabled from the start.
                this.feedBackToolStripMenuItem.Text = "意见反馈";
                this.feedBackToolStripMenuItem.Click += new EventHandler(feedBackToolStripMenuItem_Click);
                // 
                // aboutUsToolStripMenuItem
                // 
                this.aboutUsToolStripMenuItem.Name = "aboutUsToolStripMenuItem";
                this.aboutUsToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
                // Caption means about us.
                this.aboutUsToolStripMenuItem.Text = "关于我们";
                this.aboutUsToolStripMenuItem.Click += new EventHandler(aboutUsToolStripMenuItem_Click);
                // 
                // goEimsToolStripMenuItem
                // 
                this.goEimsToolStripMenuItem.Name = "goEimsToolStripMenuItem";
                this.goEimsToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
                // Caption means visit the hosted service. This is the last item configured, and
                // the method ends here.
                this.goEimsToolStripMenuItem.Text = "访问犀牛云";
                this.goEimsToolStripMenuItem.Click += new EventHandler(goEimsToolStripMenuItem_Click);
        }
        #endregion
    }
}
