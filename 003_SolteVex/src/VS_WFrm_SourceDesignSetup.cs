/*
 * Declares shared enums, interfaces and a delegate for a document editor, plus a SourceDesign
 * class that manages site template files on disk. A SourceDesign is built from a pipe-separated
 * record of data and page fields, or filled from a block string through CreateBlock. Its static
 * helpers do several jobs. They copy template pages into a local site folder, with PC pages at the
 * top and mobile pages under m. They create image folders for each page, list the .aspx pages that
 * hold a given block, and delete a block's installed Js, Css and Images files. GetPageListByPageId
 * maps page ids to page paths using an id list that GetHtml fetches over HTTP, caches in static
 * fields, and keeps until InitializePageList clears it. IsCopyed is also static and is shared by
 * every copy call.
 */
using System;
using System.Drawing;
using System.Web.UI;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web;
using System.IO;
using System.Web.UI.WebControls;
using System.Data.SqlTypes;
using System.Collections;
using System.Data.SQLite;
using Shove;
using Shove.Database;
using SolteVex.BuildData.AppCode;
using SolteVex.BuildData;
using ICSharpCode.TextEditor;
using WeifenLuo.WinFormsUI.Docking;

namespace SolteVex
{
    /// <summary>
    /// The values after Default are the distinct powers of two 1, 2, 4, 8 and 16, so each view has
    /// its own bit even though the enum carries no Flags attribute.
    /// </summary>
    public enum DocumentViewType
    {
        /// <summary>
        /// The default view for the document. This view is used in the
        /// absence of another requested view.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The underlying source of the document.
        /// </summary>
        Source = 1,

        /// <summary>
        /// The visual representation of the document.
        /// </summary>
        Design = 2,

        /// <summary>
        /// The underlying code of the document.
        /// </summary>
        Code = 4,

        /// <summary>
        /// The interactive representation of the document.
        /// </summary>
        Preview = 8,

        /// <summary>
        /// A "hybrid" view that combines the visual representation of the
        /// document with its underlying code.
        /// </summary>
        Composite = 16
    }
    /// <summary>
    /// Both members are separate bits, so a command that is enabled and checked reads as Enabled |
    /// Checked, which is 3.
    /// </summary>
    [Flags]
    public enum CommandInfo
    {
        Enabled = 1,
        Checked = 2
    }
    internal enum ElementType
    {
        Other,
        Block,
        Inline,
        Any
    }
    /// <summary>
    /// Every member except None is its own bit, so options combine; for example, Inline | NoEndTag
    /// is 5, and None (0) means no option is set.
    /// </summary>
    [Flags]
    internal enum FormattingFlags
    {
        None = 0,
        Inline = 1,
        NoIndent = 2,
        NoEndTag = 4,
        PreserveContent = 8,
        Xml = 16,
        Comment = 32,
        AllowPartialTags = 64
    }
    public enum EncodingType
    {
        UrlEncoded,
        Multipart
    }
    public enum FormMethod
    {
        Get,
        Post
    }
    #region Interfaces

    public interface ICodeBehindDocumentLanguage
    {
        int GenerateEventHandler(TextBuffer buffer, string methodName, EventDescriptor eventDescriptor, out bool existing);
        string GenerateEventHandlerName(TextBuffer buffer, IComponent component, EventDescriptor eventDescriptor);
        ICollection GetEventHandlers(TextBuffer buffer, EventDescriptor eventDescriptor);
    }

    /// <summary>
    /// The values after None are the separate bits 1 to 16, so callers can OR them; for example,
    /// MatchCase | WholeWord gives 3.
    /// </summary>
    public enum FindReplaceOptions
    {
        None = 0,
        MatchCase = 1,
        WholeWord = 2,
        SearchUp = 4,
        InSelection = 8,
        All = 16
    }
    public enum EditorSelectionType
    {
        Empty,
        TextSelection,
        ElementSelection
    }
    public enum DataObjectConverterInfo
    {
        Disabled,
        CanConvert,
        Unhandled
    }
    /// <summary>
    /// The numbers are written out explicitly, so PreserveCase is 0, UpperCase is 1 and LowerCase
    /// is 2 no matter how the members are ordered.
    /// </summary>
    internal enum HtmlFormatterCase
    {
        PreserveCase = 0,
        UpperCase = 1,
        LowerCase = 2,
    }
    public enum BackgroundPropertyType
    {
        Scroll,
        Fixed
    }
    #region Intefraces
    /// <summary>
    /// A layer is a service provider and a disposable object that also carries a Name.
    /// </summary>
    public interface IDesignLayer : IServiceProvider, IDisposable
    {
        string Name { get; }
    }
    public interface IDocumentStorage : IDisposable
    {
        void Load(Stream contentStream);
        void Save(Stream contentStream);
    }

    public interface IDocumentDesignerHost
    {
        bool DesignerActive { get; set; }
        void BeginLoad();
        void EndLoad();
    }

    public interface IDocumentView
    {
        /// <summary>
        /// Raised when the contents of the document view has changed independent
        /// of any the document object that the view represents.  For example,
        /// when a source synchronization action modifies the underlying text that
        /// the document object makes use of.
        /// 
        /// IDocumentViews must use this service appropriately within any call to
        /// SaveToDocument, as that is the accepted means by which any changes made
        /// in the IDocumentView are pushed to its underlying creating document.
        /// </summary>
        event EventHandler DocumentChanged;

        void Activate(bool viewSwitch);

        /// <summary>
        /// True if this document view can be deactivated.  This may not be possible for some
        /// views as something they are showing is invalid.
        /// </summary>
        bool CanDeactivate { get; }
        void Deactivate(bool closing);
        void LoadFromDocument(Document document);
        bool SaveToDocument();

        System.Drawing.Image ViewImage { get; }
        string ViewName { get; }
        DocumentViewType ViewType { get; }
    }

