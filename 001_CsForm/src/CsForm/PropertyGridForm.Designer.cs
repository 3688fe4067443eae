using System.Drawing;
using System.Windows.Forms;

namespace CsForm;

partial class PropertyGridForm
{
    private System.ComponentModel.IContainer? components = null;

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
        splitContainer1 = new SplitContainer();
        PGridView = new PropertyGrid();
        TextBox = new TextBox();
        tableLayoutPanel2 = new TableLayoutPanel();
        BtnCancel = new Button();
        BtnAccept = new Button();
        tableLayoutPanel1 = new TableLayoutPanel();
        ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
        splitContainer1.Panel1.SuspendLayout();
        splitContainer1.Panel2.SuspendLayout();
        splitContainer1.SuspendLayout();
        tableLayoutPanel2.SuspendLayout();
        tableLayoutPanel1.SuspendLayout();
        SuspendLayout();
        // 
        // splitContainer1
        // 
        splitContainer1.Dock = DockStyle.Fill;
        splitContainer1.Location = new Point(4, 4);
        splitContainer1.Margin = new Padding(4);
        splitContainer1.Name = "splitContainer1";
        splitContainer1.Orientation = Orientation.Horizontal;
        // 
        // splitContainer1.Panel1
        // 
        splitContainer1.Panel1.Controls.Add(PGridView);
        // 
        // splitContainer1.Panel2
        // 
        splitContainer1.Panel2.Controls.Add(TextBox);
        splitContainer1.Size = new Size(883, 564);
        splitContainer1.SplitterDistance = 410;
        splitContainer1.SplitterWidth = 6;
        splitContainer1.TabIndex = 1;
        // 
        // PGridView
        // 
        PGridView.CategoryForeColor = SystemColors.InactiveCaptionText;
        PGridView.Dock = DockStyle.Fill;
        PGridView.Font = new Font("Microsoft YaHei UI", 24F, FontStyle.Regular, GraphicsUnit.Point, 134);
        PGridView.Location = new Point(0, 0);
        PGridView.Margin = new Padding(4);
        PGridView.Name = "PGridView";
        PGridView.Size = new Size(883, 410);
        PGridView.TabIndex = 0;
        PGridView.ToolbarVisible = false;
        // 
        // TextBox
        // 
        TextBox.Dock = DockStyle.Fill;
        TextBox.Location = new Point(0, 0);
        TextBox.Margin = new Padding(4);
        TextBox.Multiline = true;
        TextBox.Name = "TextBox";
        TextBox.Size = new Size(883, 148);
        TextBox.TabIndex = 0;
        // 
        // tableLayoutPanel2
        // 
        tableLayoutPanel2.ColumnCount = 1;
        tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        tableLayoutPanel2.Controls.Add(BtnCancel, 0, 0);
        tableLayoutPanel2.Controls.Add(BtnAccept, 0, 1);
        tableLayoutPanel2.Dock = DockStyle.Bottom;
        tableLayoutPanel2.Location = new Point(895, 442);
        tableLayoutPanel2.Margin = new Padding(4);
        tableLayoutPanel2.Name = "tableLayoutPanel2";
        tableLayoutPanel2.RowCount = 2;
        tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
        tableLayoutPanel2.Size = new Size(132, 126);
        tableLayoutPanel2.TabIndex = 2;
        // 
        // BtnCancel
        // 
        BtnCancel.DialogResult = DialogResult.Cancel;
        BtnCancel.Dock = DockStyle.Fill;
        BtnCancel.Location = new Point(4, 4);
        BtnCancel.Margin = new Padding(4);
        BtnCancel.Name = "BtnCancel";
        BtnCancel.Size = new Size(124, 58);
        BtnCancel.TabIndex = 3;
        BtnCancel.Text = "取消";
        BtnCancel.UseVisualStyleBackColor = true;
        // 
        // BtnAccept
        // 
        BtnAccept.DialogResult = DialogResult.OK;
        BtnAccept.Dock = DockStyle.Fill;
        BtnAccept.Location = new Point(4, 70);
        BtnAccept.Margin = new Padding(4);
        BtnAccept.Name = "BtnAccept";
        BtnAccept.Size = new Size(124, 52);
        BtnAccept.TabIndex = 2;
        BtnAccept.Text = "确定";
        BtnAccept.UseVisualStyleBackColor = true;
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 2;
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
        tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 1, 0);
        tableLayoutPanel1.Controls.Add(splitContainer1, 0, 0);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Location = new Point(0, 0);
        tableLayoutPanel1.Margin = new Padding(4);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 1;
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.Size = new Size(1031, 572);
        tableLayoutPanel1.TabIndex = 2;
        // 
        // PropertyGridForm
        // 
        AcceptButton = BtnAccept;
        AutoScaleDimensions = new SizeF(7F, 17F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = BtnCancel;
        ClientSize = new Size(1031, 572);
        Controls.Add(tableLayoutPanel1);
        KeyPreview = true;
        Margin = new Padding(4);
        Name = "PropertyGridForm";
        StartPosition = FormStartPosition.CenterParent;
        Text = "对象浏览器";
        Load += PropertyGridForm_Load;
        splitContainer1.Panel1.ResumeLayout(false);
        splitContainer1.Panel2.ResumeLayout(false);
        splitContainer1.Panel2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
        splitContainer1.ResumeLayout(false);
        tableLayoutPanel2.ResumeLayout(false);
        tableLayoutPanel1.ResumeLayout(false);
        ResumeLayout(false);
    }

    private SplitContainer splitContainer1;
    public PropertyGrid PGridView;
    public TextBox TextBox;
    private TableLayoutPanel tableLayoutPanel2;
    public Button BtnCancel;
    public Button BtnAccept;
    private TableLayoutPanel tableLayoutPanel1;
}
