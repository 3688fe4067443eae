namespace CsForm
{
    partial class FormSelector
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
            GViewItems = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)GViewItems).BeginInit();
            SuspendLayout();
            // 
            // GViewItems
            // 
            GViewItems.AllowUserToAddRows = false;
            GViewItems.AllowUserToDeleteRows = false;
            GViewItems.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            GViewItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            GViewItems.Dock = System.Windows.Forms.DockStyle.Fill;
            GViewItems.Location = new System.Drawing.Point(0, 0);
            GViewItems.Name = "GViewItems";
            GViewItems.ReadOnly = true;
            GViewItems.Size = new System.Drawing.Size(636, 220);
            GViewItems.TabIndex = 1;
            GViewItems.CellClick += GViewItems_CellClick;
            GViewItems.CellDoubleClick += GViewItems_CellDoubleClick;
            // 
            // FormSelector
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(636, 220);
            Controls.Add(GViewItems);
            Name = "FormSelector";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "可选列表";
            Load += Form_Load;
            ((System.ComponentModel.ISupportInitialize)GViewItems).EndInit();
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.DataGridView GViewItems;
    }
}
