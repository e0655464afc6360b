/*
 * Static helpers for the desktop client, covering WinForms UI tweaks, SQLite paging and lookup
 * queries, file, FTP and image utilities, input checks, and the lifecycle of a local web server
 * process. The methods share a few static values: last_port (the port that server listens on),
 * m_Key (the key for signing and encrypting), isSelected, and the login state held in
 * PublicValue.currentLoginedUser. Initialize_Port must run after a user is logged in and before
 * ViewInBrowser or ClientSiteDataManager, because those methods build the server arguments and
 * localhost URLs from last_port. ClientSiteDataManager builds signed admin URLs from m_Key, the
 * current time and user lists gathered by get_site_owner_list and get_site_user_list. WebAutoLogin
 * reverses a similar scheme, using the key from GetCallCert, a timestamp and an MD5 signature.
 */
using SolteVex.MessageClient;
using System;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Data;
using System.Windows.Forms;
using Shove.Database;
using System.IO;
using System.Xml;
using Shove;
using TelviRen.SkinHelper;
using System.Drawing.Drawing2D;
using System.Drawing;
using SolteVex.Properties;


namespace SolteVex
{
    partial class PublicFunction
    {
        /// <summary>
        /// Native WinINet call used only by ClientNetWorkIsConnected; the out flags are discarded
        /// and only the boolean result is used.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);  
        #region static field

        /// <summary>
        /// 是否是已选择列表
        /// </summary>
        private static bool isSelected = false;

        /// <summary>
        /// 是否是已选择列表
        /// </summary>
        public static bool IsSelected
        {
            // Backed by a single static field, so every form in the process reads and writes the
            // same value; nothing synchronizes access.
            get { return isSelected; }
            set { isSelected = value; }
        }
        #endregion

        #region field
        /// <summary>
        /// Shared key for EncryptSES, the MD5 signatures in ClientSiteDataManager and the
        /// Decrypt3DES call in WebAutoLogin. Any signature or ciphertext made here can only be
        /// checked or reversed with the same value.
        /// </summary>
        public static string m_Key = "<TRIPLE_DES_KEY>";

        #endregion

        /// <summary>
        /// Port of the local web server; ViewInBrowser passes it to the server process and
        /// ClientSiteDataManager embeds it in localhost URLs and signatures, so it must not change
        /// between starting the server and building URLs.
        /// </summary>
        public static int last_port = 12543;
        /// 初始化记录Port
        public static void Initialize_Port() {
            // Reads PublicValue.currentLoginedUser, so a user must already be logged in. The user
            // ID becomes the port when it is 10000 to 65534; for example, ID 23456 gives port
            // 23456.
            last_port = Shove._Convert.StrToInt(PublicValue.currentLoginedUser.ID.ToString(), -1);
            // IDs outside that range would be reserved ports (below 10000) or invalid ones (65535
            // and up), so a random port from 10000 to 14999 is used instead, e.g. ID 500 gives
            // 10000 plus a value from 0 to 4999.
            if (PublicValue.currentLoginedUser.ID >= 65535 || PublicValue.currentLoginedUser.ID < 10000) {
                System.Random rd = new Random();
                last_port = 10000 + rd.Next(0,5000);
            }
        }

