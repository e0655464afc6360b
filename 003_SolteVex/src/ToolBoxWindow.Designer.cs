namespace SolteVex
{
    partial class ToolBoxWindow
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

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tabToolBox = new System.Windows.Forms.TabControl();
            this.btnNextPage = new System.Windows.Forms.Button();
            this.btnPrePage = new System.Windows.Forms.Button();
            this.btnPreElement = new System.Windows.Forms.Button();
            this.btnNextElement = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tabToolBox
            // 
            this.tabToolBox.Location = new System.Drawing.Point(63, -1);
            this.tabToolBox.Name = "tabToolBox";
            this.tabToolBox.SelectedIndex = 0;
            this.tabToolBox.Size = new System.Drawing.Size(864, 43);
            this.tabToolBox.TabIndex = 0;
            // 
            // btnNextPage
            // 
            this.btnNextPage.Location = new System.Drawing.Point(957, 15);
            this.btnNextPage.Name = "btnNextPage";
            this.btnNextPage.Size = new System.Drawing.Size(25, 23);
            this.btnNextPage.TabIndex = 1;
            this.btnNextPage.Text = ">>";
            this.btnNextPage.UseVisualStyleBackColor = true;
            this.btnNextPage.Click += new System.EventHandler(this.btnNextPage_Click);
            // 
            // btnPrePage
            // 
            this.btnPrePage.Location = new System.Drawing.Point(5, 13);
            this.btnPrePage.Name = "btnPrePage";
            this.btnPrePage.Size = new System.Drawing.Size(29, 23);
            this.btnPrePage.TabIndex = 2;
            this.btnPrePage.Text = "<<";
            this.btnPrePage.UseVisualStyleBackColor = true;
            this.btnPrePage.Click += new System.EventHandler(this.btnPrePage_Click);
            // 
            // btnPreElement
            // 
            this.btnPreElement.Location = new System.Drawing.Point(36, 14);
            this.btnPreElement.Name = "btnPreElement";
            this.btnPreElement.Size = new System.Drawing.Size(24, 23);
            this.btnPreElement.TabIndex = 3;
            this.btnPreElement.Text = "<";
            this.btnPreElement.UseVisualStyleBackColor = true;
            this.btnPreElement.Click += new System.EventHandler(this.btnPreElement_Click);
            // 
            // btnNextElement
            // 
            this.btnNextElement.Location = new System.Drawing.Point(932, 15);
            this.btnNextElement.Name = "btnNextElement";
            this.btnNextElement.Size = new System.Drawing.Size(22, 23);
            this.btnNextElement.TabIndex = 4;
            this.btnNextElement.Text = ">";
            this.btnNextElement.UseVisualStyleBackColor = true;
            this.btnNextElement.Click += new System.EventHandler(this.btnNextElement_Click);
            // 
            // ToolBoxWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnNextElement);
            this.Controls.Add(this.btnPreElement);
            this.Controls.Add(this.btnPrePage);
            this.Controls.Add(this.btnNextPage);
            this.Controls.Add(this.tabToolBox);
            this.Name = "ToolBoxWindow";
            this.Size = new System.Drawing.Size(987, 42);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabToolBox;
        private System.Windows.Forms.Button btnNextPage;
        private System.Windows.Forms.Button btnPrePage;
        private System.Windows.Forms.Button btnPreElement;
        private System.Windows.Forms.Button btnNextElement;


    }
}
