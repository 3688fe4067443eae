using System.Drawing;
using System.Windows.Forms;

namespace CsForm;

partial class TernaryDialog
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
        TBoxAlert = new TextBox();
        tableLayoutPanel1 = new TableLayoutPanel();
        BtnOK = new Button();
        BtnIgnore = new Button();
        BtnCancel = new Button();
        tableLayoutPanel1.SuspendLayout();
        SuspendLayout();
        // 
        // TBoxAlert
        // 
        TBoxAlert.BorderStyle = BorderStyle.None;
        tableLayoutPanel1.SetColumnSpan(TBoxAlert, 4);
        TBoxAlert.Dock = DockStyle.Fill;
        TBoxAlert.Enabled = false;
        TBoxAlert.Location = new Point(53, 3);
        TBoxAlert.Multiline = true;
        TBoxAlert.Name = "TBoxAlert";
        TBoxAlert.ReadOnly = true;
        TBoxAlert.Size = new Size(315, 108);
        TBoxAlert.TabIndex = 0;
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 5;
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 85F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 85F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 85F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
        tableLayoutPanel1.Controls.Add(TBoxAlert, 1, 0);
        tableLayoutPanel1.Controls.Add(BtnOK, 1, 1);
        tableLayoutPanel1.Controls.Add(BtnIgnore, 2, 1);
        tableLayoutPanel1.Controls.Add(BtnCancel, 3, 1);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Location = new Point(0, 0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 2;
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
        tableLayoutPanel1.Size = new Size(371, 149);
        tableLayoutPanel1.TabIndex = 1;
        // 
        // BtnOK
        // 
        BtnOK.DialogResult = DialogResult.OK;
        BtnOK.Dock = DockStyle.Fill;
        BtnOK.Location = new Point(53, 117);
        BtnOK.Name = "BtnOK";
        BtnOK.Size = new Size(79, 29);
        BtnOK.TabIndex = 1;
        BtnOK.Text = "确定";
        BtnOK.UseVisualStyleBackColor = true;
        // 
        // BtnIgnore
        // 
        BtnIgnore.DialogResult = DialogResult.Ignore;
        BtnIgnore.Dock = DockStyle.Fill;
        BtnIgnore.Location = new Point(138, 117);
        BtnIgnore.Name = "BtnIgnore";
        BtnIgnore.Size = new Size(79, 29);
        BtnIgnore.TabIndex = 2;
        BtnIgnore.Text = "忽略";
        BtnIgnore.UseVisualStyleBackColor = true;
        // 
        // BtnCancel
        // 
        BtnCancel.DialogResult = DialogResult.Cancel;
        BtnCancel.Dock = DockStyle.Fill;
        BtnCancel.Location = new Point(223, 117);
        BtnCancel.Name = "BtnCancel";
        BtnCancel.Size = new Size(79, 29);
        BtnCancel.TabIndex = 3;
        BtnCancel.Text = "取消";
        BtnCancel.UseVisualStyleBackColor = true;
        // 
        // TernaryDialog
        // 
        AcceptButton = BtnOK;
        AutoScaleDimensions = new SizeF(7F, 17F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = BtnCancel;
        ClientSize = new Size(371, 149);
        Controls.Add(tableLayoutPanel1);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "SaveAlertDialog";
        Opacity = 0.9D;
        ShowIcon = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "保存";
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ResumeLayout(false);
    }

    private TextBox TBoxAlert;
    private TableLayoutPanel tableLayoutPanel1;
    private Button BtnOK;
    private Button BtnIgnore;
    private Button BtnCancel;
}
