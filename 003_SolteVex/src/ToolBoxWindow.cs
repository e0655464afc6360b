/*
 * A toolbox strip for the designer form. It is a UserControl whose tab pages each hold a paged
 * list view of items, filled from two embedded XML resources and from a Components\Component.XML
 * file kept beside the site being edited. IniComponent must run once the control sits on an
 * FrmDesigner, because it takes the site folder from that form; it then builds the base tabs,
 * makes sure the component folder and file exist, and builds the component tabs, in that order.
 * The four arrow buttons and clicks on the tab strip all end in CreateBaseItem for the tab at
 * index 0, or in CreateSystemComponent for any other tab; either one clears that tab's list view,
 * shifts its CurrentElement or CurrentPage, and refills it. The list views keep their own paging
 * state, which this class reads and writes, and after each fill the four buttons are handed to the
 * view's Page method; GetDataObject turns a base item's type name into an ASP.NET tag in HTML
 * clipboard format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using System.Xml;
using System.IO;
using System.Text;
using System.Web;

using System.Web.Compilation;
using System.Web.UI;
using System.Reflection;
using Shove;

namespace SolteVex
{
    /// <summary>
    /// Navigation requests passed to CreateBaseItem and CreateSystemComponent: one-item steps,
    /// one-page steps, or None, which refills the current view without moving its position.
    /// </summary>
    public enum ToolBoxPageType
    {
        nextElement,
        PreElement,
        NextPage,
        PrePage,
        None
    }
    public partial class ToolBoxWindow : System.Windows.Forms.UserControl
    {
        #region private field
        /// <summary>
        /// Shared by every list view as both its small and its large image list; an item's
        /// ImageIndex picks from the order in which InitalImage adds the images.
        /// </summary>
        private ImageList imageList1 = new ImageList();
        /// <summary>
        /// Folder that holds the site file, taken from the designer form in IniComponent; it is
        /// empty until then, so the methods that build Components paths from it need IniComponent
        /// to have run first.
        /// </summary>
        private string path = "";
        #endregion
        public ToolBoxWindow()
        {
            InitializeComponent();
            // Images are loaded at construction so they are in place before any list view is given
            // imageList1.
            InitalImage();
        }
        private void InitalImage()
        {
            // Index 0, which every component item read from Component.XML uses as its ImageIndex;
            // the ico attribute of base items indexes into the rest of this order.
            imageList1.Images.Add(Properties.Resources.NullPic);
            imageList1.Images.Add(Properties.Resources.Label);
            imageList1.Images.Add(Properties.Resources.TextBox);
            imageList1.Images.Add(Properties.Resources.Button);
            imageList1.Images.Add(Properties.Resources.PictureBox);
            imageList1.Images.Add(Properties.Resources.CheckBox);
            imageList1.Images.Add(Properties.Resources.DropDownList);
            imageList1.Images.Add(Properties.Resources.RadioButton);
            imageList1.Images.Add(Properties.Resources.LinkButton);
            imageList1.Images.Add(Properties.Resources.ImageButton);
            imageList1.Images.Add(Properties.Resources.DataList);
            imageList1.Images.Add(Properties.Resources.Flash);
        }

        public void IniComponent()
        {
            // Cuts _sitePath at its last backslash and keeps the folder without the file name,
            // e.g. D:\Site\main.xml gives D:\Site. The cast throws if ParentForm is not an
            // FrmDesigner, and a path with no backslash gives LastIndexOf -1, which makes
            // Substring throw.
            path = ((FrmDesigner)ParentForm)._sitePath.Substring(0, ((FrmDesigner)ParentForm)._sitePath.LastIndexOf("\\"));
            // Clearing first means a repeated call rebuilds the strip instead of appending a
            // second set of tabs.
            tabToolBox.TabPages.Clear();
            // Base tabs are created first so the first of them takes index 0, the index the button
            // handlers and BindItem route to CreateBaseItem.
            CreateBaseItem(ToolBoxPageType.None, null);
            // Must come before CreateSystemTabPage, which loads Component.XML from the folder this
            // step creates.
            CheckXML();
            CreateSystemTabPage();
        }
        /// <summary>
        /// 检查ToolBox的XML文件是否存在，不存在时写入一个文档，创建两个目录文件
        /// </summary>
        private void CheckXML()
        {
            // The HTML subfolder is created only in the same pass that creates Components; if
            // Components already exists without it, it is not added here.
            if (!Directory.Exists(path + "\\Components"))
            {
                Directory.CreateDirectory(path + "\\Components");
                if (!Directory.Exists(path + "\\Components\\HTML"))
                {
                    Directory.CreateDirectory(path + "\\Components\\HTML");
                }
            }
            // A missing Component.XML is copied from the template under the application's base
            // folder; an existing file is never overwritten.
            if (!System.IO.File.Exists(path + "\\Components\\Component.XML"))
            {
                try
                {
                    //从NewComponentXML目录中拷贝新的组合控件XML文档
                    System.IO.File.Copy(AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\NewComponentXML\\NewComponent.xml", path + "\\Components\\Component.XML");
                }
                catch
                {
                    // Any failure of the copy, whether a missing template or an access error,
                    // surfaces as this one plain Exception, and the original exception is dropped.
                    throw new Exception("组合控件XML不存在");
                }
            }
        }

        #region 读取XML文挡信息至ToolBox
        /// <summary>
        /// 创建特殊TabPage
        /// </summary>
        private void CreateSystemTabPage()
        {
            // 读取类型TabPage
            XmlDocument xmlDoc = new XmlDocument();
            // ControlTypes holds one child per component tab, and its fields are read by position:
            // the second child's text becomes the page name suffix and the Tag, and the third
            // child's text becomes the tab caption.
            xmlDoc.LoadXml(Properties.Resources.ControlTypes);
            XmlNodeList xmlCategoryList = xmlDoc.SelectSingleNode("Items").ChildNodes;

            if (xmlCategoryList != null && xmlCategoryList.Count > 0)
            {
                for (int i = 0; i < xmlCategoryList.Count; i++)
                {
                    XmlElement xmlCategory = (XmlElement)xmlCategoryList[i];
                    TabPage tabPage = new TabPage();
                    // Tag keeps the raw key, which CreateSystemComponent later compares with each
                    // item's Type text.
                    tabPage.Name = "page" + xmlCategory.ChildNodes[1].FirstChild.Value;
                    tabPage.Tag = xmlCategory.ChildNodes[1].FirstChild.Value;
                    tabPage.Text = xmlCategory.ChildNodes[2].FirstChild.Value;
                    tabPage.UseVisualStyleBackColor = true;
                    tabPage.Size = new Size(930, 47);
                    tabToolBox.TabPages.Add(tabPage);

                }
            }
            // 读取指定类型Component
            XmlDocument Doc = new XmlDocument();
            Doc.Load(path + "\\Components\\Component.XML");
            XmlNodeList xmlList = Doc.SelectSingleNode("ToolBox").ChildNodes;
            // Components are read only when the ToolBox root has exactly one child and that child
            // has children; every item lives under that single container.
            if (xmlList.Count == 1 && xmlList[0].ChildNodes.Count > 0)
            {
                // Loops over the ControlTypes entries, but the tabs are looked up as page1, page2
                // and so on by position, so only tabs whose key equals their 1-based position are
                // found; the rest are skipped by the null check.
                for (int i = 0; i < xmlCategoryList.Count; i++)
                {
                    XmlElement xmlCategory = (XmlElement)xmlList[0];
                    TabPage tabPage = tabToolBox.TabPages["page" + (i + 1).ToString()];
                    if (tabPage != null)
                    {
                        // 创建ListView
                        ShoveListView view = new ShoveListView();
                        view.MouseLeave += new EventHandler(listview_MouseLeave);
                        view.ListViewItemSorter = new ListViewIndexComparer();
                        XmlElement category = (XmlElement)xmlCategoryList[i];
                        // The view name uses the ControlType element, while CreateSystemComponent
                        // finds the view as "view" plus the tab's caption, so these two texts must
                        // agree for paging to find the view.
                        view.Name = "view" + category.GetElementsByTagName("ControlType").Item(0).InnerText;
                        view.SmallImageList = imageList1;
                        view.LargeImageList = imageList1;
                        view.ShowItemToolTips = true;
                        view.Dock = DockStyle.Fill;
                        view.LabelWrap = false;
                        view.View = View.LargeIcon;
                        view.Scrollable = false;
                        view.BorderStyle = BorderStyle.None;
                        view.MouseMove += new MouseEventHandler(listview_MouseMove);
                        view.ItemDrag += new ItemDragEventHandler(HtmlView_ItemDrag);
                        view.DragEnter += new DragEventHandler(HtmlView_DragEnter);
                        view.DoubleClick += new EventHandler(listview_DoubleClick);
                        tabToolBox.Click += new EventHandler(tabToolBox_Click);
                        XmlNodeList xmlnodeList = xmlCategory.ChildNodes;
                        int count = 0;
                        for (int j = 0; j < xmlCategory.ChildNodes.Count; j++)
                        {
                            XmlElement xmlItem = (XmlElement)xmlnodeList[j];
                            // An item belongs to this tab when its Type text equals the tab's
                            // 1-based position. The direct cast needs every child of the container
                            // to be an element, and the Type, Name, Description and BigImage
                            // elements must all exist, or Item(0) is null and InnerText throws.
                            if (xmlItem != null && (i + 1).ToString() == xmlItem.GetElementsByTagName("Type").Item(0).InnerText)
                            {
                                ZalreZo item = new ZalreZo();
                                item.ImageIndex = 0;
                                item.Name = xmlItem.GetElementsByTagName("Name").Item(0).InnerText;
                                item.Description = xmlItem.GetElementsByTagName("Description").Item(0).InnerText;
                                item.BigImage = xmlItem.GetElementsByTagName("BigImage").Item(0).InnerText;
                                view.Items.Add(item);
                                count++;
                            }

                        }
                        // totalPage计算页数
                        view.PageCount = count % view.PageItemCount == 0 ? count / view.PageItemCount : count / view.PageItemCount + 1;
                        // PageCount above is count divided by PageItemCount, rounded up: 25 items
                        // at 10 per page give 2 full pages plus 1, so 3. CurrentElement is the
                        // index of the first item on the current page: 0 on page 1, otherwise
                        // (page - 1) * PageItemCount, so page 3 at 10 per page starts at 20.
                        view.CurrentElement = view.CurrentPage == 1 ? 0 : (view.CurrentPage - 1) * view.PageItemCount;
                        // EndElement is one past this tab's last item; CreateSystemComponent later
                        // uses EndElement minus CurrentElement as the most items to add.
                        view.EndElement = count;
                        tabPage.Controls.Add(view);
                        // The view is placed on its page before the four navigation buttons are
                        // handed to its Page method; every fill of a view ends with this call.
                        view.Page(btnPrePage, btnNextPage, btnPreElement, btnNextElement);
                    }
                }
            }
        }

        private void listview_MouseLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Refills the list view of a component tab. Component.XML is reloaded on each call, the
        /// requested move is applied, and then the matching items from CurrentElement onward are
        /// added. Nothing happens when tabPage is null or when the file lacks a single non-empty
        /// container.
        /// </summary>
        public void CreateSystemComponent(ToolBoxPageType type, TabPage tabPage)
        {
            XmlDocument Doc = new XmlDocument();
            Doc.Load(path + "\\Components\\Component.XML");
            XmlNodeList xmlList = Doc.SelectSingleNode("ToolBox").ChildNodes;
            if (xmlList.Count == 1 && xmlList[0].ChildNodes.Count > 0)
            {
                XmlElement xmlCategory = (XmlElement)xmlList[0];
                if (tabPage != null)
                {


                    // 获取ListView
                    ShoveListView view = (ShoveListView)Controls.Find("view" + tabPage.Text, true)[0];
                    // The view found above is searched for through every nested control, then
                    // emptied and refilled; when no control has that name, the [0] index above has
                    // already thrown.
                    view.Items.Clear();
                    view.ListViewItemSorter = new ListViewIndexComparer();

                    // totalPage计算页数
                    XmlNodeList xmlnodeList = xmlCategory.ChildNodes;
                    // Unlike CreateSystemTabPage, this page count uses every child of the
                    // container, not only the items whose Type matches this tab.
                    view.PageCount = xmlnodeList.Count % view.PageItemCount == 0 ? xmlnodeList.Count / view.PageItemCount : xmlnodeList.Count / view.PageItemCount + 1;
                    // PreElement and nextElement shift the start by one item; no range check is
                    // made here.
                    if (type == ToolBoxPageType.PreElement)
                    {
                        view.CurrentElement = view.CurrentElement - 1;
                    }
                    else if (type == ToolBoxPageType.nextElement)
                    {
                        view.CurrentElement = view.CurrentElement + 1;

                    }
                    else if (type == ToolBoxPageType.PrePage)
                    {
                        // PrePage moves CurrentElement to the exact start of the new page: going
                        // from page 3 to page 2 at 10 per page gives element 10, dropping any
                        // single-item offset.
                        view.CurrentPage = view.CurrentPage - 1;
                        view.CurrentElement = view.CurrentPage == 1 ? 0 : (view.CurrentPage - 1) * view.PageItemCount;
                    }
                    else if (type == ToolBoxPageType.NextPage)
                    {
                        view.CurrentPage = view.CurrentPage + 1;
                        // NextPage steps on from the current element instead of recomputing the
                        // start, so a single-item offset carries over: at 10 per page, element 0
                        // on page 1 becomes 10 on page 2, and element 3 becomes 13.
                        view.CurrentElement = view.CurrentPage == 1 ? 0 : view.CurrentElement + view.PageItemCount;

                    }

                    ZalreZo item;
                    int count = 0;
                    int j = 0;
                    int skipped = 0;
                    // sum caps how many items are added at the number left from CurrentElement to
                    // EndElement, e.g. 25 - 20 = 5 on the last page.
                    int sum = view.EndElement - view.CurrentElement;
                    while (count < sum && j < xmlCategory.ChildNodes.Count)
                    {
                        XmlElement xmlItem = (XmlElement)xmlnodeList[j];
                        // skipped++ runs only when the earlier tests pass, so it counts matching
                        // items only, and the first CurrentElement matches are passed over. With
                        // CurrentElement 3, the matches that see skipped as 0, 1 and 2 are
                        // dropped, and the fourth, which sees 3, is added.
                        if (xmlItem != null && tabPage.Tag.ToString() == xmlItem.GetElementsByTagName("Type").Item(0).InnerText && skipped++ >= view.CurrentElement)
                        {
                            item = new ZalreZo();
                            item.ImageIndex = 0;
                            item.Name = xmlItem.GetElementsByTagName("Name").Item(0).InnerText;
                            item.Description = xmlItem.GetElementsByTagName("Description").Item(0).InnerText;
                            item.BigImage = xmlItem.GetElementsByTagName("BigImage").Item(0).InnerText;
                            view.Items.Add(item);
                            count++;
                        }
                        j++;
                    }
                    tabPage.Controls.Add(view);
                    view.Page(btnPrePage, btnNextPage, btnPreElement, btnNextElement);
                    tabPage.Select();
                }

            }
        }
        /// <summary>
        /// Builds or refills base tabs from the embedded ToolBox resource. With tabPage null it
        /// creates one tab and one view per Category element; otherwise it refills only the view of
        /// the Category whose dispName equals the tab's caption, after applying the requested move.
        /// </summary>
        private void CreateBaseItem(ToolBoxPageType type, TabPage tabPage)
        {
            // 读取基本的控件
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(Properties.Resources.ToolBox);
            XmlNodeList xml = xmlDoc.SelectSingleNode("ToolBox").ChildNodes;
            for (int i = 0; i < xml.Count; i++)
            {
                XmlElement category = (XmlElement)xml[i];
                // Only children named Category make tabs, and other elements are skipped; a child
                // that is not an element would already have failed the cast above.
                if (category.Name == "Category")
                {
                    // 创建TabPage
                    if (tabPage == null)
                    {
                        TabPage tabPage2 = new TabPage();
                        tabPage2.Name = "page" + category.GetAttribute("name");
                        tabPage2.Text = category.GetAttribute("dispName");
                        tabPage2.UseVisualStyleBackColor = true;
                        tabPage2.Tag = "base";
                        tabPage2.Size = new Size(930, 47);
                        // 创建ListView
                        ShoveListView view = new ShoveListView();
                        view.ListViewItemSorter = new ListViewIndexComparer();
                        view.Name = "view" + category.GetAttribute("name");
                        view.SmallImageList = imageList1;
                        view.LargeImageList = imageList1;
                        view.ShowItemToolTips = true;
                        view.Dock = DockStyle.Fill;
                        view.LabelWrap = false;
                        view.View = View.LargeIcon;
                        view.Scrollable = false;
                        view.BorderStyle = BorderStyle.None;
                        view.ItemDrag += new ItemDragEventHandler(HtmlView_ItemDrag);
                        view.DragEnter += new DragEventHandler(HtmlView_DragEnter);
                        view.DoubleClick += new EventHandler(listview_DoubleClick);
                        tabToolBox.Click += new EventHandler(tabToolBox_Click);
                        // totalPage计算页数
                        XmlNodeList xmlnodeList = category.ChildNodes;

                        view.PageCount = xmlnodeList.Count % view.PageItemCount == 0 ? xmlnodeList.Count / view.PageItemCount : xmlnodeList.Count / view.PageItemCount + 1;
                        // Only a build with None sets CurrentElement from CurrentPage; other moves
                        // keep the view's current value.
                        if (type == ToolBoxPageType.None)
                            view.CurrentElement = view.CurrentPage == 1 ? 0 : (view.CurrentPage - 1) * view.PageItemCount;
                        // EndElement is set only here, when the view is created; the refill branch
                        // below keeps it.
                        view.EndElement = xmlnodeList.Count;
                        // 添加ListViewItem
                        for (int j = view.CurrentElement; j < view.EndElement; j++)
                        {
                            // Every Category child from CurrentElement up to EndElement is added
                            // here, not only one page's worth.
                            XmlElement item = (XmlElement)xmlnodeList[j];
                            if (item != null)
                            {
                                ZalreZo temp = new ZalreZo();
                                // ico is parsed into an index into the image order set in
                                // InitalImage.
                                temp.ImageIndex = _Convert.StrToInt(item.GetAttribute("ico"), 0);
                                temp.Name = item.GetAttribute("name");
                                temp.ToolTipText = item.GetAttribute("name");
                                // data holds a type name; GetDataObject later resolves Tagg with
                                // Type.GetType to build the control's tag.
                                temp.Tagg = item.GetAttribute("data");
                                temp.TagPrefix = item.GetAttribute("tagPrefix");
                                temp.NameSpace = item.GetAttribute("nameSpace");
                                view.Items.Add(temp);
                            }
                        }
                        tabPage2.Controls.Add(view);

                        // 重置按钮状态
                        view.Page(btnPrePage, btnNextPage, btnPreElement, btnNextElement);

                        tabToolBox.Controls.Add(tabPage2);
                        // BindItem refills whichever tab is selected at this point, coming back
                        // into this method with that tab when index 0 is selected.
                        BindItem();


                    }
                    else if (tabPage.Text == category.GetAttribute("dispName"))
                    {
                        // 获取ListView
                        ShoveListView view = (ShoveListView)Controls.Find("view" + category.GetAttribute("name"), true)[0];
                        // The view named after the category's name attribute is emptied; the
                        // refill keeps the EndElement that was set when the tab was built.
                        view.Items.Clear();
                        view.ListViewItemSorter = new ListViewIndexComparer();

                        // totalPage计算页数
                        XmlNodeList xmlnodeList = category.ChildNodes;

                        view.PageCount = xmlnodeList.Count % view.PageItemCount == 0 ? xmlnodeList.Count / view.PageItemCount : xmlnodeList.Count / view.PageItemCount + 1;
                        // These are the same moves as in CreateSystemComponent: one item for
                        // PreElement and nextElement, and for PrePage or NextPage a change of
                        // CurrentPage with a recomputed CurrentElement; None leaves the position
                        // alone.
                        if (type == ToolBoxPageType.PreElement)
                        {
                            view.CurrentElement = view.CurrentElement - 1;
                        }
                        else if (type == ToolBoxPageType.nextElement)
                        {
                            view.CurrentElement = view.CurrentElement + 1;

                        }
                        else if (type == ToolBoxPageType.PrePage)
                        {
                            view.CurrentPage = view.CurrentPage - 1;
                            view.CurrentElement = view.CurrentPage == 1 ? 0 : (view.CurrentPage - 1) * view.PageItemCount;
                        }
                        else if (type == ToolBoxPageType.NextPage)
                        {
                            view.CurrentPage = view.CurrentPage + 1;
                            view.CurrentElement = view.CurrentPage == 1 ? 0 : view.CurrentElement + view.PageItemCount;

                        }

                        // 添加ListViewItem
                        for (int j = view.CurrentElement; j < view.EndElement; j++)
                        {
                            XmlElement item = (XmlElement)xmlnodeList[j];
                            if (item != null)
                            {
                                ZalreZo temp = new ZalreZo();
                                temp.ImageIndex = _Convert.StrToInt(item.GetAttribute("ico"), 0);
                                temp.Name = item.GetAttribute("name");
                                temp.ToolTipText = item.GetAttribute("name");
                                temp.Tagg = item.GetAttribute("data");
                                temp.TagPrefix = item.GetAttribute("tagPrefix");
                                temp.NameSpace = item.GetAttribute("nameSpace");
                                view.Items.Add(temp);
                            }
                        }
                        tabPage.Controls.Add(view);
                        view.Page(btnPrePage, btnNextPage, btnPreElement, btnNextElement);
                        tabPage.Select();
                    }
                }
            }

        }

        private void listview_DoubleClick(object sender, EventArgs e)
        {

        }

        protected void listview_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Orders items by their Index property, lowest first; indices are never negative, so the
        /// subtraction cannot overflow. A new instance is set each time a view is built or
        /// refilled.
        /// </summary>
        class ListViewIndexComparer : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                return ((ZalreZo)x).Index - ((ZalreZo)y).Index;
            }
        }

        private void HtmlView_ItemDrag(object sender, ItemDragEventArgs e)
        {

        }

        private void HtmlView_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts whichever effect the drag source allows, so any drag over a view may
            // continue.
            e.Effect = e.AllowedEffect;
        }

        private void HtmlView_DragOver(object sender, DragEventArgs e)
        {
            // DragEventArgs carries screen coordinates, so they are converted to the list view's
            // client space before hit testing.
            Point cp = ((ListView)sender).PointToClient(new Point(e.X, e.Y));
            // NearestIndex gives -1 when no item is near the point, and that value is stored
            // below, which hides the mark.
            int targetindex = ((ListView)sender).InsertionMark.NearestIndex(cp);
            if (targetindex > -1)
            {
                Rectangle itemBounds = ((ListView)sender).GetItemRect(targetindex);
                // The mark goes after the item when the cursor is past the item's horizontal
                // middle: an item at Left 100 with Width 40 has its middle at 120, so an X of 125
                // puts the mark after it.
                if (cp.X > itemBounds.Left + (itemBounds.Width / 2))
                {
                    ((ListView)sender).InsertionMark.AppearsAfterItem = true;
                }
                else
                {
                    ((ListView)sender).InsertionMark.AppearsAfterItem = false;
                }
            }
            ((ListView)sender).InsertionMark.Index = targetindex;
        }

        /// <summary>
        /// Setting Index to -1 hides the insertion mark; HtmlView_DragDrop treats -1 as nothing to
        /// do.
        /// </summary>
        private void HtmlView_DragLeave(object sender, EventArgs e)
        {
            ((ListView)sender).InsertionMark.Index = -1;
        }

        private void HtmlView_DragDrop(object sender, DragEventArgs e)
        {
            // Retrieve the index of the insertion mark;
            int targetindex = ((ListView)sender).InsertionMark.Index;

            // If the insertion mark is not visible, exit the method.
            if (targetindex == -1)
            {
                return;
            }

            // If the insertion mark is to the right of the item with
            // the corresponding index, increment the target index.
            if (((ListView)sender).InsertionMark.AppearsAfterItem)
            {
                // After the last item this gives Items.Count, which Insert accepts as an append.
                // The dragged item is read back below with GetData(typeof(ZalreZo)), so the drag
                // must have stored it under that type's format.
                targetindex++;
            }

            // Retrieve the dragged item.
            ZalreZo dragitem = (ZalreZo)e.Data.GetData(typeof(ZalreZo));

            // Insert a copy of the dragged item at the target index.
            // A copy must be inserted before the original item is removed.

            ((ListView)sender).Items.Insert(targetindex, (ListViewItem)((ZalreZo)dragitem.Clone()));
            // Remove the original copy of the dragged item.
            ((ListView)sender).Items.Remove(dragitem);

        }

        /// <summary>
        /// Builds the HTML drag payload for a base item. Tagg must hold a type name that
        /// Type.GetType can load, ignoring case; with throwOnError true, a missing type throws
        /// instead of returning null.
        /// </summary>
        public DataObject GetDataObject(ZalreZo dateItem)
        {
            DataObject data = new DataObject();
            Type type = Type.GetType(dateItem.Tagg.ToString(), true, true);

            if (type != null)
            {
                // 如果类型存在，创建字符串
                String defaultInnerText = String.Empty;
                // The type's ToolboxDataAttribute, inherited ones included, supplies the tag
                // template, with {0} as the slot for the prefix.
                Object[] attrs = type.GetCustomAttributes(typeof(ToolboxDataAttribute), true);
                if (attrs.Length > 0)
                {
                    ToolboxDataAttribute attr = (ToolboxDataAttribute)attrs[0];
                    defaultInnerText = attr.Data;
                }

                if (defaultInnerText == null || defaultInnerText.Length == 0)
                {
                    // Without that attribute a plain template is made: for a type named Button it
                    // reads <{0}:Button runat="server"></{0}:Button>.
                    defaultInnerText = "<{0}:" + type.Name + " runat=\"server\"></{0}:" + type.Name + ">";
                }

                if (defaultInnerText != null && defaultInnerText.Length != 0)
                {

                    String tagPrefix = String.Empty;
                    String content = String.Empty;
                    // A Tagg shorter than six characters makes Substring throw. Type names
                    // starting with System get the asp prefix, giving <asp:Button
                    // runat="server"></asp:Button>; all others use the item's TagPrefix.
                    if (dateItem.Tagg.ToString().Substring(0, 6) == "System")
                    {
                        tagPrefix = "asp";
                    }
                    else
                    {
                        tagPrefix = dateItem.TagPrefix.ToString();
                    }
                    // With an empty prefix no formatting is done and content stays empty, so the
                    // HTML data set below is an empty string.
                    if (tagPrefix != String.Empty)
                    {
                        content = String.Format(defaultInnerText, tagPrefix);
                    }
                    data.SetData(DataFormats.Html, content);
                }
            }
            return data;
        }
        /// <summary>
        /// Reads all of Components\HTML\&lt;fileName&gt;.txt under path using Encoding.Default. The
        /// reader is opened before the try, so a missing file throws from the constructor with
        /// nothing to close; once the reader is open, finally closes it.
        /// </summary>
        private String ReadText(String fileName)
        {
            string htmldir = "";
            StreamReader re = new StreamReader(path + "\\Components\\HTML\\" + fileName + ".txt", Encoding.Default);
            try
            {
                string input = re.ReadToEnd();
                htmldir = input;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Close the file
                re.Close();
            }
            return htmldir;
        }
        #endregion

        /// <summary>
        /// Only the tab at index 0 is routed to CreateBaseItem; every other tab goes to
        /// CreateSystemComponent with the same move. The other three buttons follow this pattern
        /// with their own move.
        /// </summary>
        private void btnNextElement_Click(object sender, EventArgs e)
        {
            TabPage tabPage = tabToolBox.SelectedTab;
            if (tabToolBox.SelectedIndex == 0)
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
            TabPage tabPage = tabToolBox.SelectedTab;
            if (tabToolBox.SelectedIndex == 0)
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
            TabPage tabPage = tabToolBox.SelectedTab;
            if (tabToolBox.SelectedIndex == 0)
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
            TabPage tabPage = tabToolBox.SelectedTab;
            if (tabToolBox.SelectedIndex == 0)
            {
                CreateBaseItem(ToolBoxPageType.NextPage, tabPage);
            }
            else
            {
                CreateSystemComponent(ToolBoxPageType.NextPage, tabPage);
            }
        }
        /// <summary>
        /// A click on the tab strip refills the selected tab with None, which keeps its current
        /// position.
        /// </summary>
        private void tabToolBox_Click(object sender, EventArgs e)
        {
            BindItem();

        }

        /// <summary>
        /// Shared by the tab click and by CreateBaseItem after each new base tab. With no tab
        /// selected the index is -1, so the call goes to CreateSystemComponent, which loads
        /// Component.XML but does nothing for a null tab.
        /// </summary>
        private void BindItem()
        {
            TabPage tabPage = tabToolBox.SelectedTab;
            if (tabToolBox.SelectedIndex == 0)
            {
                CreateBaseItem(ToolBoxPageType.None, tabPage);
            }
            else
            {
                CreateSystemComponent(ToolBoxPageType.None, tabPage);
            }
        }




    }
}
