/*
 * Builds a toolbox strip of tab pages, each holding a paged ShoveListView of items that can be
 * dragged into a page designer. IniComponent has to run after this control sits in a FrmDesigner,
 * because it takes the site folder from that form's _sitePath. It then builds the category tabs
 * from the ToolBox resource, makes sure Components\Component.XML exists, and adds tabs from the
 * ControlTypes resource filled with user components from that XML. The four arrow buttons and tab
 * clicks refill the selected tab: index 0 goes through CreateBaseItem, any other index through
 * CreateSystemComponent, each shifting CurrentElement or CurrentPage before reloading items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Web.UI;
using Shove;
using System.Drawing.Design;
using System.Xml;
using SolteVex.Properties;

namespace SolteVex
{
    public class ToolBoxWindow : System.Windows.Forms.UserControl
    {
        #region 私有变量
        private IContainer components;
        private TabControl tabToolBox;
        /// <summary>
        /// Shared by every list view as both small and large image list. The order in InitalImage
        /// fixes each ImageIndex, and index 0 is the blank picture given to every user component.
        /// </summary>
        private ImageList imageList1 = new ImageList();
        private Button btnNextPage;
        private Button btnPrePage;
        private Button btnPreElement;
        private Button btnNextElement;
        /// <summary>
        /// Folder that contains the site file, set in IniComponent. Components, Component.XML and
        /// the HTML text files are all resolved beneath it, so it stays empty until IniComponent
        /// runs.
        /// </summary>
        private string path = "";
        #endregion

        public ToolBoxWindow()
        {
            InitializeComponent();

            // The image list is filled here so that list views created later can refer to images
            // by index.
            InitalImage();
        }

        /// <summary>
        /// The order matters: the ico attributes in the ToolBox resource and the fixed 0 used for
        /// user components are positions in this list.
        /// </summary>
        private void InitalImage()
        {
            this.imageList1.Images.Add(Resources.NullPic);
            this.imageList1.Images.Add(Resources.Label);
            this.imageList1.Images.Add(Resources.TextBox);
            this.imageList1.Images.Add(Resources.Button);
            this.imageList1.Images.Add(Resources.PictureBox);
            this.imageList1.Images.Add(Resources.CheckBox);
            this.imageList1.Images.Add(Resources.DropDownList);
            this.imageList1.Images.Add(Resources.RadioButton);
            this.imageList1.Images.Add(Resources.LinkButton);
            this.imageList1.Images.Add(Resources.ImageButton);
            this.imageList1.Images.Add(Resources.DataList);
            this.imageList1.Images.Add(Resources.Flash);
        }

        /// <summary>
        /// 初始化组件数据
        /// </summary>
        public void IniComponent()
        {
            // Drops the file name, so "site\page.aspx" becomes "site". A _sitePath without a
            // backslash makes LastIndexOf return -1 and Substring throw
            // ArgumentOutOfRangeException.
            path = ((FrmDesigner)this.ParentForm)._sitePath.Substring(0, ((FrmDesigner)this.ParentForm)._sitePath.LastIndexOf("\\"));
            // Clearing first means a repeated call rebuilds the tabs rather than adding a second
            // set.
            this.tabToolBox.TabPages.Clear();
            // The resource categories are created first so they take the lowest tab indexes. The
            // button and click handlers treat index 0 as a resource category tab.
            CreateBaseItem(ToolBoxPageType.None, null);

            // CheckXML must come before CreateSystemTabPage, which loads Component.XML and fails
            // if the file is absent.
            CheckXML();
            CreateSystemTabPage();
        }

        /// <summary>
        /// 检测编辑器的XML
        /// </summary>
        private void CheckXML()
        {
            // The HTML subfolder is created only together with a new Components folder. When
            // Components already exists, HTML is not checked.
            if (!Directory.Exists(path + "\\Components"))
            {
                Directory.CreateDirectory(path + "\\Components");
                if (!Directory.Exists(path + "\\Components\\HTML"))
                {
                    Directory.CreateDirectory(path + "\\Components\\HTML");
                }
            }

            // A missing Component.XML is copied from the template under the application's Data
            // folder. Any copy failure is rethrown as a plain Exception with its own message.
            if (!File.Exists(path + "\\Components\\Component.XML"))
            {
                try
                {
                    File.Copy(AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\NewComponentXML\\NewComponent.xml", path + "\\Components\\Component.XML");
                }
                catch
                {
                    throw new Exception("组合控件XML不存在");
                }
            }
        }

        /// <summary>
        /// 从ControlTypes.XML 中创建TabPage
        /// </summary>
        private void CreateSystemTabPage()
        {
            //加载ControlTypes.XML
            XmlDocument ControlTypesXml = new XmlDocument();
            // The ControlTypes resource has an Items root with one element per tab. The text of
            // each element's second child is the tab key, and the text of its third child is the
            // caption.
            ControlTypesXml.LoadXml(Resources.ControlTypes);
            XmlNodeList ControlTypes = ControlTypesXml.SelectSingleNode("Items").ChildNodes;//选择控制选项卡

            if (ControlTypes != null && ControlTypes.Count > 0)
            {
                for (int i = 0; i < ControlTypes.Count; i++)
                {
                    XmlElement ControlNode = (XmlElement)ControlTypes[i];
                    TabPage tabPage = new TabPage();
                    // Name is "page" plus the key so that the second loop can find pages as
                    // "page1", "page2" and so on. Tag keeps the bare key, which
                    // CreateSystemComponent compares with each component's Type.
                    tabPage.Name = "page" + ControlNode.ChildNodes[1].FirstChild.Value;
                    tabPage.Tag = ControlNode.ChildNodes[1].FirstChild.Value;
                    tabPage.Text = ControlNode.ChildNodes[2].FirstChild.Value;
                    tabPage.UseVisualStyleBackColor = true;
                    tabPage.Size = new Size(930, 47);

                    tabToolBox.TabPages.Add(tabPage);
                }
            }
            //用户组合控件XML数据
            XmlDocument UserDocument = new XmlDocument();
            // Component.XML must have a ToolBox root. Lists are built only when that root has
            // exactly one child and that child holds at least one entry.
            UserDocument.Load(path + "\\Components\\Component.XML");

            XmlNodeList UserNodeLists = UserDocument.SelectSingleNode("ToolBox").ChildNodes;
            if (UserNodeLists.Count == 1 && UserNodeLists[0].ChildNodes.Count > 0)//控件不为空
            {
                // Pages are looked up by position: iteration i wants a page named "page" plus i+1.
                // A type gets a list view only when its key equals its 1-based position in
                // ControlTypes.
                for (int i = 0; i < ControlTypes.Count; i++)
                {
                    XmlElement UserNode = (XmlElement)UserNodeLists[0];
                    TabPage tabPage = tabToolBox.TabPages["page" + (i + 1).ToString()];
                    if (tabPage != null)
                    {

                        ShoveListView drag = new ShoveListView();
                        drag.MouseLeave += new EventHandler(listview_MouseLeave);
                        drag.ListViewItemSorter = new ListViewIndexComparer();
                        XmlElement ControlNode = (XmlElement)ControlTypes[i];
                        // The view name ends in the ControlType text. CreateSystemComponent later
                        // finds the view by "view" plus the tab's caption, so the two values must
                        // be the same.
                        drag.Name = "view" + ControlNode.GetElementsByTagName("ControlType").Item(0).InnerText.ToString();
                        drag.SmallImageList = this.imageList1;
                        drag.LargeImageList = this.imageList1;
                        drag.ShowItemToolTips = true;
                        drag.Dock = DockStyle.Fill;
                        drag.LabelWrap = false;
                        drag.View = System.Windows.Forms.View.LargeIcon;
                        drag.Scrollable = false;
                        drag.BorderStyle = BorderStyle.None;//组合控件页面无边框
                        drag.MouseMove += new MouseEventHandler(listview_MouseMove);
                        drag.ItemDrag += new ItemDragEventHandler(this.HtmlView_ItemDrag);
                        drag.DragEnter += new DragEventHandler(this.HtmlView_DragEnter);
                        drag.DoubleClick += new System.EventHandler(listview_DoubleClick);
                        tabToolBox.Click += new EventHandler(tabToolBox_Click);

                        //加载数据
                        XmlNodeList UserChildNodeLists = UserNode.ChildNodes;
                        int NumU = 0;
                        for (int j = 0; j < UserNode.ChildNodes.Count; j++)
                        {

                            XmlElement UserChildNode = (XmlElement)UserChildNodeLists[j];
                            if (UserChildNode != null)
                            {
                                // An entry belongs to this tab when its Type text equals i+1.
                                // Every entry needs Type, Name, Description and BigImage children,
                                // or Item(0) returns null and the access throws
                                // NullReferenceException.
                                if (((i + 1).ToString()) == UserChildNode.GetElementsByTagName("Type").Item(0).InnerText)
                                {
                                    ZalreZo RawItem = new ZalreZo();
                                    RawItem.ImageIndex = 0;
                                    RawItem.Name = UserChildNode.GetElementsByTagName("Name").Item(0).InnerText;
                                    RawItem.Description = UserChildNode.GetElementsByTagName("Description").Item(0).InnerText;
                                    RawItem.BigImage = UserChildNode.GetElementsByTagName("BigImage").Item(0).InnerText;

                                    drag.Items.Add(RawItem);

                                    NumU++;
                                }

                            }

                        }

                        // Ceiling division. With PageItemCount 5, seven matching items give 7 % 5
                        // = 2, so 7 / 5 + 1 = 2 pages, and ten items give exactly 2 pages.
                        drag.PageCount = NumU % drag.PageItemCount == 0 ? NumU / drag.PageItemCount : NumU / drag.PageItemCount + 1;
                        // Index of the first item on the current page. Page 1 starts at 0, and
                        // page 3 with 5 items per page starts at 10.
                        drag.CurrentElement = drag.CurrentPage == 1 ? 0 : (drag.CurrentPage - 1) * drag.PageItemCount;
                        // EndElement counts only the entries that belong to this tab, not every
                        // entry in the XML.
                        drag.EndElement = NumU;

                        tabPage.Controls.Add(drag);

                        // Page is handed the four navigation buttons only after the view is filled
                        // and placed on its tab.
                        drag.Page(btnPrePage, btnNextPage, btnPreElement, btnNextElement);
                    }
                }
            }
        }

        /// <summary>
        /// 列表框离开事件
        /// </summary>
        private void listview_MouseLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 创建系统控件
        /// </summary>
        /// <param name="type"></param>
        /// <param name="tabPage"></param>
        public void CreateSystemComponent(ToolBoxPageType type, TabPage tabPage)
        {
            //选择控件XML数据
            XmlDocument UserDocument = new XmlDocument();
            // The XML is reloaded on every call, so edits to the file show up on the next
            // navigation.
            UserDocument.Load(path + "\\Components\\Component.XML");
            XmlNodeList UserNodeLists = UserDocument.SelectSingleNode("ToolBox").ChildNodes;
            if (UserNodeLists.Count == 1 && UserNodeLists[0].ChildNodes.Count > 0)//控件不为空
            {
                XmlElement chirldNode = (XmlElement)UserNodeLists[0];
                if (tabPage != null)
                {
                    // Find searches all nested controls. Indexing [0] throws
                    // IndexOutOfRangeException when no view named "view" plus the tab caption
                    // exists.
                    ShoveListView drag = (ShoveListView)this.Controls.Find("view" + tabPage.Text, true)[0];
                    drag.Items.Clear();
                    drag.ListViewItemSorter = new ListViewIndexComparer();
                    XmlNodeList UserControlNodeList = chirldNode.ChildNodes;

                    // This counts every entry in the container, not only the ones for this tab.
                    // For example, 12 entries, of which 3 are for this tab, with 5 per page give 3
                    // pages.
                    drag.PageCount = UserControlNodeList.Count % drag.PageItemCount == 0 ? UserControlNodeList.Count / drag.PageItemCount : UserControlNodeList.Count / drag.PageItemCount + 1;

                    // Element steps move the window start by one item, and page steps change
                    // CurrentPage and then recompute the start. With None both values stay as they
                    // are, so a tab click reloads the same window.
                    if (type == ToolBoxPageType.PreElement)
                    {
                        drag.CurrentElement = drag.CurrentElement - 1;
                    }
                    else if (type == ToolBoxPageType.nextElement)
                    {
                        drag.CurrentElement = drag.CurrentElement + 1;
                    }
                    else if (type == ToolBoxPageType.PrePage)
                    {
                        drag.CurrentPage = drag.CurrentPage - 1;
                        drag.CurrentElement = drag.CurrentPage == 1 ? 0 : (drag.CurrentPage - 1) * drag.PageItemCount;
                    }
                    else if (type == ToolBoxPageType.NextPage)
                    {
                        drag.CurrentPage = drag.CurrentPage + 1;
                        // NextPage advances from the current start: start 5 on page 2 with 5 per
                        // page becomes start 10 on page 3.
                        drag.CurrentElement = drag.CurrentPage == 1 ? 0 : drag.CurrentElement + drag.PageItemCount;
                    }

                    int n = 0;
                    int skipped = 0;
                    // Stops after EndElement minus CurrentElement items have been added, or at the
                    // end of the container. skipped counts matching entries so the first
                    // CurrentElement of them are passed over. With CurrentElement 2 and EndElement
                    // 6, two matches are skipped and up to four are added.
                    for (int i = 0, nmI = drag.EndElement - drag.CurrentElement; n < nmI && i < chirldNode.ChildNodes.Count; i++)
                    {
                        XmlElement chirldAndChirldNode = (XmlElement)UserControlNodeList[i];
                        if (chirldAndChirldNode != null)
                        {
                            // Matching compares the tab's Tag, the ControlTypes key, with the
                            // entry's Type text. Each entry must have the four child elements, or
                            // Item(0) yields null and the access throws.
                            if (tabPage.Tag.ToString() == (chirldAndChirldNode.GetElementsByTagName("Type").Item(0).InnerText))
                            {
                                if (skipped++ < drag.CurrentElement)
                                {
                                    continue;
                                }
                                ZalreZo RawItem = new ZalreZo();
                                RawItem.ImageIndex = 0;
                                RawItem.Name = chirldAndChirldNode.GetElementsByTagName("Name").Item(0).InnerText;
                                RawItem.Description = chirldAndChirldNode.GetElementsByTagName("Description").Item(0).InnerText;
                                RawItem.BigImage = chirldAndChirldNode.GetElementsByTagName("BigImage").Item(0).InnerText;

                                drag.Items.Add(RawItem);

                                n++;
                            }
                        }
                    }

                    tabPage.Controls.Add(drag);

                    drag.Page(btnPrePage, btnNextPage, btnPreElement, btnNextElement);

                    // Select activates the tab page after its list has been reloaded.
                    tabPage.Select();
                }
            }
        }

        /// <summary>
        /// 创建UserControl 自定义控件
        /// </summary>
        private void CreateBaseItem(ToolBoxPageType type, TabPage tabPage)
        {
            //加载XML
            XmlDocument XmlDoc = new XmlDocument();
            // The ToolBox resource's root holds Category elements, and any other child name is
            // skipped. A category's name attribute builds the page and view names, dispName is its
            // caption, and each child element is one item.
            XmlDoc.LoadXml(Resources.ToolBox);

            XmlNodeList XmlNodeSel = XmlDoc.SelectSingleNode("ToolBox").ChildNodes;

            for (var tabPageIndex = 0; tabPageIndex < XmlNodeSel.Count; tabPageIndex++)
            {
                XmlElement node = (XmlElement)XmlNodeSel[tabPageIndex];

                if (node.Name == "Category")
                {
                    // With no tabPage, a new tab and view are built for every category. With a
                    // tabPage, only the category whose dispName equals that tab's caption is
                    // reloaded.
                    if (tabPage == null)
                    {
                        TabPage tab = new TabPage();
                        tab.Name = "page" + node.GetAttribute("name");
                        tab.Text = node.GetAttribute("dispName");
                        tab.UseVisualStyleBackColor = true;
                        // Tag "base" sets these tabs apart from ControlTypes tabs, whose Tag is
                        // the type key.
                        tab.Tag = "base";
                        tab.Size = new Size(930, 47);

                        ShoveListView drag = new ShoveListView();
                        drag.ListViewItemSorter = new ListViewIndexComparer();
                        drag.Name = "view" + node.GetAttribute("name");
                        drag.SmallImageList = this.imageList1;
                        drag.LargeImageList = this.imageList1;
                        drag.ShowItemToolTips = true;
                        drag.Dock = DockStyle.Fill;
                        drag.LabelWrap = false;
                        drag.View = System.Windows.Forms.View.LargeIcon;
                        drag.Scrollable = false;
                        drag.BorderStyle = BorderStyle.None;//组合控件页面无边框
                        drag.ItemDrag += new ItemDragEventHandler(this.HtmlView_ItemDrag);
                        drag.DragEnter += new DragEventHandler(this.HtmlView_DragEnter);
                        drag.DoubleClick += new System.EventHandler(listview_DoubleClick);
                        tabToolBox.Click += new EventHandler(tabToolBox_Click);

                        //加载控件
                        XmlNodeList xmlnodeList = node.ChildNodes;
                        // Same ceiling division as above, over every child of the category.
                        drag.PageCount = xmlnodeList.Count % drag.PageItemCount == 0 ? xmlnodeList.Count / drag.PageItemCount : xmlnodeList.Count / drag.PageItemCount + 1;

                        // On the first build only None sets the window start. The paging types are
                        // handled in the reload branch below.
                        if (type == ToolBoxPageType.None)
                        {
                            drag.CurrentElement = drag.CurrentPage == 1 ? 0 : (drag.CurrentPage - 1) * drag.PageItemCount;
                        }
                        drag.EndElement = xmlnodeList.Count;

                        // Items are taken by position from CurrentElement to the end of the
                        // category. With 8 items and CurrentElement 5, this adds items 5, 6 and 7.
                        // A child that is not an element, such as a comment, makes the cast throw
                        // InvalidCastException.
                        for (int i = drag.CurrentElement; i < drag.EndElement; i++)
                        {
                            XmlElement xmlSubNode = (XmlElement)xmlnodeList[i];
                            if (xmlSubNode != null)
                            {
                                ZalreZo rawItem = new ZalreZo();
                                // ico is parsed with Shove._Convert.StrToInt, with 0 passed as its
                                // default argument, and used as an index into imageList1.
                                rawItem.ImageIndex = Shove._Convert.StrToInt(xmlSubNode.GetAttribute("ico"), 0);
                                rawItem.Name = xmlSubNode.GetAttribute("name");
                                rawItem.ToolTipText = xmlSubNode.GetAttribute("name");
                                // data holds the type name that GetDataObject resolves with
                                // Type.GetType. tagPrefix is used in the markup for types whose
                                // name does not start with "System".
                                rawItem.Tagg = xmlSubNode.GetAttribute("data");
                                rawItem.TagPrefix = xmlSubNode.GetAttribute("tagPrefix");
                                rawItem.NameSpace = xmlSubNode.GetAttribute("nameSpace");

                                drag.Items.Add(rawItem);
                            }
                        }

                        tab.Controls.Add(drag);
                        drag.Page(btnPrePage, btnNextPage, btnPreElement, btnNextElement);

                        this.tabToolBox.Controls.Add(tab);
                        // Runs once for each category and reloads the selected tab. While
                        // SelectedIndex is 0, this goes back into CreateBaseItem with that page.
                        BindItem();
                    }
                    else
                    {
                        if (tabPage.Text == node.GetAttribute("dispName"))
                        {
                            // The view is looked up by the category's name attribute. Indexing [0]
                            // throws when no such view exists.
                            ShoveListView drag = (ShoveListView)this.Controls.Find("view" + node.GetAttribute("name"), true)[0];
                            drag.Items.Clear();
                            drag.ListViewItemSorter = new ListViewIndexComparer();
                            //加载控件
                            XmlNodeList xmlnodeList = node.ChildNodes;
                            drag.PageCount = xmlnodeList.Count % drag.PageItemCount == 0 ? xmlnodeList.Count / drag.PageItemCount : xmlnodeList.Count / drag.PageItemCount + 1;
                            if (type == ToolBoxPageType.PreElement)
                            {
                                drag.CurrentElement = drag.CurrentElement - 1;
                            }
                            else if (type == ToolBoxPageType.nextElement)
                            {
                                drag.CurrentElement = drag.CurrentElement + 1;
                            }
                            else if (type == ToolBoxPageType.PrePage)
                            {
                                drag.CurrentPage = drag.CurrentPage - 1;
                                drag.CurrentElement = drag.CurrentPage == 1 ? 0 : (drag.CurrentPage - 1) * drag.PageItemCount;
                            }
                            else if (type == ToolBoxPageType.NextPage)
                            {
                                drag.CurrentPage = drag.CurrentPage + 1;
                                // Same step as in CreateSystemComponent: the start moves on by
                                // PageItemCount from where it was.
                                drag.CurrentElement = drag.CurrentPage == 1 ? 0 : drag.CurrentElement + drag.PageItemCount;
                            }

                            // EndElement keeps the item count set when the tab was built. The null
                            // check skips any index past the end, because XmlNodeList returns null
                            // there.
                            for (int i = drag.CurrentElement; i < drag.EndElement; i++)
                            {
                                XmlElement xmlSubNode = (XmlElement)xmlnodeList[i];
                                if (xmlSubNode != null)
                                {
                                    ZalreZo rawItem = new ZalreZo();
                                    rawItem.ImageIndex = Shove._Convert.StrToInt(xmlSubNode.GetAttribute("ico"), 0);
                                    rawItem.Name = xmlSubNode.GetAttribute("name");
                                    rawItem.ToolTipText = xmlSubNode.GetAttribute("name");

                                    rawItem.Tagg = xmlSubNode.GetAttribute("data");
                                    rawItem.TagPrefix = xmlSubNode.GetAttribute("tagPrefix");
                                    rawItem.NameSpace = xmlSubNode.GetAttribute("nameSpace");

                                    drag.Items.Add(rawItem);
                                }
                            }

                            tabPage.Controls.Add(drag);
                            drag.Page(btnPrePage, btnNextPage, btnPreElement, btnNextElement);

                            // Select activates the reloaded page.
                            tabPage.Select();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 列表框双击事件
        /// </summary>
        private void listview_DoubleClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 列表框内点鼠标移动事件
        /// </summary>
        protected void listview_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void HtmlView_ItemDrag(object sender, ItemDragEventArgs e)
        {
        }

        private void HtmlView_DragEnter(object sender, DragEventArgs e)
        {
            // Accepting whatever effect the drag source allows lets the drop go ahead.
            e.Effect = e.AllowedEffect;
        }

        /// <summary>
        /// 拖动控件设计控件时显示效果
        /// </summary>
        private void HtmlView_DragOver(object sender, DragEventArgs e)
        {
            //获得鼠标坐标。注意此处鼠标坐标是屏幕坐标，而非控件坐标
            Point FormPoint = ((ListView)sender).PointToClient(new Point(e.X, e.Y));
            // The pointer arrives in screen coordinates and is converted to the list's client
            // coordinates first. NearestIndex returns -1 when no item is near, and that value is
            // then assigned below to hide the mark.
            int insertIndex = ((ListView)sender).InsertionMark.NearestIndex(FormPoint);

            // Example: an item with Left 100 and Width 64 has its mark moved after it once the
            // pointer's X passes 132.
            if (insertIndex > -1)
            {
                //获得鼠标指向节点的边框（Rectangle）
                Rectangle itemBounds = ((ListView)sender).GetItemRect(insertIndex);
                //如果插入标记靠近右边，
                //将AppearsAfterItem属性设置成true，使得插入标记显示在右边
                if (FormPoint.X > itemBounds.Left + (itemBounds.Width / 2))
                {
                    ((ListView)sender).InsertionMark.AppearsAfterItem = true;
                }
                //如果插入标记靠近左面，则显示在左面
                else
                {
                    ((ListView)sender).InsertionMark.AppearsAfterItem = false;
                }
            }
            ((ListView)sender).InsertionMark.Index = insertIndex;
        }

        /// <summary>
        /// 鼠标离开或者执行拖拽操作后销毁插入标记
        /// </summary>
        private void HtmlView_DragLeave(object sender, EventArgs e)
        {
            ((ListView)sender).InsertionMark.Index = -1;
        }

        /// <summary>
        /// 在列表中移动拖放的项
        /// </summary>
        private void HtmlView_DragDrop(object sender, DragEventArgs e)
        {
            // -1 means no insertion mark is showing, so nothing is moved.
            int targetIndex = ((ListView)sender).InsertionMark.Index;
            if (targetIndex == -1)
            {
                return;
            }
            if (((ListView)sender).InsertionMark.AppearsAfterItem)
            {
                // A mark drawn after an item means the drop goes to the next slot.
                targetIndex++;
            }

            // The drag data must carry a ZalreZo. The clone is inserted before the
            // original is removed, so targetIndex refers to the list before removal: moving item 0
            // after item 2 inserts at 3, then removing item 0 leaves the clone at 2.
            ZalreZo dragitem = (ZalreZo)e.Data.GetData(typeof(ZalreZo));
            ((ListView)sender).Items.Insert(targetIndex, (ListViewItem)dragitem.Clone());
            ((ListView)sender).Items.Remove(dragitem);
        }

        /// <summary>
        /// 序列化对象
        /// </summary>
        /// <param name="dateItem">ListViewItem</param>
        /// <returns>返回拖动时需要的对象</returns>

        public DataObject GetDataObject(ZalreZo dateItem)
        {
            DataObject dataObject = new DataObject();
            // throwOnError is true, so a Tagg that names no loadable type throws instead of
            // returning null. ignoreCase is true, so the name's case does not matter.
            Type CtlType = Type.GetType(dateItem.Tagg.ToString(), true, true);

            if ((Type)CtlType != null)
            {
                string CtlDefaultText = String.Empty;

                // ToolboxDataAttribute.Data is a format string with {0} where the tag prefix goes.
                // Only the first attribute found is used.
                object[] attributes = CtlType.GetCustomAttributes(typeof(ToolboxDataAttribute), true);

                if (attributes.Length > 0)
                {
                    System.Web.UI.ToolboxDataAttribute AtbAttribute = (System.Web.UI.ToolboxDataAttribute)attributes[0];
                    CtlDefaultText = AtbAttribute.Data;
                }

                if (CtlDefaultText == null || CtlDefaultText.Length == 0)
                {

                    // Default markup when the type has no toolbox data. For a type named Label it
                    // reads <{0}:Label runat="server"></{0}:Label>.
                    CtlDefaultText = "<{0}:" + CtlType.Name + " runat=\"server\"></{0}:" +
                        CtlType.Name + ">";
                }

                if (CtlDefaultText != null && CtlDefaultText.Length != 0)
                {
                    // Type names starting with "System" get the asp prefix, and all others use the
                    // item's TagPrefix. Substring(0, 6) throws when Tagg is shorter than six
                    // characters. System.Web.UI.WebControls.Label with the default text gives
                    // <asp:Label runat="server"></asp:Label>.
                    string strFixTagPrefix = string.Empty;
                    string insertHtml = string.Empty;
                    //获取TagPrefix
                    if (dateItem.Tagg.ToString().Substring(0, 6) == "System")
                    {
                        strFixTagPrefix = "asp";
                    }
                    else
                    {
                        strFixTagPrefix = dateItem.TagPrefix.ToString();
                    }

                    // An empty prefix leaves insertHtml empty, so the Html data is set to an empty
                    // string.
                    if (strFixTagPrefix != string.Empty)
                    {
                        insertHtml = String.Format(CtlDefaultText, strFixTagPrefix);
                    }

                    // The markup is stored under the Html clipboard format, which is what a drop
                    // target reads.
                    dataObject.SetData(System.Windows.Forms.DataFormats.Html, insertHtml);
                }
            }

            return dataObject;
        }

        private string ReadText(string fileName)
        {
            string result = "";
            // Reads Components\HTML\<fileName>.txt under path using Encoding.Default. A missing
            // file throws from the constructor, before try is entered. The finally closes the
            // reader whether ReadToEnd succeeds or throws.
            StreamReader sr = new StreamReader(path + "\\Components\\HTML\\" + fileName + ".txt", System.Text.Encoding.Default);

            try
            {
                result = sr.ReadToEnd();
            }
            catch (Exception err)
            {
                throw err;
            }
            finally
            {
                sr.Close();
            }
            return (result);
        }

        private void btnNextElement_Click(object sender, EventArgs e)
        {
            // All four arrow handlers follow this pattern: tab index 0 is handled by
            // CreateBaseItem, and any other index by CreateSystemComponent, each with the matching
            // ToolBoxPageType.
            TabPage tabPage = (TabPage)this.tabToolBox.SelectedTab;
            if (this.tabToolBox.SelectedIndex == 0)
            {
                CreateBaseItem(ToolBoxPageType.nextElement, tabPage);
            }
            else
            {
                CreateSystemComponent(ToolBoxPageType.nextElement, tabPage);
            }
        }

        private void btnPreElement_Click(object sender, EventArgs e)
        {
            TabPage tabPage = (TabPage)this.tabToolBox.SelectedTab;
            if (this.tabToolBox.SelectedIndex == 0)
            {
                CreateBaseItem(ToolBoxPageType.PreElement, tabPage);
            }
            else
            {
                CreateSystemComponent(ToolBoxPageType.PreElement, tabPage);
            }
        }

        private void btnPrePage_Click(object sender, EventArgs e)
        {
            TabPage tabPage = (TabPage)this.tabToolBox.SelectedTab;
            if (this.tabToolBox.SelectedIndex == 0)
            {
                CreateBaseItem(ToolBoxPageType.PrePage, tabPage);
            }
            else
            {
                CreateSystemComponent(ToolBoxPageType.PrePage, tabPage);
            }
        }

        private void btnNextPage_Click(object sender, EventArgs e)
        {
            TabPage tabPage = (TabPage)this.tabToolBox.SelectedTab;
            if (this.tabToolBox.SelectedIndex == 0)
            {
                CreateBaseItem(ToolBoxPageType.NextPage, tabPage);
            }
            else
            {
                CreateSystemComponent(ToolBoxPageType.NextPage, tabPage);
                return;
            }
        }

        /// <summary>
        /// Clicking a tab reloads it at its current window with ToolBoxPageType.None.
        /// </summary>
        private void tabToolBox_Click(object sender, EventArgs e)
        {
            BindItem();
        }

        private void BindItem()
        {
            // SelectedTab is null when the control has no tabs. CreateBaseItem then rebuilds every
            // category, and CreateSystemComponent does nothing.
            TabPage currentTabPage = (TabPage)this.tabToolBox.SelectedTab;
            if (this.tabToolBox.SelectedIndex == 0)
            {
                CreateBaseItem(ToolBoxPageType.None, currentTabPage);
            }
            else
            {
                CreateSystemComponent(ToolBoxPageType.None, currentTabPage);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The back buttons sit on the left, the forward buttons on the right, and the tab strip
        /// fills the space between them.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabToolBox = new System.Windows.Forms.TabControl();
            this.btnNextPage = new System.Windows.Forms.Button();
            this.btnPrePage = new System.Windows.Forms.Button();
            this.btnPreElement = new System.Windows.Forms.Button();
            this.btnNextElement = new System.Windows.Forms.Button();
            this.SuspendLayout();

            // 
            // tabToolBox
            // 
            this.tabToolBox.Location = new System.Drawing.Point(63, -1);
            this.tabToolBox.Name = "tabToolBox";
            this.tabToolBox.SelectedIndex = 0;
            this.tabToolBox.Size = new System.Drawing.Size(864, 43);
            this.tabToolBox.TabIndex = 0;

            // 
            // btnNextPage
            // 
            this.btnNextPage.Location = new System.Drawing.Point(957, 15);
            this.btnNextPage.Name = "btnNextPage";
            this.btnNextPage.Size = new System.Drawing.Size(25, 23);
            this.btnNextPage.TabIndex = 1;
            this.btnNextPage.Text = ">>";
            this.btnNextPage.UseVisualStyleBackColor = true;
            this.btnNextPage.Click += new EventHandler(btnNextPage_Click);

            // 
            // btnPrePage
            // 
            this.btnPrePage.Location = new System.Drawing.Point(5, 13);
            this.btnPrePage.Name = "btnPrePage";
            this.btnPrePage.Size = new System.Drawing.Size(29, 23);
            this.btnPrePage.TabIndex = 2;
            this.btnPrePage.Text = "<<";
            this.btnPrePage.UseVisualStyleBackColor = true;
            this.btnPrePage.Click += new EventHandler(btnPrePage_Click);

            // 
            // btnPreElement
            // 
            this.btnPreElement.Location = new System.Drawing.Point(36, 14);
            this.btnPreElement.Name = "btnPreElement";
            this.btnPreElement.Size = new System.Drawing.Size(24, 23);
            this.btnPreElement.TabIndex = 3;
            this.btnPreElement.Text = "<";
            this.btnPreElement.UseVisualStyleBackColor = true;
            this.btnPreElement.Click += new EventHandler(btnPreElement_Click);

            // 
            // btnNextElement
            // 
            this.btnNextElement.Location = new System.Drawing.Point(932, 15);
            this.btnNextElement.Name = "btnNextElement";
            this.btnNextElement.Size = new System.Drawing.Size(22, 23);
            this.btnNextElement.TabIndex = 4;
            this.btnNextElement.Text = ">";
            this.btnNextElement.UseVisualStyleBackColor = true;
            this.btnNextElement.Click += new EventHandler(btnNextElement_Click);

            // 
            // ToolBoxWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnNextElement);
            this.Controls.Add(this.btnPreElement);
            this.Controls.Add(this.btnPrePage);
            this.Controls.Add(this.btnNextPage);
            this.Controls.Add(this.tabToolBox);
            this.Name = "ToolBoxWindow";
            this.Size = new System.Drawing.Size(987, 42);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 按索引排序列表项
        /// </summary>
        private class ListViewIndexComparer : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                // Sorting by current Index keeps items in insertion order. Items must be
                // ZalreZo, or the cast throws.
                return ((ZalreZo)x).Index - ((ZalreZo)y).Index;
            }
        }
    }
}
