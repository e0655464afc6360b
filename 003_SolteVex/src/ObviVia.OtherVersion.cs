/*
 * Keeps one open site file as a tab page: its source text is held in TextStoraty, filled from disk
 * by SaveToStoraty or ReadFileSource, and written back by Save. Save first checks that client-site
 * pages still contain form, body and head markup. For ascx pages edited outside the code tab, it
 * rebuilds the text from the directive, the first script, the head and the body. UpdateDirty and
 * UpdateCodeDirty keep a " *" marker in the tab caption in step with the edit state.
 * UpdateFileVersion raises the version recorded for this file in the site file list.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using IServiceProvider = System.IServiceProvider;
using SolteVex;

namespace SolteVex
{
    public class ObviVia : TabPage, ICloneable
    {
        /// <summary>
        /// Created only by the parameterless constructor through InitializeComponent; the path
        /// constructor leaves it null, which is why Dispose checks it.
        /// </summary>
        private IContainer components;
        TreeNode Tnode;
        /// <summary>
        /// Set by ReadFileSource and used by Clone to read the same file again.
        /// </summary>
        private string mfilepath;
        private String _text = null;
        /// <summary>
        /// Relative file path; Path drops its first two characters before joining it to the site
        /// root.
        /// </summary>
        private String _path = null;
        private Boolean _isDirty;
        private string _type;

        //代码、设计、预览
        private TabControl _tabDesign = null;
        
        private MyWebBrower _myWebBrowser = null;      

        //代码区控件
        private SourceView _sourceView = null;

        //host
        private WebFormsDesignerHost _host = null;

        
        #region 成员方法

        /// <summary>
        /// The component container is released only on an explicit dispose, not from a finalizer
        /// pass.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose(); 
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        public ObviVia() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent is not called here, so components stays null for tabs made this way.
        /// </summary>
        public ObviVia(String path)
            : base()
        {
            _path = path;
            ToolTipText = path;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        //文件的TreeNode
        public TreeNode TNode
        {
            set
            {
                Tnode = value;
            }
            get
            {
                return Tnode;
            }
        }

        //从文件读取内容到存储区域
        public void SaveToStoraty()
        {
            // A missing file leaves TextStoraty unchanged, and read errors are swallowed.
            FileStream fs = null;
            StreamReader sr = null;
            try
            {
                if (File.Exists(this.Path))
                {
                    fs = new FileStream(this.Path, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                    sr = new StreamReader(fs, Encoding.Default);

                    StringBuilder sb = new StringBuilder();

                    string lineReaded = null;
                    // Every line, including the last, gets a "\n" ending, so "a\r\nb" is stored as
                    // "a\nb\n".
                    while ((lineReaded = sr.ReadLine()) != null)
                    {
                        sb.Append(lineReaded + "\n");
                    }

                    TextStoraty = sb.ToString();
                }
            }
            catch
            {
            }
            finally
            {
                if (sr != null)
                    sr.Close();

                if (fs != null)
                    fs.Close();
            }
        }

        //将存储区域的内容写入文件
        public void Save(bool isUpdateVersion)
        {
            // The markup check applies only to client-site files with a Name whose extension is
            // not .js or .css.
            if (FrmDesigner.mInitialize != null && FrmDesigner.mInitialize.CurrentSiteInfo.Source == SiteSource.Client && !string.IsNullOrEmpty(this.Name))
            {
                bool isCheck = true;
                try
                {
                    string fileType = System.IO.Path.GetExtension(this.Name).ToLower().Trim();
                    if (fileType == ".js" || fileType == ".css")
                    {
                        isCheck = false;
                    }
                }
                catch (Exception)
                {

                }
                if (isCheck)
                {
                    // Contains is case sensitive, so each marker must appear all lower case or all
                    // upper case. For example, text containing only "Form" fails the check, and
                    // Save returns without writing.
                    if (string.IsNullOrEmpty(this.TextStoraty) ||
                        string.IsNullOrEmpty(this.TextStoraty.Trim()) ||
                        (!this.TextStoraty.Contains("form") && !this.TextStoraty.Contains("FORM")) ||
                        (!this.TextStoraty.Contains("body") && !this.TextStoraty.Contains("BODY")) ||
                        (!this.TextStoraty.Contains("/HEAD") && !this.TextStoraty.Contains("/head")))
                    {
                        return;
                    }
                }
            }
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                // Nothing is written unless the target file already exists.
                if (File.Exists(this.Path))
                {
                    
                    // The text is built in memory first. The existing file is replaced only after
                    // everything up to the write has succeeded.
                    sw = new StreamWriter(new MemoryStream(), Encoding.UTF8);

                    if (sw != null)
                    {
                        // This branch is chosen from the tab caption text, not from the file's
                        // extension.
                        if ( this.Text.Contains("ascx") )
                        {
                            // Outside the tab named "代码", and when the text mentions body, the
                            // page is reduced to the fragment a user control holds.
                            if ( this.TabDesign.SelectedTab.Name !="代码" && this.TextStoraty.ToLower().Contains("body") )
                            {                               
                                Regex regPageScript = new Regex("<%@.*?%>");
                                Match pageScriptMatch = regPageScript.Match(this.TextStoraty);
                                
                                // The first script element is matched across lines, ignoring case.
                                Regex regScriptSql = new Regex("<script.*?</script>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                                Match ScriptSqlMatch = regScriptSql.Match(this.TextStoraty);

                                Regex regHead = new Regex("<head.*?</head>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                                Match matchHead = regHead.Match(this.TextStoraty);

                                Regex regMeta = new Regex("<meta.*?/>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

                                string matMetaString = "";
                                string headString = matchHead.ToString();

                                bool n = true;
                                // The flag forces at least one pass. Each pass removes the first
                                // self-closing meta tag from the head text until none is left. For
                                // example, "<head><meta a/><title>x</title></head>" becomes
                                // "<head><title>x</title></head>".
                                while ( (matMetaString.Trim() != "" && matMetaString !=null) || n )
                                {
                                    n = false;

                                    Match matchMeta = regMeta.Match(headString);
                                    matMetaString = matchMeta.ToString().Trim();
                                    if ( matMetaString != "" && matMetaString != null )
                                    {
                                        headString = headString.Replace(matMetaString, "");
                                    }
                                }

                                Regex regBody = new Regex("<body.*?</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                                Match matchBody = regBody.Match(this.TextStoraty);

                                string bodyString = matchBody.ToString();

                                // Only the exact tags "<body>" and "</body>" are removed, so a
                                // body tag that carries attributes stays in the text.
                                bodyString = bodyString.Replace("<body>", "").Replace("</body>", "");

                                // The fragment is built as a newline, then the first script block,
                                // then the head content without meta tags, then the body content.
                                string textString = "\n" + ScriptSqlMatch.ToString() + headString.Replace("<head>", "").Replace("</head>", "").Trim() + bodyString.Trim();

                                // The first "<%@ ... %>" directive is put in front unless the
                                // fragment already contains it. An empty match gives IndexOf 0, so
                                // nothing is added.
                                if (textString.IndexOf(pageScriptMatch.ToString()) < 0)
                                    textString = pageScriptMatch.ToString() + textString;

                                // Tabs become four spaces in the saved text.
                                string rString = textString.Trim().Replace("\t", "    ");
                                sw.Write(rString);
                            }
                            else
                            {
                                // Every "about:blank" occurrence is stripped before saving.
                                string str = TextStoraty.Replace("about:blank", "");
                                sw.Write(str);
                            }
                           
                        }
                        else
                        {
                            string str = TextStoraty.Replace("about:blank", "");
                            sw.Write(str);
                        }
                        // The writer buffers its output, so it must be flushed before the memory
                        // stream's bytes are taken. Those bytes start with the UTF-8 byte order
                        // mark.
                        sw.Flush();
                        File.WriteAllBytes(this.Path, ((MemoryStream)sw.BaseStream).ToArray()); //删除旧的创建新的
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (sw != null)
                    sw.Close();
                if (fs != null)
                    fs.Close();
            }
        }

        //初始化读取文件的源代码,并附值给textStoraty
        public void ReadFileSource(string filepath)
        {
            try
            {
                // Unlike Path, the given path is joined to the site root unchanged, and the local
                // variable leaves the _path field as it was.
                mfilepath = filepath;
                string filesource = String.Empty;
                string _path = AppConfig.DefaultSitePath + "\\" + filepath;
                StreamReader sr = new StreamReader(_path, Encoding.Default);

                try
                {
                    filesource = sr.ReadToEnd();
                    // TextStoraty is set only after the whole file has been read; any failure
                    // leaves it unchanged.
                    this.TextStoraty = filesource;
                }
                catch (Exception)
                {
                }
                finally
                {
                    sr.Close();
                }
            }
            catch
            {
            }
        }

        //更新文件名的状态
        public void UpdateDirty()
        {
            // The marker is added once at most; when the file is clean, every " *" in the caption
            // is removed.
            if (this.IsDirty)
            {
                if (!this.Text.Contains(" *"))
                    this.Text = this.Text + " *";
            }
            else
            {
                this.Text = this.Text.Replace(" *", "");
            }
        }


        //专门为代码区域更新文件名
        public void UpdateCodeDirty(bool dirty)
        {
            // When dirty and the marker is already present, the marker is removed, so repeated
            // dirty calls alternate the caption.
            if (dirty)
            {
                if (!this.Text.Contains(" *"))
                    this.Text = this.Text + " *";
                else
                    this.Text = this.Text.Replace(" *", "");
            }
            else
            {
                this.Text = this.Text.Replace(" *", "");
            }
        }


        //保存文件后文件的版本号(增加0.000001)
        public void UpdateFileVersion()
        {
            // The site file list is read from and saved back to the same file under DomainPath.
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(SolteVex.Properties.Settings.Default.DomainPath + "SiteFiles.eims");
            XmlNodeList list1 = xmldoc.SelectSingleNode("Project//Files"

).ChildNodes;
            XmlElement xe;
            foreach (XmlNode xn in list1)
            {
                xe = (XmlElement)xn;
                // Each child of the first Project//Files node whose path attribute equals the tab
                // Name is updated, not only the first match.
                if (xe.Attributes["path"].Value == this.Name)
                {
                    // The parse and the output both use the current culture. For example, "1.0"
                    // becomes 1.000001.
                    double t = Convert.ToDouble(xe.Attributes["version"].Value) + 0.000001;
                    xe.Attributes["version"].Value = t.ToString();
                }
            }
            xmldoc.Save(SolteVex.Properties.Settings.Default.DomainPath + "SiteFiles.eims");
        }

        #endregion

        #region 重写属性

        //文件是否修改过
        public bool IsDirty
        {
            set
            {
                _isDirty = value;
            }
            get
            {
                return _isDirty;
            }
        }

        //文件的源代码
        public String TextStoraty
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        //文件的绝对路径
        public String Path
        {
            get
            {
                // _path must have at least two characters. For example, "xxa.aspx" maps to
                // DefaultSitePath + "\\a.aspx".
                return AppConfig.DefaultSitePath + "\\" + _path.Substring(2);
            }
        }

        //源文件路径
        public string fileName
        {
            get
            {
                return _path;
            }
        }

        public string Type
        {
            set
            {
                _type = value;
            }
            get
            {
                return _type;
            }
        }
        #endregion

        #region   Property

        public TabControl TabDesign
        {
            set
            {
                _tabDesign = value;
            }
            get
            {
                return _tabDesign;
            }
        }

        public MyWebBrower MyWebBrowser
        {
            set
            {
                _myWebBrowser = value;
            }
            get
            {
                return _myWebBrowser;
            }
        }

        public SourceView SourceView
        {
            set
            {
                _sourceView = value;
            }
            get
            {
                return _sourceView;
            }
        }

        public WebFormsDesignerHost WebFormHost
        {
            set
            {
                _host = value;
            }
            get
            {
                return _host;
            }
        }
       

        #endregion
        public object Clone()
        {
            // The parameterless constructor is used, so the copy gets its own component container.
            ObviVia tempTabpage = new ObviVia();
            
            // The text read here is replaced at once by the copied _text below.
            tempTabpage.ReadFileSource(mfilepath);

            tempTabpage._text = this._text;
            tempTabpage._path = this._path;
            tempTabpage._isDirty = this._isDirty;
            // The designer tab, browser, source view and host are shared by reference with the
            // original; Type and TNode are left unset on the copy.
            tempTabpage._tabDesign = this._tabDesign;
            tempTabpage._myWebBrowser = this._myWebBrowser;
            tempTabpage._sourceView = this._sourceView;
            tempTabpage._host = this._host;
            return tempTabpage;
        }
    }
}
