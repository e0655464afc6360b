/*
 * A tab page standing for one site file: its text lives in TextStoraty, and it carries references
 * to the design tab control, browser, source view and designer host. Text comes in through
 * ReadFileSource, relative to AppConfig.DefaultSitePath, or through SaveToStoraty, from Path. Save
 * writes it back as UTF-8 and skips pages that fail a content check. UpdateDirty and
 * UpdateCodeDirty show unsaved state as a " *" suffix on the tab caption, UpdateFileVersion bumps
 * the file's version in SiteFiles.eims, and Clone builds a second tab over the same file.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using System.Web.UI;
using System.CodeDom;
using System.CodeDom.Compiler;

namespace SolteVex
{
	public class ObviVia : TabPage,ICloneable
	{
		System.Windows.Forms.TreeNode Tnode;
		/// <summary>
		/// Relative path last given to ReadFileSource; Clone reads the file again through it.
		/// </summary>
		string mfilepath;
		private string _text;
		private string _path;
		private TabControl _tabDesign;
		private MyWebBrower _myWebBrowser;
		private SourceView _sourceView;
		private WebFormsDesignerHost _host;
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region 组件设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion
		private System.ComponentModel.IContainer components = null;
		private string _type;
		private bool _isDirty=false;

		public ObviVia()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Skips InitializeComponent, so components stays null and Dispose passes straight to the
		/// base.
		/// </summary>
		public ObviVia(string path)
		{
			_path = path;
			this.ToolTipText = path;
		}

		protected override void OnPaint(PaintEventArgs pe)
		{ 
			
			base.OnPaint(pe);
		}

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

		/// <summary>
		/// Loads the whole file at Path into TextStoraty, rejoining lines with "\n", so CRLF
		/// endings become LF and a final newline is added. If the file is absent or reading fails,
		/// TextStoraty is left as it was.
		/// </summary>
		public void SaveToStoraty()
		{
			FileStream fs = null;
			StreamReader sr = null;

			try
			{
				if (File.Exists(Path))
				{
					fs = new FileStream(Path, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
					sr = new StreamReader(fs,Encoding.Default);

					StringBuilder xmlSb = new StringBuilder();
					string lineInfo;
					while ((lineInfo = sr.ReadLine()) != null)
					{
						xmlSb.Append(lineInfo + "\n");	
					}

					TextStoraty = xmlSb.ToString();
					             
				}
			}
			catch(Exception)
			{}
			finally
			{
				if (sr != null)
				{
					sr.Close();
				}

				if (fs != null)
				{
					fs.Close();
				}
			}
		}

		public void Save(bool isUpdateVersion)
		{
            if (FrmDesigner.mInitialize != null)
            {
                if (FrmDesigner.mInitialize.CurrentSiteInfo.Source == 2)
                {
                    if (!string.IsNullOrEmpty(this.Name))
                    {
                        bool flag = true;
                        try
                        {
                            // GetExtension throws on invalid path characters; the catch keeps flag
                            // true, so the content check still applies.
                            string ext = System.IO.Path.GetExtension(this.Name).ToLower().Trim();
                            if (ext == ".js" || ext == ".css")
                                flag = false;
                        }
                        catch (Exception) { }
                        if (flag)
                        {
                            // The save is dropped unless the text holds form, body and /head, each
                            // in all-lower or all-upper case. For example, a page whose only body
                            // tag is written "<Body>" is not saved.
                            if ((!string.IsNullOrEmpty(this.TextStoraty) && !string.IsNullOrEmpty(this.TextStoraty.Trim()) && (this.TextStoraty.Contains("form") || this.TextStoraty.Contains("FORM")) && (this.TextStoraty.Contains("body") || this.TextStoraty.Contains("BODY")) && (this.TextStoraty.Contains("/HEAD") || this.TextStoraty.Contains("/head"))) == false)
                                return;
                        }
                    }
                }
            }
			FileStream fs = null;
			TextWriter sw = null;
			try
			{
				if (System.IO.File.Exists(Path))
				{
					// Pages are read with Encoding.Default but written as UTF-8, so their encoding
					// can change on save. The text is built in memory before the file is opened.
					sw = new StringWriter();
					if (sw != null)
					{
						if (this.Text.Contains("ascx"))
						{
							// Rewrites only when the tab named 代码 is not selected and the text has
							// a body element; otherwise the text is written nearly as is.
							if (TabDesign.SelectedTab.Name != "代码" && TextStoraty.ToLower().Contains("body"))
							{
								// No Singleline flag on the directive pattern, so a directive only
								// matches if it sits on one line, case-sensitively. The first script
								// block is matched across lines, ignoring case.
								Regex regU = new Regex("<%@.*?%>");
								Match matchU = regU.Match(TextStoraty);
								Regex regScript = new Regex("<script.*?</script>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
								Match matchScript = regScript.Match(TextStoraty);
								Regex regHead = new Regex("<head.*?</head>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
								Match matchHead = regHead.Match(TextStoraty);
								Regex regMeta = new Regex("<meta.*?/>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
								string mate = "";
								string strHead = matchHead.ToString();
								bool flat = true;
								// flat forces one pass, and each pass removes the first remaining
								// meta tag, every copy of it, from strHead. With two distinct meta
								// tags, passes one and two remove them and pass three finds none,
								// leaving mate empty to end the loop.
								while (mate.Trim() != "" && mate != null || flat)
								{
									flat = false;
									Match matchMeta = regMeta.Match(strHead);
									mate = matchMeta.ToString().Trim();
									if (mate != "" && mate != null)
										strHead = strHead.Replace(mate, "");
								}
								Regex regBody = new Regex("<body.*?</body>", RegexOptions.Singleline|RegexOptions.IgnoreCase);
								Match matchBody = regBody.Match(TextStoraty);
								string body = matchBody.ToString();
								// Only the exact "<body>" text is stripped, so an opening tag with
								// attributes stays in the output.
								body = body.Replace("<body>", "").Replace("</body>", "");
                                string contentHtml ="\n"+ matchScript.ToString() + strHead.Replace("<head>", "").Replace("</head>", "").Trim() + body.Trim();
								// When no directive matched, matchU is the empty string, IndexOf
								// returns 0 and nothing is prepended.
								if (contentHtml.IndexOf(matchU.ToString()) < 0)
								{
									contentHtml = matchU.ToString() + contentHtml;
								}
								string contentHtml1 = contentHtml.Trim().Replace("\t", "    ");
								sw.Write(contentHtml1);
							}
							else
							{
								 string contentHtml= TextStoraty.Replace("about:blank", "");
								 sw.Write(contentHtml);
							}
						}
						else
						{
							string contentHtml = TextStoraty.Replace("about:blank", "");
							sw.Write(contentHtml);
						}
						sw.Flush();
						// FileMode.Create truncates the file. Any exception here or earlier is
						// swallowed by the empty catch, so a failed save gives the caller no sign.
						fs = new FileStream(Path, FileMode.Create, FileAccess.Write);
						StreamWriter fileWriter = new StreamWriter(fs, Encoding.UTF8);
						fileWriter.Write(sw.ToString());
						fileWriter.Flush();
					}
				}
			}
			catch
			{
			}
			finally
			{
				if (sw != null)
				{
					sw.Close();
				}

				if (fs != null)
				{
					fs.Close();
				}
			}
		}

		/// <summary>
		/// Joins filepath to AppConfig.DefaultSitePath with a backslash and reads it with
		/// Encoding.Default. The inner catch rethrows to the outer one, which swallows it, so on
		/// failure TextStoraty keeps its old value.
		/// </summary>
		public void ReadFileSource(string filepath)
		{
			try
			{
                mfilepath = filepath;
				string EXIstr="";
				
				string path = AppConfig.DefaultSitePath + "\\" + filepath;
				StreamReader m_StreamReader = new StreamReader(path, System.Text.Encoding.Default);
				try
				{
					EXIstr = m_StreamReader.ReadToEnd();
					TextStoraty = EXIstr;
				}
				catch (Exception ex) { throw ex; }
				finally
				{
					m_StreamReader.Close();
				}
			}
			catch{}
		}

		/// <summary>
		/// Adds " *" once when IsDirty is set; clearing removes every " *" anywhere in the caption.
		/// </summary>
		public void UpdateDirty()
		{
			if (IsDirty)
			{
				if (!this.Text.Contains(" *"))
				{
					this.Text = this.Text + " *";
				}
			}
			else
			{
				this.Text = this.Text.Replace(" *", "");
			}
		}

		/// <summary>
		/// 更新代码脏数据
		/// </summary>
		/// <param name="dirty"></param>
		public void UpdateCodeDirty(bool dirty)
		{
			if (dirty)
			{
				if (!this.Text.Contains(" *"))
				{
					this.Text = this.Text + " *";
				}
			}
			else
			{
				this.Text = this.Text.Replace(" *", "");
			}
		}

         /// <summary>
         /// 提交过后更新文件版本
         /// </summary>
		public void UpdateFileVersion()
		{
			 //更新版本
			 XmlDocument document = new XmlDocument();
			 document.XmlResolver = null;
			 document.Load(Properties.Settings.Default.DomainPath + "SiteFiles.eims");
			 XmlNodeList nodes = document.SelectSingleNode("Project//Files").ChildNodes;
			 foreach (XmlNode node in nodes)
			 {
				 XmlElement el = node as XmlElement;
				 // Every Files child whose path attribute equals this tab's Name is bumped; for
				 // example, version "1.5" becomes 1.500001.
				 if (el.Attributes["path"].Value == this.Name)
				 {
					 double version = Convert.ToDouble(el.Attributes["version"].Value) + 0.000001;
					 el.Attributes["version"].Value = version.ToString();
				 }
			 }
			 document.Save(Properties.Settings.Default.DomainPath + "SiteFiles.eims");
		}

		public bool IsDirty
		{
			get { return _isDirty; }
			set { _isDirty = value; }
		}

		public string TextStoraty
		{
            get { return _text; }
			set { _text = value; }
		}

		public string Path
		{
			get 
			{
				return AppConfig.DefaultSitePath + @"\"+ _path.Substring(2);
			}
		}

		public string fileName
		{
			get
			{
				return _path;
			}
		}

		public string Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public TabControl TabDesign
		{
			get { return _tabDesign; }
			set { _tabDesign = value; }
		}

		public MyWebBrower MyWebBrowser
		{
			get { return _myWebBrowser; }
			set { _myWebBrowser = value; }
		}

		public SourceView SourceView
		{
			get { return _sourceView; }
			set { _sourceView = value; }
		}

		public WebFormsDesignerHost WebFormHost
		{
			get { return _host; }
			set { _host = value; }
		}

		#region ICloneable Members

		/// <summary>
		/// Rereads the file from mfilepath, then overwrites _text with the current in-memory text
		/// so unsaved edits carry over. The designer references are shared with the original, and
		/// TNode and Type are not copied.
		/// </summary>
		public object Clone()
		{
			ObviVia newItem =new ObviVia();
            newItem.ReadFileSource(mfilepath);
            newItem._text = _text;
            newItem._path = _path;
            newItem._isDirty = _isDirty;
            newItem._tabDesign = _tabDesign;
            newItem._myWebBrowser = _myWebBrowser;
            newItem._sourceView = _sourceView;
            newItem._host = _host;
			return newItem;
		}

		#endregion
	}
}
