/*
 * Shows the image found at ImagePath, zoomed to fit. ImagePath must be set before the form loads.
 */
using System;
using System.Windows.Forms;

namespace CsForm
{
    public partial class FormQRC : Form
    {
        public FormQRC()
        {
            InitializeComponent();
        }

        public string ImagePath { get; set; }
        private void FormQRC_Load(object? sender, EventArgs e)
        {
            PicBox_PayQRC.ImageLocation = ImagePath;
        }
    }
}
