namespace CsForm
{
    partial class FormConfigView
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            XViewBtn = new System.Windows.Forms.Button();
            XViewCBox = new System.Windows.Forms.CheckBox();
            XViewCBO = new System.Windows.Forms.ComboBox();
            XViewLab = new System.Windows.Forms.Label();
            XViewTBox = new System.Windows.Forms.TextBox();
            XViewTLP = new System.Windows.Forms.TableLayoutPanel();
            XViewPG = new System.Windows.Forms.PropertyGrid();
            PGridStyleConfig = new System.Windows.Forms.PropertyGrid();
            XViewTBC = new System.Windows.Forms.TabControl();
            XViewTBP = new System.Windows.Forms.TabPage();
            tabPage2 = new System.Windows.Forms.TabPage();
            XViewDG = new System.Windows.Forms.DataGridView();
            XViewCMSTag = new System.Windows.Forms.Label();
            XViewCMS = new System.Windows.Forms.ContextMenuStrip(components);
            aToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            bToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            XViewTLP.SuspendLayout();
            XViewTBC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)XViewDG).BeginInit();
            XViewCMS.SuspendLayout();
            SuspendLayout();
            // 
            // XViewBtn
            // 
            XViewBtn.Dock = System.Windows.Forms.DockStyle.Top;
            XViewBtn.Location = new System.Drawing.Point(3, 153);
            XViewBtn.Name = "XViewBtn";
            XViewBtn.Size = new System.Drawing.Size(371, 24);
            XViewBtn.TabIndex = 0;
            XViewBtn.Text = "XViewBtn";
            XViewBtn.UseVisualStyleBackColor = true;
            XViewBtn.Click += XViewBtn_Click;
            // 
            // XViewCBox
            // 
            XViewCBox.AutoSize = true;
            XViewCBox.Dock = System.Windows.Forms.DockStyle.Top;
            XViewCBox.Location = new System.Drawing.Point(3, 213);
            XViewCBox.Name = "XViewCBox";
            XViewCBox.Size = new System.Drawing.Size(371, 24);
            XViewCBox.TabIndex = 1;
            XViewCBox.Text = "XViewCBox";
            XViewCBox.UseVisualStyleBackColor = true;
            XViewCBox.CheckedChanged += XViewCBox_CheckedChanged;
            XViewCBox.Click += XViewCBox_Click;
            // 
            // XViewCBO
            // 
            XViewCBO.Dock = System.Windows.Forms.DockStyle.Top;
            XViewCBO.FormattingEnabled = true;
            XViewCBO.Location = new System.Drawing.Point(3, 243);
            XViewCBO.Name = "XViewCBO";
            XViewCBO.Size = new System.Drawing.Size(371, 25);
            XViewCBO.TabIndex = 2;
            XViewCBO.Click += XViewCBO_Click;
            // 
            // XViewLab
            // 
            XViewLab.AutoSize = true;
            XViewLab.Location = new System.Drawing.Point(3, 270);
            XViewLab.Name = "XViewLab";
            XViewLab.Size = new System.Drawing.Size(64, 17);
            XViewLab.TabIndex = 3;
            XViewLab.Text = "XViewLab";
            XViewLab.Click += XViewLab_Click;
            // 
            // XViewTBox
            // 
            XViewTBox.Dock = System.Windows.Forms.DockStyle.Top;
            XViewTBox.Location = new System.Drawing.Point(3, 183);
            XViewTBox.Name = "XViewTBox";
            XViewTBox.Size = new System.Drawing.Size(371, 23);
            XViewTBox.TabIndex = 4;
            XViewTBox.Click += XViewTBox_Click;
            // 
            // XViewTLP
            // 
            XViewTLP.ColumnCount = 3;
            XViewTLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            XViewTLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333336F));
            XViewTLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333336F));
            XViewTLP.Controls.Add(XViewPG, 1, 0);
            XViewTLP.Controls.Add(PGridStyleConfig, 2, 0);
            XViewTLP.Controls.Add(XViewTBC, 0, 9);
            XViewTLP.Controls.Add(XViewDG, 0, 0);
            XViewTLP.Controls.Add(XViewBtn, 0, 1);
            XViewTLP.Controls.Add(XViewTBox, 0, 2);
            XViewTLP.Controls.Add(XViewCBO, 0, 4);
            XViewTLP.Controls.Add(XViewCBox, 0, 3);
            XViewTLP.Controls.Add(XViewLab, 0, 5);
            XViewTLP.Controls.Add(XViewCMSTag, 0, 6);
            XViewTLP.Location = new System.Drawing.Point(0, 0);
            XViewTLP.Name = "XViewTLP";
            XViewTLP.RowCount = 6;
            XViewTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            XViewTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            XViewTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            XViewTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            XViewTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            XViewTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            XViewTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            XViewTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            XViewTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            XViewTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            XViewTLP.Size = new System.Drawing.Size(1132, 600);
            XViewTLP.TabIndex = 5;
            XViewTLP.Click += XViewTLP_Click;
            // 
            // XViewPG
            // 
            XViewPG.Dock = System.Windows.Forms.DockStyle.Fill;
            XViewPG.Location = new System.Drawing.Point(380, 3);
            XViewPG.Name = "XViewPG";
            XViewTLP.SetRowSpan(XViewPG, 10);
            XViewPG.Size = new System.Drawing.Size(371, 594);
            XViewPG.TabIndex = 8;
            XViewPG.Click += XViewPG_Click;
            // 
            // PGridStyleConfig
            // 
            PGridStyleConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            PGridStyleConfig.Location = new System.Drawing.Point(757, 3);
            PGridStyleConfig.Name = "PGridStyleConfig";
            XViewTLP.SetRowSpan(PGridStyleConfig, 10);
            PGridStyleConfig.Size = new System.Drawing.Size(372, 594);
            PGridStyleConfig.TabIndex = 7;
            PGridStyleConfig.PropertyValueChanged += PGridStyleConfig_PropertyValueChanged;
            PGridStyleConfig.SelectedObjectsChanged += PGridStyleConfig_SelectedObjectsChanged;
            // 
            // XViewTBC
            // 
            XViewTBC.Controls.Add(XViewTBP);
            XViewTBC.Controls.Add(tabPage2);
            XViewTBC.Dock = System.Windows.Forms.DockStyle.Fill;
            XViewTBC.Location = new System.Drawing.Point(3, 353);
            XViewTBC.Name = "XViewTBC";
            XViewTBC.SelectedIndex = 0;
            XViewTBC.Size = new System.Drawing.Size(371, 244);
            XViewTBC.TabIndex = 6;
            XViewTBC.Click += XViewTBC_Click;
            // 
            // XViewTBP
            // 
            XViewTBP.Location = new System.Drawing.Point(4, 26);
            XViewTBP.Name = "XViewTBP";
            XViewTBP.Padding = new System.Windows.Forms.Padding(3);
            XViewTBP.Size = new System.Drawing.Size(363, 214);
            XViewTBP.TabIndex = 0;
            XViewTBP.Text = "XViewTBP";
            XViewTBP.UseVisualStyleBackColor = true;
            XViewTBP.Click += XViewTBP_Click;
            // 
            // tabPage2
            // 
            tabPage2.Location = new System.Drawing.Point(4, 26);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new System.Windows.Forms.Padding(3);
            tabPage2.Size = new System.Drawing.Size(363, 214);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "XViewTBP2";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // XViewDG
            // 
            XViewDG.AllowUserToAddRows = false;
            XViewDG.AllowUserToDeleteRows = false;
            XViewDG.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            XViewDG.Dock = System.Windows.Forms.DockStyle.Fill;
            XViewDG.Location = new System.Drawing.Point(3, 3);
            XViewDG.Name = "XViewDG";
            XViewDG.ReadOnly = true;
            XViewDG.Size = new System.Drawing.Size(371, 144);
            XViewDG.TabIndex = 8;
            XViewDG.Click += XViewDG_Click;
            // 
            // XViewCMSTag
            // 
            XViewCMSTag.AutoSize = true;
            XViewCMSTag.ContextMenuStrip = XViewCMS;
            XViewCMSTag.Location = new System.Drawing.Point(3, 290);
            XViewCMSTag.Name = "XViewCMSTag";
            XViewCMSTag.Size = new System.Drawing.Size(92, 17);
            XViewCMSTag.TabIndex = 3;
            XViewCMSTag.Text = "XViewCMSTag";
            // 
            // XViewCMS
            // 
            XViewCMS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { aToolStripMenuItem, bToolStripMenuItem });
            XViewCMS.Name = "contextMenuStrip1";
            XViewCMS.Size = new System.Drawing.Size(85, 48);
            XViewCMS.Text = "XViewCMS";
            XViewCMS.Opening += XViewCMS_Opening;
            XViewCMS.Click += XViewCMS_Click;
            // 
            // aToolStripMenuItem
            // 
            aToolStripMenuItem.Name = "aToolStripMenuItem";
            aToolStripMenuItem.Size = new System.Drawing.Size(84, 22);
            aToolStripMenuItem.Text = "A";
            // 
            // bToolStripMenuItem
            // 
            bToolStripMenuItem.Name = "bToolStripMenuItem";
            bToolStripMenuItem.Size = new System.Drawing.Size(84, 22);
            bToolStripMenuItem.Text = "B";
            // 
            // FormConfigView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1132, 881);
            Controls.Add(XViewTLP);
            Name = "FormConfigView";
            Text = "FormViewConfig";
            FormClosing += FormConfigView_FormClosing;
            Load += FormConfigView_Load;
            Click += FormViewConfig_Click;
            MouseDown += FormConfigView_MouseDown;
            MouseMove += FormConfigView_MouseMove;
            MouseUp += FormConfigView_MouseUp;
            XViewTLP.ResumeLayout(false);
            XViewTLP.PerformLayout();
            XViewTBC.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)XViewDG).EndInit();
            XViewCMS.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button XViewBtn;
        private System.Windows.Forms.CheckBox XViewCBox;
        private System.Windows.Forms.ComboBox XViewCBO;
        private System.Windows.Forms.Label XViewLab;
        private System.Windows.Forms.TextBox XViewTBox;
        private System.Windows.Forms.TableLayoutPanel XViewTLP;
        private System.Windows.Forms.DataGridView XViewDG;
        private System.Windows.Forms.ContextMenuStrip XViewCMS;
        private System.Windows.Forms.PropertyGrid PGridStyleConfig;
        private System.Windows.Forms.PropertyGrid XViewPG;
        private System.Windows.Forms.Label XViewCMSTag;
        private System.Windows.Forms.ToolStripMenuItem aToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bToolStripMenuItem;
        private System.Windows.Forms.TabControl XViewTBC;
        private System.Windows.Forms.TabPage XViewTBP;
        private System.Windows.Forms.TabPage tabPage2;
    }
}
