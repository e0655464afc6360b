/*
 * Lets the user pick one action for a file that already exists (overwrite, resume or skip) and
 * whether to always use that action. The three action boxes behave like a radio group: each box
 * and its label call SelectOnly, which unchecks all three and then checks the chosen one. The
 * separate always-use box is toggled by its own click handler. The boxes are internal, so code in
 * the same assembly can read the choice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms.FtpForms
{
    public class Crl_FtpUpDownWay : UserControl
    {
        internal TelviRen.Controls.SytazaCheckBox action_cover;
        private GroupBox groupBox1;
        internal TelviRen.Controls.SytazaCheckBox allwaysuseset;
        internal TelviRen.Controls.SytazaCheckBox action_jump;
        internal TelviRen.Controls.SytazaCheckBox action_continue;
        private Label label1;
        private Label label3;
        private Label label2;
        private Label label4;
        private System.ComponentModel.IContainer components = null;

        public Crl_FtpUpDownWay()
        {
            InitializeComponent();

            this.action_cover.Click += new EventHandler(this.action_cover_Click);
            this.label1.Click += new EventHandler(this.action_cover_Click);
            this.action_continue.Click += new EventHandler(this.action_continue_Click);
            this.label2.Click += new EventHandler(this.action_continue_Click);
            this.action_jump.Click += new EventHandler(this.action_jump_Click);
            this.label3.Click += new EventHandler(this.action_jump_Click);
            this.allwaysuseset.Click += new EventHandler(this.allwaysuseset_Click);
        }

        /// <summary>
        /// Clearing all three before checking select matters, since select is one of them and would
        /// otherwise be unchecked again. Clicking an already checked box keeps it checked, so once
        /// an action is chosen one always stays selected; before any click, none is.
        /// </summary>
        private void SelectOnly( TelviRen.Controls.SytazaCheckBox select)
        {
            this.action_continue.Checked = false;
            this.action_cover.Checked = false;
            this.action_jump.Checked = false;
            select.Checked = true;
        }

        private void action_continue_Click(object sender, EventArgs e)
        {
            SelectOnly(this.action_continue);
        }

        private void action_cover_Click(object sender, EventArgs e)
        {
            SelectOnly(this.action_cover);
        }

        private void action_jump_Click(object sender, EventArgs e)
        {
            SelectOnly(this.action_jump);
        }

        private void allwaysuseset_Click(object sender, EventArgs e)
        {
            this.allwaysuseset.Checked = !this.allwaysuseset.Checked;
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Crl_FtpUpDownWay));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.action_cover = new TelviRen.Controls.SytazaCheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.action_continue = new TelviRen.Controls.SytazaCheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.action_jump = new TelviRen.Controls.SytazaCheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.allwaysuseset = new TelviRen.Controls.SytazaCheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.action_jump);
            this.groupBox1.Controls.Add(this.action_continue);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.action_cover);
            this.groupBox1.Location = new System.Drawing.Point(67, 48);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(329, 76);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "选择一个动作：";
            // 
            // action_cover
            // 
            this.action_cover.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("action_cover.BackgroundImage")));
            this.action_cover.Checked = false;
            this.action_cover.Cursor = System.Windows.Forms.Cursors.Hand;
            this.action_cover.IsHightLight = false;
            this.action_cover.Location = new System.Drawing.Point(34, 34);
            this.action_cover.Name = "action_cover";
            this.action_cover.Size = new System.Drawing.Size(15, 15);
            this.action_cover.TabIndex = 17;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(55, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 18;
            this.label1.Text = "直接覆盖";
            // 
            // action_continue
            // 
            this.action_continue.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("action_continue.BackgroundImage")));
            this.action_continue.Checked = false;
            this.action_continue.Cursor = System.Windows.Forms.Cursors.Hand;
            this.action_continue.IsHightLight = false;
            this.action_continue.Location = new System.Drawing.Point(149, 34);
            this.action_continue.Name = "action_continue";
            this.action_continue.Size = new System.Drawing.Size(15, 15);
            this.action_continue.TabIndex = 19;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(169, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 20;
            this.label2.Text = "续传";
            // 
            // action_jump
            // 
            this.action_jump.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("action_jump.BackgroundImage")));
            this.action_jump.Checked = false;
            this.action_jump.Cursor = System.Windows.Forms.Cursors.Hand;
            this.action_jump.IsHightLight = false;
            this.action_jump.Location = new System.Drawing.Point(245, 34);
            this.action_jump.Name = "action_jump";
            this.action_jump.Size = new System.Drawing.Size(15, 15);
            this.action_jump.TabIndex = 19;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(265, 36);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 21;
            this.label3.Text = "跳过";
            // 
            // allwaysuseset
            // 
            this.allwaysuseset.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("allwaysuseset.BackgroundImage")));
            this.allwaysuseset.Checked = false;
            this.allwaysuseset.Cursor = System.Windows.Forms.Cursors.Hand;
            this.allwaysuseset.IsHightLight = false;
            this.allwaysuseset.Location = new System.Drawing.Point(67, 144);
            this.allwaysuseset.Name = "allwaysuseset";
            this.allwaysuseset.Size = new System.Drawing.Size(15, 15);
            this.allwaysuseset.TabIndex = 17;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(88, 146);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(221, 12);
            this.label4.TabIndex = 18;
            this.label4.Text = "每次文件已经存在时，总是采用这个动作";
            // 
            // Crl_FtpUpDownWay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.allwaysuseset);
            this.Name = "Crl_FtpUpDownWay";
            this.Size = new System.Drawing.Size(462, 207);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