        /// <summary>
        /// Probes random ports on the loopback address until one refuses a TCP connection, and
        /// returns that port. A refused connection suggests nothing is listening there right now.
        /// </summary>
        public static int GetNoUsedPort()
        {
            int port = 0;
            bool runServer = true;
            // The loop ends only when a connect attempt leaves the socket unconnected. A
            // successful connect means the port is taken, so another random port is tried.
            while (runServer)
            {
                Random rd = new Random();
                // Random.Next excludes the upper bound, so candidates range from 10000 to 65534.
                port = rd.Next(10000, 65535);
                //端口查询
                IPEndPoint point = new IPEndPoint(IPAddress.Parse("127.0.0.1"), port);
                Socket socket = null;
                try
                {
                    socket = new Socket(point.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    socket.Connect(point);
                    // Reaching here means Connect succeeded, so Connected is true and the loop
                    // continues with a new port.
                    runServer = socket.Connected;
                }
                catch (SocketException ex)
                {
                    // A refused connection lands here with Connected false, which ends the loop
                    // and keeps the current port.
                    runServer = socket.Connected;
                }
                catch (Exception ex) { ;}
                finally
                {
                    if (socket != null)
                    {
                        // The probe socket is always closed, whether or not the connect succeeded,
                        // so no handle is kept for the returned port.
                        socket.Close();
                    }
                    if (point != null)
                    {
                        point = null;
                    }
                    if (rd != null)
                    {
                        rd = null;
                    }
                }
            }
            
            return port;
        }

        /// <summary>
        /// Kills every process named SolteVex.WebServer, whichever site it serves; ViewInBrowser
        /// starts that process.
        /// </summary>
        public static void StopWebServer()
        {
            System.Diagnostics.Process[] p = System.Diagnostics.Process.GetProcessesByName("SolteVex.WebServer");
            if (p.Length > 0)
            {
                for (int i = 0; i < p.Length; i++)
                {
                    p[i].Kill();
                }
            }
        }

        /// <summary>
        /// 根据文件后缀判断文件类型
        /// </summary>
        /// <param name="suffix">文件后缀,包含.号</param>
        /// <returns>asp.net能识别的文件类型</returns>
        public static string GetFileType(string suffix)
        {
            string type = "";
            // Matching is case-insensitive, so ".ASPX" and ".aspx" both give "WebForm". The suffix
            // must include the leading dot.
            switch (suffix.ToLower())
            {
                case ".aspx":
                    type = "WebForm"; break;
                case ".css":
                    type = "StyleSheet"; break;
                case ".js":
                    type = "Script"; break;
                case ".html":
                    type = "HtmlPage"; break;
                case ".htm":
                    type = "HtmlPage"; break;
                case ".xml":
                    type = "Xml"; break;
                case ".txt":
                    type = "Text"; break;
                case ".ascx":
                    type = "Ascx"; break;
                case ".sql":
                    type = "SQL"; break;
                case ".config":
                    type = "WebConfiguration"; break;
                case ".dll":
                    type = "Dll"; break;
                case ".cs":
                    type = "Cs"; break;
                case ".swf":
                    type = "Swf"; break;
                default:
                    break;
            }
            // Only suffixes not listed in the switch reach the image and video checks.
            if (type == "")
            {
                // The check is a substring search in one concatenated list, so ".png" matches
                // because ".png" appears inside the list text.
                if (".jpg.jpeg.png.gif.bmp.ico".Contains(suffix.ToLower()))
                {
                    type = "Image";
                }
                else if (".avi.asf.rm.wmv.rmvb.flv.mp3.mp4".Contains(suffix.ToLower()))
                {
                    type = "Video";
                }
                else
                {
                    // "NoKnown" is the catch-all returned for any suffix not recognised above.
                    type = "NoKnown";
                }
            }
            return type;
        }

        /// <summary>
        /// 分割字段定义
        /// </summary>
        /// <param name="input">CREATE TALBE SQL语句中的字段定义部分语句</param>
        /// <returns>字段定义数组,每一项由"字段名 数据类型名"的形式组成,数据长度如果有,则被一个空格分隔</returns>
        public static string[] SplitParameters(string input)
        {
            // Keeps only the text between the first "(" and the last ")" of the CREATE TABLE
            // statement, i.e. the column definition list.
            input = input.Substring(input.IndexOf("(") + 1);
            input = input.Substring(0, input.LastIndexOf(")"));
            // Each comma-separated piece is treated as one column definition. For example, "([Id]
            // integer PRIMARY KEY AUTOINCREMENT, [Name] varchar(50) NOT NULL)" yields two pieces.
            string[] para = input.Split(',');
            if (para == null || para.Length < 1)
            {
                return null;
            }
            for (int i = 0; i < para.Length; i++)
            {
                // Each definition is rewritten as "name type length autoinc key notnull". The
                // example above gives "Id integer 0 1 1 0" and "Name varchar 50 0 0 1".
                para[i] = FilterLengthDescription(para[i]);
            }
            return para;
        }

        /// <summary>
        /// Turns one column definition into six space-separated tokens: name, type, declared length
        /// (0 if none), then three 0/1 flags for AUTOINCREMENT, PRIMARY KEY and NOT NULL.
        /// </summary>
        public static string FilterLengthDescription(string input)
        {
            input = input.Replace("\r\n", "");
            // The flags are keyword searches on the upper-cased text, so keyword case in the SQL
            // does not matter. AUTOINCREMENT and NOT NULL need a leading space.
            bool autoIncrement = input.ToUpper().Contains(" AUTOINCREMENT");
            bool iskey = input.ToUpper().Contains("PRIMARY KEY");
            // Although the variable is named isnull, it becomes true when " NOT NULL" is present.
            // The last token is therefore 1 for NOT NULL columns.
            bool isnull = input.ToUpper().Contains(" NOT NULL");

            string[] a = input.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // A definition with fewer than two words has no name-and-type pair and maps to an
            // empty string.
            if (a == null || a.Length < 2)
            {
                return "";
            }
            if (a[0].StartsWith("["))
            {
                // Removes the first and last characters of a bracketed name, so "[Name]" becomes
                // "Name".
                a[0] = a[0].Substring(1, a[0].Length - 2);
            }
            int length = 0;
            if (a[1].Contains("("))
            {
                // For "varchar(50)", s becomes "(50)", the trim below leaves "50", and the type is
                // cut back to "varchar". int.Parse throws if the parentheses hold anything other
                // than one integer.
                string s = a[1].Substring(a[1].IndexOf("("));
                s = s.Substring(1, s.Length - 2);
                length = int.Parse(s);
                a[1] = a[1].Substring(0, a[1].IndexOf("("));
            }

            return a[0] + " " + a[1] + " " + length.ToString() + " " + (autoIncrement ? "1" : "0") + " " + (iskey ? "1" : "0") + " " + (isnull ? "1" : "0");
        }

        /// <summary>
        /// 读取web config数据库连接配置（暂时用于MSDE）
        /// </summary>
        /// <param name="ConfigFileName"></param>
        /// <returns></returns>
        public static string GetWebConfigValue(string ConfigFileName)
        {
            XmlDocument doc = new XmlDocument();
            // Turning off the resolver stops the loader from fetching external DTDs or entities
            // referenced by the file.
            doc.XmlResolver = null;
            try
            {
                // The folder path and the file name are joined with a backslash, so ConfigFileName
                // must be a directory without a trailing separator.
                doc.Load(ConfigFileName + "\\Web.config");
            }
            catch (FileNotFoundException e)
            {
                // Only a missing file is wrapped in a clearer exception; other load errors, such
                // as malformed XML, propagate unchanged.
                throw new Exception("No configuration file found.", e);
            }

            XmlNode node = doc.SelectSingleNode("//appSettings");
            if (node == null)
            {
                throw new System.InvalidOperationException("appSettings section not found in config file.");
            }

            string ConnectionString = "";
            string DataProvider = "";

            try
            {
                XmlElement elem;
                // The XPath starts with "//", so this search covers the whole document, not just
                // the appSettings node found above.
                elem = (XmlElement)node.SelectSingleNode(string.Format("//add[@key='{0}']", "ConnectionString"));
                if (elem != null)
                {
                    ConnectionString = elem.GetAttribute("value");
                }

                elem = (XmlElement)node.SelectSingleNode(string.Format("//add[@key='{0}']", "DataProvider"));
                if (elem != null)
                {
                    DataProvider = elem.GetAttribute("value");
                }
                if (DataProvider.ToLower() == "sqlite")
                {
                    // For SQLite the configured value is a file name relative to App_Data. For
                    // example, folder "C:\site" and value "data.db" give
                    // "C:\site\App_Data\data.db".
                    ConnectionString = ConfigFileName + "\\App_Data\\" + ConnectionString;
                }

            }
            catch { }
            // Any failure during lookup is swallowed, so the result may be empty or lack the
            // App_Data prefix.
            return ConnectionString;
        }

        /// <summary>
        /// 方法名：GetCurrPageTable
        /// 功   能：获取某一页的数据
        /// 访问级别：本地访问 
        /// 参数说明：
        ///   [in] dt                ：要进行分页的datatable
        ///   [in] PageIndex         ：当前页
        ///   [in] PageSize          ：每一页记录数
        /// 返回结果：某一页的datatable
        /// </summary>
        public static DataTable GetCurrPageTable(DataTable dt, int PageIndex, int PageSize)
        {
            //第一页直接返回
            if (PageIndex == 0)
                return dt;

            // Clone copies only the schema, so the new table has the same columns and no rows.
            DataTable NewTable = dt.Clone();

            //计算开始记录行
            int rowbegin = (PageIndex - 1) * PageSize;
            //计算结束记录行
            int rowend = PageIndex * PageSize;

            // Pages are 1-based. With 25 rows and PageSize 10, PageIndex 3 gives rows 20 to 24,
            // and PageIndex 4 starts at 30, so an empty table is returned.
            if (rowbegin >= dt.Rows.Count)
                return NewTable;

            // Clamps the last page. In the example above, rowend 30 drops to 25, so only five rows
            // are copied.
            if (rowend > dt.Rows.Count)
                rowend = dt.Rows.Count;

            //复制行
            for (int i = rowbegin; i <= rowend - 1; i++)
            {
                DataRow newRow = NewTable.NewRow();
                DataRow oldRow = dt.Rows[i];
                //复制列
                foreach (DataColumn col in dt.Columns)
                {
                    // Values are copied column by column into a new row, because a DataRow that
                    // already belongs to dt cannot be added to another table.
                    newRow[col.ColumnName] = oldRow[col.ColumnName];
                }
                NewTable.Rows.Add(newRow);
            }
            return NewTable;
        }
        /// <summary>
        /// Sets first/previous/next/last links from a 1-based current page. Backward links are off
        /// on page 1, forward links are off on the last page, and all four are off when there is
        /// one page or none.
        /// </summary>
        public static void PageEnable(int _totolPages, int _currPage, LinkLabel lnkFirst, LinkLabel lnkPrev, LinkLabel lnkNext, LinkLabel lnkLast)
        {
            if (_totolPages > 0)//有数据
            {
                if (_totolPages != 1) //数据超过1页
                {
                    //如果当前是首页 
                    if (_currPage == 1)
                    {
                        lnkPrev.Enabled = false;
                        lnkFirst.Enabled = false;
                    }
                    else//否则上一页可以按
                    {
                        lnkPrev.Enabled = true;
                        lnkFirst.Enabled = true;
                    }
                    //如果当前是末页
                    if (_currPage == _totolPages)
                    {
                        lnkNext.Enabled = false;
                        lnkLast.Enabled = false;
                    }
                    else //否则下一页可以按
                    {
                        lnkNext.Enabled = true;
                        lnkLast.Enabled = true;
                    }
                }
                else//数据只有1页
                {
                    lnkPrev.Enabled = false;
                    lnkNext.Enabled = false;
                    lnkFirst.Enabled = false;
                    lnkLast.Enabled = false;
                }
            }
            else
            {
                lnkFirst.Enabled = false;
                lnkPrev.Enabled = false;
                lnkNext.Enabled = false;
                lnkLast.Enabled = false;
            }
        }
        /// <summary>
        /// 获取总行数
        /// </summary>
        /// <returns></returns>
        public static int GetCount(string tableName, string dataPath, string condition)
        {
            int ret = 0;
            // Counts by fetching every matching Id and counting the rows. An empty condition means
            // no WHERE clause; otherwise the condition is inserted as raw SQL.
            DataTable dt = SQLite.Select(SQLite.BuildConnectString(dataPath), "select [Id] from " + tableName + (condition == "" ? "" : " where " + condition));
            if (dt != null && dt.Rows.Count > 0)
            {
                ret = dt.Rows.Count;
            }
            return ret;
        }

        /// <summary>
        /// 获取数据库列表
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dataPath"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public static DataTable GetTableData(string tableName, string dataPath, int pageSize, int pageIndex, string condition, string order)
        {
            // V_Tables lists which columns of the table are shown (isshow = 1) and their display
            // aliases. Single quotes in the table name are doubled for this literal only.
            DataTable dt = SQLite.Select(SQLite.BuildConnectString(dataPath), "select ColumnName,ColumnAliasName from V_Tables where [Name] = '" + (tableName == null ? null : tableName.Replace("'", "''")) + "' and isshow = 1 ");
            string sql = "select ";
            // Builds "select [Col] as 'Alias', ..." with a comma after every column except the
            // last.
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    if (i == dt.Rows.Count - 1)
                    {
                        sql += "[" + dr["ColumnName"].ToString() + "]" + " as '" + dr["ColumnAliasName"].ToString() + "'";
                    }
                    else
                    {
                        sql += "[" + dr["ColumnName"].ToString() + "]" + " as '" + dr["ColumnAliasName"].ToString() + "',";
                    }
                }
            }
            // The table name, condition and order are appended verbatim, so order must carry its
            // own "order by" keyword.
            sql += " from " + tableName;
            if (condition != "")
                sql += " where " + condition;
            if (order != "")
                sql += " " + order;
            // SQLite LIMIT takes offset then count; pageIndex is 1-based, so page 2 with size 20
            // gives "limit 20,20".
            sql += " limit " + ((pageIndex - 1) * pageSize).ToString() + "," + pageSize.ToString();
            dt = SQLite.Select(SQLite.BuildConnectString(dataPath), sql);
            return dt;
        }

