/*
 * Builds an advertisement catalogue by scraping the site's page files and serves it from the
 * cache. InitData reads every file in the application's base directory and pulls each img tag that
 * carries src, group, indentity, title and size into the Images table. It then groups those rows
 * into a type table and a content table and caches all three under fixed keys. GetType and
 * GetContent only filter the cached tables, so they depend on InitData having run, which Create
 * does. Update finds the page holding a given indentity through the cached image table and drops
 * the type and content caches afterwards.
 */
using System;
using System.Data;

namespace SolteVex.Site.Service
{
    public class Advertisement : SolteVex.Site.Service.Base.Service, IDisposable
    {
        private string _AdvertiseTypeName;
        private int _FileSort;
        private int _SonTypeNumber;
        private string _Title;
        private string _ImgView;
        private string _FileSize;
        private string _FilePath;
        private DateTime _EditTime;
        /// <summary>
        /// Set once by _Dispose, so that later calls return at once.
        /// </summary>
        private bool isDispose;
         /// <summary>
        /// 广告类别中文名
        /// </summary>
        public string AdvertiseTypeName
        {
            get
            {
                return this._AdvertiseTypeName;
            }
            set
            {
                this._AdvertiseTypeName = value;
            }
        }
        public int FileSort
        {
            get
            {
                return this._FileSort;
            }
            set
            {
                this._FileSort = value;
            }
        }
        public int SonTypeNumber
        {
            get
            {
                return this._SonTypeNumber;
            }
            set
            {
                this._SonTypeNumber = value;
            }
        }
        public string Title
        {
            get
            {
                return this._Title;
            }
            set
            {
                this._Title = value;
            }
        }
        public string ImgView
        {
            get
            {
                return this._ImgView;
            }
            set
            {
                this._ImgView = value;
            }
        }
        public string FileSize
        {
            get
            {
                return this._FileSize;
            }
            set
            {
                this._FileSize = value;
            }
        }
        /// <summary>
        /// 附件物理地址
        /// </summary>
        public string FilePath
        {
            get
            {
                return this._FilePath;
            }
            set
            {
                this._FilePath = value;
            }
        }
        public DateTime EditTime
        {
            get
            {
                return this._EditTime;
            }
            set
            {
                this._EditTime = value;
            }
        }
        /// <summary>
        /// Rows from the latest scan, one per matched img tag; the same table is cached under
        /// Advertisement.InitData.
        /// </summary>
        private DataTable Images { get; set; }

        /// <summary>
        /// Protected, so instances come from Create, which runs InitData.
        /// </summary>
        protected Advertisement() { }
        /// <summary> 
        /// 创建广告数据访问对象
        /// </summary>
        /// <returns>广告数据访问对象</returns>
        new public static Advertisement Create()
        {
            // InitData's result and message are ignored, so Create returns an instance even when
            // the scan found no tags.
            string erMsg = string.Empty;

            Advertisement ret = new Advertisement();
            ret.InitData(out erMsg);
            return ret;
        }
        /// <summary>
        /// 析构函数
        /// </summary>
        ~Advertisement()
        {
            // The finalizer and Dispose share _Dispose, which only sets the isDispose flag.
            _Dispose();
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public virtual void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
                return;
            isDispose = true;
        }
        public DataTable GetContent(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            // A null or empty cached table yields null. A non-empty condition is a
            // DataTable.Select filter, e.g. "TypeId='2'", whose matches are imported into an empty
            // clone with the same columns. An empty condition returns the cached table itself.
            DataTable oo = Cache.CacheData.Get<DataTable>("Advertisement.InitData.Content");

            if (oo == null || oo.Rows.Count == 0) return null;
            if (!string.IsNullOrEmpty(condition))
            {
                DataRow[] foundRows = oo.Select(condition);
                 DataTable dt = oo.Clone();  
　　            for(int i=0;i<foundRows.Length;i++)  
　　            {  
　　                dt.ImportRow(foundRows[i]);  
　　            }  
　　            return dt;  
            }
            return oo;
        }

