/*
 * Holds a fixed catalogue of the content kinds a navigation column can host, each with its content
 * and type table names. For a kind plus a column name, it gives the folder under the application
 * directory where uploaded files are stored. The constructor is protected, so outside code reaches
 * instances through Create or AllTypes, which hand out the shared objects from the static
 * dictionary. FileSaveFloter normalises the column name and picks a relative folder by kind,
 * model, column and file type. It creates that folder on disk when missing and returns it
 * relative. The shorter overload first takes the device and tag from the current visit and
 * request.
 */
using System;
using System.Collections.Generic;

using Shove;
using System.Web;


namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 导航栏目类型
    /// </summary>
    public class NavigateType
    {
        public int ID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// None of the built-in entries sets KeyTable, so it is null on each of them.
        /// </summary>
        public string KeyTable { get; set; }

        public string ContentTable { get; set; }

        public string TypeTable { get; set; }

        /// <summary>
        /// Protected, so outside code cannot build its own types and uses the shared instances from
        /// Create and AllTypes.
        /// </summary>
        protected NavigateType() { }

        /// <summary>
        /// Keyed by the same number as each entry's ID. Ten kinds are listed and 5 and 10 are
        /// absent, so Create returns null for them. The dictionary is static, built once per
        /// application domain and shared by every caller.
        /// </summary>
        static Dictionary<int, NavigateType> types = new Dictionary<int, NavigateType>() 
                                                { 
                                                    {1,
                                                        new NavigateType()
                                                        {
                                                            ID = 1,
                                                            Name = "产品",
                                                            ContentTable = "T_Products",
                                                            TypeTable = "T_ProductTypes"
                                                        }
                                                    }
                                                ,
                                                    {2,
                                                        new NavigateType()
                                                        {
                                                            ID = 2,
                                                            Name = "新闻",
                                                            ContentTable = "T_News",
                                                            TypeTable = "T_NewsTypes"
                                                        }
                                                    }
                                                ,
                                                    {3,
                                                        new NavigateType()
                                                        {
                                                            ID = 3,
                                                            Name = "文件",
                                                            ContentTable = "T_Files",
                                                            TypeTable = "T_FileTypes"
                                                        }
                                                    }
                                                ,
                                                    {4,
                                                        new NavigateType()
                                                        {
                                                            ID = 4,
                                                            Name = "咨询",
                                                            ContentTable = "T_Advisorys",
                                                            TypeTable = "T_AdvisoryTypes"
                                                        }
                                                    }
                                                ,
                                                    {6,
                                                        new NavigateType()
                                                            {
                                                                ID = 6,
                                                                Name = "友情链接",
                                                                ContentTable = "T_Links",
                                                                TypeTable = "T_LinkTypes"
                                                            }
                                                        }
                                                ,
                                                    {7,
                                                        new NavigateType()
                                                            {
                                                                ID = 7,
                                                                Name = "订购",
                                                                ContentTable = "T_Orders",
                                                                TypeTable = "T_OrderTypes"
                                                            }
                                                        }
                                                ,
                                                    {8,
                                                        new NavigateType()
                                                            {
                                                                ID = 8,
                                                                Name = "招聘",
                                                                ContentTable = "T_Jobs",
                                                                TypeTable = "T_JobTypes"
                                                            }
                                                        }
                                                ,
                                                    {9,
                                                        new NavigateType()
                                                            {
                                                                ID = 9,
                                                                Name = "简历",
                                                                ContentTable = "T_Resumes",
                                                                TypeTable = "T_ResumeTypes"
                                                            }
                                                        }
                                                ,
                                                    {11,
                                                        new NavigateType()
                                                            {
                                                                ID = 11,
                                                                Name = "问卷投票",
                                                                ContentTable = "T_Questionnaires",
                                                                TypeTable = "T_QuestionnaireTypes"
                                                            }
                                                        }
                                                ,
                                                    {12,
                                                        new NavigateType()
                                                            {
                                                              ID = 12,
                                                              Name = "虚拟数据",
                                                              ContentTable = "T_Virtuals",
                                                              TypeTable = "T_VirtualTypes"
                                                            }
                                                        }
                                                };

        /// <summary>
        /// Returns the shared instance itself, not a copy, so setting a property on the result
        /// changes it for every later caller. An id with no entry, such as 5, gives null.
        /// </summary>
        public static NavigateType Create(int id)
        {
            NavigateType matchType = null;
            if (types.TryGetValue(id, out matchType))
            {
                return matchType;
            }
            return null;
        }

        /// <summary>
        /// 返回所有栏目
        /// </summary>
        /// <returns></returns>
        public static List<NavigateType> AllTypes()
        {
            // Builds a new list on each call, filled with the shared instances in the dictionary's
            // enumeration order.
            List<NavigateType> ss = new List<NavigateType>();
            foreach (KeyValuePair<int, NavigateType> kvp in types)
            {
                ss.Add(kvp.Value);
            }

            return ss;
        }

        /// <summary>
        /// 返回文件对应的文件保存位置
        /// </summary>
        /// <param name="option">保存对象 type：类别 content ： 内容</param>
        /// <param name="colName">列名称</param>
        /// <param name="fileType">类型 图片 非图片</param>
        /// <returns></returns>
        public string FileSaveFloter(SitePublicEnum.Model option, string colName, string fileType)
        {
            // The tag stays -1 unless the current visit is 微信数据. Then it is read from the
            // FieldDiffTag request value, defaulting to 5 when missing or not numeric. Only a tag
            // of 2 selects the WeChat image folder below.
            int diffFieldTag = -1;
            SitePublicEnum.DeviceDataType diviceType = (SitePublicEnum.DeviceDataType)SolteVex.Site.Cache.CachePage.CurrentVisitDevice;
             if (diviceType == SitePublicEnum.DeviceDataType.微信数据)
            {                
              // Uses HttpContext.Current, so this branch needs a live HTTP request; outside one,
              // Current is null and the access throws.
              diffFieldTag = _Convert.StrToInt(HttpContext.Current.Request["FieldDiffTag"], 5);
            }
             return FileSaveFloter(option,(SitePublicEnum.DeviceDataType)SolteVex.Site.Cache.CachePage.CurrentVisitDevice, diffFieldTag, colName, fileType);
        }

        /// <summary>
        /// 返回文件对应的文件保存位置
        /// </summary>
        /// <param name="option">保存对象 type：类别 content ： 内容</param>
        /// <param name="colName">列名称</param>
        /// <param name="fileType">类型 图片 非图片</param>
        /// <returns></returns>
        public string FileSaveFloter(SitePublicEnum.Model option, SitePublicEnum.DeviceDataType deviceType,int diffFieldTag, string colName, string fileType)
        {
          
            // TrimStart removes every leading character found in its set, in any order and count,
            // rather than a fixed prefix. M_BigImageUrl becomes BigImageUrl, App_SmallImageUrl
            // becomes SmallImageUrl and W_IndexImage becomes IndexImage, each lowered afterwards.
            // A name that itself starts with M, A, p, W or _ loses those letters too: MainImage
            // ends as ainimage. A null colName throws.
            string cd = colName.TrimStart('M', '_').TrimStart('A', 'p', 'p', '_');
            colName = cd.TrimStart('W', '_').ToLower();
            string floater = string.Empty;

            // A type with no positive ID gets an empty path, and no folder is created.
            if (ID < 1)
                return string.Empty;
            //新闻
            if (ID == 2)
            {
                // For news the file type is ignored. The content model picks a folder by column,
                // and any other model, including type, uses NewsImgs\Types.
                if (option == SitePublicEnum.Model.content)
                {
                    if (colName == "bigimageurl")
                    {
                        floater = @"Private\NewsImgs\Big";
                    }
                    else if (colName == "smallimageurl")
                    {
                        // Small news images from a WeChat visit with tag 2 share
                        // Private\WeiXin\Image with product index and small images. Every other
                        // case keeps them under NewsImgs.
                        if (deviceType == SitePublicEnum.DeviceDataType.微信数据 &&
                            diffFieldTag == 2)
                        {
                            floater = @"Private\WeiXin\Image";
                        }
                        else { floater = @"Private\NewsImgs"; }
                    }
                    else
                    {
                        floater = @"Private\NewsImgs";
                    }
                }
                else
                {
                    floater = @"Private\NewsImgs\Types";
                }
            }
            //产品
            else if (ID == 1)
            {
                // Products split on the exact file-type text: 图片, 图片上传 and 多图上传 count as images.
                // Anything else, including null, goes to ProductFiles or its Types subfolder.
                // Within images the type model is checked before any column, so a type's
                // bigimageurl still lands in ProductImg\Types.
                if (fileType == "图片" || fileType == "图片上传" || fileType == "多图上传")
                {
                    if (option == SitePublicEnum.Model.type)
                    {
                        floater = @"Private\ProductImg\Types";
                    }
                    else if (colName == "bigimageurl")
                    {
                        floater = @"Private\ProductImg\Big";
                    }
                    else if (colName == "indeximage" || colName == "smallimageurl")
                    {
                        if (deviceType == SitePublicEnum.DeviceDataType.微信数据 &&
                            diffFieldTag == 2)
                        {
                            floater = @"Private\WeiXin\Image";
                        }
                        else { floater = @"Private\ProductImg\Small"; }
                    }
                    else if (colName == "fileurl")
                    {
                        // A fileurl column uploaded as an image still goes to ProductFiles, not an
                        // image folder.
                        floater = @"Private\ProductFiles";
                    }
                    else
                    {
                        floater = @"Private\ProductImg\Other";
                    }
                }
                else
                {
                    if (option == SitePublicEnum.Model.type)
                    {
                        floater = @"Private\ProductFiles\Types";
                    }
                    else
                    {
                        floater = @"Private\ProductFiles";
                    }
                }
            }
            //文件
            else if (ID == 3)
            {
                // Unlike products, 多图上传 is not listed here, so a multi-image upload for this kind
                // falls to the non-image branch. Content uploaded with 多图上传 goes to Private\Files.
                if (fileType == "图片" || fileType == "图片上传")
                {
                    if (option == SitePublicEnum.Model.type)
                    {
                        floater = @"Private\FileImgs\Types";
                    }
                    else if (colName == "indeximage")
                    {
                        // Index and detail images of file content go under Files, not FileImgs.
                        floater = @"Private\Files\Small";
                    }
                    else if (colName == "detailimage")
                    {
                        floater = @"Private\Files\Big";
                    }
                    else
                    {
                        floater = @"Private\FileImgs";
                    }
                }
                else
                {
                    if (option == SitePublicEnum.Model.type)
                    {
                        floater = @"Private\Files\Types";
                    }
                    else
                    {
                        floater = @"Private\Files";
                    }
                }
            }
            //友情链接
            else if (ID == 6)
            {
                // IDs 6, 7, 5, 8, 9 and 11 each use one folder regardless of model, column or file
                // type. ID 4 below looks only at the column.
                floater = @"Private\LinkImgs";
            }
            else if (ID == 7)
            {
                floater = @"Private\FileImgs";
            }
            else if (ID == 5)
            {
                floater = @"Private\FileImgs";
            }
            //咨询
            else if (ID == 4)
            {
                if (colName == "bigimageurl")
                {
                    floater = @"Private\FileImgs\Big";
                }
                else if (colName == "smallimageurl")
                {
                    floater = @"Private\FileImgs\Small";
                }
                else
                {
                    floater = @"Private\FileImgs";
                }
            }
            else if (ID == 8)
            {
                floater = @"Private\FileImgs";
            }
            else if (ID == 9)
            {
                floater = @"Private\FileImgs";
            }
            else if (ID == 11)
            {
                floater = @"Private\FileImgs";
            }

            //存储目录

            if (!System.IO.Directory.Exists(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, floater)))
            {
                // The folder is checked and created relative to the application's base directory,
                // but the returned value stays relative. An ID with no branch, such as 12, leaves
                // floater empty, so the check runs against the base directory itself and an empty
                // string comes back. If creation throws, the error is logged and an empty string
                // is returned, which callers must read as no place to save.
                try
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, floater));
                }
                catch (Exception er)
                {
                    SitePublicFunction.RecordError(er);
                    return string.Empty;
                }
            }


            // Returns a relative backslash path such as Private\NewsImgs\Big, without the base
            // directory or a leading separator.
            return floater;
        }
    }
}
