namespace SolteVex.ManageDataBlock.QuicklyCreateResource
{
    partial class ResourceView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.webMain = new System.Windows.Forms.WebBrowser();
            this.panel_display = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.panel_close = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbSelected = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.panel_title = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel_display.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tbSelected.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // webMain
            // 
            this.webMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webMain.Location = new System.Drawing.Point(5, 5);
            this.webMain.MinimumSize = new System.Drawing.Size(20, 20);
            this.webMain.Name = "webMain";
            this.webMain.Size = new System.Drawing.Size(960, 796);
            this.webMain.TabIndex = 0;
            // 
            // panel_display
            // 
            this.panel_display.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_display.BackColor = System.Drawing.SystemColors.Window;
            this.panel_display.Controls.Add(this.label1);
            this.panel_display.Controls.Add(this.btn_cancel);
            this.panel_display.Location = new System.Drawing.Point(169, 318);
            this.panel_display.Name = "panel_display";
            this.panel_display.Size = new System.Drawing.Size(632, 200);
            this.panel_display.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("楷体", 15F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Image = global::SolteVex.Properties.Resources.xubox_loading0;
            this.label1.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.label1.Location = new System.Drawing.Point(179, 73);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(274, 55);
            this.label1.TabIndex = 1;
            this.label1.Text = "正在进行安全验证，请等待！";
            // 
            // btn_cancel
            // 
            this.btn_cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_cancel.Location = new System.Drawing.Point(241, 126);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(108, 24);
            this.btn_cancel.TabIndex = 2;
            this.btn_cancel.Text = "取消加载";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Visible = false;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // panel_close
            // 
            this.panel_close.BackgroundImage = global::SolteVex.Properties.Resources.sd_upload_close;
            this.panel_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel_close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_close.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_close.Location = new System.Drawing.Point(935, 0);
            this.panel_close.Name = "panel_close";
            this.panel_close.Size = new System.Drawing.Size(35, 30);
            this.panel_close.TabIndex = 5;
            this.panel_close.Click += new System.EventHandler(this.panel_close_Click);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::SolteVex.Properties.Resources.sd_upload_empty;
            this.panel1.Controls.Add(this.tbSelected);
            this.panel1.Controls.Add(this.panel_title);
            this.panel1.Controls.Add(this.panel_close);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(970, 30);
            this.panel1.TabIndex = 6;
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseMove);
            // 
            // tbSelected
            // 
            this.tbSelected.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tbSelected.Controls.Add(this.tabPage1);
            this.tbSelected.Controls.Add(this.tabPage2);
            this.tbSelected.Location = new System.Drawing.Point(107, 4);
            this.tbSelected.Multiline = true;
            this.tbSelected.Name = "tbSelected";
            this.tbSelected.SelectedIndex = 0;
            this.tbSelected.Size = new System.Drawing.Size(209, 20);
            this.tbSelected.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tbSelected.TabIndex = 7;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(201, 0);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "PC";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(201, 0);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "手机";
            // 
            // panel_title
            // 
            this.panel_title.BackgroundImage = global::SolteVex.Properties.Resources.sd_upload_title;
            this.panel_title.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_title.Location = new System.Drawing.Point(0, 0);
            this.panel_title.Name = "panel_title";
            this.panel_title.Size = new System.Drawing.Size(86, 30);
            this.panel_title.TabIndex = 6;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
            this.panel2.Controls.Add(this.webMain);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 30);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(5);
            this.panel2.Size = new System.Drawing.Size(970, 806);
            this.panel2.TabIndex = 0;
            // 
            // ResourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(970, 836);
            this.Controls.Add(this.panel_display);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ResourceView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ResourceView";
            this.panel_display.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tbSelected.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser webMain;
        private System.Windows.Forms.Panel panel_display;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Panel panel_close;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel_title;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TabControl tbSelected;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
    }
}
