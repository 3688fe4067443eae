namespace CsForm
{
    partial class FormQRC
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
            PicBox_PayQRC = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)PicBox_PayQRC).BeginInit();
            SuspendLayout();
            // 
            // PicBox_PayQRC
            // 
            PicBox_PayQRC.Dock = System.Windows.Forms.DockStyle.Fill;
            PicBox_PayQRC.Location = new System.Drawing.Point(0, 0);
            PicBox_PayQRC.Name = "PicBox_PayQRC";
            PicBox_PayQRC.Size = new System.Drawing.Size(304, 281);
            PicBox_PayQRC.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            PicBox_PayQRC.TabIndex = 5;
            PicBox_PayQRC.TabStop = false;
            // 
            // FormQRC
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(304, 281);
            Controls.Add(PicBox_PayQRC);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "FormQRC";
            Text = "FormORC";
            Load += FormQRC_Load;
            ((System.ComponentModel.ISupportInitialize)PicBox_PayQRC).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox PicBox_PayQRC;
    }
}