        /// <summary>
        /// Selects the first item whose value equals the given string and leaves the selection
        /// unchanged if none match. Every item must be a ListItem, as FillCombox adds, because
        /// foreach casts each one.
        /// </summary>
        public static void BindCombox(ComboBox cb, string value)
        {
            //绑定父节点
            foreach (System.Web.UI.WebControls.ListItem li in cb.Items)
            {
                if (li.Value == value)
                {
                    cb.SelectedItem = li;
                    break;
                }
            }

        }
        /// <summary>
        /// 仅绑定顶级节点
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="dt"></param>
        /// <param name="textname"></param>
        /// <param name="valuename"></param>
        /// <param name="parentname"></param>
        /// <param name="topvalue"></param>
        public static void FillCombox(ComboBox cb, DataTable dt, string textname, string valuename, string parentname, Int32 topvalue)
        {
            // The combo is rebuilt from scratch, starting with a "-1" placeholder item that
            // BindCombox can select when nothing else matches.
            cb.Items.Clear();
            System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem();
            //绑定父节点
            li.Text = "请选择";
            li.Value = "-1";
            cb.Items.Add(li);
            if (dt != null && dt.Rows.Count > 0)
            {
                //t_category_type_table 表 种类
                DataRow[] MainRows = dt.Select(parentname + "=" + topvalue.ToString());
                if (MainRows != null && MainRows.Length > 0)
                {
                    foreach (DataRow drpar in MainRows)
                    {
                        li = new System.Web.UI.WebControls.ListItem();
                        li.Text = drpar[textname].ToString();
                        li.Value = drpar[valuename].ToString();
                        cb.Items.Add(li);

                        //递归绑定子节点
                        GetRows(cb, dt, drpar[valuename].ToString(), textname, valuename, parentname, 1);
                    }
                }
            }
        }

        /// <summary>
        /// 递归循环绑定子节点
        /// </summary>
        /// <param name="_tableName"></param>
        /// <param name="parentId"></param>
        /// <param name="textname"></param>
        /// <param name="valuename"></param>
        /// <param name="parentname"></param>
        /// <param name="level"></param>
        private static void GetRows(ComboBox cb, DataTable dt, string parentId, string textname, string valuename, string parentname, int level)
        {
            // Indentation is one full-width space per level, so children show one indent and
            // grandchildren two.
            string chkstr = "".PadLeft(level, '　');
            level++;
            System.Web.UI.WebControls.ListItem li;
            //t_category_type_table 表 种类
            DataRow[] ChildRows = dt.Select(parentname + "=" + parentId);
            if (ChildRows != null && ChildRows.Length > 0)
            {
                foreach (DataRow drChild in ChildRows)
                {
                    li = new System.Web.UI.WebControls.ListItem();
                    li.Text = chkstr + drChild[textname].ToString();
                    li.Value = drChild[valuename].ToString();
                    cb.Items.Add(li);

                    //递归绑定子节点
                    GetRows(cb, dt, drChild[valuename].ToString(), textname, valuename, parentname, level);

                }


            }
        }