    public interface ILayeredDesignerHost
    {
        IDesignLayer ActiveLayer { get; set; }
        IDesignLayer AddLayer(System.IServiceProvider serviceProvider, string name, System.ComponentModel.Design.IDesigner parentDesigner, bool clearOnActivate);
        void RemoveLayer(IDesignLayer layer);
    }
    public interface IPreferencesService
    {
        PreferencesStore GetPreferencesStore(Type storeOwnerType);
        /// <summary>
        /// The second overload returns whether a store was found and hands the store back through
        /// its out parameter, unlike the first, which returns the store directly.
        /// </summary>
        bool GetPreferencesStore(Type storeOwnerType, out PreferencesStore preferencesStore);
        void ResetPreferencesStore(Type storeOwnerType);
    }
    public interface IPrintableDocument
    {
        System.Drawing.Printing.PrintDocument CreatePrintDocument();
    }
    public interface ISearchableDocumentView
    {
        bool PerformReplace(string searchString, string replaceString, FindReplaceOptions options);
        bool PerformFind(string searchString, FindReplaceOptions options);

        FindReplaceOptions FindSupport { get; }
        string InitialSearchString { get; }
        FindReplaceOptions ReplaceSupport { get; }
    }

    public interface IPropertyBrowserClient
    {
        bool SupportsPropertyBrowser { get; }
    }

    public interface ICommandManager
    {
        void AddGlobalCommandHandler(ICommandHandler handler);
        bool InvokeCommand(System.Type commandGroup, int commandID);
        void RemoveGlobalCommandHandler(ICommandHandler handler);
        void ResumeCommandUpdate();
        void ShowContextMenu(System.Type commandGroup, int menuID, ICommandHandlerWithContext commandHandler, object context, System.Windows.Forms.Control referenceControl, System.Drawing.Point location);
        void SuspendCommandUpdate();
        void UpdateActiveUICommandHandler(ICommandHandler activeUICommandHandler, ICommandHandler activeUIContextCommandHandler);
        void UpdateCommands(bool immediate);
    }
    public interface ICommandHandler
    {
        bool HandleCommand(Command command);
        bool UpdateCommand(Command command);
    }
    /// <summary>
    /// This has the same two calls as ICommandHandler but with an extra context object;
    /// ShowContextMenu takes a handler of this kind together with the context to pass along.
    /// </summary>
    public interface ICommandHandlerWithContext
    {
        bool HandleCommand(Command command, object context);
        bool UpdateCommand(Command command, object context);
    }
    #endregion

    #endregion

    #region Delegates
    public delegate void DirectiveEventHandler(object sender, DirectiveEventArgs e);
    #endregion
    /// <summary>
    /// The members run 0 to 6 in declared order, and each "Base" member is followed by its item
    /// member (Table, ColumnName, IndexName).
    /// </summary>
    public enum DataBaseMagageTvType
    {
        DataBase,
        TableBase, Table,
        ColumnNameBase, ColumnName,
        IndexNameBase, IndexName
    }
}
namespace SolteVex.BuildData.AppCode
{
    /// <summary>
    /// Holds one record's data-source and page fields, filled by the constructor, and a block
    /// description filled by CreateBlock; the static members handle files and page lists for a
    /// whole site.
    /// </summary>
    public class SourceDesign
    {
        /// <summary>
        /// These backing fields for the block description stay null or zero until CreateBlock fills
        /// them.
        /// </summary>
        private string _BlockId;
        private string _BlockName;
        private string _BlockPageIdList;
        private string _BlockPageValueList;
        private string _BlockNumber;
        private string _BlockBoxId;
        private string _BlockAreaId;
        private string _BlockPagename;
        private long _BlockVersion;
        private long _BlockFileSize;
        private string _BloclRemoteFileName;
        public string BlockId
        {
            get
            {
                return _BlockId;
            }
            set
            {
                _BlockId = value;
            }
        }
        public string BlockName
        {
            get
            {
                return _BlockName;
            }
            set
            {
                _BlockName = value;
            }
        }
        public string BlockPageIdList
        {
            get
            {
                return _BlockPageIdList;
            }
            set
            {
                _BlockPageIdList = value;
            }
        }
        public string BlockPageValueList
        {
            get
            {
                return _BlockPageValueList;
            }
            set
            {
                _BlockPageValueList = value;
            }
        }
        /// <summary>
        /// A null or empty value reads back as "default", so a caller never gets an empty block
        /// number even after setting "".
        /// </summary>
        public string BlockNumber
        {
            get
            {
                if (string.IsNullOrEmpty(_BlockNumber)) return "default";
                else return _BlockNumber;
            }
            set
            {
                _BlockNumber = value;
            }
        }
        public string BlockBoxId
        {
            get
            {
                return _BlockBoxId;
            }
            set
            {
                _BlockBoxId = value;
            }
        }
        public string BlockAreaId
        {
            get
            {
                return _BlockAreaId;
            }
            set
            {
                _BlockAreaId = value;
            }
        }
        public string BlockPagename
        {
            get
            {
                return _BlockPagename;
            }
            set
            {
                _BlockPagename = value;
            }
        }
        public long BlockVersion
        {
            get
            {
                return _BlockVersion;
            }
            set
            {
                _BlockVersion = value;
            }
        }
        public long BlockFileSize
        {
            get
            {
                return _BlockFileSize;
            }
            set
            {
                _BlockFileSize = value;
            }
        }
        public string BloclRemoteFileName
        {
            get
            {
                return _BloclRemoteFileName;
            }
            set
            {
                _BloclRemoteFileName = value;
            }
        }
        /// <summary>
        /// Set by the constructor when the record does not have exactly 8 or 11 fields.
        /// </summary>
        public bool IsError = false;
        /// <summary>
        /// Splits the record on '|' into eight positional fields, for example
        /// "d1|3|d.zip|120|p1|4|p.zip|200". Here fields 0 to 3 are the data number, version, remote
        /// name and size, and fields 4 to 7 are the same for the page.
        /// </summary>
        public SourceDesign(string _DB)
        {
            string[] mSList = _DB.Split('|');
            // A count of 9, 10 or more than 11 sets IsError but still parses the first eight
            // fields; only a count below 8 stops parsing.
            if (mSList.Length != 8 && mSList.Length != 11)
            {
                IsError = true;
                // Returning here keeps the indexing below from running past the end of a short
                // array, so every data and page field stays null or 0.
                if (mSList.Length < 8) return;
            }
            // Only the two numbers are URL-decoded; the remote file names at 2 and 6 are stored as
            // they are, and fields 8 to 10 of an 11-field record are not read here.
            DataNumber = HttpUtility.UrlDecode(mSList[0]);
            PageNumber = HttpUtility.UrlDecode(mSList[4]);
            // Versions and sizes go through _Convert.StrToLong with 0 as its second argument.
            DataVersion = _Convert.StrToLong(mSList[1], 0);
            PageVersion = _Convert.StrToLong(mSList[5], 0);
            DataFileSize = _Convert.StrToLong(mSList[3], 0);
            PageFileSize = _Convert.StrToLong(mSList[7], 0);
            DataRemoteFileName = mSList[2];
            PageRemoteFileName = mSList[6];
        }
        /// <summary>
        /// Parses the block string with DataItems; if DataItems sets IsError, the method returns
        /// false and changes no property, otherwise it copies each item into the Block properties
        /// and returns true.
        /// </summary>
        public bool CreateBlock(string _BlockStr)
        {
            DataItems mItems = new DataItems(_BlockStr);
            if (mItems.IsError) return false;
            else
            {
                BlockNumber = mItems.Number;
                BlockId = mItems.Id;
                BlockName = mItems.Name;
                BlockVersion = _Convert.StrToLong(mItems.Version, 0);
                BlockBoxId = mItems.BoxId;
                BlockAreaId = mItems.PageArea;
                BlockPagename = mItems.PageName;
                // The page id and value lists are joined into comma-separated strings by
                // DataItems.ListToString.
                BlockPageIdList = DataItems.ListToString(mItems.PageSizeIdList, ',', true);
                BlockPageValueList = DataItems.ListToString(mItems.PageSizeValueList, ',', true);
                BlockFileSize = _Convert.StrToLong(mItems.FileSize, 0);
                // This writes BlockRemoteFileName, which is backed by _BlockRemoteFileName, not by
                // _BloclRemoteFileName.
                BlockRemoteFileName = mItems.FileName;
                return true;
            }
        }
        /// <summary>
        /// 页面远程文件名
        /// </summary>
        private string _PageRemoteFileName;
        /// <summary>
        /// 数据源远程文件名
        /// </summary>
        private string _DataRemoteFileName;
        /// <summary>
        /// 区块远程文件名
        /// </summary>
        private string _BlockRemoteFileName;