        public DataTable GetType(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            // Does the same lookup and filtering as GetContent, over the cached type table.
            DataTable oo = Cache.CacheData.Get<DataTable>("Advertisement.InitData.Type");
            if (oo == null || oo.Rows.Count == 0) return null;
            if (!string.IsNullOrEmpty(condition))
            {
                DataRow[] foundRows = oo.Select(condition);

                DataTable dt = oo.Clone();
                for (int i = 0; i < foundRows.Length; i++)
                {
                    dt.ImportRow(foundRows[i]);
                }
                return dt;
            }
            return oo;
        }
        /// <summary>
        /// 读取
        /// </summary>
        protected bool InitData(out string erMsg)
        {
            erMsg = string.Empty;

            DataTable pages = null;
            DataTable tt = null;

            var root = AppDomain.CurrentDomain.BaseDirectory + "Images/Advertisement";
            // Only files directly in the base directory are scanned, not subfolders, and each file
            // is read whole as text.
            string[] _pages = System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory);

            System.Text.RegularExpressions.Regex _regex2;
            // Matches img tags whose attributes appear in the order src, group, indentity, title,
            // size, ignoring case; other text may lie between them.
            _regex2 = new System.Text.RegularExpressions.Regex(@"<\s*img\s+src.*?group.*?indentity.*?title.*?size.*?>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            Images = new DataTable();
            Images.Columns.Add("page", Type.GetType("System.String"));
            Images.Columns.Add("group", Type.GetType("System.String"));
            Images.Columns.Add("indentity", Type.GetType("System.String"));
            Images.Columns.Add("title", Type.GetType("System.String"));
            Images.Columns.Add("size", Type.GetType("System.String"));
            Images.Columns.Add("href", Type.GetType("System.String"));
            Images.Columns.Add("order", Type.GetType("System.String"));
            Images.Columns.Add("src", Type.GetType("System.String"));



            string s = string.Empty;
            string name = string.Empty;
            int str = 0;
            string val = string.Empty;
            bool bl = false;
            foreach (string src in _pages)
            {
                s = System.IO.File.ReadAllText(src);
                var matchs = _regex2.Matches(s);
                foreach (System.Text.RegularExpressions.Match mat in matchs)
                {
                    name = string.Empty;
                    str = 0;
                    val = string.Empty;
                    bl = false;
                    DataRow dr = Images.NewRow();
                    dr["page"] = src;
                    var val2 = mat.Value;
                    // A hand-written scanner: characters build up in val, '=' turns val into the
                    // attribute name, and the second quote stores val under that name. A space
                    // outside quotes sets bl, so the next character starts a new token. E.g. in
                    // <img src="/a.jpg" group="g1">, "<img" is dropped at the space, "src" becomes
                    // the name at '=', and "/a.jpg" is stored at the closing quote.
                    for (int i = 0; i < val2.Length; i++)
                    {
                        var c = val2[i];
                        switch (c)
                        {
                            case '=':
                                name = val;
                                val = "";
                                break;
                            case '"':
                                str++;
                                if (str == 2)
                                {
                                    // Only the listed attributes are stored. The href column never
                                    // comes from the tag; it is a 50px thumbnail img built from
                                    // src.
                                    if (",src,group,indentity,title,size,order,".Contains("," + name + ","))
                                    {
                                        dr[name] = val;
                                        if (",src,".Contains("," + name + ","))
                                        {
                                            dr["href"] = "<img src='../.." + val + "' width='50px' height='50px'/>";
                                        }
                                    }
                                    str = 0;
                                }
                                val = "";
                                break;
                            case ' ':
                                if (str == 0)
                                    bl = true;
                                else
                                {
                                    if (bl) { val = ""; bl = false; }
                                    val += c.ToString();
                                }
                                break;
                            default:
                                if (bl) { val = ""; bl = false; }
                                val += c.ToString();
                                break;
                        }
                    }
                    Images.Rows.Add(dr);
                }

            }
            // The image table is cached, with 180 as the duration argument, before the empty
            // check. An empty scan is therefore cached too, and the method returns false without
            // building the type and content tables.
            Images.AcceptChanges();
            Cache.CacheData.Set("Advertisement.InitData", Images, 180);
            if (Images == null || Images.Rows.Count == 0) return false;
            //显示图片类型



            pages = new DataTable();
            pages.Columns.Add("Id", Type.GetType("System.String"));
            pages.Columns.Add("Name", Type.GetType("System.String"));
            pages.Columns.Add("ParentId", Type.GetType("System.String"));
            pages.Columns.Add("Order", Type.GetType("System.String"));
            pages.AcceptChanges();

            tt = new DataTable();
            tt.Columns.Add("Id", Type.GetType("System.String"));
            tt.Columns.Add("TypeId", Type.GetType("System.String"));
            tt.Columns.Add("title", Type.GetType("System.String"));
            tt.Columns.Add("size", Type.GetType("System.String"));
            tt.Columns.Add("href", Type.GetType("System.String"));
            tt.Columns.Add("order", Type.GetType("System.String"));
            tt.Columns.Add("src", Type.GetType("System.String"));
            tt.AcceptChanges();

            DataRow d1 = null;
            DataRow d2 = null;
            int p1 = 0;
            int p2 = 0;
            // Sorting by page, then group (as strings), puts each group's images together, which
            // the single pass below needs in order to open a new type exactly when the page or
            // group changes.
            Images.DefaultView.Sort = "page,group";
            string gname = string.Empty;
            string pname = string.Empty;
            // E.g. the sorted rows (a.aspx,g1), (a.aspx,g1), (a.aspx,g2), (b.aspx,g1) give type
            // Ids 1, 2, 3 and content rows with typeid 1, 1, 2, 3; the same group name on another
            // page gets its own type.
            foreach (DataRow row in Images.DefaultView.ToTable().Rows)
            {
                d2 = tt.NewRow();
                if (pname == row["page"].ToString())
                {
                    if (gname != row["group"].ToString())
                    {
                        // A type row takes its ParentId and Order from the first image of its
                        // group.
                        d1 = pages.NewRow();
                        p1++;
                        d1["Id"] = p1;
                        d1["Name"] = row["group"];
                        d1["ParentId"] = row["indentity"];
                        d1["Order"] = row["order"];
                        pages.Rows.Add(d1);
                        gname = row["group"].ToString();
                    }

                    p2++;
                    d2["Id"] = p2;
                    // The column is declared as TypeId; the DataRow string indexer matches column
                    // names case-insensitively when there is no exact match.
                    d2["typeid"] = p1;
                    d2["title"] = row["title"];
                    d2["src"] = row["src"];
                    d2["size"] = row["size"];
                    d2["href"] = row["href"];
                    d2["order"] = row["order"];

                    tt.Rows.Add(d2);
                }
                else
                {

                    // The first row always lands here, because pname starts empty. A page change
                    // always opens a new type and resets the group tracking.
                    d1 = pages.NewRow();
                    p1++;
                    d1["Id"] = p1;
                    d1["Name"] = row["group"];
                    d1["ParentId"] = row["indentity"];
                    d1["Order"] = row["order"];
                    pages.Rows.Add(d1);
                    pname = row["page"].ToString();
                    gname = row["group"].ToString();
                    p2++;
                    d2["Id"] = p2;
                    d2["typeid"] = p1;
                    d2["title"] = row["title"];
                    d2["src"] = row["src"];
                    d2["size"] = row["size"];
                    d2["href"] = row["href"];
                    d2["order"] = row["order"];
                    tt.Rows.Add(d2);
                }
            }
            pages.AcceptChanges();
            tt.AcceptChanges();

            // Stored with 300 as the duration argument, under the keys that GetType and GetContent
            // read.
            Cache.CacheData.Set("Advertisement.InitData.Type", pages, 300);
            Cache.CacheData.Set("Advertisement.InitData.Content", tt, 300);

            _regex2 = null;
            return true;
        }

