/*
 * Modal editor for a block of code. The constructor loads the given text into a syntax editor, OK
 * stores the trimmed editor text in ExecCode, and Cancel closes the form, leaving ExecCode at the
 * text passed in.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyntaxEditing;

namespace SolteVex.Web.UI.WebControls
{
    public class ExecutionCode : Form
    {
        public string _execCode = "";
        private Button btnSubmit;
        private Button btnCanel;
        private SyntaxEditor syntaxEditor1;
        private IContainer components;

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
            btnSubmit = new Button();
            btnCanel = new Button();
            syntaxEditor1 = new SyntaxEditor();
            SuspendLayout();
            // 
            // btnSubmit
            // 
            btnSubmit.DialogResult = DialogResult.OK;
            btnSubmit.Location = new System.Drawing.Point(799, 12);
            btnSubmit.Name = "btnSubmit";
            btnSubmit.Size = new System.Drawing.Size(75, 23);
            btnSubmit.TabIndex = 1;
            btnSubmit.Text = "确 定";
            btnSubmit.UseVisualStyleBackColor = true;
            btnSubmit.Click += new System.EventHandler(btnSubmit_Click);
            // 
            // btnCanel
            // 
            btnCanel.Location = new System.Drawing.Point(799, 59);
            btnCanel.Name = "btnCanel";
            btnCanel.Size = new System.Drawing.Size(75, 23);
            btnCanel.TabIndex = 2;
            btnCanel.Text = "取 消";
            btnCanel.UseVisualStyleBackColor = true;
            btnCanel.Click += new System.EventHandler(btnCanel_Click);
            // 
            // syntaxEditor1
            // 
            syntaxEditor1.Location = new System.Drawing.Point(-1, -1);
            syntaxEditor1.Name = "syntaxEditor1";
            syntaxEditor1.Size = new System.Drawing.Size(777, 502);
            syntaxEditor1.TabIndex = 3;
            syntaxEditor1.Text = "";
            syntaxEditor1.WordWrap = false;
            // 
            // ExecutionCode
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(886, 498);
            Controls.Add(syntaxEditor1);
            Controls.Add(btnCanel);
            Controls.Add(btnSubmit);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ExecutionCode";
            Text = "执行代码";
            ResumeLayout(false);
        }

        #endregion 窗体设计器生成的代码

        public ExecutionCode(string code)
        {
            InitializeComponent();
            syntaxEditor1.Text = code;
            // Seeding _execCode means a cancelled dialog still returns the original code.
            _execCode = code;
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            // Whitespace-only input is refused with a message, and ExecCode keeps its previous
            // value.
            if (syntaxEditor1.Text.Trim() == "")
            {
                MessageBox.Show("请输入Code代码!");
                return;
            }
            else
            {
                ExecCode = syntaxEditor1.Text.Trim();
                btnSubmit.DialogResult = DialogResult.OK;
            }
        }

        private void btnCanel_Click(object sender, EventArgs e)
        {
            Close();
        }

        public string ExecCode
        {
            get { return _execCode; }
            set { _execCode = value; }
        }
    }
}