        #region 页面相关属性
        /// <summary>
        /// 页面大小
        /// </summary>
        private long _PageFileSize;
        #endregion


        #region 数据源相关属性
        /// <summary>
        /// 数据源大小
        /// </summary>
        private long _DataFileSize;
        #endregion


        #region 数据源相关属性
        /// <summary>
        /// 数据源版本号
        /// </summary>
        private long _DataVersion;
        #endregion

        #region 页面相关属性
        /// <summary>
        /// 页面版本号
        /// </summary>
        private long _PageVersion;
        #endregion


        #region 数据源相关属性
        /// <summary>
        /// Filled from field 0 of the constructor's record, after URL-decoding.
        /// </summary>
        private string _DataNumber;
        #endregion


        #region 页面相关属性
        /// <summary>
        /// Filled from field 4 of the constructor's record, after URL-decoding.
        /// </summary>
        private string _PageNumber;
        #endregion

        /// <summary>
        /// Filled from field 6 of the constructor's record, without decoding.
        /// </summary>
        public string PageRemoteFileName
        {
            get
            {
                return _PageRemoteFileName;
            }
            set
            {
                _PageRemoteFileName = value;
            }
        }
        /// <summary>
        /// Filled from field 2 of the constructor's record, without decoding.
        /// </summary>
        public string DataRemoteFileName
        {
            get
            {
                return _DataRemoteFileName;
            }
            set
            {
                _DataRemoteFileName = value;
            }
        }
        public string BlockRemoteFileName
        {
            get
            {
                return _BlockRemoteFileName;
            }
            set
            {
                _BlockRemoteFileName = value;
            }
        }
        /// <summary>
        /// Filled from field 7 of the constructor's record.
        /// </summary>
        public long PageFileSize
        {
            get
            {
                return _PageFileSize;
            }
            set
            {
                _PageFileSize = value;
            }
        }
        /// <summary>
        /// Filled from field 3 of the constructor's record.
        /// </summary>
        public long DataFileSize
        {
            get
            {
                return _DataFileSize;
            }
            set
            {
                _DataFileSize = value;
            }
        }
        /// <summary>
        /// Filled from field 1 of the constructor's record.
        /// </summary>
        public long DataVersion
        {
            get
            {
                return _DataVersion;
            }
            set
            {
                _DataVersion = value;
            }
        }
        /// <summary>
        /// Filled from field 5 of the constructor's record.
        /// </summary>
        public long PageVersion
        {
            get
            {
                return _PageVersion;
            }
            set
            {
                _PageVersion = value;
            }
        }
        public string DataNumber
        {
            get
            {
                return _DataNumber;
            }
            set
            {
                _DataNumber = value;
            }
        }
        public string PageNumber
        {
            get
            {
                return _PageNumber;
            }
            set
            {
                _PageNumber = value;
            }
        }
        /// <summary>
        /// 是否已复制文件
        /// </summary>
        public static bool IsCopyed = false;

