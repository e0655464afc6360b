namespace SolteVex.BuildSite.Main
{
    partial class EimsToHtml
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EimsToHtml));
            this.button1 = new System.Windows.Forms.Button();
            this.tvNavigates = new System.Windows.Forms.TreeView();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.lbNabigateName = new TelviRen.ShoveSpacingLabel(this.components);
            this.shoveChecked1 = new TelviRen.Controls.SytazaChecked();
            this.label1 = new System.Windows.Forms.Label();
            this.cbNavigate = new System.Windows.Forms.ComboBox();
            this.lbNavigate = new System.Windows.Forms.Label();
            this.pContentTop.SuspendLayout();
            this.pContent.SuspendLayout();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.Size = new System.Drawing.Size(113, 12);
            this.labTitle.Text = "编辑页面的栏目属性";
            // 
            // pContentTop
            // 
            this.pContentTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pContentTop.Controls.Add(this.lbNabigateName);
            this.pContentTop.Size = new System.Drawing.Size(410, 65);
            // 
            // pContent
            // 
            this.pContent.Controls.Add(this.lbNavigate);
            this.pContent.Controls.Add(this.cbNavigate);
            this.pContent.Controls.Add(this.tvNavigates);
            this.pContent.Controls.Add(this.button1);
            this.pContent.Controls.Add(this.textBox1);
            this.pContent.Location = new System.Drawing.Point(6, 89);
            this.pContent.Size = new System.Drawing.Size(405, 293);
            // 
            // pContentButtom
            // 
            this.pContentButtom.Controls.Add(this.label1);
            this.pContentButtom.Controls.Add(this.shoveChecked1);
            this.pContentButtom.Location = new System.Drawing.Point(7, 381);
            this.pContentButtom.Size = new System.Drawing.Size(404, 45);
            this.pContentButtom.Controls.SetChildIndex(this.btnConfirm, 0);
            this.pContentButtom.Controls.SetChildIndex(this.shoveChecked1, 0);
            this.pContentButtom.Controls.SetChildIndex(this.label1, 0);
            this.pContentButtom.Controls.SetChildIndex(this.btnCencel, 0);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.Size = new System.Drawing.Size(7, 400);
            // 
            // pBottom
            // 
            this.pBottom.Location = new System.Drawing.Point(7, 426);
            this.pBottom.Size = new System.Drawing.Size(404, 9);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.Location = new System.Drawing.Point(0, 426);
            // 
            // pRightBottom
            // 
            this.pRightBottom.Location = new System.Drawing.Point(410, 426);
            // 
            // pRightContent
            // 
            this.pRightContent.Location = new System.Drawing.Point(410, 31);
            this.pRightContent.Size = new System.Drawing.Size(7, 396);
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(379, 0);
            // 
            // pTitle
            // 
            this.pTitle.Size = new System.Drawing.Size(373, 32);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(219, 10);
            this.btnConfirm.HandleClick += new System.EventHandler<System.EventArgs>(this.btnConfirm_HandleClick);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(289, 122);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // tvNavigates
            // 
            this.tvNavigates.Location = new System.Drawing.Point(14, 12);
            this.tvNavigates.Name = "tvNavigates";
            this.tvNavigates.Size = new System.Drawing.Size(287, 56);
            this.tvNavigates.TabIndex = 1;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(264, 254);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(100, 21);
            this.textBox1.TabIndex = 2;
            // 
            // lbNabigateName
            // 
            this.lbNabigateName.BackColor = System.Drawing.Color.Transparent;
            this.lbNabigateName.ForeColor = System.Drawing.Color.FromArgb(51, 153, 0);
            this.lbNabigateName.LineDistance = 5;
            this.lbNabigateName.Location = new System.Drawing.Point(11, 14);
            this.lbNabigateName.Name = "lbNabigateName";
            this.lbNabigateName.Size = new System.Drawing.Size(371, 20);
            this.lbNabigateName.TabIndex = 2;
            this.lbNabigateName.Text = "请选择页面所属性栏目";
            // 
            // shoveChecked1
            // 
            this.shoveChecked1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("shoveChecked1.BackgroundImage")));
            this.shoveChecked1.IsChecked = false;
            this.shoveChecked1.Location = new System.Drawing.Point(25, 15);
            this.shoveChecked1.Name = "shoveChecked1";
            this.shoveChecked1.Size = new System.Drawing.Size(15, 15);
            this.shoveChecked1.TabIndex = 21;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(51, 153, 0);
            this.label1.Location = new System.Drawing.Point(47, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 12);
            this.label1.TabIndex = 22;
            this.label1.Text = "固定静态页面生成的路径";
            // 
            // cbNavigate
            // 
            this.cbNavigate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbNavigate.FormattingEnabled = true;
            this.cbNavigate.ItemHeight = 12;
            this.cbNavigate.Location = new System.Drawing.Point(26, 107);
            this.cbNavigate.MaxDropDownItems = 4;
            this.cbNavigate.Name = "cbNavigate";
            this.cbNavigate.Size = new System.Drawing.Size(183, 20);
            this.cbNavigate.TabIndex = 3;
            this.cbNavigate.SelectedIndexChanged += new System.EventHandler(this.cbNavigate_SelectedIndexChanged);
            // 
            // lbNavigate
            // 
            this.lbNavigate.AutoSize = true;
            this.lbNavigate.ForeColor = System.Drawing.Color.FromArgb(51, 153, 0);
            this.lbNavigate.Location = new System.Drawing.Point(28, 80);
            this.lbNavigate.Name = "lbNavigate";
            this.lbNavigate.Size = new System.Drawing.Size(65, 12);
            this.lbNavigate.TabIndex = 23;
            this.lbNavigate.Text = "请指定栏目";
            // 
            // EimsToHtml
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(417, 436);
            this.Name = "EimsToHtml";
            this.pContentTop.ResumeLayout(false);
            this.pContent.ResumeLayout(false);
            this.pContent.PerformLayout();
            this.pContentButtom.ResumeLayout(false);
            this.pContentButtom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TreeView tvNavigates;
        private System.Windows.Forms.TextBox textBox1;
        private TelviRen.ShoveSpacingLabel lbNabigateName;
        private System.Windows.Forms.Label label1;
        private TelviRen.Controls.SytazaChecked shoveChecked1;
        private System.Windows.Forms.ComboBox cbNavigate;
        private System.Windows.Forms.Label lbNavigate;
    }
}
