/*
 * Splits a designed site into per-area page, CSS and JS files, and records pages whose resource
 * nodes fail checks; it also handles loading and closing the designer form, setting up its dock
 * panels, and opening, saving and closing projects. ChangeExplodeItem takes an area's page markup,
 * strips design attributes from its blocks, and collects the area's and blocks' CSS and JS. It
 * then calls itself once for CSS and once for JS, and each call writes its own file from the
 * finally block. ExplodeAllPageToolStripMenuItem_Click runs ExplodeSite on a worker thread while
 * pumping UI messages, then calls GetErrorPageString for PC and mobile, which uses
 * GetErrorPageName to build a list of failing pages. The methods share form state such as
 * _sitePath, site, sei and the four dock windows created by initialControl.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using SolteVex.Site.Business.Service;
using SolteVex.MessageTrans;
using System.Threading;

namespace SolteVex
{
    public partial class FrmDesigner : System.Windows.Forms.Form
    {
        /// <summary>
        /// Only Aspx content is processed here. For Css or Js types the try block does nothing
        /// beyond setting the area, so the recursive calls at the end stop there and only write
        /// their file in finally.
        /// </summary>
        private void ChangeExplodeItem(SolteVex.ExplodeData.ShowExplode nInfo, string nContent, string nArea, SolteVex.BuildData.AppCode.SourceDesign.mCodeType nFileType, SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum _OsView)
        {
            try
            {
                // With an empty area the method returns before ChangeArea, so the write in finally
                // targets whatever area the info object already held.
                if (nInfo == null || string.IsNullOrEmpty(nArea))
                {
                    return;
                }
                string _nArea = nArea;
                // The area is set first so that the recursive Css/Js calls and the final WriteFile
                // all use this area.
                nInfo.ChangeArea(_nArea);
                if (nFileType == SolteVex.BuildData.AppCode.SourceDesign.mCodeType.Aspx)
                {
                    SolteVex.BuildHtml.BuildHtmls _baseHtml = new SolteVex.BuildHtml.BuildHtmls(nContent);
                    List<string> _blocks = _baseHtml.GetBlockNumberList();
                    List<string> _eimsxnys = _baseHtml.GetEimsXnyNumberList();
                    // Block numbers and eims-xny numbers go into one list and are handled the same
                    // way.
                    _blocks.AddRange(_eimsxnys);
                    string tmpCss = SDGetCss(nArea, _OsView);
                    // CSS is looked up by area first, and by area plus page name only when the
                    // first result is empty or whitespace.
                    if (string.IsNullOrEmpty(tmpCss) || string.IsNullOrEmpty(tmpCss.Trim())) { tmpCss = SDGetCss(nArea, nInfo.PageName, _OsView); }
                    // The "ea_bg" area keeps its CSS as fetched, without passing it through
                    // RefEditText.
                    if (!string.IsNullOrEmpty(tmpCss) && !string.IsNullOrEmpty(tmpCss.Trim()) && nArea != "ea_bg")
                    {
                        SolteVex.ExplodeData.ShowExplode.RefEditText(SolteVex.BuildData.AppCode.SourceDesign.mCodeType.Css, nArea, ref tmpCss, true);
                    }
                    string tmpJs = SDGetJs(nArea, _OsView);
                    if (!string.IsNullOrEmpty(tmpJs) && !string.IsNullOrEmpty(tmpJs.Trim()))
                    {
                        SolteVex.ExplodeData.ShowExplode.RefEditText(SolteVex.BuildData.AppCode.SourceDesign.mCodeType.Js, nArea, ref tmpJs, true);
                    }
                    if (_blocks != null && _blocks.Count > 0)
                    {
                        foreach (string block in _blocks)
                        {
                            // Six design-only attributes are removed from each block.
                            _baseHtml.RemoveAttribute(block, "eims");
                            _baseHtml.RemoveAttribute(block, "ds_block_id");
                            _baseHtml.RemoveAttribute(block, "ds_number");
                            _baseHtml.RemoveAttribute(block, "ds_v");
                            _baseHtml.RemoveAttribute(block, "is_design_source");
                            _baseHtml.RemoveAttribute(block, "design_source_area");
                            // nContent is rebuilt after each block, so the final markup holds
                            // every removal; with no blocks it keeps the original text.
                            nContent = _baseHtml.ToString();
                            #region tmpCss
                            string tmp_Css = SDGetCss(block, _OsView);
                            if (string.IsNullOrEmpty(tmp_Css) || string.IsNullOrEmpty(tmp_Css.Trim())) { tmp_Css = SDGetCss(block, nInfo.PageName, _OsView); }
                            // Only a null or empty result is skipped, so whitespace-only block CSS
                            // is still edited and appended as a bare line break pair.
                            if (!string.IsNullOrEmpty(tmp_Css))
                            {
                                SolteVex.ExplodeData.ShowExplode.RefEditText(SolteVex.BuildData.AppCode.SourceDesign.mCodeType.Css, block, ref tmp_Css, true);
                                // Block CSS is appended after the area CSS, e.g. area "a{}" and
                                // block "b{}" give "a{}\r\nb{}\r\n".
                                tmpCss = tmpCss + "\r\n" + tmp_Css.Trim() + "\r\n";
                            }
                            #endregion
                            #region js
                            string tmp_Js = SDGetJs(block, _OsView);
                            if (string.IsNullOrEmpty(tmp_Js) || string.IsNullOrEmpty(tmp_Js.Trim())) { tmp_Js = SDGetJs(block, nInfo.PageName, _OsView); }
                            if (!string.IsNullOrEmpty(tmp_Js))
                            {
                                SolteVex.ExplodeData.ShowExplode.RefEditText(SolteVex.BuildData.AppCode.SourceDesign.mCodeType.Js, block, ref tmp_Js, true);
                                tmpJs = tmpJs + "\r\n" + tmp_Js.Trim() + "\r\n";
                            }
                            #endregion
                        }
                    }
                    // Non-empty combined CSS and JS are each written through a recursive call of
                    // type Css or Js, which is not Aspx, so recursion goes one level deep.
                    if (!string.IsNullOrEmpty(tmpCss)) { ChangeExplodeItem(nInfo, tmpCss, nArea, SolteVex.BuildData.AppCode.SourceDesign.mCodeType.Css, _OsView); }
                    if (!string.IsNullOrEmpty(tmpJs)) { ChangeExplodeItem(nInfo, tmpJs, nArea, SolteVex.BuildData.AppCode.SourceDesign.mCodeType.Js, _OsView); }
                }
            }
            catch (Exception e)
            {
                // Any exception is discarded; the text is kept only in a local, and finally still
                // writes the current nContent.
                string eMsg = e.ToString();
            }
            finally
            {
                // The finally block runs even after the early return or a swallowed exception. So
                // the copy, path reset and write steps happen on every call with an info object,
                // with whatever nContent holds by then.
                if (nInfo != null)
                {
                    // The file list is taken from the content before ReSetStandardPath rewrites
                    // it, and the same list is passed to both the copy and the rewrite.
                    List<string> _ulrAttrList = SolteVex.ExplodeData.ShowExplode.GetFileList(nContent);
                    nInfo.CopyFile(_ulrAttrList, Path.GetDirectoryName(_sitePath), nInfo);//拷贝文件
                    ReSetStandardPath(ref nContent, _ulrAttrList);//重置标准文件路径
                    nInfo.WriteFile(nContent, nFileType, nArea);//创建文件
                }
            }
        }

        /// <summary>
        /// Stops the timer so it fires once per start; TimeIsStop is set false and then true in
        /// finally, so the handler always leaves it true.
        /// </summary>
        private void mTm_Tick(object sender, EventArgs e)
        {
            try
            {
                mTm.Stop();
                TimeIsStop = false;
                int tet = 10;
            }
            catch (Exception ex)
            {
                string msg = ex.ToString();
            }
            finally
            {
                TimeIsStop = true;
            }
        }

        private void ExplodeAllPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Progress output is cleared first, and a progress window is created and shown
                // only when none exists.
                CreateSEIClear();//1.清理;
                if (sei == null)
                {
                    sei = new SolteVex.ExplodeData.ShowExplodeInfo();
                    sei.Show();
                }
                string _srouceSitePath = _sitePath;
                // A path to an .eims file is reduced to its folder so the explode data works on
                // the site directory.
                if (_srouceSitePath.EndsWith(".eims")) { _srouceSitePath = Path.GetDirectoryName(_srouceSitePath); }
                SolteVex.ExplodeData.ExplodeDataSite dsite = new SolteVex.ExplodeData.ExplodeDataSite(_srouceSitePath);

                Thread _thread = new Thread(ExplodeSite);
                _thread.SetApartmentState(ApartmentState.MTA);
                //将线程对象设置为后台线程。
                _thread.IsBackground = true;
                //开启线程
                _thread.Start();
                bool isAlive = _thread.IsAlive;
                // Polls the worker thread and pumps window messages with DoEvents until it ends,
                // so the form keeps repainting while this handler blocks; the Join afterwards
                // returns at once.
                while (isAlive)
                {
                    Application.DoEvents();
                    isAlive = _thread.IsAlive;
                }
                _thread.Join();
                if (sei != null) { sei.CreateItem("", "文件拆分结束，正在检测节点是否在在。", true); }

                CreateSEI("", "拆包已完成,请关闭。", true);
                CreateSEIView();
                // Both checks pass true, so any stored error_attr files are rebuilt rather than
                // read back.
                GetErrorPageString(SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.PC, true);
                GetErrorPageString(SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.MOBILE, true);
            }
            catch (Exception ex)
            {
                string msg = ex.Message + ex.ToString();
            }
        }

        /// <summary>
        /// Scans every Code.txt under the PC or mobile Resources folder and returns the failing
        /// page names, each ending in "|". The mobile view uses the m\ subfolder for the resources
        /// and both output files. Fields of failing files go to the 无节点.txt file and the page list
        /// goes to error_attr.txt; either file is deleted when it would be blank.
        /// </summary>
        private string GetErrorPageString(SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum _OsView, bool nIsReSet)
        {
            string restring = "";//记录不存在节点的页面
            string sitePath = Path.GetDirectoryName(_sitePath);
            string resPath = AppConfig.PathCombine(sitePath, @"Resources\");
            if (_OsView == SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.MOBILE)
            {
                resPath = AppConfig.PathCombine(sitePath, @"m\Resources\");
            }
            string filePath = AppConfig.PathCombine(sitePath, @"无节点.txt");
            if (_OsView == SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.MOBILE)
            {
                filePath = AppConfig.PathCombine(sitePath, @"m\无节点.txt");
            }
            string filePathAttr = AppConfig.PathCombine(sitePath, @"error_attr.txt");
            if (_OsView == SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.MOBILE)
            {
                filePathAttr = AppConfig.PathCombine(sitePath, @"m\error_attr.txt");
            }

            // Without a reset, an existing error_attr file is returned as-is and no scan is done.
            if (!nIsReSet)
            {
                if (File.Exists(filePathAttr))
                {
                    return SolteVex.BuildData.AppCode.DataItems.GetInnerHtml(filePathAttr);
                }
            }

            try
            {
                // A missing resources folder returns an empty string and leaves both output files
                // untouched.
                if (!Directory.Exists(resPath))
                { return restring; }
                string[] buffers = Directory.GetFiles(resPath, "Code.txt", SearchOption.AllDirectories);
                string sendContent = "";
                if (buffers != null && buffers.Length > 0)
                {
                    string navs = "";
                    string types = "";
                    string servers = "";
                    string fields = "";
                    foreach (string buffer in buffers)
                    {
                        // navs, types, servers and fields are shared across the loop and not reset
                        // per file, so the line written for a failing file is whatever the check
                        // left in fields.
                        if (!SolteVex.ManageDataBlock.Check.CheckAttribute.CheckContentAttribute(buffer, ref navs, ref types, ref servers, ref fields))
                        {
                            sendContent += string.Format("{0}\r\n", fields);
                            restring += GetErrorPageName(buffer);
                        }
                    }
                    if (!File.Exists(filePath) && !string.IsNullOrEmpty(sendContent))
                        File.Create(filePath).Close();
                    if (!string.IsNullOrEmpty(sendContent) && !string.IsNullOrEmpty(sendContent.Trim()))
                        SolteVex.BuildData.AppCode.DataItems.SetInnerHtml(filePath, sendContent);
                }
                // When no file failed, a leftover node file is deleted, with up to three attempts
                // and errors ignored between tries.
                if (File.Exists(filePath) && (string.IsNullOrEmpty(sendContent) || string.IsNullOrEmpty(sendContent.Trim())))
                {
                    int tryInt = 0;
                    while (tryInt < 3)
                    {
                        try
                        {
                            File.Delete(filePath);
                            break;
                        }
                        catch { }
                        tryInt++;
                    }
                }
            }
            catch (Exception ex)
            { return restring; }
            try
            {
                if (!File.Exists(filePathAttr) && !string.IsNullOrEmpty(restring) && !string.IsNullOrEmpty(restring.Trim()))
                    File.Create(filePathAttr).Close();
                // The attr file is written even when restring is blank, if it exists; the block
                // below then deletes it.
                SolteVex.BuildData.AppCode.DataItems.SetInnerHtml(filePathAttr, restring);
            }
            catch
            { }
            if (File.Exists(filePathAttr) && (string.IsNullOrEmpty(restring) || string.IsNullOrEmpty(restring.Trim())))
            {
                int tryInt = 0;
                while (tryInt < 3)
                {
                    try
                    {
                        File.Delete(filePathAttr);
                        break;
                    }
                    catch { }
                    tryInt++;
                }
            }
            return restring;
        }

        /// <summary>
        /// Builds "page+area|" from a Code.txt path four folders below the area folder. For
        /// X\index\ea12\p\q\r\Code.txt, four parent steps give X\index\ea12, so the area is "12"
        /// and the page is "index", giving "index12|".
        /// </summary>
        private string GetErrorPageName(string nFileFullPath)
        {
            try
            {
                // A blank path or a file that does not exist yields an empty string.
                if (string.IsNullOrEmpty(nFileFullPath) || string.IsNullOrEmpty(nFileFullPath.Trim()) || !File.Exists(nFileFullPath))
                { return ""; }
                nFileFullPath = Path.GetDirectoryName(nFileFullPath);
                nFileFullPath = Path.GetDirectoryName(nFileFullPath);
                nFileFullPath = Path.GetDirectoryName(nFileFullPath);
                nFileFullPath = Path.GetDirectoryName(nFileFullPath);
                string ceaName = Path.GetFileName(nFileFullPath);
                if (!string.IsNullOrEmpty(ceaName))
                {
                    // Every "ea" in the folder name is removed, not only a prefix, so "ea_bg"
                    // becomes "_bg".
                    ceaName = ceaName.Replace("ea", "");
                }
                nFileFullPath = Path.GetDirectoryName(nFileFullPath);
                string cpageName = Path.GetFileName(nFileFullPath);
                string retString = cpageName.Trim() + ceaName.Trim();
                if (!string.IsNullOrEmpty(retString) && !string.IsNullOrEmpty(retString.Trim()))
                {
                    return retString + "|";
                }
            }
            catch { }
            return "";
        }

        private void ApplicationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A loaded site with an empty Name has its alias shown on the desk label before the
            // form closes.
            if(site != null && string.IsNullOrEmpty(site.Name))
            {
                frm_application_desk.lbSiteName.Text = site.Alias;
            }
            // The four dock windows must already exist, since they are closed without null checks.
            ffile.Close();
            fpro.Close();
            fcss.Close();
            fcode.Close();

            IsOpen = false;

            CloseForm();
        }

        private void ApplicationForm_Load(object sender, EventArgs e)
        {
			// The model-site menu is enabled only for a user with a verified mobile number, and
			// the activate menu only for a user without one.
			this.modelSiteToolStripMenuItem.Enabled = PublicValue.currentLoginedUser.mobile_verified;
			this.activeSoftToolStripMenuItem.Enabled =! PublicValue.currentLoginedUser.mobile_verified;
            IsOpen = true;

            // Either creates a site straight away or reads the existing site configuration; the
            // two paths are exclusive.
            if (IsAutoCreateSite)
            {
                this.CreateSite();
            }
            else
            {
                GetSiteConfig();
            }
        }

        /// <summary>
        /// 初始化dockpanel控件
        /// </summary>
        private void initialControl()
        {
            // Creates the four dock windows, shows each in dockPanel1, then switches them to
            // auto-hide, three on the right and the code window at the bottom. The property window
            // edits this form, and the dock layout file path is placed next to the executable.
            plDesign.Dock = DockStyle.Fill;
            ffile = new DocFile();
            ffile.Show(dockPanel1);
            fpro = new DocPro();
            fpro.Show(dockPanel1);
            fcss = new DocCss();
            fcss.Show(dockPanel1);
            fcode = new DocCode();
            fcode.Show(dockPanel1);
            fpro.propertyGrid1.SelectedObject = this;

            m_DockConfig = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + DockConfig;

            fpro.DockState = WeifenLuo.WinFormsUI.Docking.DockState.DockRightAutoHide;
            fcss.DockState = WeifenLuo.WinFormsUI.Docking.DockState.DockRightAutoHide;
            ffile.DockState = WeifenLuo.WinFormsUI.Docking.DockState.DockRightAutoHide;
            fcode.DockState = WeifenLuo.WinFormsUI.Docking.DockState.DockBottomAutoHide;

            this.plDesign.Parent = this.dockPanel1;
            this.IsMdiContainer = true;
        }

        public void CreateNewFile()
        {
            //首先判断是否打开了站点
            if (stv != null)
            {
                stv.CreateNewFile();
            }
        }


        public void OpenSite()
        {
            // Accepts both .eims and .ienproj project files.
            openSiteFileDialog.Filter = "犀牛云 3.2以上(*.eims)|*.eims|犀牛云 3.2以下.0(*.ienproj)|*.ienproj";
            if (openSiteFileDialog.ShowDialog() == DialogResult.OK)
            {
                string _tmpPath = openSiteFileDialog.FileName;
                _tmpPath = PublicFunction.UpDateProj(_tmpPath);
                // _sitePath is replaced before the site lookup, so after a failed lookup it points
                // at the new file while site is null. Convert.ToInt32 throws if the unify id is
                // not numeric.
                _sitePath = _tmpPath;
                string unifyId = PublicFunction.GetUnifyId(_sitePath);
                site = Sites.GetSiteInformationByUnifyId(Convert.ToInt32(unifyId), PublicValue.currentLoginedUser.ID);
                if (site == null)
                {
                    ShoveMessageBox CurrMsg
                        = new ShoveMessageBox("获取网站信息失败，Site为Null", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    CurrMsg.ShowDialog();
                    return;
                }
                SiteHelper.InitializeData(site, frm_application_desk, 1);
                SiteHelper.SiteDesign();
            }
        }


        public void RefBufferSourceView()
        {
            if (tabContain != null && tabContain.SelectedTab != null)
            {
                // The selected tab is cast to ObviVia, so a tab of any other type throws
                // InvalidCastException.
                ObviVia tbpg = (ObviVia)tabContain.SelectedTab;
                tbpg.SourceView.Reload();
                tbpg.MyWebBrowser.Refresh();
            }
        }
        public void SaveFile()
        {
            if (tabContain != null && tabContain.SelectedTab != null)
            {
                ObviVia tbpg = (ObviVia)tabContain.SelectedTab;
                // A WebForm tab showing its design tab is saved through the browser.
                if (tbpg.Type.ToString() == "WebForm" && tbpg.TabDesign.SelectedTab.Name == "设计")
                {
                    tbpg.MyWebBrowser.Save(true);
                }
                else
                {
                    // The extension is the text after the last dot, or the whole name when there
                    // is no dot.
                    string extName = tbpg.Name.Substring(tbpg.Name.LastIndexOf('.') + 1);
                    // Extensions that are substrings of "Edit" are not saved here; this includes
                    // an empty extension.
                    if ("Edit".IndexOf(extName) < 0)
                    {
                        // A substring match on the lowercased extension, so "js", "css", "config",
                        // "txt" and "xml" save the source view, while "aspx" saves the browser and
                        // refreshes it.
                        if ("jscssconfigtxtxml".IndexOf(extName.ToLower()) >= 0)
                        {
                            tbpg.SourceView.Save(true);
                        }
                        else
                        {
                            tbpg.MyWebBrowser.Save(true);
                            tbpg.MyWebBrowser.Refresh();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 添加窗体菜单
        /// </summary>
        public void stv_windowAdd(object source, WindowAddEventArgs e)
        {
            // A menu entry is added once per node name and stored in openWindowList; later calls
            // for the same node only refresh focus and menu state.
            if (openWindowList == null || !openWindowList.ContainsKey(e.Node.Name))
            {
                System.Windows.Forms.ToolStripMenuItem itemWindow = new System.Windows.Forms.ToolStripMenuItem();
                itemWindow.Size = new System.Drawing.Size(135, 22);
                itemWindow.Text = e.Node.Text;
                itemWindow.Name = e.Node.Name;
                itemWindow.Click += new System.EventHandler(item_Click);
                this.windowToolStripMenuItem.DropDownItems.Add(itemWindow);
                openWindowList.Add(e.Node.Name, itemWindow);
             }

            //设置焦点，并且设置菜单
            UpdateWindowItemMenu(e.Node.Name);
        }

        private void CloseProject()
        {
            if (tabContain != null && tabContain.SelectedTab != null)
            {
                int tabCount = this.tabContain.TabPages.Count;
                // The tab count is taken first and index 0 is removed each time, so every tab goes
                // while the indices shift; its menu entry is removed before the page. Tabs are
                // cleared only when one is selected.
                for (int i = 0; i < tabCount; i++)
                {
                    RemoveWindowItemMenu(this.tabContain.TabPages[0].Name);
                    this.tabContain.TabPages.Remove(this.tabContain.TabPages[0]);
                }
            }

            if (stv != null)
            {
                ffile.panel1.Controls.Remove(stv);
            }

            // Both the form's path and the shared default path are cleared before the menus are
            // disabled and site is released.
            _sitePath = "";
            AppConfig.DefaultSitePath = "";

            //更新菜单
            UpdateToolMenuState(false);
            site = null;
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CloseProject();
            // Closing a project also disables saving as a model.
            this.saveAsModelToolStripMenuItem.Enabled = false;
        }
    }
}