        /// <summary>
        /// 复制网站页面
        /// </summary>
        /// <param name="_PageList"></param>
        /// <param name="_PageDirectory">模版路径</param>
        /// <param name="_SiteDirectory">本地网站文件位置</param>
        public static void CopyPcPageList(List<string> _PageList, string _PageDirectory, string _SiteDirectory, SourceDesignXml.OsEnum _OsView)
        {
            // The flag is reset so that afterwards it is true only if this call copied at least
            // one file.
            IsCopyed = false;
            // A null or empty list copies nothing and leaves IsCopyed false.
            if (_PageList != null && _PageList.Count > 0)
            {
                string mSourceFile, mDestinationFile;
                foreach (string m in _PageList)
                {
                    // Blank names are skipped, and a blank site directory skips every entry.
                    if (!string.IsNullOrEmpty(m)
                        && !string.IsNullOrEmpty(_SiteDirectory))
                    {
                        mSourceFile = AppConfig.PathCombine(_PageDirectory, m);
                        mDestinationFile = AppConfig.PathCombine(_SiteDirectory, m);

                        // For the mobile view both paths are rebuilt with the m folder prefix,
                        // which replaces the PC paths computed just above.
                        if (_OsView == SourceDesignXml.OsEnum.MOBILE)
                        {
                            mSourceFile = AppConfig.PathCombine(_PageDirectory, @"\m\" + m);
                            mDestinationFile = AppConfig.PathCombine(_SiteDirectory, @"\m\" + m);
                        }

                        // Any name that resolves outside the site folder is skipped, for example
                        // one that starts with "..\".
                        if (!IsInsideDirectory(mDestinationFile, _SiteDirectory)) continue;
                        // Passing false means an existing destination page is overwritten only if
                        // it still holds the template markers that SecrityCopyFile checks.
                        SecrityCopyFile(mSourceFile, mDestinationFile, false);
                    }
                }
            }
        }

        /// <summary>
        /// 创建栏目关联文件夹
        /// </summary>
        /// <param name="_PageList"></param>
        /// <param name="_SiteDirectory">本地网站文件位置</param>
        public static bool CreateSitePageListViewDirectory(List<string> _PageList, string _SiteDirectory, SourceDesignXml.OsEnum _OsView)
        {
            // This becomes true only when at least one per-page folder is newly created, so
            // running the method again on the same list returns false.
            bool bol = false;
            if (_PageList != null && _PageList.Count > 0)
            {
                string mDestinationFile, base_ea_bg, base_ea_measure, base_ea_work, base_ea_brands, base_ea_catalog, base_ea_notice, base_ea_history;
                foreach (string m in _PageList)
                {
                    if (string.IsNullOrEmpty(m))
                    {
                        continue;
                    }
                    // Only the last path segment is used as the folder name, for example
                    // "news/list.aspx" becomes a folder named "list.aspx".
                    mDestinationFile = AppConfig.PathCombine(_SiteDirectory, "Images/SitePageListView/" + Path.GetFileName(m.Trim()));
                    if (_OsView == SourceDesignXml.OsEnum.MOBILE)
                        mDestinationFile = AppConfig.PathCombine(_SiteDirectory, "m/Images/SitePageListView/" + Path.GetFileName(m.Trim()));
                    // Each page gets a big and a small folder under each of seven area codes. Six
                    // of them are the codes GetAreaBySelectedId can return; the seventh is ea_bg.
                    base_ea_bg = mDestinationFile + "\\ea_bg\\big";
                    if (!Directory.Exists(base_ea_bg))
                    {
                        Directory.CreateDirectory(base_ea_bg);
                        bol = true;
                    }
                    base_ea_bg = mDestinationFile + "\\ea_bg\\small";
                    if (!Directory.Exists(base_ea_bg))
                    {
                        Directory.CreateDirectory(base_ea_bg);
                        bol = true;
                    }
                    base_ea_measure = mDestinationFile + "\\ea_m\\big";
                    if (!Directory.Exists(base_ea_measure))
                    {
                        Directory.CreateDirectory(base_ea_measure);
                        bol = true;
                    }
                    base_ea_measure = mDestinationFile + "\\ea_m\\small";
                    if (!Directory.Exists(base_ea_measure))
                    {
                        Directory.CreateDirectory(base_ea_measure);
                        bol = true;
                    }
                    base_ea_work = mDestinationFile + "\\ea_ba\\big";
                    if (!Directory.Exists(base_ea_work))
                    {
                        Directory.CreateDirectory(base_ea_work);
                        bol = true;
                    }
                    base_ea_work = mDestinationFile + "\\ea_ba\\small";
                    if (!Directory.Exists(base_ea_work))
                    {
                        Directory.CreateDirectory(base_ea_work);
                        bol = true;
                    }
                    base_ea_brands = mDestinationFile + "\\ea_b\\big";
                    if (!Directory.Exists(base_ea_brands))
                    {
                        Directory.CreateDirectory(base_ea_brands);
                        bol = true;
                    }
                    base_ea_brands = mDestinationFile + "\\ea_b\\small";
                    if (!Directory.Exists(base_ea_brands))
                    {
                        Directory.CreateDirectory(base_ea_brands);
                        bol = true;
                    }
                    base_ea_catalog = mDestinationFile + "\\ea_c\\big";
                    if (!Directory.Exists(base_ea_catalog))
                    {
                        Directory.CreateDirectory(base_ea_catalog);
                        bol = true;
                    }
                    base_ea_catalog = mDestinationFile + "\\ea_c\\small";
                    if (!Directory.Exists(base_ea_catalog))
                    {
                        Directory.CreateDirectory(base_ea_catalog);
                        bol = true;
                    }
                    base_ea_notice = mDestinationFile + "\\ea_n\\big";
                    if (!Directory.Exists(base_ea_notice))
                    {
                        Directory.CreateDirectory(base_ea_notice);
                        bol = true;
                    }
                    base_ea_notice = mDestinationFile + "\\ea_n\\small";
                    if (!Directory.Exists(base_ea_notice))
                    {
                        Directory.CreateDirectory(base_ea_notice);
                        bol = true;
                    }
                    base_ea_history = mDestinationFile + "\\ea_h\\big";
                    if (!Directory.Exists(base_ea_history))
                    {
                        Directory.CreateDirectory(base_ea_history);
                        bol = true;
                    }
                    base_ea_history = mDestinationFile + "\\ea_h\\small";
                    if (!Directory.Exists(base_ea_history))
                    {
                        Directory.CreateDirectory(base_ea_history);
                        bol = true;
                    }
                }
                // These two fixed folders are created once after the loop, and only when the list
                // is non-empty; creating them does not change the return value.
                string mWorkRemoteImageFile = AppConfig.PathCombine(_SiteDirectory, "Images/SitePageListView/创意/big");
                if (_OsView == SourceDesignXml.OsEnum.MOBILE)
                    mWorkRemoteImageFile = AppConfig.PathCombine(_SiteDirectory, "m/Images/SitePageListView/创意/big");
                if (!Directory.Exists(mWorkRemoteImageFile))
                {
                    Directory.CreateDirectory(mWorkRemoteImageFile);
                }
                mWorkRemoteImageFile = AppConfig.PathCombine(_SiteDirectory, "Images/SitePageListView/提案/ProjectZip");
                if (_OsView == SourceDesignXml.OsEnum.MOBILE)
                    mWorkRemoteImageFile = AppConfig.PathCombine(_SiteDirectory, "m/Images/SitePageListView/提案/ProjectZip");
                if (!Directory.Exists(mWorkRemoteImageFile))
                {
                    Directory.CreateDirectory(mWorkRemoteImageFile);
                }
            }
            return bol;
        }


        /// <summary>
        /// 复制网站页面
        /// </summary>
        /// <param name="_PageList"></param>
        /// <param name="_PageDirectory">模版路径</param>
        /// <param name="_SiteDirectory">本地网站文件位置</param>
        public static void CopyMobilePageList(List<string> _PageList, string _PageDirectory, string _SiteDirectory)
        {
            // This works like CopyPcPageList with the m prefix always applied, but it does not
            // reset IsCopyed, so the flag can still be true from an earlier call.
            if (_PageList != null && _PageList.Count > 0)
            {
                string mSourceFile, mDestinationFile;
                foreach (string m in _PageList)
                {
                    if (!string.IsNullOrEmpty(m)
                        && !string.IsNullOrEmpty(_SiteDirectory))
                    {
                        mSourceFile = AppConfig.PathCombine(_PageDirectory, "m\\" + m);
                        mDestinationFile = AppConfig.PathCombine(_SiteDirectory, "m\\" + m);
                        // The same check as in the PC copy, applied after the m prefix is added.
                        if (!IsInsideDirectory(mDestinationFile, _SiteDirectory)) continue;
                        SecrityCopyFile(mSourceFile, mDestinationFile, false);
                    }
                }
            }
        }

        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        private static bool IsInsideDirectory(string _Path, string _Directory)
        {
            // Both paths are resolved to full paths before comparing. For example, with the
            // directory C:\site, the path C:\site\..\x.aspx resolves to C:\x.aspx, which does not
            // start with C:\site\, so the result is false.
            try
            {
                // The trailing separator stops a sibling such as C:\site2\a.aspx from matching
                // C:\site, and trimming first keeps a directory given as "C:\site\" from ending up
                // with two separators.
                string mBase = Path.GetFullPath(_Directory).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                string mFull = Path.GetFullPath(_Path);
                return mFull.StartsWith(mBase, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                // Any exception from resolving the paths, such as a null or invalid path, counts
                // as outside, so the caller skips that entry.
                return false;
            }
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="_Source">本地源文件</param>
        /// <param name="_Dest">目的存储文件</param>
        /// <param name="_IsDeleteExist">是否删除已有文件</param>
        private static void SecrityCopyFile(string _Source, string _Dest, bool _IsDeleteExist)
        {
            // A blank path or a missing source file ends the call silently, with IsCopyed
            // unchanged.
            if (string.IsNullOrEmpty(_Source)
                || string.IsNullOrEmpty(_Dest)
                || !File.Exists(_Source)) return;
            if (!_IsDeleteExist)
                /*如果不需要删除，那么拷贝之前需要先判断是否存在并且是含有SD特征，如果没有则不拷贝*/
                if (File.Exists(_Dest))
                {
                    // The existing destination is read through DataItems.GetInnerHtml. If it
                    // contains neither marker string, it is left untouched and the copy is
                    // skipped.
                    string mInnerHtml = DataItems.GetInnerHtml(_Dest);
                    if (!mInnerHtml.Contains("<div id=\"divMain\">欢迎使用")
                        && !mInnerHtml.Contains("网站开发系统")) return;
                }
            // The directory is created inside the retry loop, so a failed creation is retried
            // along with the copy.
            string mDirectory = Path.GetDirectoryName(_Dest);
            // The method tries up to seven times and swallows every exception. If all seven
            // attempts fail, it returns without reporting an error and leaves IsCopyed as it was.
            for (int i = 0; i < 7; i++)
            {
                try
                {
                    if (!Directory.Exists(mDirectory)) Directory.CreateDirectory(mDirectory);
                    File.Copy(_Source, _Dest, true);
                    IsCopyed = true;
                    break;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// 获取页面文件列表
        /// </summary>
        /// <param name="_SiteDirectory"></param>
        public static string GetPcPageList(string _SiteDirectory, bool IsFullPath, string _BlockNumber)
        {
            // Matching names are appended here; if the scan finds nothing, the result is an empty
            // string.
            string mFullPath = "";
            try
            {
                // A path to a .eims file is accepted and replaced by the folder that contains it.
                if (_SiteDirectory.EndsWith(".eims"))
                    _SiteDirectory = Path.GetDirectoryName(_SiteDirectory);
                // Only .aspx files at the top level are listed, so pages in the m subfolder are
                // not included.
                string[] mPageList = Directory.GetFiles(_SiteDirectory, "*.aspx", SearchOption.TopDirectoryOnly);
                if (mPageList != null && mPageList.Length > 0)
                {
                    string tPath, tJs, mNumber;
                    foreach (string m in mPageList)
                    {
                        tPath = m;
                        //指定区块
                        if (!string.IsNullOrEmpty(_BlockNumber)
                            && !string.IsNullOrEmpty(_BlockNumber.Trim()))
                        {
                            tJs = DataItems.GetInnerHtml(tPath).ToLower();
                            mNumber = "ds_number=\"" + _BlockNumber.ToLower() + "\"";
                            /*包含此区块*/
                            if (!tJs.Contains(mNumber)) continue;
                        }
                        // Each entry is followed by '|', giving for example "a.aspx|b.aspx|", with
                        // either full paths or bare file names.
                        if (IsFullPath)
                            mFullPath = mFullPath + tPath + "|";
                        else mFullPath = mFullPath + Path.GetFileName(tPath) + "|";
                    }
                }
            }
            catch { }
            // An exception ends the scan, and the names collected before it are still returned, so
            // a null directory gives "".
            return mFullPath;
        }

        /// <summary>
        /// 获取手机页面文件列表
        /// </summary>
        /// <param name="_SiteDirectory"></param>
        public static string GetMobilePageList(string _SiteDirectory, bool IsFullPath, string _BlockNumber)
        {
            // This is the same scan as GetPcPageList but in the m subfolder. When IsFullPath is
            // false it returns bare names without the m prefix, which is the form
            // CopyMobilePageList expects.
            string mFullPath = "";
            try
            {
                if (_SiteDirectory.EndsWith(".eims"))
                    _SiteDirectory = Path.GetDirectoryName(_SiteDirectory);
                string[] mPageList = Directory.GetFiles(AppConfig.PathCombine(_SiteDirectory, "m"), "*.aspx", SearchOption.TopDirectoryOnly);
                if (mPageList != null && mPageList.Length > 0)
                {
                    string tPath, tJs, mNumber;
                    foreach (string m in mPageList)
                    {
                        tPath = m;
                        //指定区块
                        if (!string.IsNullOrEmpty(_BlockNumber)
                            && !string.IsNullOrEmpty(_BlockNumber.Trim()))
                        {
                            tJs = DataItems.GetInnerHtml(tPath).ToLower();
                            mNumber = "ds_number=\"" + _BlockNumber.ToLower() + "\"";
                            /*包含此区块*/
                            if (!tJs.Contains(mNumber)) continue;
                        }
                        if (IsFullPath)
                            mFullPath = mFullPath + tPath + "|";
                        else mFullPath = mFullPath + Path.GetFileName(tPath) + "|";
                    }
                }
            }
            catch { }
            return mFullPath;
        }

        /// <summary>
        /// 当前选择的栏目范围
        /// </summary>
        /// <param name="_SelectedId"></param>
        /// <returns></returns>
        public static string GetAreaBySelectedId(string _SelectedId)
        {
            // Any id not listed below, including null, gets the default "ea_c".
            string mAreaId = "ea_c";
            switch (_SelectedId)
            {
                case "1":
                    mAreaId = "ea_h";
                    break;
                case "2":
                    mAreaId = "ea_n";
                    break;
                // Both "31" and "3" map to the same code, "ea_ba".
                case "31":
                    mAreaId = "ea_ba";
                    break;
                case "3":
                    mAreaId = "ea_ba";
                    break;
                case "4":
                    mAreaId = "ea_b";
                    break;
                case "6":
                    mAreaId = "ea_m";
                    break;
                // "100001" is written out but gives the same result as the default.
                case "100001":
                    mAreaId = "ea_c";
                    break;
            }

            return mAreaId;
        }
        /// <summary>
        /// 页面代码生成方式
        /// </summary>
        public enum mCodeType
        {
            Aspx,
            Js,
            Css
        }



        /// <summary>
        /// 卸载文件
        /// </summary>
        /// <param name="mSiteDirectory"></param>
        public static bool DeleteBlockFileBySite(string mSiteDirectory, string nBlockId, string nBlockNumber, SourceDesignXml.OsEnum _OsView)
        {
            // This flag is never set to true in this method.
            bool bol = false;
            // The site must have at least one .eims file at its top level, or nothing is deleted.
            // A missing site folder makes GetFiles throw, and this method does not catch that.
            string[] mFilePatc = Directory.GetFiles(mSiteDirectory, "*.eims", SearchOption.TopDirectoryOnly);
            if (mFilePatc == null || mFilePatc.Length <= 0)
            {
                return false;
            }
            // Deleted files are looked up in the site's Js, Css and Images folders, or in their
            // counterparts under m for the mobile view.
            string mJsLocalDirectory = AppConfig.PathCombine(mSiteDirectory, "Js");
            if (_OsView == SourceDesignXml.OsEnum.MOBILE)
                mJsLocalDirectory = AppConfig.PathCombine(mSiteDirectory, "m/Js");
            string mCssLocalDirectory = AppConfig.PathCombine(mSiteDirectory, "Css");
            if (_OsView == SourceDesignXml.OsEnum.MOBILE)
                mCssLocalDirectory = AppConfig.PathCombine(mSiteDirectory, "m/Css");
            string mImageLocalDirectory = AppConfig.PathCombine(mSiteDirectory, "Images");
            if (_OsView == SourceDesignXml.OsEnum.MOBILE)
                mImageLocalDirectory = AppConfig.PathCombine(mSiteDirectory, "m/Images");
            string mBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // The block's stored files sit under the application's base directory, in SD/FILE/B,
            // then the view name, then the block id; the Js, Css and Images folders sit under the
            // block number below that, for example PC, 12, then n1\Js.
            string mBlockSaveDir = AppConfig.PathCombine(mBaseDirectory, @"SD/FILE/B/" + _OsView.ToString() + "/" + nBlockId + "");
            string mJsRemoteFile = AppConfig.PathCombine(mBlockSaveDir, @"" + nBlockNumber + "\\Js");
            string mCssRemoteFile = AppConfig.PathCombine(mBlockSaveDir, @"" + nBlockNumber + "\\Css");
            string mImageRemoteFile = AppConfig.PathCombine(mBlockSaveDir, @"" + nBlockNumber + "\\Images");
            string[] mBlockList;
            string mBlockPath, mBlockAim;
            // Each of the three parts runs only when the matching SourceDesignXml flag (IsEditJs,
            // IsEditCss or IsEditImage) is set and the stored folder exists.
            if (Directory.Exists(mJsRemoteFile) && SourceDesignXml.IsEditJs)
            {
                mBlockList = Directory.GetFiles(mJsRemoteFile, "*", SearchOption.AllDirectories);
                if (mBlockList != null && mBlockList.Length > 0)
                {
                    foreach (string mBlcokFile in mBlockList)
                    {
                        mBlockPath = mBlcokFile;
                        // Files whose path does not contain the stored folder, compared in
                        // lowercase, are skipped, because the mapping below depends on that
                        // prefix.
                        if (mBlockPath.ToLower().IndexOf(mJsRemoteFile.ToLower()) < 0) continue;
                        // The stored prefix is swapped for the local folder after the whole path
                        // is lowercased. For example, ...\n1\Js\Menu.js maps to the local Js
                        // folder plus "\menu.js".
                        mBlockAim = mBlockPath.ToLower().Replace(mJsRemoteFile.ToLower(), mJsLocalDirectory);
                        if (File.Exists(mBlockAim))
                        {
                            // Only files that exist locally are deleted, and jscript.js is always
                            // kept. Because the path was lowercased, a stored JScript.js also
                            // matches this check.
                            if (Path.GetFileName(mBlockAim) == "jscript.js") continue;
                            // A deletion is tried up to seven times; if every attempt fails, the
                            // file stays and no error is reported.
                            for (int i = 0; i < 7; i++)
                            {
                                try
                                {
                                    File.Delete(mBlockAim);
                                    break;
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
            if (Directory.Exists(mCssRemoteFile) && SourceDesignXml.IsEditCss)
            {
                mBlockList = Directory.GetFiles(mCssRemoteFile, "*", SearchOption.AllDirectories);
                if (mBlockList != null && mBlockList.Length > 0)
                {
                    foreach (string mBlcokFile in mBlockList)
                    {
                        mBlockPath = mBlcokFile;
                        if (mBlockPath.ToLower().IndexOf(mCssRemoteFile.ToLower()) < 0) continue;
                        mBlockAim = mBlockPath.ToLower().Replace(mCssRemoteFile.ToLower(), mCssLocalDirectory);
                        if (File.Exists(mBlockAim))
                        {
                            // css.css is kept in the same way that jscript.js is kept in the Js
                            // pass.
                            if (Path.GetFileName(mBlockAim) == "css.css") continue;
                            for (int i = 0; i < 7; i++)
                            {
                                try
                                {
                                    File.Delete(mBlockAim);
                                    break;
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
            // Unlike the Js and Css passes, the image pass keeps no file name back.
            if (Directory.Exists(mImageRemoteFile) && SourceDesignXml.IsEditImage)
            {
                mBlockList = Directory.GetFiles(mImageRemoteFile, "*", SearchOption.AllDirectories);
                if (mBlockList != null && mBlockList.Length > 0)
                {
                    foreach (string mBlcokFile in mBlockList)
                    {
                        mBlockPath = mBlcokFile;
                        if (mBlockPath.ToLower().IndexOf(mImageRemoteFile.ToLower()) < 0) continue;
                        mBlockAim = mBlockPath.ToLower().Replace(mImageRemoteFile.ToLower(), mImageLocalDirectory);
                        if (File.Exists(mBlockAim))
                        {
                            for (int i = 0; i < 7; i++)
                            {
                                try
                                {
                                    File.Delete(mBlockAim);
                                    break;
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
            return bol;
        }

        /// <summary>
        /// 缓存栏目配置信息
        /// </summary>
        private static Dictionary<long, string> _PcPageIdColl = new Dictionary<long, string>();
        /// <summary>
        /// This cache is the mobile counterpart of _PcPageIdColl. Both are static, so every caller
        /// shares them until InitializePageList runs.
        /// </summary>
        private static Dictionary<long, string> _MobilePageIdColl = new Dictionary<long, string>();
        /// <summary>
        /// These hold the raw id list text fetched by GetHtml, one string for each view.
        /// </summary>
        private static string _SiteGetPcHtml = "";
        private static string _SiteGetMobileHtml = "";
        /// <summary>
        /// Clears both id maps and both fetched texts, so the next GetPageListByPageId call fetches
        /// and parses the lists again.
        /// </summary>
        public static void InitializePageList()
        {
            if (_PcPageIdColl != null) _PcPageIdColl.Clear();
            if (_MobilePageIdColl != null) _MobilePageIdColl.Clear();
            _SiteGetPcHtml = "";
            _SiteGetMobileHtml = "";
        }
        /// <summary>
        /// 根据ID获取到栏目地址
        /// </summary>
        /// <param name="nPageIdList"></param>
        /// <returns></returns>
        public static List<string> GetPageListByPageId(string nPageIdList, SourceDesignXml.OsEnum _OsView)
        {
            // Empty-list returns below mean the fetch failed, no ids were parsed, or the requested
            // list was blank.
            List<string> mPageList = new List<string>();
            if (_OsView == SourceDesignXml.OsEnum.PC)
            {
                // The list is fetched only while the cached text is blank. The request uses os=0
                // for PC, a 600-second timeout, and only the first line of the response.
                if (string.IsNullOrEmpty(_SiteGetPcHtml) || string.IsNullOrEmpty(_SiteGetPcHtml.Trim()))
                    _SiteGetPcHtml = GetHtml(AppConfig.SDUrlBLHelpingAddr + "?os=0", "utf-8", 600, false);
                // A failed fetch leaves the cache blank, so the next call tries the request again.
                if (string.IsNullOrEmpty(_SiteGetPcHtml) || string.IsNullOrEmpty(_SiteGetPcHtml.Trim()))
                    return mPageList;
                // The text is parsed only once into the map. For example,
                // "5^index.aspx|6^news.aspx" splits into [5, index.aspx, 6, news.aspx], which
                // gives 5→index.aspx and 6→news.aspx. A repeated id would make Dictionary.Add
                // throw, and this method does not catch that.
                if (!(_PcPageIdColl.Count > 0))
                {
                    string[] mPageIdSplit = _SiteGetPcHtml.Split(new char[2] { '^', '|' });
                    for (int i = 0; i < mPageIdSplit.Length; i++)
                    {
                        long mTPageId = _Convert.StrToLong(mPageIdSplit[i], -9);
                        if (i + 1 < mPageIdSplit.Length)
                        {
                            string mTPageUrlPath = mPageIdSplit[i + 1];
                            if (mTPageId > 0
                                && !string.IsNullOrEmpty(mTPageUrlPath)
                                && !string.IsNullOrEmpty(mTPageUrlPath.Trim()))
                                _PcPageIdColl.Add(mTPageId, mTPageUrlPath.ToLower());
                        }
                    }
                }
                if (_PcPageIdColl.Count <= 0) return mPageList;
                if (string.IsNullOrEmpty(nPageIdList) || string.IsNullOrEmpty(nPageIdList.Trim()))
                    return mPageList;
                // Commas at either end are removed first, so ",5,6," becomes "5,6".
                nPageIdList = nPageIdList.Trim(new char[1] { ',' });
                string[] mPageIdArray = nPageIdList.Split(new char[1] { ',' });
                if (mPageIdArray == null || mPageIdArray.Length <= 0) return mPageList;
                long mPageId;
                foreach (string m in mPageIdArray)
                {
                    mPageId = _Convert.StrToLong(m, -9);
                    /*指定全站*/
                    if (mPageId == -1)
                    {
                        mPageList.Clear();
                        mPageList.Add("all");
                        return mPageList;
                    }
                    /*指定了别的位置*/
                    if (mPageId < 0) continue;
                    if (_PcPageIdColl.ContainsKey(mPageId))
                    {
                        string mPageUrlPath = _PcPageIdColl[mPageId];
                        mPageList.Add(mPageUrlPath.Trim().ToLower());
                    }
                }
            }
            else
            {
                // Any view other than PC takes this branch, which uses os=1 and the mobile caches
                // but otherwise follows the PC steps.
                if (string.IsNullOrEmpty(_SiteGetMobileHtml) || string.IsNullOrEmpty(_SiteGetMobileHtml.Trim()))
                    _SiteGetMobileHtml = GetHtml(AppConfig.SDUrlBLHelpingAddr + "?os=1", "utf-8", 600, false);
                if (string.IsNullOrEmpty(_SiteGetMobileHtml) || string.IsNullOrEmpty(_SiteGetMobileHtml.Trim()))
                    return mPageList;
                if (!(_MobilePageIdColl.Count > 0))
                {
                    string[] mPageIdSplit = _SiteGetMobileHtml.Split(new char[2] { '^', '|' });
                    for (int i = 0; i < mPageIdSplit.Length; i++)
                    {
                        long mTPageId = _Convert.StrToLong(mPageIdSplit[i], -9);
                        if (i + 1 < mPageIdSplit.Length)
                        {
                            string mTPageUrlPath = mPageIdSplit[i + 1];
                            if (mTPageId > 0
                                && !string.IsNullOrEmpty(mTPageUrlPath)
                                && !string.IsNullOrEmpty(mTPageUrlPath.Trim()))
                                _MobilePageIdColl.Add(mTPageId, mTPageUrlPath.ToLower());
                        }
                    }
                }
                if (_MobilePageIdColl.Count <= 0) return mPageList;
                if (string.IsNullOrEmpty(nPageIdList) || string.IsNullOrEmpty(nPageIdList.Trim()))
                    return mPageList;
                nPageIdList = nPageIdList.Trim(new char[1] { ',' });
                string[] mPageIdArray = nPageIdList.Split(new char[1] { ',' });
                if (mPageIdArray == null || mPageIdArray.Length <= 0) return mPageList;
                long mPageId;
                foreach (string m in mPageIdArray)
                {
                    mPageId = _Convert.StrToLong(m, -9);
                    /*指定全站*/
                    if (mPageId == -1)
                    {
                        mPageList.Clear();
                        mPageList.Add("all");
                        return mPageList;
                    }
                    /*指定了别的位置*/
                    if (mPageId < 0) continue;
                    if (_MobilePageIdColl.ContainsKey(mPageId))
                    {
                        string mPageUrlPath = _MobilePageIdColl[mPageId];
                        mPageList.Add(mPageUrlPath.Trim().ToLower());
                    }
                }
            }
            return mPageList;
        }
        /// <summary>
        /// Sends a GET request and returns the first line of the body, or the whole body when IsAll
        /// is true. On an error or on a status other than 200 or 301 it returns "".
        /// </summary>
        public static string GetHtml(string Url, string encodeing, int TimeoutSeconds, bool IsAll = false)
        {
            System.Net.HttpWebRequest req = null;
            System.Net.HttpWebResponse res = null;
            System.IO.StreamReader stream = null;
            try
            {
                if (!string.IsNullOrEmpty(Url) && Url.IndexOf("http://") < 0 && Url.StartsWith("http:"))
                {
                    Url = Url.Replace("http:", "http://");
                    Url = Url.Replace("http:////", "http://");
                }
                req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(Url);
                req.Method = "GET";
                req.ContentType = "text/html";
                // These settings apply to the host's service point: no Expect: 100-continue
                // header, no Nagle batching, and up to 512 connections.
                req.ServicePoint.Expect100Continue = false;
                req.ServicePoint.UseNagleAlgorithm = false;
                req.ServicePoint.ConnectionLimit = 512;
                req.AllowWriteStreamBuffering = false;
                if (TimeoutSeconds > 0)
                {
                    // The timeout is given in seconds and converted to milliseconds, so 600
                    // becomes 600000. A value of 0 or below keeps the default timeout.
                    req.Timeout = 1000 * TimeoutSeconds;
                }
                // Redirects are not followed, which is why a 301 response is accepted below and
                // its own body is read.
                req.AllowAutoRedirect = false;
                res = (System.Net.HttpWebResponse)req.GetResponse();
                if (res.StatusCode == System.Net.HttpStatusCode.OK || res.StatusCode == System.Net.HttpStatusCode.MovedPermanently)
                {
                    stream = new System.IO.StreamReader(res.GetResponseStream(), System.Text.Encoding.GetEncoding(encodeing));
                    string Html = "";
                    // Reading only one line means GetPageListByPageId gets its whole id list only
                    // if the server sends it on a single line.
                    if (!IsAll) Html = stream.ReadLine();
                    else Html = stream.ReadToEnd();
                    return Html;
                }
            }
            catch (Exception exc)
            {
                // Failures such as a timeout or an error status thrown by GetResponse are logged
                // with the URL through AppConfig.WriteErrLog and give "".
                AppConfig.WriteErrLog(string.Format("GetHtml->{0}", Url), exc);
                return "";
            }
            finally
            {
                //释放资源
                if (stream != null)
                {
                    // The reader, the response and the request are all released here on every
                    // path, including after the early returns above.
                    stream.Close();
                    stream.Dispose();
                    stream = null;
                }
                if (res != null)
                {
                    res.Close();
                    res = null;
                }
                if (req != null)
                {
                    req.Abort();
                    req = null;
                }
            }
            // This is reached when the status is neither 200 nor 301, such as another redirect
            // code, and gives the same "" as an error.
            return "";
        }
    }
}