        /// <summary>
        /// 更改ImageURL
        /// </summary>
        public bool Update(string group, string indentity, string src, string title, string href, int order, out string erMsg)
        {
            erMsg = string.Empty;
            // Matches an anchor that wraps an img whose first attributes are group and indentity
            // with the given values, running to the last </a> because the final part is greedy.
            string p = "<\\s*a[\\s\\S]*?<\\s*img\\s+group\\s*=\\s*\"" + group + "\"\\s+indentity\\s*=\\s*\"" + indentity + "\"[\\s\\S]*</a>";
            System.Text.RegularExpressions.Regex _reg2;
            _reg2 = new System.Text.RegularExpressions.Regex(p, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            try
            {
                string page = string.Empty;
                // The page path comes from the cached image table; if that table is missing or
                // empty, InitData rescans the files and the lookup is tried once more.
                var pp = Cache.CacheData.Get<DataTable>("Advertisement.InitData");
                if (pp == null || pp.Rows.Count == 0)
                {
                    InitData(out erMsg);
                    pp = Cache.CacheData.Get<DataTable>("Advertisement.InitData");
                    if (pp == null || pp.Rows.Count == 0)
                    {
                        erMsg = "无效的数据";
                        return false;
                    }

                }
                // Single quotes in indentity are doubled so the value stays one string literal in
                // the Select filter, e.g. ab'c becomes 'ab''c'.
                DataRow[] rows = pp.Select("indentity='" + (indentity ?? string.Empty).Replace("'", "''") + "'");
                if (rows != null && rows.Length > 0)
                {
                    page = rows[0]["page"].ToString();
                }
                if (string.IsNullOrEmpty(page))
                {
                    erMsg = "无效的参数";
                    return false;
                }

                string s = System.IO.File.ReadAllText(page);
                var mat = _reg2.Matches(s);

                // More than one matching anchor on the page is rejected. With no match, mat[0]
                // throws, and the catch block returns false.
                if (mat.Count > 1)
                {
                    erMsg = "同一页面img标签属性错误";
                    return false;
                }

                string str = System.Text.RegularExpressions.Regex.Replace(mat[0].Value, "group\\s*=\\s\\\".*?\\\"", "group=\"" + group + "\"");
                str = System.Text.RegularExpressions.Regex.Replace(str, "indentity\\s*=\\s\\\".*?\\\"", "indentity=\"" + indentity + "\"");
                str = System.Text.RegularExpressions.Regex.Replace(str, "title\\s*=\\s\\\".*?\\\"", "title=\"" + title + "\"");
                str = System.Text.RegularExpressions.Regex.Replace(str, "src\\s*=\\s\\\".*?\\\"", "src=\"" + src + "\"");
                str = System.Text.RegularExpressions.Regex.Replace(str, "href\\s*=\\s\\\".*?\\\"", "href=\"" + href + "\"");
            }
            catch (Exception e)
            {
                // The full exception text goes back in erMsg and is also passed to RecordError.
                erMsg = e.ToString();
                Business.SitePublicFunction.RecordError(e);
                return false;
            }
            _reg2 = null;
            // Once these caches are removed, GetType and GetContent find nothing until InitData
            // runs again, for example through Create.
            Cache.CacheData.Remove("Advertisement.InitData.Type");
            Cache.CacheData.Remove("Advertisement.InitData.Content");
            return true;
        }

        public override bool VerifyAdd(out string erMsg)
        {
            // The base class's add and update checks are not supported here; calling either one
            // throws.
            throw new NotSupportedException();
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            throw new NotSupportedException();
        }
    }
}
