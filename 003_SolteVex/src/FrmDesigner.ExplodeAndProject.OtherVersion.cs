/*
 * Splits a site's pages into per-area HTML, CSS and JS files, runs the whole-site split on a
 * worker thread, and then writes report files listing pages whose Code.txt lacks the expected node
 * attributes. ChangeExplodeItem calls itself for the CSS and JS it collects, and each call writes
 * its content in its finally block. ExplodeAllPageToolStripMenuItem_Click runs ExplodeSite, shows
 * progress through sei, then rebuilds the PC and mobile reports through GetErrorPageString and
 * GetErrorPageName. The rest manages the form's life: docking panes, opening, saving and closing a
 * site, and the Window menu. These share _sitePath, site, sei, tabContain and openWindowList.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.IO;
using System.Web;
using System.Threading;


using SolteVex.BuildHtml;
using SolteVex.ExplodeData;
using SolteVex.ManageDataBlock.Data;
using SolteVex.ManageDataBlock.Check;
using SolteVex.ManageDataBlock.Params;
using SolteVex.ManageDataBlock.ModelData;
using SolteVex.BuildSite.Main;
using SolteVex.ManageDataBlock;

using SolteVex.BuildSite.ValidateInputs;

using SolteVex.BuildData.AppCode;
using SolteVex.BuildData.AppCode.SourceDesignXml;
using SolteVex.BuildData.AppCode.SourceDesign;

namespace SolteVex
{
    public partial class FrmDesigner : Form
    {
        #region *****站点项目设计******

        /// <summary>
        /// 改动拆解的页面数据
        /// </summary>
        /// <param name="nInfo"></param>
        /// <param name="nContent"></param>
        /// <param name="nArea"></param>
        /// <param name="nFileType"></param>
        private void ChangeExplodeItem(ShowExplode nInfo, string nContent, string nArea, mCodeType nFileType, OsEnum _OsView)
        {
            // A null nInfo returns before the try, so nothing is written; every later exit,
            // including the return for an empty area, still reaches the finally block and writes
            // nContent.
            if (nInfo == null)
            {
                return;
            }

            try
            {
                if (nInfo == null || string.IsNullOrEmpty(nArea))
                {
                    return;
                }
                string nTempArea = nArea;
                // The area is set on nInfo first because CopyFile and WriteFile in the finally
                // block depend on it.
                nInfo.ChangeArea(nTempArea);
                //是Html，则查找页面的数据区
                if (nFileType == mCodeType.Html)
                {
                    // Only HTML is parsed for blocks; the recursive CSS and JS calls skip this
                    // branch and go straight to the finally block, which writes them.
                    BuildHtmls BuildHtml = new BuildHtmls(nContent);

                    List<string> lstNumber = BuildHtml.GetBlockNumberList();
                    List<string> lstXny = BuildHtml.GetEimsXnyNumberList();

                    // Both kinds of block numbers go into one list, so each is stripped and has
                    // its styles and scripts gathered the same way.
                    lstNumber.AddRange(lstXny);

                    //查找当前页面的CSS
                    string nCss = SDGetCss(nArea, _OsView);
                    // The area-wide CSS is tried first; when it is empty or only whitespace, the
                    // page-specific lookup using nInfo.PageName is the fallback.
                    if (string.IsNullOrEmpty(nCss) || string.IsNullOrEmpty(nCss.Trim()))
                    {
                        nCss = SDGetCss(nArea, nInfo.PageName, _OsView);
                    }

                    // The ea_bg area keeps its CSS unedited, though it is still written later.
                    if (!string.IsNullOrEmpty(nCss) && !string.IsNullOrEmpty(nCss.Trim()) && nArea != "ea_bg")
                    {
                        ShowExplode.RefEditText(mCodeType.Css, nArea, ref nCss, true);
                    }


                    //查找当前页面的JS
                    string nJs = SDGetJs(nArea, _OsView);
                    if (!string.IsNullOrEmpty(nJs) && !string.IsNullOrEmpty(nJs.Trim()))
                    {
                        ShowExplode.RefEditText(mCodeType.Js, nArea, ref nJs, true);
                    }

                    //单独拆解出区块
                    if (lstNumber != null && lstNumber.Count > 0)
                    {
                        foreach (string NArea in lstNumber)
                        {
                            //删除区块的属性
                            BuildHtml.RemoveAttribute(NArea, "eims");
                            // These attributes are removed from each block so the written HTML no
                            // longer carries its design-time markers.
                            BuildHtml.RemoveAttribute(NArea, "ds_block_id");
                            BuildHtml.RemoveAttribute(NArea, "ds_number");
                            BuildHtml.RemoveAttribute(NArea, "ds_v");
                            BuildHtml.RemoveAttribute(NArea, "is_design_source");
                            BuildHtml.RemoveAttribute(NArea, "design_source_area");

                            //重新赋值
                            nContent = BuildHtml.ToString();

                            //查找当前页面的CSS
                            string nNewCss = SDGetCss(NArea, _OsView);
                            if (string.IsNullOrEmpty(nNewCss) || string.IsNullOrEmpty(nNewCss.Trim()))
                            {
                                // Same fallback as for the area: block-wide lookup first, then the
                                // page-specific one.
                                nNewCss = SDGetCss(NArea, nInfo.PageName, _OsView);
                            }

                            if (!string.IsNullOrEmpty(nNewCss))
                            {
                                ShowExplode.RefEditText(mCodeType.Css, NArea, ref nNewCss, true);
                                // Block CSS is trimmed and appended on its own lines; area CSS
                                // "a{}" plus block CSS " b{} " gives "a{}\r\nb{}\r\n".
                                nCss += "\r\n" + nNewCss.Trim() + "\r\n";
                            }


                            //查找当前页面的JS
                            string nNewJs = SDGetJs(NArea, _OsView);
                            if (string.IsNullOrEmpty(nNewJs) || string.IsNullOrEmpty(nNewJs.Trim()))
                            {
                                nNewJs = SDGetJs(NArea, nInfo.PageName, _OsView);
                            }

                            if (!string.IsNullOrEmpty(nNewJs))
                            {
                                ShowExplode.RefEditText(mCodeType.Js, NArea, ref nNewJs, true);
                                // Block scripts are appended to the area script the same way, so
                                // one JS file per area holds the scripts of all its blocks.
                                nJs += "\r\n" + nNewJs.Trim() + "\r\n";
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(nCss))
                    {
                        // Recursing with type Css writes the combined CSS for this area through
                        // the finally block of that call.
                        ChangeExplodeItem(nInfo, nCss, nArea, mCodeType.Css, _OsView);
                    }

                    if (!string.IsNullOrEmpty(nJs))
                    {
                        ChangeExplodeItem(nInfo, nJs, nArea, mCodeType.Js, _OsView);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed, so the finally block writes whatever nContent held
                // when the failure happened.
                ex.ToString();
            }
            finally
            {
                //找出属性里的URL文件
                List<string> lstFile = ShowExplode.GetFileList(nContent);
                // The file list is read from the content before ReSetStandardPath rewrites its
                // paths by reference, so the copies use the original references.
                nInfo.CopyFile(lstFile, Path.GetDirectoryName(_sitePath), nInfo);

                ReSetStandardPath(ref nContent, lstFile, _OsView);
                // The write comes last so it stores the content with its paths already rewritten.
                nInfo.WriteFile(nContent, nFileType, nArea);
            }
        }

        private void mTm_Tick(object sender, EventArgs e)
        {
            try
            {
                mTm.Stop();
                // TimeIsStop ends up true whether or not Stop throws, because the finally block
                // overwrites the false set here.
                TimeIsStop = false;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            finally
            {
                TimeIsStop = true;
            }

        }

        private void PxToRemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string nPath = _sitePath;

            //文件是*.eims，则取其所在目录
            if (nPath.EndsWith(".eims"))
            {
                // A path to the .eims project file is reduced to its folder, since the converter
                // works on the site directory.
                nPath = Path.GetDirectoryName(nPath);
            }

            if (ptr == null)
            {
                // One PxToRem dialog is created lazily and reused, getting the current site
                // directory each time it opens.
                ptr = new PxToRem();
            }

            if (ptr != null)
            {
                ptr._SiteDirectory = nPath;
                ptr.ShowDialog();
            }
        }

        private void ExplodeAllPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult BF = MessageBox.Show("手机样式是否已转成Rem了？如果没，请点击否，先去转化成Rem", "拆包前提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Answering No cancels the split so mobile styles can be converted to rem first.
            if (BF == DialogResult.No)
            {
                return;
            }

            try
            {
                CreateSEIClear();
                if (sei == null)
                {
                    //继续显示程序，1个个数据的执行
                    sei = new ShowExplodeInfo();
                    // The progress window is created only when CreateSEIClear has left sei null,
                    // so an existing one is reused.
                    sei.Show();
                }

                string nSitePath = _sitePath;

                if (nSitePath.EndsWith(".eims"))
                {
                    nSitePath = Path.GetDirectoryName(nSitePath);
                }

                ExplodeDataSite nExpSite = new ExplodeDataSite(nSitePath);

                //拆解网站
                Thread mTread = new Thread(new ThreadStart(ExplodeSite));
                mTread.SetApartmentState(ApartmentState.MTA);
                mTread.IsBackground = true;
                // Background thread, so a running split does not keep the process alive after the
                // form closes.
                mTread.Start();

                bool IsAlive = mTread.IsAlive;
                while (IsAlive)
                {
                    // Pumping messages while polling keeps the UI and progress window responsive
                    // although this handler does not return until the split ends.
                    Application.DoEvents();
                    IsAlive = mTread.IsAlive;
                }
                // Join only confirms the thread has finished; the loop above has already waited
                // for it.
                mTread.Join();

                if (sei != null) sei.CreateItem("", "文件拆分结束，正在检测节点是否存在。", true);
                CreateSEI("", "拆包已完成,请关闭。", true);
                //显示程序
                CreateSEIView();

                // Reset is true for both views, so the reports are rebuilt from the fresh split
                // instead of read from the cached error_attr.txt.
                GetErrorPageString(OsEnum.PC, true);
                GetErrorPageString(OsEnum.MOBILE, true);
            }
            catch (Exception ex)
            {
                string Err = ex.Message + ex.ToString();
            }
        }

        /// <summary>
        /// Returns a "|"-separated list of page names whose Code.txt failed the attribute check,
        /// writes the work codes to 无节点.txt and the page list to error_attr.txt, and deletes either
        /// file when it has nothing to report.
        /// </summary>
        private string GetErrorPageString(OsEnum _OsView, bool nIsReSet)
        {
            //获取没有节点的页面的路径
            string ErrPage = "";

            //显示数据
            string ShowMsg = "";

            //文件的路径
            string nSitePath = Path.GetDirectoryName(_sitePath);

            //文件的路径
            string nResourcePath = AppConfig.PathCombine(nSitePath, "Resources\\");

            //文件的路径
            if (_OsView == OsEnum.MOBILE)
            {
                // The mobile view uses the same layout under an "m" subfolder for resources and
                // both report files.
                nResourcePath = AppConfig.PathCombine(nSitePath, "m\\Resources\\");
            }

            //错误文件的路径
            string nErrorFile = AppConfig.PathCombine(nSitePath, "无节点.txt");
            if (_OsView == OsEnum.MOBILE)
            {
                nErrorFile = AppConfig.PathCombine(nSitePath, "m\\无节点.txt");
            }

            //错误路径文件的路径
            string nErrorPath = AppConfig.PathCombine(nSitePath, "error_attr.txt");
            if (_OsView == OsEnum.MOBILE)
            {
                nErrorPath = AppConfig.PathCombine(nSitePath, "m\\error_attr.txt");
            }

            // Without a reset, an existing error_attr.txt is returned as a cached result and no
            // scan is done.
            if (!nIsReSet && File.Exists(nErrorPath))
            {
                string TempErrPage = DataItems.GetInnerHtml(nErrorPath);
                return TempErrPage;
            }

            try
            {
                //文件目录是否存在
                if (!Directory.Exists(nResourcePath))
                {
                    // A site with no Resources folder returns an empty list and leaves both report
                    // files untouched.
                    return ErrPage;
                }

                // Every Code.txt under the resources folder, at any depth, is checked.
                string[] fs = Directory.GetFiles(nResourcePath, "Code.txt", SearchOption.AllDirectories);
                if (fs != null && fs.Length > 0)
                {
                    string tempBlockID = "";
                    string tempNumber = "";
                    string tempNumberNew = "";
                    string tempWorkCode = "";

                    foreach (string CodeFile in fs)
                    {
                        //检测当前文件是否存在节点
                        bool isAtt = ManageDataBlock.Check.CheckAttribute.CheckContentAttribute(CodeFile, ref tempBlockID, ref tempNumber, ref tempNumberNew, ref tempWorkCode);

                        if (!isAtt)
                        {
                            ShowMsg += string.Format("{0}\r\n", tempWorkCode);
                            // Each failing file adds one work-code line to the message and one
                            // "name|" entry to the page list.
                            ErrPage += GetErrorPageName(CodeFile);
                        }
                    }

                    if (!File.Exists(nErrorFile) && !string.IsNullOrEmpty(ShowMsg))
                    {
                        // The file is only created when there is something to write.
                        File.Create(nErrorFile).Close();
                    }

                    if (!string.IsNullOrEmpty(ShowMsg) && !string.IsNullOrEmpty(ShowMsg.Trim()))
                    {
                        DataItems.SetInnerHtml(nErrorFile, ShowMsg);
                    }
                }

                if (File.Exists(nErrorFile))
                {
                    if (string.IsNullOrEmpty(ShowMsg) || string.IsNullOrEmpty(ShowMsg.Trim()))
                    {
                        // When the scan found nothing, an old report is deleted, with up to three
                        // attempts; break ends the loop at the first success.
                        for (int i = 0; i < 3; i++)
                        {
                            try
                            {
                                File.Delete(nErrorFile);
                                break;
                            }
                            catch
                            {

                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {

                // A failure during the scan returns the names gathered so far without updating
                // error_attr.txt.
                return ErrPage;
            }

            try
            {
                if (!File.Exists(nErrorPath) && !string.IsNullOrEmpty(ErrPage) && !string.IsNullOrEmpty(ErrPage.Trim()))
                {
                    File.Create(nErrorPath).Close();
                }
                // This write runs even when the list is empty; any failure is swallowed.
                DataItems.SetInnerHtml(nErrorPath, ErrPage);
            }
            catch
            {

            }

            //如果没有错误页面，则删除这个文件
            if (File.Exists(nErrorPath))
            {
                if (string.IsNullOrEmpty(ErrPage) || string.IsNullOrEmpty(ErrPage.Trim()))
                {
                    for (int i = 0; i < 3; i++)
                    {
                        try
                        {
                            File.Delete(nErrorPath);
                        }
                        catch
                        {
                            // A failed delete is retried, up to three attempts in all; break is
                            // reached only after a successful delete.
                            continue;
                        }
                        break;
                    }
                }
            }

            // An empty string means no page was found without its node attribute.
            return ErrPage;
        }

        //获取错误页面的名称
        private string GetErrorPageName(string nFileFullPath)
        {
            try
            {
                // Empty, blank or missing paths give an empty name.
                if (string.IsNullOrEmpty(nFileFullPath) || string.IsNullOrEmpty(nFileFullPath.Trim()) || !File.Exists(nFileFullPath))
                {
                    return "";
                }

                //首先获取Area工
                nFileFullPath = Path.GetDirectoryName(nFileFullPath);

                //首先获取Area工
                nFileFullPath = Path.GetDirectoryName(nFileFullPath);

                //首先获取Area工
                nFileFullPath = Path.GetDirectoryName(nFileFullPath);

                //首先获取Area工
                nFileFullPath = Path.GetDirectoryName(nFileFullPath);

                //获取区块名称
                string Els = Path.GetFileName(nFileFullPath);
                if (!string.IsNullOrEmpty(Els))
                {
                    // Every "ea" in the folder name is removed, not only a leading one, so
                    // "eabanner" becomes "banner".
                    Els = Els.Replace("ea", "");
                }

                nFileFullPath = Path.GetDirectoryName(nFileFullPath);

                string sea = Path.GetFileName(nFileFullPath);
                string TempStr = sea.Trim() + Els.Trim();

                if (!string.IsNullOrEmpty(TempStr) && !string.IsNullOrEmpty(TempStr.Trim()))
                {
                    return TempStr + "|";
                }

                return "";
            }
            catch
            {
            }

            // Any exception while walking the path also yields an empty name.
            return "";
        }
        #endregion

        #region *****基本操作*****
        private void ApplicationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //创建新的站点时，输入site的名称
            if (site != null && string.IsNullOrEmpty(site.Name))
            {
                // A new site with no Name yet shows its Alias on the desk label.
                frm_application_desk.lbSiteName.Text = site.Alias;
            }

            // All four docking panes are closed before the form's state is cleared.
            ffile.Close();
            fpro.Close();
            fcss.Close();
            fcode.Close();

            IsOpen = false;

            //关闭窗体清空值
            CloseForm();
        }

        /// <summary>
        /// 初始页面的只加载
        /// </summary>
        /// <param name="e"></param>
        private void ApplicationForm_Load(object sender, EventArgs e)
        {
            //个人创建的站点，可以移植手机样式
            modelSiteToolStripMenuItem.Enabled = PublicValue.currentLoginedUser.mobile_verified ? true : false;
            // The two menu items are always set opposite to each other, based on whether the
            // user's mobile is verified.
            activeSoftToolStripMenuItem.Enabled = PublicValue.currentLoginedUser.mobile_verified ? false : true;

            //加载时IsOpen属性为true
            IsOpen = true;
            // An automatic start creates a site; otherwise the existing site's configuration is
            // loaded.
            if (IsAutoCreateSite)
            {
                CreateSite();
            }
            else
            {
                //加载站点的配置信息
                GetSiteConfig();
            }
        }

        /// <summary>
        /// 设计器窗体初始化
        /// </summary>
        private void initialControl()
        {
            //设置设计窗体的位置
            plDesign.Dock = DockStyle.Fill;

            //设置停靠窗体
            ffile = new DocFile();
            // Each pane is shown in dockPanel1 before its dock state is changed below.
            ffile.Show(dockPanel1);
            fpro = new DocPro();
            fpro.Show(dockPanel1);
            fcss = new DocCss();
            fcss.Show(dockPanel1);
            fcode = new DocCode();
            fcode.Show(dockPanel1);

            // The property pane edits the designer form itself.
            fpro.propertyGrid1.SelectedObject = this;

            //设置停靠DockPanel
            m_DockConfig = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + DockConfig;
            fpro.DockState = WeifenLuo.WinFormsUI.Docking.DockState.DockRightAutoHide;
            fcss.DockState = WeifenLuo.WinFormsUI.Docking.DockState.DockRightAutoHide;
            ffile.DockState = WeifenLuo.WinFormsUI.Docking.DockState.DockRightAutoHide;
            // The code pane hides at the bottom; the other three hide on the right.
            fcode.DockState = WeifenLuo.WinFormsUI.Docking.DockState.DockBottomAutoHide;
            plDesign.Parent = dockPanel1;

            //设置窗体为多重窗体
            this.IsMdiContainer = true;
        }

        //创建文件
        public void CreateNewFile()
        {
            if (stv != null)
            {
                // Does nothing when no site tree is loaded.
                stv.CreateNewFile();
            }
        }

        //打开网站
        public void OpenSite()
        {
            openSiteFileDialog.Filter = "犀牛云 3.2以上(*.eims)|*.eims|犀牛云 3.2以下.0(*.ienproj)|*.ienproj";

            if (openSiteFileDialog.ShowDialog() == DialogResult.OK)
            {
                string strSitePath = openSiteFileDialog.FileName;
                // UpDateProj may return a different path, which then replaces the chosen file
                // name.
                strSitePath = PublicFunction.UpDateProj(strSitePath);
                _sitePath = strSitePath; ;

                string nUnifyId = PublicFunction.GetUnifyId(_sitePath);

                // The site is looked up by the unify id stored in the project file and the current
                // user's ID.
                site = Sites.GetSiteInformationByUnifyId(Convert.ToInt32(nUnifyId), PublicValue.currentLoginedUser.ID);

                //打开后，对网站项目初始化操作
                if (site == null)
                {
                    ShoveMessageBox mmb = new ShoveMessageBox("获取网站信息失败，Site为Null", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    mmb.ShowDialog();

                    // _sitePath has already been set to the new file when this early return is
                    // taken.
                    return;
                }

                // Initialisation must come before SiteDesign, which works on the loaded site.
                this.SiteHelper.InitializeData(site, this.frm_application_desk, 1);
                this.SiteHelper.SiteDesign();
            }
        }

        //一个刷新的方法
        public void RefBufferSourceView()
        {
            if (tabContain != null && tabContain.SelectedTab != null)
            {
                ObviVia tempTab = (ObviVia)tabContain.SelectedTab;

                // Both the source view and the browser view of the current tab are refreshed.
                tempTab.SourceView.Refresh();
                tempTab.MyWebBrowser.Refresh();
            }
        }

        //保存文件
        public void SaveFile()
        {
            if (tabContain != null && tabContain.SelectedTab != null)
            {
                ObviVia tempTab = (ObviVia)tabContain.SelectedTab;

                // A WebForm on its design tab is saved from the browser view, whatever its
                // extension.
                if (tempTab.Type.ToString() == "WebForm" && tempTab.TabDesign.SelectedTab.Name == "设计")
                {
                    tempTab.MyWebBrowser.Save(true);
                }
                else
                {
                    int i = tempTab.Name.LastIndexOf('.');
                    // Text after the last '.'; with no '.', LastIndexOf gives -1 and the whole
                    // name is used.
                    string TempName = tempTab.Name.Substring(i + 1);


                    // This is a case-sensitive substring test, so "Edit", "dit" or an empty
                    // extension all skip saving.
                    if ("Edit".IndexOf(TempName) >= 0)
                    {
                        return;
                    }

                    // Also a substring test on the lower-cased extension: "style.css" gives "css"
                    // and saves from the source view, while "page.html" is not found and falls to
                    // the browser save.
                    if ("jscssconfigtxtxml".IndexOf(TempName.ToLower()) >= 0)
                    {
                        tempTab.SourceView.Save(true);
                    }
                    else
                    {
                        tempTab.MyWebBrowser.Save(true);
                        tempTab.MyWebBrowser.Refresh();
                    }
                }
            }
        }

        //动态加载菜单
        public void stv_windowAdd(object source, WindowAddEventArgs e)
        {
            // A menu entry is added only for a node not yet listed; when openWindowList is null,
            // every call adds a new entry without recording it.
            if (openWindowList == null || !openWindowList.ContainsKey(e.Node.Name))
            {
                ToolStripMenuItem TempToolItem = new ToolStripMenuItem();
                TempToolItem.Size = new System.Drawing.Size(135, 22);
                TempToolItem.Text = e.Node.Text;
                TempToolItem.Name = e.Node.Name;
                TempToolItem.Click += new System.EventHandler(item_Click);
                this.windowToolStripMenuItem.DropDownItems.Add(TempToolItem);
                if (openWindowList != null)
                {
                    openWindowList.Add(e.Node.Name, TempToolItem);
                }
            }

            // Runs for new and existing entries alike.
            UpdateWindowItemMenu(e.Node.Name);
        }

        #region 关闭项目
        /// <summary>
        /// 关闭项目
        /// </summary>
        private void CloseProject()
        {
            if (tabContain != null && tabContain.SelectedTab != null)
            {
                int count = tabContain.TabPages.Count;

                // Always removes index 0 because the collection shrinks; the count is read once
                // beforehand. Tabs are only removed when one is selected.
                for (int i = 0; i < count; i++)
                {
                    // The menu entry goes first, while the tab's name can still be read.
                    RemoveWindowItemMenu(tabContain.TabPages[0].Name);
                    tabContain.TabPages.Remove(tabContain.TabPages[0]);
                }
            }

            if (stv != null)
            {
                ffile.panel1.Controls.Remove(stv);
            }

            _sitePath = "";
            // Both the form's path and the app-wide default path are cleared, so later calls see
            // no open site.
            AppConfig.DefaultSitePath = "";

            UpdateToolMenuState(false);
            this.site = null;
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CloseProject();
            // Saving as a model stays disabled until a site is opened again.
            saveAsModelToolStripMenuItem.Enabled = false;
        }

        #endregion

        #endregion

    }
}