        public static bool CheckisExists(string tableName, string dataPath, string condition)
        {
            // Unlike GetCount, the WHERE clause is always added, so condition must not be empty.
            DataTable dt = SQLite.Select(SQLite.BuildConnectString(dataPath), "select [Id] from " + tableName + " where " + condition);
            if (dt != null && dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resets a shared error flag, copies the tree, then returns that flag. A return of true
        /// means at least one directory failed to copy.
        /// </summary>
        public static bool CopyDirectorySecurity(String strFromPath, String strToPath)
        {
            // The flag is static in AppConfig and only ever set inside CopyDirectory, so it must
            // be cleared before each copy or an earlier failure would carry over.
            AppConfig.Site_Update_Is_File_Copy_Error = false;
            CopyDirectory(strFromPath, strToPath);
            return AppConfig.Site_Update_Is_File_Copy_Error;
        }

        private static void CopyDirectory(String strFromPath, String strToPath)
        {
            try
            {
                if (!Directory.Exists(strToPath))
                {
                    Directory.CreateDirectory(strToPath);
                }

                // strToPath is created before the copy, and existing target files are overwritten.
                String strFolderName = strFromPath.Substring(strFromPath.LastIndexOf("\\") + 1, strFromPath.Length - strFromPath.LastIndexOf("\\") - 1);

                String[] strFiles = Directory.GetFiles(strFromPath); //拷贝文件
                for (int i = 0; i < strFiles.Length; i++)
                {
                    String strFileName = Path.GetFileName(strFiles[i]);
                    // The third argument allows overwrite, so existing files in the target are
                    // replaced.
                    File.Copy(strFiles[i], strToPath + "\\" + strFileName, true);
                }
                DirectoryInfo dirInfo = new DirectoryInfo(strFromPath);

                DirectoryInfo[] ZiPath = dirInfo.GetDirectories();  //递归拷贝子目录.
                for (int j = 0; j < ZiPath.Length; j++)
                {
                    //判断文件夹是svn,跳过
                    if (ZiPath[j].Name == ".svn" || ZiPath[j].Name == "Temporary")//svn/临时目录不拷贝
                    {
                        continue;
                    }
                    String strPath = strFromPath + "\\" + ZiPath[j].Name;
                    // The last path segment is just the subdirectory name; for example, "C:\a\img"
                    // is copied to strToPath + "\img".
                    String strSecondPath = strPath.Substring(strPath.LastIndexOf("\\") + 1, strPath.Length - strPath.LastIndexOf("\\") - 1);

                    if (!Directory.Exists(strToPath + "\\" + strSecondPath))
                    {
                        Directory.CreateDirectory(strToPath + "\\" + strSecondPath);
                    }
                    CopyDirectory(strPath, strToPath + "\\" + strSecondPath);
                }
            }
            catch
            {
                // An exception stops the rest of this directory's work but is caught here, so the
                // parent call goes on with its other subdirectories.
                AppConfig.Site_Update_Is_File_Copy_Error = true;
            }
        }

        /// <summary>
        /// Empties the given directory but leaves the directory itself in place.
        /// </summary>
        public static void DeleteDirectory(System.IO.DirectoryInfo path)
        {
            //递归删除整个文件夹
            //先删除文件夹里的文件和子目录里的文件
            foreach (System.IO.DirectoryInfo dir in path.GetDirectories())
            {
                // Each subdirectory is emptied before it is deleted, because
                // DirectoryInfo.Delete() without the recursive flag fails on a non-empty folder.
                DeleteDirectory(dir);
                dir.Delete();
            }
            foreach (System.IO.FileInfo file in path.GetFiles())
            {
                file.Delete();
            }
        }

        /// <summary>
        /// 获得有未读的通知数目
        /// </summary> 
        public static int GetNotifyCount()
        {
            int WindowCount = 0;
            // Adds the unread, undeleted counts of the two notification tables. The {0}
            // placeholder is replaced by an empty string, so formatting only leaves whitespace in
            // the query.
            string sql = String.Format("Select sum(count) FROM (select count(1) as count {0}\r\n            from t_app_notifys where `IsDel` = 0 and `IsRead` = 0 UNION ALL{0}\r\n            select count(1) as count from t_notifys where `IsDel` = 0 and `IsRead` = 0)", "");
            WindowCount = SQLiteHelper.ExecuteScalar(sql, PublicValue.currentLoginedUser.ID);
            // Negative results are reported as zero.
            return WindowCount < 0 ? 0 : WindowCount;
        }

        /// <summary>
        /// 格式化申请列表数据 将人员身份id替换成人员身份名称
        /// </summary>
        /// <returns></returns>
        public static string GetUserIdentity(short identity)
        {
            string iden = "";
            switch (identity)
            {
                // Maps identity codes 1 to 4 to display labels; any other code gives the "unknown"
                // label.
                case 1: iden = "软件注册者"; break;
                case 2: iden = "软件使用者"; break;
                case 3: iden = "网站拥有者"; break;
                case 4: iden = "网站使用者"; break;
                default: iden = "未知"; break;
            }
            return iden;
        }

        /// <summary>
        /// 从FTP服务器下载文件，指定本地路径和本地文件名
        /// </summary>
        /// <param name="FtpIP">FTP连接地址</param>
        /// <param name="Port">FTP连接端口</param>
        /// <param name="UserName">FTP用户名</param>
        /// <param name="Password">FTP密码</param>
        /// <param name="FtpFileName">FTP文件名</param>
        /// <param name="LocalFileName">本地文件名</param>
        public static bool FtpDownloadFile(string FtpIP, int Port, string UserName, string Password,
                                string FtpFileName, string LocalFileName, ref string ErrorDescription)
        {
            ErrorDescription = "";
            bool Successflag = true;
            FileStream fs = null;
            System.Net.FtpWebRequest ftpWebRequest = null;
            System.IO.Stream ftpResponseStream = null;
            System.Net.FtpWebResponse response = null;
            try
            {
                // FileMode.Create truncates or creates the local file before the request, so a
                // failed download can leave an empty or partial file.
                fs = new FileStream(LocalFileName, FileMode.Create);
                ftpWebRequest = (System.Net.FtpWebRequest)System.Net.WebRequest.Create("ftp://" + FtpIP + ":" + Port.ToString() + "/" + FtpFileName);
                ftpWebRequest.Method = System.Net.WebRequestMethods.Ftp.DownloadFile;
                ftpWebRequest.UseBinary = true;                             //设置传输方式为二进制  
                ftpWebRequest.UsePassive = false;                           //为防止端口被防火墙拦截，设置UsePassive=false 
                ftpWebRequest.Credentials = new System.Net.NetworkCredential(UserName, Password);
                // GetResponse sends the request; any FTP error is thrown here and ends in the
                // catch block below.
                response = (System.Net.FtpWebResponse)ftpWebRequest.GetResponse();
                ftpResponseStream = response.GetResponseStream();
                long cl = response.ContentLength;
                int bufferSize = 2048;
                int readCount;
                byte[] buffer = new byte[bufferSize];
                // Copies in 2048-byte blocks until Read returns 0, which marks the end of the
                // response stream.
                readCount = ftpResponseStream.Read(buffer, 0, bufferSize);
                while (readCount > 0)
                {
                    fs.Write(buffer, 0, readCount);
                    readCount = ftpResponseStream.Read(buffer, 0, bufferSize);
                }
                Successflag = true;
            }
            catch (Exception ex)
            {
                // On failure only the exception message is returned, in ErrorDescription, with a
                // false result.
                ErrorDescription = ex.Message;
                Successflag = false;
            }
            finally
            {
                // Both streams and the response are closed in every case, so the local file is
                // released even after an error.
                if (ftpResponseStream != null) ftpResponseStream.Close();
                if (fs != null) fs.Close();
                if (response != null) response.Close();
            }
            return Successflag;
        }

        /// <summary>
        /// 设置windows窗体region
        /// </summary>
        public static void SetWindowRegion(Form frm)
        {
            // The path comes from GraphicsPathHelper.CreatePath with the form's full bounds,
            // radius 6 and all corners rounded.
            using (System.Drawing.Drawing2D.GraphicsPath FormPath = GraphicsPathHelper.CreatePath(new Rectangle(Point.Empty, frm.Size), 6, TelviRen.RoundStyle.All, true)) { 
                Region formRegion = new Region(FormPath);
                // Widening with a pen and joining the result to the region adds the outline's
                // pixels, so the edge stroke is not cut off by the region.
                FormPath.Widen(Pens.White);
                formRegion.Union(FormPath);
                frm.Region = formRegion;
            }
        }

        /// <summary>
        /// 鼠标悬停
        /// </summary>
        public static void MouseHover(Control col)
        {
            // MouseHover and MouseLeave are a pair: one sets a darker text colour and one
            // background image, the other sets a lighter colour and the other image.
            col.ForeColor = Color.FromArgb(30, 30, 30);
            col.BackgroundImage = Resources.app_shop_left_button_1;
        }
        /// <summary>
        ///  鼠标离开
        /// </summary>        
        public static void MouseLeave(Control col)
        {
            col.ForeColor = Color.FromArgb(103, 103, 103);
            col.BackgroundImage = Resources.app_shop_left_button_0;
        }

        /// <summary>
        /// 检查窗体是否已打开
        /// </summary>
        public static bool CheckFormOpen(string sitepath)
        {
            bool r = false;
            // Every open form named "ApplicationForm" is checked, and each one whose site path
            // matches is brought to the front.
            foreach (Form cf in Application.OpenForms)
            {
                if ((cf as Form).Name == "ApplicationForm")
                {
                    // The "as" cast gives null for any other type, which the next line
                    // dereferences, so forms with this name must be FrmDesigner instances.
                    FrmDesigner form = cf as FrmDesigner;
                    if (form._sitePath == sitepath)
                    {
                        r = true;
                        cf.Activate();
                    }
                }
            }
            return r;
        }
        /// <summary>
        /// 获取应用商店应用评分
        /// </summary>
        /// <param name="vote1"></param>
        /// <param name="vote2"></param>
        /// <param name="vote3"></param>
        /// <returns></returns>
        public static float GetApplicationScores(long vote1, long vote2, long vote3)
        {
            // Returns vote1's share of all votes on a 0 to 10 scale with one decimal. For example,
            // votes 2, 1, 0 give 2/3 × 10, which rounds to 6.7.
            string Value = "0";
            decimal AverageNum = 1;
            decimal Score = 0.0M;

            long AllVote = vote1 + vote2 + vote3;
            //计算总和
            AverageNum = Convert.ToDecimal(AllVote);
            //计算平均数
            if (AverageNum != 0)
            {
                decimal x = Convert.ToDecimal(vote1);
                Score = x / AverageNum;
                //小数点保留1位数 四舍五入
                Score = Decimal.Round(Score * 10, 1);
            }
            Value = Score.ToString();
            // The decimal is turned into a string and parsed as a float, with 0 as the fallback if
            // parsing fails.
            return Shove._Convert.StrToFloat(Value, 0.0f);
        }
        /// <summary>
        /// 根据类别id获取大小类别id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="big_type_id"></param>
        /// <param name="small_type_id"></param>
        public static void GetTypeId(string id, ref string big_type_id, ref string small_type_id)
        {
            // A non-numeric id becomes -1 before it goes into the query, so only a number reaches
            // the SQL.
            DataTable dt = SQLiteHelper.GetDataTable("select * from T_ApplicationTypes where id = " + Shove._Convert.StrToLong(id, -1).ToString());
            if (dt != null && dt.Rows.Count > 0)
            {
                // ParentId "-1" marks a top-level type. Only big_type_id is set then, and
                // small_type_id keeps whatever the caller passed in.
                if (dt.Rows[0]["ParentId"].ToString() == "-1")
                {
                    big_type_id = id;
                }
                else
                {
                    // For a child type, the id becomes the small type and its parent becomes the
                    // big type. If no row is found, neither ref argument changes.
                    small_type_id = id.ToString();
                    big_type_id = dt.Rows[0]["ParentId"].ToString();
                }
            }
        }
        public static string ImgToBase64String(string Imagefilename, System.Drawing.Imaging.ImageFormat img_format)
        {
            try
            {
                Bitmap bmp = new Bitmap(Imagefilename);
                MemoryStream ms = new MemoryStream();
                // The image is re-encoded in the requested format, so the Base64 text holds that
                // format's bytes, not the file's original bytes.
                bmp.Save(ms, img_format);

                byte[] arr = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(arr, 0, (int)ms.Length);
                ms.Close();
                return Convert.ToBase64String(arr);
            }
            catch
            {
                // Any failure, such as a missing file or an unreadable image, gives null instead
                // of an exception.
                return null;
            }
        }
        public static Bitmap Base64StringToImage(string strbase64)
        {
            try
            {
                byte[] arr = Convert.FromBase64String(strbase64);
                MemoryStream ms = new MemoryStream(arr);
                Bitmap bmp;
                using (Bitmap tmp = new Bitmap(ms))
                {
                    // The bitmap is copied so the result no longer depends on the memory stream.
                    // GDI+ needs the source stream of a stream-based Bitmap to stay open, and the
                    // stream is closed next.
                    bmp = new Bitmap(tmp);
                }
                ms.Close();
                return bmp;
            }
            catch
            {
                // Invalid Base64 text or image data gives null.
                return null;
            }
        }
        /// <summary>
        /// 判断手机号的正确性
        /// </summary>
        /// <param name="MobileNo"></param>
        /// <returns></returns>
        public static bool IsValidMobileNo(string MobileNo)
        {
            // The pattern is not anchored, so a run of "1" plus one listed digit plus nine more
            // digits anywhere in the text is enough to pass.
            return System.Text.RegularExpressions.Regex.IsMatch(MobileNo, "1[3|4|5|7|8|][0-9]{9}");
        }
        /// <summary>
        /// 验证密码
        /// </summary>
        /// <param name="Pwd"></param>
        /// <returns></returns>
        public static bool IsValidPassWord(string Pwd)
        {
            // Requires 6 to 16 ASCII letters or digits, with at least one of each. For example,
            // "abc123" passes, while "123456", "abcdef" and "abc_12" fail.
            return System.Text.RegularExpressions.Regex.IsMatch(Pwd, @"^(?![0-9]+$)(?![a-zA-Z]+$)[0-9A-Za-z]{6,16}$");
        }
        /// <summary>
        /// 检查传真机号的合法性
        /// </summary>
        public static bool IsfaxNum(string Fax)
        {
            // Accepts an optional 3-4 digit area code and optional hyphen before 7-8 digits, such
            // as "010-12345678". The pattern is not anchored, so a match anywhere counts.
            return System.Text.RegularExpressions.Regex.IsMatch(Fax, @"(\d{3,4})?(\-)?\d{7,8}");
        }
        /// <summary>
        /// 检查邮政编码
        /// </summary>
        public static bool IspostCode(string postCode)
        {
            // Looks for six digits starting with 1 to 9 and not followed by another digit, such as
            // "100080"; the pattern is not anchored at the start.
            return System.Text.RegularExpressions.Regex.IsMatch(postCode, @"[1-9]\d{5}(?!\d)");
        }
        /// <summary>
        /// 设置label的文字输出格式
        /// </summary>
        public static void SetLabelTextLayOut(string str, ref Label lbl)
        {
            int s = str.Length;
            int lineLength = 80;
            // Both operands are integers, so the width per character is divided as integers before
            // it is stored. For example, width 400 and text length 50 give 8. The label must
            // already hold non-empty text.
            float singleCharWidth = lbl.Width / lbl.Text.Length;
            int singleLineHeight = 80;
            // The row count is the ceiling of length/80. For example, 170 characters give 3 rows,
            // while 160 give 2.
            int rowLength = ((s - (s / lineLength) * lineLength) == 0) ? (s / lineLength) : (s / lineLength) + 1;
            lbl.AutoSize = false;
            // With 8 per character, the label becomes 640 wide, and 3 rows give 240 high.
            lbl.Width = (int)(singleCharWidth * lineLength);
            lbl.Height = singleLineHeight * rowLength;
        }
        /// <summary>
        /// 升级版本时修改工程信息
        /// </summary>
        public static string UpDateProj(string _projPath)
        {
            string s = _projPath;
            string directory = System.IO.Path.GetDirectoryName(_projPath);
            string name = System.IO.Path.GetFileNameWithoutExtension(_projPath);
            // An existing .eims file next to the given path always wins and is returned without
            // touching anything else.
            if (System.IO.File.Exists(directory + "\\" + name + ".eims"))
            {
                return directory + "\\" + name + ".eims";
            }
            else if (System.IO.File.Exists(directory + "\\" + name + ".ienproj"))
            {
                // An older .ienproj file with the same base name is renamed to .eims; for example,
                // "C:\p\site.ienproj" becomes "C:\p\site.eims".
                System.IO.File.Move(directory + "\\" + name + ".ienproj", directory + "\\" + name + ".eims");
                return directory + "\\" + name + ".eims";
            }
            else
            {
                // When neither file exists, the input path is returned unchanged.
                return _projPath;
            }
        }
        /// <summary>
        /// 修改Grid单元格的值
        /// </summary>
        public static int UpdaeDataGridViewCell(DataGridView dgv, int rowIndex, int cellIndex, string value,int defaultErrNo,ref string msg)
        {
            int r = defaultErrNo;
            try
            {
                dgv.Rows[rowIndex].Cells[cellIndex].Value = value;
                msg = "";
                // Success returns defaultErrNo + 1 and failure returns defaultErrNo, so callers
                // can tell the two apart by comparing with the value they passed.
                return r+1;
            }
            catch (Exception e)
            {
                // On failure msg holds the full exception text, including the stack trace.
                msg = e.ToString();
                return r;
            }
        }
        /// <summary>
        /// 修改Grid单元格的值
        /// </summary>
        public static int UpdaeDataGridViewCell(DataGridView dgv, int rowIndex, string cellIndexHanderText, string value, int defaultErrNo, ref string msg)
        {
            int cellIndex = -1;
            try
            {
                for (int i = 0; i < dgv.Columns.Count; i++)
                {
                    // Uses the first column whose header text matches exactly, case included.
                    if (dgv.Columns[i].HeaderText.ToString() == cellIndexHanderText)
                    {
                        cellIndex = i;
                        break;
                    }
                }
                if (cellIndex != -1)
                {
                    return PublicFunction.UpdaeDataGridViewCell(dgv, rowIndex, cellIndex, value, defaultErrNo, ref msg);
                }
                else
                {
                    // If no header matches, defaultErrNo comes back and msg is left as the caller
                    // passed it.
                    return defaultErrNo;
                }
            }
            catch (Exception e)
            {
                msg = e.ToString();
                return defaultErrNo;
            }
        }
        /// <summary>
        /// 获取两时间的差值
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static string GetDiffTime(DateTime beginTime, DateTime endTime, bool isSeconds)
        {
            if (isSeconds == true)
            {
                string regexStr = "{0}";
                TimeSpan ts = endTime - beginTime;
                // Milliseconds are rounded to an int before division, so 1500 ms gives "1.5".
                // Convert.ToInt32 throws OverflowException for spans beyond about 24.8 days.
                float diff1 = Convert.ToInt32(ts.TotalMilliseconds);
                return string.Format(regexStr, diff1 / 1000);
            }
            else
            {
                // Without the seconds flag, the result is the largest whole unit, from the
                // two-argument overload.
                return PublicFunction.GetDiffTime(beginTime, endTime);
            }
        }
        /// <summary>
        /// 记录日志
        /// </summary>
        public static void Record(string option, string msg)
        {
            // The log sits in App_Log under the application's base directory, and that folder must
            // already exist.
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + "App_Log\\", "Info.log");
            FileStream fs;
            try
            {
                if (File.Exists(filePath))
                {
                    fs = File.Open(filePath, FileMode.Append);
                }
                else
                {
                    // CreateNew is used only when the file is missing. If the open fails, for
                    // example because the folder is missing, the entry is dropped silently.
                    fs = File.Open(filePath, FileMode.CreateNew);
                }
            }
            catch
            {
                return;
            }
            StreamWriter sr = new StreamWriter(fs);
            // Each entry is one line with the current local time, the operation and the message,
            // written between "<LocalUpFile" and "/>".
            sr.Write("{0} \r\n", "<LocalUpFile DataTime=" + DateTime.Now.ToString() + ",操作:" + option + ",消息:" + msg + " />");
            sr.Flush();
            fs.Flush();
            fs.Close();
        }

        /// <summary>
        /// 只有自己的网站才能更新
        /// </summary>
        /// <param name="source"></param>
        /// <param name="OwnerId"></param>
        /// <returns></returns>
        public static bool IsWebUpdate(int source,long OwnerId)
        {
            bool flag = false;
            // Only a source value of 1 for a site owned by the logged-in user allows the update.
            if (source == 1 && PublicValue.currentLoginedUser.ID == OwnerId)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 获取两时间的差值
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static string GetDiffTime(DateTime beginTime, DateTime endTime)
        {
            string regexStr = "{0}{1}";
            TimeSpan ts = endTime - beginTime;
            // The span is rounded to whole seconds. Months count as 30 days and years as 360 days.
            int diff1 = Convert.ToInt32(ts.TotalSeconds);
            int oneMin = 60;//一分钟
            int oneHour = oneMin * 60;//一小时
            int oneDay = oneHour * 24; //一天
            int oneMonth = oneDay * 30; //一个月
            int oneYear = oneMonth * 12; //一年
            // Picks the largest unit the span strictly exceeds and truncates. For example, 90000 s
            // gives "1天", and exactly 3600 s is not over an hour, so it gives "60分钟".
            if (diff1 > oneYear)
            {
                return string.Format(regexStr, diff1 / oneYear, "年");
            }
            else if (diff1 > oneMonth)
            {
                return string.Format(regexStr, diff1 / oneMonth, "月");
            }
            else if (diff1 > oneDay)
            {
                return string.Format(regexStr, diff1 / oneDay, "天");
            }
            else if (diff1 > oneHour)
            {
                return string.Format(regexStr, diff1 / oneHour, "小时");
            }
            else if (diff1 > oneMin)
            {
                return string.Format(regexStr, diff1 / oneMin, "分钟");
            }
            else
            {
                // Spans of a minute or less, including negative ones when endTime is earlier, are
                // shown in seconds.
                return string.Format(regexStr, diff1, "秒");
            }
        }
        /// <summary>
        /// 获取两时间的差值
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static string GetDiffTime(DateTime beginTime, DateTime endTime, string returnUnit)
        {
            string regexStr = "{0}";
            TimeSpan ts = endTime - beginTime;
            int diff1 = Convert.ToInt32(ts.TotalSeconds);
            int oneMin = 60;//一分钟
            int oneHour = oneMin * 60;//一小时
            int oneDay = oneHour * 24; //一天
            int oneMonth = oneDay * 30; //一个月
            int oneYear = oneMonth * 12; //一年
            string rU = returnUnit.ToLower();
            // Unit codes are case-insensitive, and "m" means months, not minutes. For example,
            // 200000 s with "h" gives 55 by integer division.
            switch (rU)
            {
                case "min": return string.Format(regexStr, diff1 / oneMin);
                case "h": return string.Format(regexStr, diff1 / oneHour);
                case "d": return string.Format(regexStr, diff1 / oneDay);
                case "m": return string.Format(regexStr, diff1 / oneMonth);
                case "y": return string.Format(regexStr, diff1 / oneYear);
                // An unrecognised unit falls back to whole days.
                default: return string.Format(regexStr, diff1 / oneDay);
            }
        }
        public static string GetUnifyId(string projPath)
        {
            string unifyId = "-1";
            // A missing file, a missing Project element or a missing unifyId attribute all give
            // "-1". A malformed file throws from Load.
            if (File.Exists(projPath))
            {
                XmlDocument proj = new XmlDocument();
                proj.XmlResolver = null;
                proj.Load(projPath);
                XmlElement pr = (XmlElement)proj.GetElementsByTagName("Project").Item(0);
                if (pr != null)
                {
                    if (pr.HasAttribute("unifyId"))
                    {
                        unifyId = pr.GetAttribute("unifyId");
                    }
                }
            }
            return unifyId;
        }
        /// <summary>
        /// 返回编码后的地址
        /// </summary>
        /// <param name="url">默认传入的参数要为&ParentClientCategoryId=-2.sub=用户还是客户 返回完整的URL及参数 主要用于DoGet方法传参</param>
        /// <returns></returns>
        public static bool ClientSiteDataManager(ref string url,string page, long unify_id, string _sitePath,long user_id)
        {
            //此处以GET方式提交表单数据
            string server_version_num = PublicValue.systemConfig.server_version_num;
            // The site is looked up by unify id and user; its owner and Guid feed the user list
            // and the encrypted message below.
            Sites site = new Sites();
            site = Sites.GetSiteInformationByUnifyId(unify_id, user_id);
            // The user list is the logged-in user's ID followed by "|id,name" entries for the
            // owner and then for each sharing user.
            string re = PublicValue.currentLoginedUser.ID + PublicFunction.get_site_owner_list(site.OwnerId) + PublicFunction.get_site_user_list(unify_id);

            SolteVex.MessageTrans.BuildMessage msg = new SolteVex.MessageTrans.BuildMessage("2", site.Guid,new System.Data.DataTable());
            // The same timestamp feeds both the MD5 signature t and its encrypted copy t2.
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string uID = unify_id.ToString();
            // t4 is the last segment of the site path, such as "demo.eims" for
            // "C:\sites\demo\demo.eims".
            string stName = _sitePath.Substring(_sitePath.LastIndexOf("\\") + 1);
            string validatesPublicKey = System.Web.HttpUtility.UrlEncode(SolteVex.MessageClient.Security.EncryptSES(re, m_Key));
            string loginedUserId = PublicValue.currentLoginedUser.ID.ToString();
            string version = PublicValue.systemConfig.version_num;
            string t = "", t2 = "", t3 = uID, t4 = System.Web.HttpUtility.UrlEncode(stName);
            // An empty url means the local server. Its admin URL is built on localhost and
            // last_port.
            if (url == "")
            {
                // The signature covers "localhost:port", the time and m_Key, so it only matches
                // requests built for this exact port and second.
                t = SolteVex.MessageClient.Security.MD5("localhost:" + last_port.ToString() + time + m_Key);
                t2 = System.Web.HttpUtility.UrlEncode(SolteVex.MessageClient.Security.EncryptSES(time, m_Key));
                if (page != "")
                {
                    // Starts the local web server without opening a browser, so the admin page can
                    // be requested at the URL built on the next line.
                    PublicFunction.ViewInBrowser("/Admin/" + page + "?t=" + t + "&t3=" + t3 + "&t4=" + t4 + "&t2=" + t2, false, _sitePath);
                    url = "http://localhost:" + last_port.ToString() + "/Admin/" + page + "?t=" + t + "&t3=" + t3 + "&t4=" + t4 + "&t2=" + t2;
                }
                else
                {
                    PublicFunction.ViewInBrowser("/Admin/Default.aspx?t=" + t + "&t3=" + t3 + "&t4=" + t4 + "&t2=" + t2, false, _sitePath);
                    url = "http://localhost:" + last_port.ToString() + "/Admin/Default.aspx?t=" + t + "&t3=" + t3 + "&t4=" + t4 + "&t2=" + t2;
                }

            }
            else
            {
                //服务器上的地址
                url = url.Replace("http://","").Replace("https://","");
                // Remote signatures cover the scheme-less host and path, the time and m_Key.
                t = SolteVex.MessageClient.Security.MD5(url + time + m_Key);
                t2 = System.Web.HttpUtility.UrlEncode(SolteVex.MessageClient.Security.EncryptSES(time, m_Key));
                if (string.IsNullOrEmpty(page))
                {
                    url = url + "/Admin/Default.aspx?t=" + t + "&t3=" + t3 + "&t4=" + t4 + "&t2=" + t2;
                }
                else
                {
                    url = url.TrimEnd('/') + "/Admin/" + page + "?t=" + t + "&t3=" + t3 + "&t4=" + t4 + "&t2=" + t2;
                }
            }
            // t6 (encrypted user list), t7 (encrypted user id), tv (version) and tt (encrypted
            // message) are added in both the local and the remote case. The method always returns
            // true.
            url = url + "&t6=" + validatesPublicKey;
            url = url + "&t7=" + System.Web.HttpUtility.UrlEncode(SolteVex.MessageClient.Security.EncryptSES(loginedUserId, m_Key));
            url = url + "&tv=" + version;
            url = url + "&tt=" + msg._encryptMessage;
            return true;
        }
        /// <summary>
        /// 通知admin该网站的更新消息
        /// </summary>
        /// <param name="unify_id"></param>
        /// <param name="owner_id"></param>
        public static void ClientSiteDataManager( long unify_id, long owner_id)
        {
            // The user list is built as in the other overload, but here the owner comes from
            // owner_id rather than from the site record.
            string re = PublicValue.currentLoginedUser.ID + PublicFunction.get_site_owner_list(owner_id) +PublicFunction.get_site_user_list(unify_id); //当前用户、拥有者、所有共享用户            
            string server_version_num = PublicValue.systemConfig.server_version_num;
            Sites site = Sites.GetSiteInformationByUnifyId(unify_id, owner_id);//站点信息
            string sitePath = site.Url.Trim();
            SolteVex.MessageTrans.BuildMessage msg = new SolteVex.MessageTrans.BuildMessage("2", site.Guid,new System.Data.DataTable());
            // Adds a node with the site's period, style, URL-encoded domain, state, style range
            // and on flag, as attributes t1 to t6.
            msg.addXmlNode("<m t1=\"" + site.m_Period + "\" t2=\"" + site.m_Style + "\" t3=\"" + System.Web.HttpUtility.UrlEncode(site.m_Domain) + "\" t4=\"" + site.m_State + "\" t5=\"" + site.m_Style_Range + "\"  t6=\"" + site.m_On + "\" />");//客户端行为信息
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string uID = unify_id.ToString();
            string stName = System.Web.HttpUtility.UrlEncode(site.Name + ".eims");
            // t is "localhost:port" plus the time, unhashed, and is stored together with the time,
            // unify id and project file name in an oldOption element.
            string t = "localhost:" + last_port.ToString() + time; string t2 = "", t3 = "", publicKey = m_Key, version = PublicValue.systemConfig.version_num;
            string validatesPublicKey = "", message = "";
            message = System.Web.HttpUtility.UrlEncode(server_version_num); t3 = uID; validatesPublicKey = System.Web.HttpUtility.UrlEncode(re);
            System.Xml.XmlElement re_node = msg._xmlDocObj.CreateElement("oldOption");
            re_node.SetAttribute("t", t);
            re_node.SetAttribute("t2", time);
            re_node.SetAttribute("t3", uID);
            re_node.SetAttribute("t4", stName);
            msg.addXmlNode(re_node);//客户端本次启动信息
            // The encrypted message is read after both nodes have been added.
            string tt = msg._encryptMessage;
            // Nothing is sent when the site has no URL.
            if (sitePath != "")//向服务器上的web发送通知
            {
                //服务器上的地址
                sitePath += "/Admin/Default.aspx";
                sitePath = sitePath + "?tt=" + tt;
                if (!(sitePath.ToLower().StartsWith("http://") || sitePath.ToLower().StartsWith("https://")))
                {
                    sitePath = "http://" + sitePath;//8.18只支持http 
                }
                // The message travels only in the tt query parameter; the posted body is empty.
                SolteVex.MessageTrans.CommFunction.PostDataToUrl("", sitePath);//向 所有网站发送消息
            }
        }
        /// <summary>
        /// 当前使用服务器上的网站的用户
        /// </summary>
        /// <param name="unify_id"></param>
        public static string get_site_user_list(long unify_id)
        {
            string re = "";
            string t1 = "", t2 = "", t3 = "";
            // Only the XML placed in t1 is used; the count and t2 are ignored.
            int num = PublicValue.messageLogics.get_all_users_by_site_using(PublicValue.currentLoginedUser.ID, unify_id, ref t1, ref t2);  //返回更新的数量
            System.Data.DataTable dt = null;
            dt = Shove._Convert.XMLToDataTable(t1);//所有使用网站的用户ID
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Each user adds "|id,name". For example, users 5 "a" and 9 "b" give
                    // "|5,a|9,b", and the result is empty when no table comes back.
                    re = re + "|" + dt.Rows[i]["id"].ToString() + "," + dt.Rows[i]["name"].ToString();
                }
            }
            return re;
        }
        /// <summary>
        /// 获取当前网站的owner
        /// </summary>
        /// <param name="owner_id"></param>
        /// <returns></returns>
        public static string get_site_owner_list(long owner_id)
        {
            string re = "";
            string t1 = "", t2 = "", t3 = "";
             int num  = PublicValue.messageLogics.get_user_state(owner_id, ref t1, ref t2);
            System.Data.DataTable dt = null;
            dt = Shove._Convert.XMLToDataTable(t1);//网站拥有者
            if (dt != null)
            {
                // Only the first row is read, giving one "|id,name" entry for the owner.
                re = re + "|" + dt.Rows[0]["id"].ToString() + "," + dt.Rows[0]["name"].ToString();
            }
            return re;
        }
        /// <summary>
        /// 根据浏览器打开文件
        /// </summary>
        /// <param name="filepath">浏览器要载入的文件路径</param>
        public static void ViewInBrowser(string filepath, bool openwithbrower, string _sitePath)
        {
            #region 开启WEB服务器
            //关闭服务器
            if (PublicValue.FtpTask != null && PublicValue.FtpTask.Count > 0)
            {
                ShoveMessageBox message = new ShoveMessageBox("程序中已经有一个网站正在进行数据同步的任务，导致 EIMS Web 服务器无法启动，请等待或者取消同步任务。", "EIMS Web 服务器启动失败！ ");
                message.ShowDialog();
            }
            else
            {
                System.Diagnostics.Process[] p = System.Diagnostics.Process.GetProcessesByName("SolteVex.WebServer");
                // An already-running server is killed first only when no browser is being opened.
                // The first process found is killed so a new one can start with this site's path.
                if (p.Length > 0 && !openwithbrower)
                {
                    p[0].Kill();
                }

                int port = last_port;
                bool isRun = false;

                // The server root is the folder holding the project file; for example,
                // "C:\sites\demo\demo.eims" gives "C:\sites\demo".
                string runServerPath = _sitePath.Substring(0, _sitePath.LastIndexOf("\\"));

                // The server runs silently on last_port, with the root path in quotes so paths
                // with spaces survive.
                string arguments = "/silent:1 /port:" + last_port + " /path:\"" + runServerPath + "\"";

                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                string myPath = AppDomain.CurrentDomain.BaseDirectory;
                proc.StartInfo.Arguments = arguments;
                proc.StartInfo.FileName = System.IO.Path.Combine(myPath, "SolteVex.WebServer.exe");
                proc.StartInfo.UseShellExecute = true;
                try
                {
                    isRun = proc.Start();
                    // WaitForInputIdle blocks until the new process can accept input; any start
                    // error is swallowed.
                    proc.WaitForInputIdle();
                }
                catch
                {
                }
                #endregion

                if (openwithbrower)
                {
                    // filepath is a server-relative path that must start with "/", because it is
                    // appended straight after the port.
                    BrowseUrlWithShellWebBrowser("http://localhost:" + last_port.ToString() + filepath);
                }
                // A short pause gives the server time to start listening before callers build and
                // use localhost URLs.
                System.Threading.Thread.Sleep(400);
            }
        }

