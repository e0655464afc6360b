/*
 * A modal dialog for building one HTML input tag. The user picks a type in cbInputType, fills the
 * InputField control hosted in panel p, and writes script for any of the fourteen events listed in
 * tvEvents. Fourteen string fields, one per event, hold that script: tvEvents_AfterSelect copies
 * the stored text into tbEvent, and tbEvent_Leave copies it back. When OK is clicked,
 * btnSubmit_Click reads the InputField and the event fields and writes the finished tag into html,
 * which callers read through Html. The constructor must run InitializeComponent before it sets
 * SelectedIndex, because that assignment is what puts the first InputField into p.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace SolteVex
{
	public class InputFrom : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TreeView tvEvents;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lbl;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TextBox tbEvent;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lblEvent;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Panel p;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbInputType;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button btnSubmit;
		private System.Windows.Forms.Button btnCanel;

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit Dispose call, not on the finalizer
			// path.
			if( disposing )
			{
				if (components != null) 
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
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("onBlur");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("onChange");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("onClick");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("onDbClick");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("onFocus");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("onMouseDown");
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("onMouseUp");
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("onMouseOver");
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("onMouseMove");
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("onMouseOut");
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("onKeyPress");
            System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("onKeyDown");
            System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode("onKeyUp");
            System.Windows.Forms.TreeNode treeNode14 = new System.Windows.Forms.TreeNode("onSelect");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputFrom));
            this.panel1 = new System.Windows.Forms.Panel();
            this.tvEvents = new System.Windows.Forms.TreeView();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lbl = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tbEvent = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblEvent = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.p = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.cbInputType = new System.Windows.Forms.ComboBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.btnCanel = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.tvEvents);
            this.panel1.Location = new System.Drawing.Point(12, 39);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(153, 413);
            this.panel1.TabIndex = 0;
            // 
            // tvEvents
            // 
            this.tvEvents.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvEvents.ItemHeight = 20;
            this.tvEvents.Location = new System.Drawing.Point(10, 8);
            this.tvEvents.Name = "tvEvents";
            treeNode1.Name = "onBlur";
            treeNode1.Text = "onBlur";
            treeNode2.Name = "onChange";
            treeNode2.Text = "onChange";
            treeNode3.Name = "onClick";
            treeNode3.Text = "onClick";
            treeNode4.Name = "onDbClick";
            treeNode4.Text = "onDbClick";
            treeNode5.Name = "onFocus";
            treeNode5.Text = "onFocus";
            treeNode6.Name = "onMouseDown";
            treeNode6.Text = "onMouseDown";
            treeNode7.Name = "onMouseUp";
            treeNode7.Text = "onMouseUp";
            treeNode8.Name = "onMouseOver";
            treeNode8.Text = "onMouseOver";
            treeNode9.Name = "onMouseMove";
            treeNode9.Text = "onMouseMove";
            treeNode10.Name = "onMouseOut";
            treeNode10.Text = "onMouseOut";
            treeNode11.Name = "onKeyPress";
            treeNode11.Text = "onKeyPress";
            treeNode12.Name = "onKeyDown";
            treeNode12.Text = "onKeyDown";
            treeNode13.Name = "onKeyUp";
            treeNode13.Text = "onKeyUp";
            treeNode14.Name = "onSelect";
            treeNode14.Text = "onSelect";
            this.tvEvents.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6,
            treeNode7,
            treeNode8,
            treeNode9,
            treeNode10,
            treeNode11,
            treeNode12,
            treeNode13,
            treeNode14});
            this.tvEvents.Size = new System.Drawing.Size(120, 324);
            this.tvEvents.TabIndex = 1;
            this.tvEvents.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvEvents_AfterSelect);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(187, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "input";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(226, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 3;
            this.label3.Text = "-";
            // 
            // lbl
            // 
            this.lbl.AutoSize = true;
            this.lbl.Location = new System.Drawing.Point(243, 12);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(29, 12);
            this.lbl.TabIndex = 4;
            this.lbl.Text = "常规";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Location = new System.Drawing.Point(189, 29);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(513, 1);
            this.panel2.TabIndex = 5;
            // 
            // tbEvent
            // 
            this.tbEvent.Location = new System.Drawing.Point(189, 299);
            this.tbEvent.Multiline = true;
            this.tbEvent.Name = "tbEvent";
            this.tbEvent.Size = new System.Drawing.Size(522, 153);
            this.tbEvent.TabIndex = 6;
            this.tbEvent.Leave += new System.EventHandler(this.tbEvent_Leave);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(187, 282);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "input";
            // 
            // lblEvent
            // 
            this.lblEvent.AutoSize = true;
            this.lblEvent.Location = new System.Drawing.Point(242, 282);
            this.lblEvent.Name = "lblEvent";
            this.lblEvent.Size = new System.Drawing.Size(0, 12);
            this.lblEvent.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(226, 282);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(11, 12);
            this.label6.TabIndex = 8;
            this.label6.Text = "-";
            // 
            // p
            // 
            this.p.Location = new System.Drawing.Point(189, 63);
            this.p.Name = "p";
            this.p.Size = new System.Drawing.Size(522, 216);
            this.p.TabIndex = 10;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(206, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "类型：";
            // 
            // cbInputType
            // 
            this.cbInputType.FormattingEnabled = true;
            this.cbInputType.Items.AddRange(new object[] {
            "文本",
            "密码",
            "单选",
            "复选框",
            "图像",
            "文件",
            "隐藏",
            "按钮",
            "提交",
            "重置"});
            this.cbInputType.Location = new System.Drawing.Point(253, 36);
            this.cbInputType.Name = "cbInputType";
            this.cbInputType.Size = new System.Drawing.Size(180, 20);
            this.cbInputType.TabIndex = 11;
            this.cbInputType.SelectedIndexChanged += new System.EventHandler(this.cbInputType_SelectedIndexChanged);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Sienna;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Location = new System.Drawing.Point(198, 60);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(304, 2);
            this.panel3.TabIndex = 6;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 12);
            this.label5.TabIndex = 12;
            this.label5.Text = "input";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(50, 16);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(11, 12);
            this.label7.TabIndex = 13;
            this.label7.Text = "-";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(65, 16);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(29, 12);
            this.label8.TabIndex = 14;
            this.label8.Text = "事件";
            // 
            // btnSubmit
            // 
            this.btnSubmit.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSubmit.Location = new System.Drawing.Point(507, 467);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(75, 23);
            this.btnSubmit.TabIndex = 15;
            this.btnSubmit.Text = "确 定";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // btnCanel
            // 
            this.btnCanel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCanel.Location = new System.Drawing.Point(627, 467);
            this.btnCanel.Name = "btnCanel";
            this.btnCanel.Size = new System.Drawing.Size(75, 23);
            this.btnCanel.TabIndex = 16;
            this.btnCanel.Text = "取 消";
            this.btnCanel.UseVisualStyleBackColor = true;
            // 
            // InputFrom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(723, 502);
            this.Controls.Add(this.btnCanel);
            this.Controls.Add(this.btnSubmit);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.cbInputType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.p);
            this.Controls.Add(this.lblEvent);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbEvent);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.lbl);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputFrom";
            this.ShowInTaskbar = false;
            this.Text = "标签编辑器";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// One script string per tree node, keyed in the switches by the node's Name. An empty
        /// string means btnSubmit_Click leaves that event attribute out.
        /// </summary>
        private string onBlur = "",onChange = "",onClick = "",onDbClick = "",onFocus  = "",onMouseDown = "",
                    onMouseUp = "",onMouseOver = "",onMouseMove = "",onMouseOut = "",onKeyPress = "",onKeyDown = "",
                    onKeyUp = "",onSelect = "";
        /// <summary>
        /// Holds the tag built by the last OK click. It stays empty until then, unless a caller
        /// assigns it through Html.
        /// </summary>
        private string html = "";
        /// <summary>
        /// index follows the item order of cbInputType, from 0 for the first item to 9 for the
        /// last. It must lie in that range so that p holds an InputField by the time
        /// btnSubmit_Click casts p.Controls[0].
        /// </summary>
        public InputFrom(int index)
        {
            InitializeComponent();
            this.tvEvents.ExpandAll();
            // The combo box starts at -1, so assigning any index from 0 to 9 changes the selection
            // and raises cbInputType_SelectedIndexChanged, which fills p.
            this.cbInputType.SelectedIndex = index;
        }

        /// <summary>
        /// Builds a new InputField on every type change and shows only the rows that
        /// btnSubmit_Click reads for that type. Anything typed into the previous field is gone
        /// after the switch. Rows that stay visible are moved up into the space freed by hidden
        /// ones.
        /// </summary>
        private void cbInputType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // p is expected to hold exactly one control, because btnSubmit_Click always reads
            // p.Controls[0].
            this.p.Controls.Clear();
            InputField inputField = null;
            switch (this.cbInputType.SelectedIndex)
            {
                // Indices 0 and 1 use the full layout, since both produce value, size, maxlength
                // and readonly attributes.
                case 0:
                    this.p.Controls.Add(new InputField());
                    break;
                case 1:
                    this.p.Controls.Add(new InputField());
                    break;
                case 2:
                    inputField = new InputField();
                    inputField.lblSize.Visible = false;
                    inputField.lblMaxLength.Visible = false;
                    inputField.tbSize.Visible = false;
                    inputField.tbMaxLength.Visible = false;
                    // For indices 2 and 3, cbReadOnly is reused as the checked-state box with a
                    // new caption. btnSubmit_Click turns it into the checked attribute for these
                    // types.
                    inputField.cbReadOnly.Text = "已选中";
                    // Moves the checkbox rows up into the space left by the hidden size and
                    // maxlength rows.
                    inputField.cbReadOnly.Location = new System.Drawing.Point(84, 78);
                    inputField.cbEnabled.Location = new System.Drawing.Point(84, 105);
                    this.p.Controls.Add(inputField);
                    break;
                case 3:
                    inputField = new InputField();
                    inputField.lblSize.Visible = false;
                    inputField.lblMaxLength.Visible = false;
                    inputField.tbSize.Visible = false;
                    inputField.tbMaxLength.Visible = false;
                    inputField.cbReadOnly.Text = "已选中";
                    inputField.cbReadOnly.Location = new System.Drawing.Point(84, 78);
                    inputField.cbEnabled.Location = new System.Drawing.Point(84, 105);
                    this.p.Controls.Add(inputField);
                    break;
                // Index 5 keeps only name, size and cbEnabled. The size row moves up to where the
                // value row was, and cbEnabled moves up beneath it.
                case 5:
                    inputField = new InputField();
                    inputField.lblValue.Visible = false;
                    inputField.tbValue.Visible = false;
                    inputField.lblSize.Location = new System.Drawing.Point(49, 50);
                    inputField.tbSize.Location = new System.Drawing.Point(84, 47);
                    inputField.cbEnabled.Location = new System.Drawing.Point(84, 78);
                    inputField.lblMaxLength.Visible = false;
                    inputField.tbMaxLength.Visible = false;
                    inputField.cbReadOnly.Visible = false;
                    this.p.Controls.Add(inputField);
                    break;
                // Index 6 shows only name and value, matching the attributes that case 6 of
                // btnSubmit_Click emits.
                case 6:
                    inputField = new InputField();
                    inputField.lblSize.Visible = false;
                    inputField.lblMaxLength.Visible = false;
                    inputField.tbSize.Visible = false;
                    inputField.tbMaxLength.Visible = false;
                    inputField.cbReadOnly.Visible = false;
                    inputField.cbEnabled.Visible = false;
                    this.p.Controls.Add(inputField);
                    break;
                // Indices 4 and 7 share one layout; cases 8 and 9 below repeat the same steps on
                // their own.
                case 4:
                case 7:
                    inputField = new InputField();
                    inputField.lblSize.Visible = false;
                    inputField.lblMaxLength.Visible = false;
                    inputField.tbSize.Visible = false;
                    inputField.tbMaxLength.Visible = false;
                    inputField.cbReadOnly.Visible = false;
                    inputField.cbEnabled.Location = new System.Drawing.Point(84, 78);
                    this.p.Controls.Add(inputField);
                    break;
                case 8:
                    inputField = new InputField();
                    inputField.lblSize.Visible = false;
                    inputField.lblMaxLength.Visible = false;
                    inputField.tbSize.Visible = false;
                    inputField.tbMaxLength.Visible = false;
                    inputField.cbReadOnly.Visible = false;					
                    inputField.cbEnabled.Location = new System.Drawing.Point(84, 78);
                    this.p.Controls.Add(inputField);
                    break;
                case 9:
                    inputField = new InputField();
                    inputField.lblSize.Visible = false;
                    inputField.lblMaxLength.Visible = false;
                    inputField.tbSize.Visible = false;
                    inputField.tbMaxLength.Visible = false;
                    inputField.cbReadOnly.Visible = false;
                    inputField.cbEnabled.Location = new System.Drawing.Point(84, 78);
                    this.p.Controls.Add(inputField);
                    break;
            }
        }

        /// <summary>
        /// Saves the box's text into the field named by lblEvent. Until a tree node has been
        /// selected, lblEvent is empty, so no case matches and the text is not stored. Clicking OK
        /// moves focus to the button, so the last edit is saved before btnSubmit_Click reads the
        /// fields.
        /// </summary>
        private void tbEvent_Leave(object sender, System.EventArgs e)
        {
            // Matching by label text only works while lblEvent still names the event being edited.
            // Focus leaves the box before the tree changes its selection, so the label still names
            // that event when this runs.
            switch (this.lblEvent.Text)
            {
                case "onBlur":
                    this.onBlur = this.tbEvent.Text;
                    break;
                case "onChange":
                    this.onChange = this.tbEvent.Text;
                    break;
                case "onClick":
                    this.onClick = this.tbEvent.Text;
                    break;
                case "onDbClick":
                    this.onDbClick = this.tbEvent.Text;
                    break;
                case "onFocus":
                    this.onFocus = this.tbEvent.Text;
                    break;
                case "onMouseDown":
                    this.onMouseDown = this.tbEvent.Text;
                    break;
                case "onMouseUp":
                    this.onMouseUp = this.tbEvent.Text;
                    break;
                case "onMouseOver":
                    this.onMouseOver = this.tbEvent.Text;
                    break;
                case "onMouseMove":
                    this.onMouseMove = this.tbEvent.Text;
                    break;
                case "onMouseOut":
                    this.onMouseOut = this.tbEvent.Text;
                    break;
                case "onKeyPress":
                    this.onKeyPress = this.tbEvent.Text;
                    break;
                case "onKeyDown":
                    this.onKeyDown = this.tbEvent.Text;
                    break;
                case "onKeyUp":
                    this.onKeyUp = this.tbEvent.Text;
                    break;
                case "onSelect":
                    this.onSelect = this.tbEvent.Text;
                    break;
            }
        }

        /// <summary>
        /// Shows the node's name in lblEvent and loads the script stored for it into tbEvent. For
        /// example, if "alert(1)" was typed for onClick and the user then selects onClick again,
        /// the box shows "alert(1)".
        /// </summary>
        private void tvEvents_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Node names are the same strings as the case labels here and in tbEvent_Leave, so
            // renaming a node without changing both switches would cut its script off.
            this.lblEvent.Text = this.tvEvents.SelectedNode.Name;
            switch (this.lblEvent.Text)
            {
                case "onBlur":
                    this.tbEvent.Text = this.onBlur;
                    break;
                case "onChange":
                    this.tbEvent.Text = this.onChange;
                    break;
                case "onClick":
                    this.tbEvent.Text = this.onClick;
                    break;
                case "onDbClick":
                    this.tbEvent.Text = this.onDbClick;
                    break;
                case "onFocus":
                    this.tbEvent.Text = this.onFocus;
                    break;
                case "onMouseDown":
                    this.tbEvent.Text = this.onMouseDown;
                    break;
                case "onMouseUp":
                    this.tbEvent.Text = this.onMouseUp;
                    break;
                case "onMouseOver":
                    this.tbEvent.Text = this.onMouseOver;
                    break;
                case "onMouseMove":
                    this.tbEvent.Text = this.onMouseMove;
                    break;
                case "onMouseOut":
                    this.tbEvent.Text = this.onMouseOut;
                    break;
                case "onKeyPress":
                    this.tbEvent.Text = this.onKeyPress;
                    break;
                case "onKeyDown":
                    this.tbEvent.Text = this.onKeyDown;
                    break;
                case "onKeyUp":
                    this.tbEvent.Text = this.onKeyUp;
                    break;
                case "onSelect":
                    this.tbEvent.Text = this.onSelect;
                    break;
            }
        }

        /// <summary>
        /// Builds the tag in three parts: the name attribute, then the attributes chosen by the
        /// selected type, then the event attributes, then the closing " /&gt;". Example: type 0,
        /// name "a", value "x", cbEnabled checked gives &lt;input name="a" type="text" disabled
        /// value="x" /&gt;.
        /// </summary>
        private void btnSubmit_Click(object sender, System.EventArgs e)
        {
            // The cast relies on cbInputType_SelectedIndexChanged having left a single InputField
            // in p.
            InputField inputField = (InputField)this.p.Controls[0];
            // The trailing space separates the name attribute from the type attribute that every
            // case appends next.
            this.html = "<input name=\"" + inputField.tbName.Text.Trim() + "\" ";
            switch (this.cbInputType.SelectedIndex)
            {
                case 0:
                    this.html += "type=\"text\"";
                    // A checked cbEnabled produces the disabled attribute.
                    if (inputField.cbEnabled.Checked)
                    {
                        this.html += " disabled";
                    }
                    // Text fields are trimmed, and an attribute is added only when the trimmed
                    // text is not empty. Text is inserted between the quotes as typed.
                    if (inputField.tbValue.Text.Trim() != "")
                    {
                        this.html = this.html + " value=\"" + inputField.tbValue.Text.Trim() + "\"";
                    }
                    if (inputField.tbSize.Text.Trim() != "")
                    {
                        this.html = this.html + " size=\"" + inputField.tbSize.Text.Trim() + "\"";
                    }
                    if (inputField.tbMaxLength.Text.Trim() != "")
                    {
                        this.html = this.html + " maxlength=\"" + inputField.tbMaxLength.Text.Trim() + "\"";
                    }
                    if (inputField.cbReadOnly.Checked)
                    {
                        this.html += " readonly=\"true\"";
                    }
                    break;
                case 1:
                    this.html += "type=\"password\"";
                    if (inputField.cbEnabled.Checked)
                    {
                        this.html += " disabled";
                    }
                    if (inputField.tbValue.Text.Trim() != "")
                    {
                        this.html = this.html + " value=\"" + inputField.tbValue.Text.Trim() + "\"";
                    }
                    if (inputField.tbSize.Text.Trim() != "")
                    {
                        this.html = this.html + " size=\"" + inputField.tbSize.Text.Trim() + "\"";
                    }
                    if (inputField.tbMaxLength.Text.Trim() != "")
                    {
                        this.html = this.html + " maxlength=\"" + inputField.tbMaxLength.Text.Trim() + "\"";
                    }
                    if (inputField.cbReadOnly.Checked)
                    {
                        this.html += " readonly=\"true\"";
                    }
                    break;
                case 2:
                    this.html += "type=\"radio\"";
                    if (inputField.cbEnabled.Checked)
                    {
                        this.html += " disabled";
                    }
                    if (inputField.tbValue.Text.Trim() != "")
                    {
                        this.html = this.html + " value=\"" + inputField.tbValue.Text.Trim() + "\"";
                    }
                    // For radio, cbReadOnly stands for the checked state and emits the checked
                    // attribute rather than readonly.
                    if (inputField.cbReadOnly.Checked)
                    {
                        this.html += " checked";
                    }
                    break;
                case 3:
                    this.html += "type=\"checkbox\"";
                    if (inputField.cbEnabled.Checked)
                    {
                        this.html += " disabled";
                    }
                    if (inputField.tbValue.Text.Trim() != "")
                    {
                        this.html = this.html + " value=\"" + inputField.tbValue.Text.Trim() + "\"";
                    }
                    if (inputField.cbReadOnly.Checked)
                    {
                        this.html += " checked";
                    }
                    break;
                // Image reads only cbEnabled. Its value row stays visible, but whatever is typed
                // there is not written into the tag.
                case 4:
                    this.html += "type=\"image\"";
                    if (inputField.cbEnabled.Checked)
                    {
                        this.html += " disabled";
                    }
                    break;
                // File reads only cbEnabled and size, matching the rows left visible for index 5.
                case 5:
                    this.html += "type=\"file\"";
                    if (inputField.cbEnabled.Checked)
                    {
                        this.html += " disabled";
                    }
                    if (inputField.tbSize.Text.Trim() != "")
                    {
                        this.html = this.html + " size=\"" + inputField.tbSize.Text.Trim() + "\"";
                    }
                    break;
                // Hidden reads only value. cbEnabled is hidden for this type and is not consulted.
                case 6:
                    this.html += "type=\"hidden\"";
                    if (inputField.tbValue.Text.Trim() != "")
                    {
                        this.html = this.html + " value=\"" + inputField.tbValue.Text.Trim() + "\"";
                    }
                    break;
                case 7:
                    this.html += "type=\"button\"";
                    if (inputField.cbEnabled.Checked)
                    {
                        this.html += " disabled";
                    }
                    if (inputField.tbValue.Text.Trim() != "")
                    {
                        this.html = this.html + " value=\"" + inputField.tbValue.Text.Trim() + "\"";
                    }
                    break;
                case 8:
                    this.html += "type=\"submit\"";
                    if (inputField.cbEnabled.Checked)
                    {
                        this.html += " disabled";
                    }
                    if (inputField.tbValue.Text.Trim() != "")
                    {
                        this.html = this.html + " value=\"" + inputField.tbValue.Text.Trim() + "\"";
                    }
                    break;
                case 9:
                    this.html += "type=\"reset\"";
                    if (inputField.cbEnabled.Checked)
                    {
                        this.html += " disabled";
                    }
                    if (inputField.tbValue.Text.Trim() != "")
                    {
                        this.html = this.html + " value=\"" + inputField.tbValue.Text.Trim() + "\"";
                    }
                    break;
            }
            // Event attributes always follow the type-specific part, in the same order as the
            // tree. Each is added only when its script is not empty, and script text is not
            // trimmed.
            if (this.onBlur != "")
            {
                this.html = this.html + " onBlur=\"" + this.onBlur + "\"";
            }
            if (this.onChange != "")
            {
                this.html = this.html + " onChange=\"" + this.onChange + "\"";
            }
            if (this.onClick != "")
            {
                this.html = this.html + " onClick=\"" + this.onClick + "\"";
            }
            // The stored field is onDbClick, but the attribute written is onDblClick.
            if (this.onDbClick != "")
            {
                this.html = this.html + " onDblClick=\"" + this.onDbClick + "\"";
            }
            if (this.onFocus != "")
            {
                this.html = this.html + " onFocus=\"" + this.onFocus + "\"";
            }
            if (this.onMouseDown != "")
            {
                this.html = this.html + " onMouseDown=\"" + this.onMouseDown + "\"";
            }
            if (this.onMouseUp != "")
            {
                this.html = this.html + " onMouseUp=\"" + this.onMouseUp + "\"";
            }
            if (this.onMouseOver != "")
            {
                this.html = this.html + " onMouseOver=\"" + this.onMouseOver + "\"";
            }
            if (this.onMouseMove != "")
            {
                this.html = this.html + " onMouseMove=\"" + this.onMouseMove + "\"";
            }
            if (this.onMouseOut != "")
            {
                this.html = this.html + " onMouseOut=\"" + this.onMouseOut + "\"";
            }
            if (this.onKeyPress != "")
            {
                this.html = this.html + " onKeyPress=\"" + this.onKeyPress + "\"";
            }
            if (this.onKeyDown != "")
            {
                this.html = this.html + " onKeyDown=\"" + this.onKeyDown + "\"";
            }
            if (this.onKeyUp != "")
            {
                this.html = this.html + " onKeyUp=\"" + this.onKeyUp + "\"";
            }
            if (this.onSelect != "")
            {
                this.html = this.html + " onSelect=\"" + this.onSelect + "\"";
            }
            // Every tag ends self-closed, whatever the type.
            this.html += " />";
        }

        /// <summary>
        /// Callers read the tag after the dialog returns. A value assigned here is replaced the
        /// next time OK is clicked and is not read back into the controls.
        /// </summary>
        public string Html
        {
            get
            {
                return this.html;
            }
            set
            {
                this.html = value;
            }
        }   
	}
}
