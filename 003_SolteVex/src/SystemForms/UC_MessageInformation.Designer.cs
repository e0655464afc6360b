namespace SolteVex.SystemForms
{
    partial class UC_MessageInformation
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel_title_split_background = new System.Windows.Forms.Panel();
            this.lb_notify_type_name = new System.Windows.Forms.Label();
            this.lb_notify_title = new System.Windows.Forms.Label();
            this.pl_notify_more = new System.Windows.Forms.Panel();
            this.lb_notify_date = new System.Windows.Forms.Label();
            this.lb_notify_reader_count = new System.Windows.Forms.Label();
            this.lb_notify_author = new System.Windows.Forms.Label();
            this.lb_notify_author_eims_id = new System.Windows.Forms.Label();
            this.lb_notify_content = new TelviRen.ShoveSpacingLabel(this.components);
            this.pl_other = new System.Windows.Forms.Panel();
            this.link_info = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.link_delete = new System.Windows.Forms.LinkLabel();
            this.pb_read_state = new System.Windows.Forms.PictureBox();
            this.pl_other.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_read_state)).BeginInit();
            this.SuspendLayout();
            // 
            // panel_title_split_background
            // 
            this.panel_title_split_background.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_title_split_background.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_spline;
            this.panel_title_split_background.Location = new System.Drawing.Point(20, 74);
            this.panel_title_split_background.Name = "panel_title_split_background";
            this.panel_title_split_background.Size = new System.Drawing.Size(755, 1);
            this.panel_title_split_background.TabIndex = 3;
            // 
            // lb_notify_type_name
            // 
            this.lb_notify_type_name.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_notify_type_name.AutoSize = true;
            this.lb_notify_type_name.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_notify_type_name.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_notify_type_name.ForeColor = System.Drawing.Color.Blue;
            this.lb_notify_type_name.Location = new System.Drawing.Point(18, -14);
            this.lb_notify_type_name.Name = "lb_notify_type_name";
            this.lb_notify_type_name.Size = new System.Drawing.Size(0, 12);
            this.lb_notify_type_name.TabIndex = 0;
            this.lb_notify_type_name.Visible = false;
            // 
            // lb_notify_title
            // 
            this.lb_notify_title.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_notify_title.AutoSize = true;
            this.lb_notify_title.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_notify_title.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_notify_title.Location = new System.Drawing.Point(18, 1);
            this.lb_notify_title.Name = "lb_notify_title";
            this.lb_notify_title.Size = new System.Drawing.Size(61, 19);
            this.lb_notify_title.TabIndex = 4;
            this.lb_notify_title.Text = "系统消息";
            // 
            // pl_notify_more
            // 
            this.pl_notify_more.BackgroundImage = global::SolteVex.Properties.Resources.messagemore;
            this.pl_notify_more.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pl_notify_more.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pl_notify_more.Location = new System.Drawing.Point(3, 6);
            this.pl_notify_more.Name = "pl_notify_more";
            this.pl_notify_more.Size = new System.Drawing.Size(38, 10);
            this.pl_notify_more.TabIndex = 6;
            this.pl_notify_more.Visible = false;
            // 
            // lb_notify_date
            // 
            this.lb_notify_date.AutoSize = true;
            this.lb_notify_date.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_notify_date.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.lb_notify_date.Location = new System.Drawing.Point(-4, 3);
            this.lb_notify_date.Name = "lb_notify_date";
            this.lb_notify_date.Size = new System.Drawing.Size(0, 19);
            this.lb_notify_date.TabIndex = 7;
            // 
            // lb_notify_reader_count
            // 
            this.lb_notify_reader_count.AutoSize = true;
            this.lb_notify_reader_count.Font = new System.Drawing.Font("宋体", 9.75F);
            this.lb_notify_reader_count.ForeColor = System.Drawing.Color.Gray;
            this.lb_notify_reader_count.Location = new System.Drawing.Point(204, 3);
            this.lb_notify_reader_count.Name = "lb_notify_reader_count";
            this.lb_notify_reader_count.Size = new System.Drawing.Size(0, 13);
            this.lb_notify_reader_count.TabIndex = 8;
            this.lb_notify_reader_count.Visible = false;
            // 
            // lb_notify_author
            // 
            this.lb_notify_author.AutoSize = true;
            this.lb_notify_author.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_notify_author.ForeColor = System.Drawing.Color.Gray;
            this.lb_notify_author.Location = new System.Drawing.Point(260, 54);
            this.lb_notify_author.Name = "lb_notify_author";
            this.lb_notify_author.Size = new System.Drawing.Size(0, 19);
            this.lb_notify_author.TabIndex = 9;
            this.lb_notify_author.Visible = false;
            // 
            // lb_notify_author_eims_id
            // 
            this.lb_notify_author_eims_id.AutoSize = true;
            this.lb_notify_author_eims_id.Font = new System.Drawing.Font("宋体", 9.75F);
            this.lb_notify_author_eims_id.ForeColor = System.Drawing.Color.Gray;
            this.lb_notify_author_eims_id.Location = new System.Drawing.Point(444, 54);
            this.lb_notify_author_eims_id.Name = "lb_notify_author_eims_id";
            this.lb_notify_author_eims_id.Size = new System.Drawing.Size(0, 13);
            this.lb_notify_author_eims_id.TabIndex = 10;
            this.lb_notify_author_eims_id.Visible = false;
            // 
            // lb_notify_content
            // 
            this.lb_notify_content.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_notify_content.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_notify_content.LineDistance = 5;
            this.lb_notify_content.Location = new System.Drawing.Point(20, 28);
            this.lb_notify_content.Name = "lb_notify_content";
            this.lb_notify_content.Size = new System.Drawing.Size(766, 22);
            this.lb_notify_content.TabIndex = 11;
            this.lb_notify_content.Text = "消息内容";
            this.lb_notify_content.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pl_other
            // 
            this.pl_other.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pl_other.Controls.Add(this.link_info);
            this.pl_other.Controls.Add(this.lb_notify_reader_count);
            this.pl_other.Controls.Add(this.label1);
            this.pl_other.Controls.Add(this.lb_notify_date);
            this.pl_other.Controls.Add(this.link_delete);
            this.pl_other.Controls.Add(this.pl_notify_more);
            this.pl_other.Location = new System.Drawing.Point(20, 51);
            this.pl_other.Name = "pl_other";
            this.pl_other.Size = new System.Drawing.Size(766, 21);
            this.pl_other.TabIndex = 12;
            // 
            // link_info
            // 
            this.link_info.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.link_info.Cursor = System.Windows.Forms.Cursors.Hand;
            this.link_info.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.link_info.Image = global::SolteVex.Properties.Resources.option_content;
            this.link_info.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.link_info.Location = new System.Drawing.Point(594, 0);
            this.link_info.Name = "link_info";
            this.link_info.Size = new System.Drawing.Size(47, 20);
            this.link_info.TabIndex = 14;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Gray;
            this.label1.Location = new System.Drawing.Point(145, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 17);
            this.label1.TabIndex = 13;
            this.label1.Text = "浏览次数：";
            this.label1.Visible = false;
            // 
            // link_delete
            // 
            this.link_delete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.link_delete.Cursor = System.Windows.Forms.Cursors.Hand;
            this.link_delete.Image = global::SolteVex.Properties.Resources.option_delete;
            this.link_delete.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.link_delete.Location = new System.Drawing.Point(662, 0);
            this.link_delete.Name = "link_delete";
            this.link_delete.Size = new System.Drawing.Size(47, 20);
            this.link_delete.TabIndex = 13;
            // 
            // pb_read_state
            // 
            this.pb_read_state.Location = new System.Drawing.Point(337, 3);
            this.pb_read_state.Name = "pb_read_state";
            this.pb_read_state.Size = new System.Drawing.Size(15, 15);
            this.pb_read_state.TabIndex = 13;
            this.pb_read_state.TabStop = false;
            // 
            // UC_MessageInformation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pb_read_state);
            this.Controls.Add(this.lb_notify_author_eims_id);
            this.Controls.Add(this.lb_notify_author);
            this.Controls.Add(this.pl_other);
            this.Controls.Add(this.lb_notify_title);
            this.Controls.Add(this.panel_title_split_background);
            this.Controls.Add(this.lb_notify_type_name);
            this.Controls.Add(this.lb_notify_content);
            this.Name = "UC_MessageInformation";
            this.Size = new System.Drawing.Size(791, 131);
            this.pl_other.ResumeLayout(false);
            this.pl_other.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_read_state)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel_title_split_background;
        private System.Windows.Forms.Label lb_notify_type_name;
        private System.Windows.Forms.Label lb_notify_title;
        private System.Windows.Forms.Panel pl_notify_more;
        private System.Windows.Forms.Label lb_notify_date;
        private System.Windows.Forms.Label lb_notify_reader_count;
        private System.Windows.Forms.Label lb_notify_author;
        private System.Windows.Forms.Label lb_notify_author_eims_id;
        private TelviRen.ShoveSpacingLabel lb_notify_content;
        private System.Windows.Forms.Panel pl_other;
        private System.Windows.Forms.LinkLabel link_delete;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pb_read_state;
        private System.Windows.Forms.LinkLabel link_info;
    }
}