        /// <summary>
        /// 用ShellExecute指令浏览url
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
	    private static bool BrowseUrlWithShellWebBrowser(string url)
        {
            if (url == null || url.Length == 0)
                return false;

            // Shell execution with the "open" verb passes the URL to the system's default handler,
            // which is normally the browser.
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = url;
            p.StartInfo.Verb = "open";
            p.StartInfo.UseShellExecute = true;

            bool succeed = false;
            try
            {
                // Any exception while starting turns into a false result.
                succeed = p.Start();
            }
            catch (Exception e)
            {
            }

            return succeed;
        }

        ///   <summary> 
        ///   Post数据 
        ///   </summary> 
        public static void VirSubmitFormToWebBrowser(WebBrowser webBrower, String Url)
        {
            // The URL is split at "?": the query pairs become form fields, while the form action
            // keeps the full URL, query included.
            string UrlStr = Url.Split('?')[0];
            string[] UrlStrT = Url.Split('?').Length > 1 ? Url.Split('?')[1].Split('&') : null;

            StringBuilder s = new StringBuilder();
            s.Append("<html><head><title></title><meta http-equiv='Content-Type' content='text/html; charset=utf-8' />\r\n                                <script type='text/javascript' language='javascript'>\r\n                                function submit(){document.submitForm.submit(); ;} \r\n                                function test2(){testDiv.innerHTML='我是JS调用WinForm才出来的';window.external.testJS();}\r\n                                </script>\r\n                                </head><body><form action='");
            if (!Url.StartsWith("http://"))
                s.Append("http://");
            s.Append(Url);
            s.Append("' method='post' id='submitForm' name='submitForm'  style='display:none'>\r\n                                <input type='button' value='JS提交' onclick='submit();' />\r\n                                <div id='testDiv'></div>");
            if (UrlStrT != null)
            {
                foreach (string str in UrlStrT)
                {
                    // Each "name=value" pair becomes a text input. Every pair must contain "=",
                    // and only the text between the first and second "=" is kept as the value.
                    s.Append(string.Format(" <input id='{0}' name='{1}' type='text' value='{2}' /> </n>", str.Split('=')[0], str.Split('=')[0], str.Split('=')[1]));
                }
            }
            s.Append("</form></body></html>");
            // Setting DocumentText loads the hidden form; nothing in the markup calls submit() on
            // load.
            webBrower.DocumentText = s.ToString();
        }
        #region 退出Eims系统
        /// <summary>
        /// 退出Eims系统
        /// </summary>
        public static void ApplicationExit()
        {
            // The user is marked as logged out before the process ends.
            PublicValue.currentLoginedUser.is_logined = false;
            PublicValue.currentLoginedUser.SetLogoutState();
            // Disposing the tray icon removes it from the notification area so it does not linger
            // after exit.
            PublicValue.notifyIcon1.Dispose();
            // Environment.Exit ends the process at once with code 0, without closing forms
            // normally.
            Environment.Exit(0);
        }
        #endregion

