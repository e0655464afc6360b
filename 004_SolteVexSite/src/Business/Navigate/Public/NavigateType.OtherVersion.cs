/*
 * Keeps a fixed, process-wide table of navigation types and decides where uploaded files for each
 * type are stored. Each type pairs a content table and a type table with their numeric table IDs.
 * Create and AllTypes hand out the shared instances held in the static dictionary, so the lazily
 * resolved extended table IDs and names are computed once per type and then seen by every caller.
 * An extended ID is looked up through TableRelation.GetExtendTable, and the name is then read from
 * Table.Create. FileSaveFloter maps type ID, model option, column name and file type to a relative
 * folder under the application base directory, creating that folder when it is missing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SolteVex.Site.Business.Navigate.Base;
using System.Web;
using SolteVex.Site.Cache;
using System.IO;
using Shove;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 导航栏目类
    /// </summary>
    /// <remarks>
    /// 
    /// <para>完成对ERP/MIS导航栏目类进行描述的类</para>
    /// 
    /// </remarks>
    public class NavigateType
    {
        #region 实例化规则

        public int ID
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string KeyTable
        {
            get;
            set;
        }

        public string ContentTable
        {
            get;
            set;
        }

        /// <summary>
        /// Numeric table ID of ContentTable; it is the key passed to TableRelation.GetExtendTable
        /// the first time ExtendContentTableID is read.
        /// </summary>
        public long ContentTableID
        {
            get;
            set;
        }

        public string TypeTable
        {
            get;
            set;
        }

        public long TypeTableID
        {
            get;
            set;
        }

        /// <summary>
        /// -1 means not yet resolved; if the lookup itself yields -1, the getter repeats the lookup
        /// on every read.
        /// </summary>
        private long _ExtendContentTableID = -1;
        public long ExtendContentTableID
        {
            get
            {
                if (_ExtendContentTableID == -1)
                {
                    _ExtendContentTableID = TableRelation.GetExtendTable(ContentTableID);
                }
                return _ExtendContentTableID;
            }
            // Assigning -1 forces a fresh lookup on the next read; any other value is returned as
            // is, without consulting TableRelation.
            set
            {
                _ExtendContentTableID = value;
            }
        }

        /// <summary>
        /// Uses the same -1 sentinel as the content side, but with no setter the cached value can
        /// only come from TableRelation.GetExtendTable(TypeTableID).
        /// </summary>
        private long _ExtendTypeTableID = -1;
        public long ExtendTypeTableID
        {
            get
            {
                if (_ExtendTypeTableID == -1)
                {
                    _ExtendTypeTableID = TableRelation.GetExtendTable(TypeTableID);
                }
                return _ExtendTypeTableID;
            }
        }

        /// <summary>
        /// Empty means not yet resolved. Reading the name first resolves ExtendContentTableID, so
        /// the chain runs from content table ID to extended ID to table name. An empty or null name
        /// is fetched again on the next read.
        /// </summary>
        private string _ExtendCotentTable = string.Empty;
        public string ExtendCotentTable
        {
            get
            {
                if (string.IsNullOrEmpty(_ExtendCotentTable))
                {
                    _ExtendCotentTable = SolteVex.Site.Business.Navigate.Base.Table.Create(ExtendContentTableID).Name;
                }
                return _ExtendCotentTable;
            }
        }

        /// <summary>
        /// Resolved the same way through ExtendTypeTableID and cached once a non-empty name is
        /// found.
        /// </summary>
        private string _ExtendTypeTable = string.Empty;
        public string ExtendTypeTable
        {
            get
            {
                if (string.IsNullOrEmpty(_ExtendTypeTable))
                {
                    _ExtendTypeTable = SolteVex.Site.Business.Navigate.Base.Table.Create(ExtendTypeTableID).Name;
                }
                return _ExtendTypeTable;
            }
        }

        /// <summary>
        /// Protected, so code outside the class hierarchy obtains instances only through Create or
        /// AllTypes.
        /// </summary>
        protected NavigateType()
        {
        }

        /// <summary>
        /// Registry keyed by navigation type ID, where each entry's key equals its ID. Keys 5 and
        /// 10 are absent, so Create(5) and Create(10) return null.
        /// </summary>
        private static Dictionary<int, NavigateType> types = new Dictionary<int, NavigateType>()
        {
            {1,new NavigateType(){ID=1,Name="产品",ContentTable="T_Products",ContentTableID=17,TypeTable="T_ProductTypes",TypeTableID=18}},
            {2,new NavigateType(){ID=2,Name="新闻",ContentTable="T_News",ContentTableID=10,TypeTable="T_NewsTypes",TypeTableID=12}},
            {3,new NavigateType(){ID=3,Name="文件",ContentTable="T_Files",ContentTableID=5,TypeTable="T_FileTypes",TypeTableID=6}},
            {4,new NavigateType(){ID=4,Name="咨询",ContentTable="T_Advisorys",ContentTableID=2,TypeTable="T_AdvisoryTypes",TypeTableID=3}},
            {6,new NavigateType(){ID=6,Name="友情链接",ContentTable="T_Links",ContentTableID=7,TypeTable="T_LinkTypes",TypeTableID=29}},
            {7,new NavigateType(){ID=7,Name="订购",ContentTable="T_Orders",ContentTableID=15,TypeTable="T_OrderTypes",TypeTableID=30}},
            {8,new NavigateType(){ID=8,Name="招聘",ContentTable="T_Jobs",ContentTableID=25,TypeTable="T_JobTypes",TypeTableID=28}},
            {9,new NavigateType(){ID=9,Name="简历",ContentTable="T_Resumes",ContentTableID=26,TypeTable="T_ResumeTypes",TypeTableID=27}},
            {11,new NavigateType(){ID=11,Name="问卷投票",ContentTable="T_Questionnaires",ContentTableID=57,TypeTable="T_QuestionnaireTypes",TypeTableID=58}},
            {12,new NavigateType(){ID=12,Name="虚拟数据",ContentTable="T_Virtuals",ContentTableID=71,TypeTable="T_VirtualTypes",TypeTableID=72}}
        };
        /// <summary>
        /// Returns the shared registry instance for the ID, or null for an unknown ID. Nothing new
        /// is built, so callers must check for null.
        /// </summary>
        public static NavigateType Create(int id)
        {
            NavigateType type;
            if (types.TryGetValue(id, out type))
            {
                return type;
            }
            return null;
        }

        /// <summary>
        /// Copies the registry's instances into a new list on each call. Changing the list leaves
        /// the registry untouched, but the items are the same shared objects.
        /// </summary>
        public static List<NavigateType> AllTypes()
        {
            List<NavigateType> list = new List<NavigateType>();
            foreach (var kvs in types)
            {
                list.Add(kvs.Value);
            }
            return list;
        }
        #endregion

        /// <summary>
        /// Reads the visiting device from CachePage. Only for the 微信数据 device does it take
        /// FieldDiffTag from the current request, with 5 as the fallback handed to
        /// _Convert.StrToInt, so that device needs a live HttpContext.Current. Every other device
        /// passes -1 as the tag.
        /// </summary>
        public string FileSaveFloter(SitePublicEnum.Model option, string colName, string fileType)
        {
            int diffTag = -1;
            SitePublicEnum.DeviceDataType device = (SitePublicEnum.DeviceDataType)CachePage.CurrentVisitDevice;
            if ( device == SitePublicEnum.DeviceDataType.微信数据)
            {
                diffTag = _Convert.StrToInt(HttpContext.Current.Request["FieldDiffTag"], 5);
            }
            return FileSaveFloter(option, (SitePublicEnum.DeviceDataType)CachePage.CurrentVisitDevice,
                diffTag, colName, fileType);
        }

        /// <summary>
        /// Returns a relative folder such as Private\NewsImgs\Big. It returns an empty string when
        /// the type ID is below 1, when no branch matches, or when the folder cannot be created.
        /// </summary>
        public string FileSaveFloter(SitePublicEnum.Model option,
            SitePublicEnum.DeviceDataType deviceType, int diffFieldTag,
            string colName, string fileType)
        {
            #region 去除设备字段前缀

            // Device prefixes are stripped so that M_, W_ and App_ columns share folders with
            // their plain counterparts. TrimStart drops every leading repeat of the character, so
            // M_BigImageUrl becomes BigImageUrl, and then bigimageurl after lowering.
            if (colName.StartsWith("M_"))
            {
                colName = colName.TrimStart('M').TrimStart('_');
            }
            else if (colName.StartsWith("W_"))
            {
                colName = colName.TrimStart('W').TrimStart('_');
            }
            else if (colName.StartsWith("App_"))
            {
                colName = colName.TrimStart('A').TrimStart('p').TrimStart('_');
            }

            #endregion

            // Lowercasing makes the column comparisons below case-insensitive.
            colName = colName.ToLower();
            string directory = string.Empty;
            if (ID < 1)
            {
                return string.Empty;
            }
            #region 自动识别目录
            //新闻
            if (ID == 2)
            {
                if (option == SitePublicEnum.Model.content)
                {
                    if (colName == "bigimageurl")
                    {
                        directory = @"Private\NewsImgs\Big";
                    }
                    else if (colName == "smallimageurl")
                    {
                        // Small images for the 微信数据 device carrying the 内容标题 tag go to the shared
                        // WeiXin folder; every other small image stays with the news images.
                        if (deviceType == SitePublicEnum.DeviceDataType.微信数据 && diffFieldTag == (int)SitePublicEnum.WeiXinSys.内容标题)
                        {
                            directory = @"Private\WeiXin\Image";
                        }
                        else
                        {
                            directory = @"Private\NewsImgs";
                        }
                    }
                    else
                    {
                        directory = @"Private\NewsImgs";
                    }
                }
                else
                {
                    directory = @"Private\NewsImgs\Types";
                }
            }
            else if (ID == 1)
            {
                // Products treat three upload kinds as images, including 多图上传. Any other file type
                // goes under ProductFiles, and to its Types subfolder when the option is type.
                if (fileType == "图片"
                    || fileType == "图片上传"
                    || fileType == "多图上传")
                {
                    if (option == SitePublicEnum.Model.type)
                    {
                        directory = @"Private\ProductImg\Types";
                    }
                    else if (colName == "bigimageurl")
                    {
                        directory = @"Private\ProductImg\Big";
                    }
                    else if (colName == "indeximage"
                        || colName == "smallimageurl")
                    {
                        if (deviceType == SitePublicEnum.DeviceDataType.微信数据 && diffFieldTag == (int)SitePublicEnum.WeiXinSys.内容标题)
                        {
                            directory = @"Private\WeiXin\Image";
                        }
                        else
                        {
                            directory = @"Private\ProductImg\Small";
                        }
                    }
                    else if (colName == "fileurl")
                    {
                        directory = @"Private\ProductFiles";
                    }
                    else
                    {
                        directory = @"Private\ProductImg\Other";
                    }
                }
                else
                {
                    if (option == SitePublicEnum.Model.type)
                    {
                        directory = @"Private\ProductFiles\Types";
                    }
                    else
                    {
                        directory = @"Private\ProductFiles";
                    }
                }
            }
            else if (ID == 3)
            {
                // Unlike products, files do not count 多图上传 as an image here, so multi-image
                // uploads land in Private\Files or its Types subfolder.
                if (fileType == "图片" || fileType == "图片上传")
                {
                    if (option == SitePublicEnum.Model.type)
                    {
                        directory = @"Private\FileImgs\Types";
                    }
                    else if (colName == "indeximage")
                    {
                        directory = @"Private\Files\Small";
                    }
                    else if (colName == "detailimage")
                    {
                        directory = @"Private\Files\Big";
                    }
                    else
                    {
                        directory = @"Private\FileImgs";
                    }
                }
                else
                {
                    if (option == SitePublicEnum.Model.type)
                    {
                        directory = @"Private\Files\Types";
                    }
                    else
                    {
                        directory = @"Private\Files";
                    }
                }
            }
            else if (ID == 6)
            {
                directory = @"Private\LinkImgs";
            }
            else if (ID == 7)
            {
                directory = @"Private\FileImgs";
            }
            else if (ID == 5)
            {
                directory = @"Private\FileImgs";
            }
            else if (ID == 4)
            {
                if (colName == "bigimageurl")
                {
                    directory = @"Private\FileImgs\Big";
                }
                else if (colName == "smallimageurl")
                {
                    directory = @"Private\FileImgs\Small";
                }
                else
                {
                    directory = @"Private\FileImgs";
                }
            }
            else if (ID == 8)
            {
                directory = @"Private\FileImgs";
            }
            else if (ID == 9)
            {
                directory = @"Private\FileImgs";
            }
            else if (ID == 11)
            {
                directory = @"Private\FileImgs";
            }
            #endregion

            // Types with no branch, such as 12, leave directory empty. Path.Combine then yields
            // the base directory itself, which already exists, so the empty string is returned and
            // nothing is created.
            if (!Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, directory)))
            {
                try
                {
                    Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, directory));
                }
                catch (Exception Exp)
                {
                    // A creation failure is logged and reported as an empty string, the same
                    // result as an unmapped type.
                    SitePublicFunction.RecordError(Exp);
                    return string.Empty;
                }
            }
            // The path stays relative to the application base directory and uses backslash
            // separators.
            return directory;
        }

    }
}
