using System.Windows.Forms;

namespace SolteVex.Web.UI.WebControls
{
    partial class DataSourceDialog
    {
        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer1;
        private Button btnCancle;
        private Button btnOk;
        private ComboBox cbTables;
        private Label label1;
        private Panel panel2;
        private Label label4;
        private Label label3;
        private Label label2;
        private DataGridView dgTable;
        private Label label5;
        private TextBox tbOrderName;
        private Label label6;
        private ListBox lbLeft;
        private Label label7;
        private ListBox lbRight;
        private TreeView tvNavigates;
        private TreeView tvTypes;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            splitContainer1 = new SplitContainer();
            panel2 = new Panel();
            label2 = new Label();
            tvNavigates = new TreeView();
            label1 = new Label();
            label3 = new Label();
            dgTable = new DataGridView();
            label6 = new Label();
            tvTypes = new TreeView();
            tbOrderName = new TextBox();
            btnCancle = new Button();
            lbLeft = new ListBox();
            cbTables = new ComboBox();
            lbRight = new ListBox();
            label5 = new Label();
            label4 = new Label();
            btnOk = new Button();
            label7 = new Label();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgTable)).BeginInit();
            SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(panel2);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(label1);
            splitContainer1.Panel2.Controls.Add(label3);
            splitContainer1.Panel2.Controls.Add(dgTable);
            splitContainer1.Panel2.Controls.Add(label6);
            splitContainer1.Panel2.Controls.Add(tvTypes);
            splitContainer1.Panel2.Controls.Add(tbOrderName);
            splitContainer1.Panel2.Controls.Add(btnCancle);
            splitContainer1.Panel2.Controls.Add(lbLeft);
            splitContainer1.Panel2.Controls.Add(cbTables);
            splitContainer1.Panel2.Controls.Add(lbRight);
            splitContainer1.Panel2.Controls.Add(label5);
            splitContainer1.Panel2.Controls.Add(label4);
            splitContainer1.Panel2.Controls.Add(btnOk);
            splitContainer1.Panel2.Controls.Add(label7);
            splitContainer1.Size = new System.Drawing.Size(1001, 441);
            splitContainer1.SplitterDistance = 201;
            splitContainer1.TabIndex = 0;
            // 
            // panel2
            // 
            panel2.Controls.Add(label2);
            panel2.Controls.Add(tvNavigates);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(201, 441);
            panel2.TabIndex = 2;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 9);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(59, 12);
            label2.TabIndex = 0;
            label2.Text = "选择栏目:";
            // 
            // tvNavigates
            // 
            tvNavigates.ItemHeight = 24;
            tvNavigates.Location = new System.Drawing.Point(3, 24);
            tvNavigates.Name = "tvNavigates";
            tvNavigates.Size = new System.Drawing.Size(196, 414);
            tvNavigates.TabIndex = 1;
            tvNavigates.AfterSelect += new TreeViewEventHandler(tvNavigates_AfterSelect);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(325, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(47, 12);
            label1.TabIndex = 0;
            label1.Text = "选择表:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(3, 9);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(59, 12);
            label3.TabIndex = 0;
            label3.Text = "选择类别:";
            // 
            // dgTable
            // 
            dgTable.AllowUserToAddRows = false;
            dgTable.AllowUserToDeleteRows = false;
            dgTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgTable.Location = new System.Drawing.Point(327, 305);
            dgTable.Name = "dgTable";
            dgTable.RowTemplate.Height = 23;
            dgTable.Size = new System.Drawing.Size(456, 60);
            dgTable.TabIndex = 1;
            dgTable.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(dgTable_DataBindingComplete);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.ForeColor = System.Drawing.Color.Red;
            label6.Location = new System.Drawing.Point(325, 265);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(305, 12);
            label6.TabIndex = 5;
            label6.Text = "多个排序字段,用空格分隔,如:ColumnName1 ColumnName2";
            // 
            // tvTypes
            // 
            tvTypes.CheckBoxes = true;
            tvTypes.ItemHeight = 18;
            tvTypes.Location = new System.Drawing.Point(5, 24);
            tvTypes.Name = "tvTypes";
            tvTypes.Size = new System.Drawing.Size(289, 414);
            tvTypes.TabIndex = 7;
            // 
            // tbOrderName
            // 
            tbOrderName.Location = new System.Drawing.Point(327, 241);
            tbOrderName.Name = "tbOrderName";
            tbOrderName.Size = new System.Drawing.Size(195, 21);
            tbOrderName.TabIndex = 3;
            // 
            // btnCancle
            // 
            btnCancle.Location = new System.Drawing.Point(708, 406);
            btnCancle.Name = "btnCancle";
            btnCancle.Size = new System.Drawing.Size(75, 23);
            btnCancle.TabIndex = 3;
            btnCancle.Text = "取消";
            btnCancle.UseVisualStyleBackColor = true;
            btnCancle.Click += new System.EventHandler(btnCancle_Click);
            // 
            // lbLeft
            // 
            lbLeft.FormattingEnabled = true;
            lbLeft.ItemHeight = 12;
            lbLeft.Location = new System.Drawing.Point(393, 36);
            lbLeft.Name = "lbLeft";
            lbLeft.Size = new System.Drawing.Size(103, 172);
            lbLeft.TabIndex = 3;
            lbLeft.DoubleClick += new System.EventHandler(lbLeft_DoubleClick);
            // 
            // cbTables
            // 
            cbTables.FormattingEnabled = true;
            cbTables.Location = new System.Drawing.Point(393, 6);
            cbTables.Name = "cbTables";
            cbTables.Size = new System.Drawing.Size(197, 20);
            cbTables.TabIndex = 1;
            cbTables.SelectedIndexChanged += new System.EventHandler(cbTables_SelectedIndexChanged);
            // 
            // lbRight
            // 
            lbRight.FormattingEnabled = true;
            lbRight.ItemHeight = 12;
            lbRight.Location = new System.Drawing.Point(513, 38);
            lbRight.Name = "lbRight";
            lbRight.Size = new System.Drawing.Size(97, 172);
            lbRight.TabIndex = 5;
            lbRight.DoubleClick += new System.EventHandler(lbRight_DoubleClick);
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(325, 215);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(35, 12);
            label5.TabIndex = 2;
            label5.Text = "排序:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(325, 290);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(59, 12);
            label4.TabIndex = 0;
            label4.Text = "附加条件:";
            // 
            // btnOk
            // 
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new System.Drawing.Point(608, 406);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(75, 23);
            btnOk.TabIndex = 2;
            btnOk.Text = "确定";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new System.EventHandler(btnOk_Click);
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(325, 38);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(59, 12);
            label7.TabIndex = 2;
            label7.Text = "选择字段:";
            // 
            // DataSourceDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1001, 441);
            Controls.Add(splitContainer1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DataSourceDialog";
            Text = "数据源设置";
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            splitContainer1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(dgTable)).EndInit();
            ResumeLayout(false);
        }

        #endregion 窗体设计器生成的代码
    }
}
