/*
 * Lets the user save the currently open site project as a reusable model, collecting a thumbnail,
 * a preview image, a description, a language and a colour style. The constructor takes the path of
 * the project XML file; the two browse handlers fill the read-only image text boxes, and
 * btnSubmit_Click reads those boxes, the combo boxes and the project file, rebuilds the model
 * folder, writes a row to T_Sites through SQLiteHelper, and only after a successful write copies
 * the chosen images into the shared image folders.
 */
using SolteVex.MessageClient;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Shove;
using System.Data;
using System.IO;
using System.Xml;

namespace SolteVex
{
	public class SaveAsTemplate : System.Windows.Forms.Form
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Full path of the project XML file; its parent folder is the source passed to
		/// CopyDirectorySecurity.
		/// </summary>
		private string _sitepath=null;

		public SaveAsTemplate(string sitepath)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			// Index 0 in both combo boxes is a "please choose" entry, which btnSubmit_Click
			// rejects.
			this.cbLanguages.SelectedIndex = 0;
			this.cbStyles.SelectedIndex = 0;
			this._sitepath = sitepath;
		}

		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			if(tbSmallImage.Text.Trim()=="")
			{
				MessageBox.Show("请选择缩略图!","系统提示",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}
			// The two image boxes are read-only and only filled by the browse handlers, which
			// require a dot in the path, so this yields the extension, e.g. "C:\img\logo.png"
			// gives ".png".
			string smallsubstringImgType = tbSmallImage.Text.Trim().Substring(tbSmallImage.Text.Trim().LastIndexOf("."));
			if(tbBigImage.Text.Trim()=="")
			{
				MessageBox.Show("请选择预览效果!","系统提示",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}			
			string bigsubstringImgType = tbBigImage.Text.Trim().Substring(tbBigImage.Text.Trim().LastIndexOf("."));
			string remark1 = tbDescription.Text.Trim();
			if(remark1=="")
			{
				MessageBox.Show("请输入模型说明!","系统提示",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}

			if(cbLanguages.SelectedIndex==0)
			{
				MessageBox.Show("请选择语言版本!","系统提示",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}
			// Because index 0 is refused above, stored language values run from 1 to 6 and style
			// values (below) from 1 to 8.
			int language = cbLanguages.SelectedIndex;

			if(cbStyles.SelectedIndex==0)
			{
				MessageBox.Show("请选择风格颜色!","系统提示",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}
			int style = cbStyles.SelectedIndex;

			XmlDocument xmldoc = new XmlDocument();
			xmldoc.Load(this._sitepath);

			// The file must have a root element Project carrying siteType and name attributes; the
			// name becomes the model folder and the image file stem.
			int siteType = _Convert.StrToInt(xmldoc.SelectSingleNode("Project").Attributes["siteType"].Value.ToString(),1);
			string siteName = xmldoc.SelectSingleNode("Project").Attributes["name"].Value.ToString();

			string path = AppDomain.CurrentDomain.BaseDirectory+@"Data\Templates\Sites\Private\";
			bool isupdate = false;
			//删除原来模型文件
			if(Directory.Exists(path+siteName))
			{
				// isupdate becomes true only when an existing model folder is found and the user
				// agrees to delete it.
				if(MessageBox.Show("模型已存在,点击确定将删除原模型？","系统提示",MessageBoxButtons.OKCancel,MessageBoxIcon.Question)==DialogResult.OK)
				{
					PublicFunction.DeleteDirectory(new DirectoryInfo(path+siteName));
					isupdate = true;
				}
			}
			Directory.CreateDirectory(path+siteName);
			PublicFunction.CopyDirectorySecurity(this._sitepath.Substring(0,
				this._sitepath.LastIndexOf(@"\")),
				path+siteName);

			bool flag = false;
			// Image files are renamed after the site, e.g. site "Demo" with ".png" becomes
			// "Demo.png", one copy under Images\Small and one under Images\Big.
			smallsubstringImgType = siteName + smallsubstringImgType;
			bigsubstringImgType = siteName + bigsubstringImgType;
			// Single quotes are doubled because every value is spliced into an SQL string literal.
			string sqlSiteName = siteName.Replace("'","''");
			string sqlSmallImage = smallsubstringImgType.Replace("'","''");
			string sqlBigImage = bigsubstringImgType.Replace("'","''");
			string sqlRemark = remark1.Replace("'","''");
			try
			{
				if(isupdate)
				{
					// The lookup and the update match SiteName with spaces removed, while the
					// insert stores the name unchanged.
					DataTable tab = SQLiteHelper.GetDataTable("select 1 from T_Sites where SiteName = '"+sqlSiteName.Replace(" ","")+"'");
					if(tab!=null&&tab.Rows.Count>0)
					{
						//删除旧图片
						if(File.Exists(path+@"Images\Small\"+smallsubstringImgType))
						{
							File.Delete(path+@"Images\Small\"+smallsubstringImgType);
						}
						if(File.Exists(path+@"Images\Big\"+bigsubstringImgType))
						{
							File.Delete(path+@"Images\Big\"+bigsubstringImgType);
						}
						//更新数据库
						flag = SQLiteHelper.ExecuteNonQuery("update T_Sites set [ModelType] = 1,[CreateTime]='"+DateTime.Now.ToString("s")+
							"',[SmallImage] = '"+sqlSmallImage+"',[BigImage] = '"+sqlBigImage+"', [Language] = "+language+",[Style] = "+style+",[Introduce] = '"+sqlRemark+
							"' where SiteName = '"+sqlSiteName.Replace(" ","")+"'");
					}
					else
					{
						//写入数据库
						flag = SQLiteHelper.ExecuteNonQuery("insert into T_Sites ([ModelType],[CreateTime],[SiteName],[TypeId],[SmallImage],[BigImage],[Language],[Style],[Introduce],[isShow],[Order])"
							+"values(1,'"+DateTime.Now.ToString("s")+"','"+sqlSiteName+"',"+siteType+",'"+sqlSmallImage+"','"
							+sqlBigImage+"',"+language+","+style+",'"+sqlRemark+"',1,1)");
					}
				}
				else
				{
					//写入数据库
					flag = SQLiteHelper.ExecuteNonQuery("insert into T_Sites ([ModelType],[CreateTime],[SiteName],[TypeId],[SmallImage],[BigImage],[Language],[Style],[Introduce],[isShow],[Order])"
						+"values(1,'"+DateTime.Now.ToString("s")+"','"+sqlSiteName+"',"+siteType+",'"+sqlSmallImage+"','"
						+sqlBigImage+"',"+language+","+style+",'"+sqlRemark+"',1,1)");
				}
			}
			catch
			{
				// By this point the model folder has already been created, and it is left in place
				// when the save fails.
				MessageBox.Show("保存出现异常!","系统提示",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}

			if(!flag)
			{
				MessageBox.Show("保存失败!","系统提示",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}
			else
			{
				// Images are copied only after the database write succeeds; for an update the old
				// files with these names were deleted earlier.
				File.Copy(this.openFileDialog1.FileName, path+@"Images\Small\"+smallsubstringImgType);
				File.Copy(this.openFileDialog2.FileName, path+@"Images\Big\"+bigsubstringImgType);

			}
			MessageBox.Show("模型生成成功!","系统提示",MessageBoxButtons.OK,MessageBoxIcon.Information);
			Close();
		}

		private void btnCanel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		#region 图片浏览
		private void btnBrower_Click(object sender, System.EventArgs e)
		{
			if(this.openFileDialog1.ShowDialog()==DialogResult.OK)
			{
				string substringImgFullPath = this.openFileDialog1.FileName;
				// The extension test is a case-sensitive substring search in the list, so ".png"
				// passes but ".PNG" does not.
				if (substringImgFullPath.LastIndexOf(".") > -1 && ".jpg.jpeg.gif.bmp.png".Contains(substringImgFullPath.Substring(substringImgFullPath.LastIndexOf("."))))
				{
					this.tbSmallImage.Text = substringImgFullPath;
					// Only the thumbnail is shown in the preview box; the big image is just
					// recorded by path.
					this.pbViewImage.Image = Image.FromFile(substringImgFullPath);
				}
				else
				{
					MessageBox.Show("请选择图片文件(*.jpg|*.jpeg|*.gif|*.bmp|*.png)","系统提示",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				}
			}
		}

		private void btnBrower2_Click(object sender, System.EventArgs e)
		{
			if(this.openFileDialog2.ShowDialog()==DialogResult.OK)
			{
				string substringImgFullPath = this.openFileDialog2.FileName;
				// Same extension test as the thumbnail browse; the chosen path is read again
				// through openFileDialog2.FileName when saving.
				if (substringImgFullPath.LastIndexOf(".") > -1 && ".jpg.jpeg.gif.bmp.png".Contains(substringImgFullPath.Substring(substringImgFullPath.LastIndexOf("."))))
				{
					this.tbBigImage.Text = substringImgFullPath;
				}
				else
				{
					MessageBox.Show("请选择图片文件(*.jpg|*.jpeg|*.gif|*.bmp|*.png)","系统提示",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				}
			}
		}
		#endregion

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveAsTemplate));
			this.lblPreImage = new System.Windows.Forms.Label();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.tbSmallImage = new System.Windows.Forms.TextBox();
			this.btnBrower = new System.Windows.Forms.Button();
			this.pbViewImage = new System.Windows.Forms.PictureBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.tbDescription = new System.Windows.Forms.TextBox();
			this.btnSubmit = new System.Windows.Forms.Button();
			this.btnCanel = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.tbBigImage = new System.Windows.Forms.TextBox();
			this.btnBrower2 = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.cbLanguages = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cbStyles = new System.Windows.Forms.ComboBox();
			this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.pbViewImage)).BeginInit();
			this.SuspendLayout();
			// 
			// lblPreImage
			// 
			this.lblPreImage.AutoSize = true;
			this.lblPreImage.Location = new System.Drawing.Point(21, 19);
			this.lblPreImage.Name = "lblPreImage";
			this.lblPreImage.Size = new System.Drawing.Size(71, 12);
			this.lblPreImage.TabIndex = 2;
			this.lblPreImage.Text = "模型缩略图:";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			// 
			// tbSmallImage
			// 
			this.tbSmallImage.Location = new System.Drawing.Point(98, 16);
			this.tbSmallImage.Name = "tbSmallImage";
			this.tbSmallImage.ReadOnly = true;
			this.tbSmallImage.Size = new System.Drawing.Size(246, 21);
			this.tbSmallImage.TabIndex = 3;
			// 
			// btnBrower
			// 
			this.btnBrower.Location = new System.Drawing.Point(350, 16);
			this.btnBrower.Name = "btnBrower";
			this.btnBrower.Size = new System.Drawing.Size(75, 23);
			this.btnBrower.TabIndex = 4;
			this.btnBrower.Text = "浏览...";
			this.btnBrower.UseVisualStyleBackColor = true;
			this.btnBrower.Click += new System.EventHandler(this.btnBrower_Click);
			// 
			// pbViewImage
			// 
			this.pbViewImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbViewImage.Location = new System.Drawing.Point(446, 16);
			this.pbViewImage.Name = "pbViewImage";
			this.pbViewImage.Size = new System.Drawing.Size(209, 219);
			this.pbViewImage.TabIndex = 5;
			this.pbViewImage.TabStop = false;
			// 
			// lblDescription
			// 
			this.lblDescription.AutoSize = true;
			this.lblDescription.Location = new System.Drawing.Point(21, 103);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(59, 12);
			this.lblDescription.TabIndex = 6;
			this.lblDescription.Text = "模型说明:";
			// 
			// tbDescription
			// 
			this.tbDescription.Location = new System.Drawing.Point(98, 100);
			this.tbDescription.Multiline = true;
			this.tbDescription.Name = "tbDescription";
			this.tbDescription.Size = new System.Drawing.Size(327, 129);
			this.tbDescription.TabIndex = 7;
			// 
			// btnSubmit
			// 
			this.btnSubmit.Location = new System.Drawing.Point(474, 356);
			this.btnSubmit.Name = "btnSubmit";
			this.btnSubmit.Size = new System.Drawing.Size(75, 23);
			this.btnSubmit.TabIndex = 9;
			this.btnSubmit.Text = "确 定";
			this.btnSubmit.UseVisualStyleBackColor = true;
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			// 
			// btnCanel
			// 
			this.btnCanel.Location = new System.Drawing.Point(580, 356);
			this.btnCanel.Name = "btnCanel";
			this.btnCanel.Size = new System.Drawing.Size(75, 23);
			this.btnCanel.TabIndex = 10;
			this.btnCanel.Text = "取 消";
			this.btnCanel.UseVisualStyleBackColor = true;
			this.btnCanel.Click += new System.EventHandler(this.btnCanel_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(21, 60);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(71, 12);
			this.label2.TabIndex = 11;
			this.label2.Text = "模型预览图:";
			// 
			// tbBigImage
			// 
			this.tbBigImage.Location = new System.Drawing.Point(98, 57);
			this.tbBigImage.Name = "tbBigImage";
			this.tbBigImage.ReadOnly = true;
			this.tbBigImage.Size = new System.Drawing.Size(246, 21);
			this.tbBigImage.TabIndex = 12;
			// 
			// btnBrower2
			// 
			this.btnBrower2.Location = new System.Drawing.Point(350, 55);
			this.btnBrower2.Name = "btnBrower2";
			this.btnBrower2.Size = new System.Drawing.Size(75, 23);
			this.btnBrower2.TabIndex = 13;
			this.btnBrower2.Text = "浏览...";
			this.btnBrower2.UseVisualStyleBackColor = true;
			this.btnBrower2.Click += new System.EventHandler(this.btnBrower2_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(21, 245);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(59, 12);
			this.label3.TabIndex = 14;
			this.label3.Text = "语言版本:";
			// 
			// cbLanguages
			// 
			this.cbLanguages.FormattingEnabled = true;
			this.cbLanguages.Items.AddRange(new object[] {
            "请选择语言",
            "中文",
            "繁体",
            "英文",
            "日文",
            "韩文",
            "其他语言"});
			this.cbLanguages.Location = new System.Drawing.Point(98, 242);
			this.cbLanguages.Name = "cbLanguages";
			this.cbLanguages.Size = new System.Drawing.Size(121, 20);
			this.cbLanguages.TabIndex = 15;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(21, 288);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(59, 12);
			this.label4.TabIndex = 16;
			this.label4.Text = "颜色风格:";
			// 
			// cbStyles
			// 
			this.cbStyles.FormattingEnabled = true;
			this.cbStyles.Items.AddRange(new object[] {
            "请选择风格",
            "红色",
            "橙色",
            "绿色",
            "蓝色",
            "紫色",
            "白色",
            "灰色",
            "黑色"});
			this.cbStyles.Location = new System.Drawing.Point(98, 285);
			this.cbStyles.Name = "cbStyles";
			this.cbStyles.Size = new System.Drawing.Size(121, 20);
			this.cbStyles.TabIndex = 17;
			// 
			// openFileDialog2
			// 
			this.openFileDialog2.FileName = "openFileDialog2";
			// 
			// SaveAsTemplate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(662, 391);
			this.Controls.Add(this.cbStyles);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cbLanguages);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnBrower2);
			this.Controls.Add(this.tbBigImage);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnCanel);
			this.Controls.Add(this.btnSubmit);
			this.Controls.Add(this.tbDescription);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.pbViewImage);
			this.Controls.Add(this.btnBrower);
			this.Controls.Add(this.tbSmallImage);
			this.Controls.Add(this.lblPreImage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SaveAsTemplate";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "另存为模型";
			((System.ComponentModel.ISupportInitialize)(this.pbViewImage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Controls created and laid out by InitializeComponent; openFileDialog1 and
		/// openFileDialog2 keep the chosen image paths used by btnSubmit_Click.
		/// </summary>
		private System.Windows.Forms.Label lblPreImage;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.TextBox tbSmallImage;
		private System.Windows.Forms.Button btnBrower;
		private System.Windows.Forms.PictureBox pbViewImage;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Button btnSubmit;
		private System.Windows.Forms.Button btnCanel;
		private System.Windows.Forms.TextBox tbDescription;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbBigImage;
		private System.Windows.Forms.Button btnBrower2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbLanguages;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cbStyles;
		private System.Windows.Forms.OpenFileDialog openFileDialog2;
	}
}