        /// <summary>
        /// 线上接口自动登录操作
        /// </summary>
        /// <param name="parameter">加密过的字符串 格式：ID|passWord|time|sign</param>
        /// <param name="loginUserId">返回的登录用户ID</param>
        /// <param name="loginPassword">返回的登录密码</param>
        /// <param name="errorDescription">错误描述</param>
        /// <returns></returns>
        public static bool WebAutoLogin(string parameter, ref long loginUserId, ref string loginPassword, ref string errorDescription)
        {
            string[] args = null;
            if (string.IsNullOrEmpty(parameter))
            {
                errorDescription = "参数为空";
                return false;
            }
            try
            {
                // The parameter is decrypted with the key from GetCallCert; a thrown error or a
                // null result both count as a decryption failure.
                parameter = PublicFunction.UnEncryptString(parameter);
            }
            catch
            {
                errorDescription = "参数解密错误";
                return false;
            }
            if (parameter == null)
            {
                errorDescription = "参数解密错误";
                return false;
            }
            // The decrypted text must have at least four "|"-separated parts: user id, encrypted
            // password, timestamp in yyyyMMddHHmmss form, and signature.
            args = parameter.Split('|');
            if (args == null || args.Length < 4)
            {
                errorDescription = "参数解密失败或参数格式不正确";
                return false;
            }
            long _userId = Shove._Convert.StrToLong(args[0].ToString(), -1);
            // The password is still encrypted inside the payload and is decrypted here with
            // GetCallCert and m_Key.
            string _passWord = Shove._Security.Encrypt.Decrypt3DES(PublicFunction.GetCallCert(), args[1].ToString(), m_Key);
            string _time = args[2].ToString();
            string _sign = args[3].ToString();
            // An unparsable id becomes -1 and is rejected here, together with an empty password.
            if (_userId < 0 || string.IsNullOrEmpty(_passWord))
            {
                errorDescription = "参数解密失败或参数格式不正确";
                return false;
            }
            if (!PublicFunction.VerifiTimeStamp(_time))
            {
                errorDescription = "时间戳错误";
                return false;
            }
            // The signature is the MD5 of the first three parts as sent, with the password still
            // encrypted, compared without regard to case.
            string sign = Shove._Security.Encrypt.MD5("" + args[0] + args[1] + args[2] + "");
            if (sign.ToLower() != _sign.ToLower())
            {
                errorDescription = "签名错误";
                return false;
            }
            // The output ref values are set only after every check has passed.
            loginUserId = _userId;
            loginPassword = _passWord;
            errorDescription = "";
            return true;
        }
        /// <summary>
        /// 验证时间戳格式
        /// </summary>
        /// <param name="times">20130104191641</param>
        /// <returns>true/false</returns>
        public static bool VerifiTimeStamp(string times)
        {
            if (times.Length == 14)
            {
                // Separators are inserted from the right so earlier offsets stay valid. For
                // example, "20130104191641" becomes "2013-01-04 19:16:41".
                times = times.Insert(12, ":");
                times = times.Insert(10, ":");
                times = times.Insert(8, " ");
                times = times.Insert(6, "-");
                times = times.Insert(4, "-");

                // The timestamp must be within 120 seconds of local time, in either direction.
                // Unparsable text falls back to the fixed default passed to StrToDateTime.
                return Math.Abs((Shove._Convert.StrToDateTime(times, "2012-01-01 00:00:00") - DateTime.Now).TotalSeconds) <= 120 ? true : false;
            }
            else
            {
                return false;
            }
        }
        public static bool ClientNetWorkIsConnected()
        {
            int Description = 0;
            // Returns only the WinINet connected flag; the connection-type flags are ignored.
            return InternetGetConnectedState(out Description, 0);
        }

        /// <summary>
        /// Builds a fixed string from literal pieces, reversed and joined with
        /// Shove._String.Reverse. The result never varies and serves as the key for EncryptString,
        /// UnEncryptString and the password decryption in WebAutoLogin.
        /// </summary>
        public static string GetCallCert()
        {
            string v = "";
            v = "SampleWare";
            v += " ";
            v += "CO.,Ltd ";
            string v1 = Shove._String.Reverse(v);
            v = "--";
            v += " by SampleWare ";
            v = Shove._String.Reverse(v1) + v;
            v1 = Shove._String.Reverse(v);
            v = "20050709";
            v += Shove._String.Reverse("市某 ");
            v += Shove._String.Reverse("区某");
            v = Shove._String.Reverse(v);
            v = Shove._String.Reverse(v1) + Shove._String.Reverse(v);
            return v;
        }

        public static string EncryptString(string str)
        {            
            // Text encrypted here can be read back only through UnEncryptString, which uses the
            // same GetCallCert key.
            return Shove._Security.Encrypt.EncryptString(GetCallCert(), str);
        }

        public static string UnEncryptString(string str)
        {
            // Inverse of EncryptString; WebAutoLogin uses it to open its parameter string.
            return Shove._Security.Encrypt.UnEncryptString(PublicFunction.GetCallCert(), str);
        }
    }
}
