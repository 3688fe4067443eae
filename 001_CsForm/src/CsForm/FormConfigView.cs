/*
 * This form loads a ViewUnitSheet from ViewConfig.json in the startup folder when it opens,
 * applies it to each control and to the form itself, and shows the sheet in XViewPG. When the form
 * closes, it reads the same controls back into the sheet and saves the file. Clicking a control
 * puts it in PGridStyleConfig for live editing and shows its type name in the title bar. Holding
 * the left button and dragging on the form moves the window, using the mouseOff and leftFlag state
 * shared by the three mouse handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CsBase;
namespace CsForm
{
    public partial class FormConfigView : Form
    {
        /// <summary>
        /// Load replaces this instance with the deserialized sheet, so this one only exists until
        /// then.
        /// </summary>
        public ViewUnitSheet ViewConfig { get; set; } = new ViewUnitSheet();
        public FormConfigView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// All the click handlers below follow this pattern: the sender goes into PGridStyleConfig
        /// so its properties can be edited directly, and its full type name becomes the window
        /// title.
        /// </summary>
        private void XViewLab_Click(object? sender, EventArgs e)
        {
            PGridStyleConfig.SelectedObject = sender;
            Text = sender.GetType().FullName;
        }

        private void XViewCMS_Click(object? sender, EventArgs e)
        {
            PGridStyleConfig.SelectedObject = sender;
            Text = sender.GetType().FullName;
        }

        private void XViewTLP_Click(object? sender, EventArgs e)
        {
            PGridStyleConfig.SelectedObject = sender;
            Text = sender.GetType().FullName;
        }

        private void XViewDG_Click(object? sender, EventArgs e)
        {
            PGridStyleConfig.SelectedObject = sender;
            Text = sender.GetType().FullName;
        }

        private void XViewPG_Click(object? sender, EventArgs e)
        {
            PGridStyleConfig.SelectedObject = sender;
            Text = sender.GetType().FullName;
        }

        private void XViewBtn_Click(object? sender, EventArgs e)
        {
            PGridStyleConfig.SelectedObject = sender;
            Text = sender.GetType().FullName;
        }

        private void XViewTBox_Click(object? sender, EventArgs e)
        {
            PGridStyleConfig.SelectedObject = sender;
            Text = sender.GetType().FullName;
        }

        private void XViewCBox_Click(object? sender, EventArgs e)
        {
            PGridStyleConfig.SelectedObject = sender;
            Text = sender.GetType().FullName;
        }

        private void XViewCBO_Click(object? sender, EventArgs e)
        {
            PGridStyleConfig.SelectedObject = sender;
            Text = sender.GetType().FullName;
        }

        private void FormViewConfig_Click(object? sender, EventArgs e)
        {
            PGridStyleConfig.SelectedObject = sender;
            Text = sender.GetType().FullName;
        }

        /// <summary>
        /// Opening fires when XViewCMSTag is right-clicked, before the menu appears, so the
        /// ContextMenuStrip itself is what gets selected.
        /// </summary>
        private void XViewCMS_Opening(object? sender, CancelEventArgs e)
        {
            PGridStyleConfig.SelectedObject = sender;
            Text = sender.GetType().FullName;
        }

        private void XViewTBP_Click(object? sender, EventArgs e)
        {
            PGridStyleConfig.SelectedObject = sender;
            Text = sender.GetType().FullName;
        }

        private void XViewTBC_Click(object? sender, EventArgs e)
        {
            PGridStyleConfig.SelectedObject = sender;
            Text = sender.GetType().FullName;
        }

        private void FormConfigView_Load(object? sender, EventArgs e)
        {
            // Whatever JsonHelp.Load returns replaces ViewConfig entirely, so the default instance
            // is discarded here.
            ViewConfig = JsonHelp.Load<ViewUnitSheet>(Path.Combine(Application.StartupPath, "ViewConfig.json"));
            // The form itself (this) comes last. FormConfigView_FormClosing reads the controls
            // back in the same order.
            ViewConfig.SetTo(XViewTBC);
            ViewConfig.SetTo(XViewTBP);
            ViewConfig.SetTo(XViewLab);
            ViewConfig.SetTo(XViewCMS);
            ViewConfig.SetTo(XViewTLP);
            ViewConfig.SetTo(XViewDG);
            ViewConfig.SetTo(XViewPG);
            ViewConfig.SetTo(XViewBtn);
            ViewConfig.SetTo(XViewTBox);
            ViewConfig.SetTo(XViewCBox);
            ViewConfig.SetTo(XViewCBO);
            ViewConfig.SetTo(this);

            // XViewPG edits the sheet object directly, so changes made there are present when the
            // form closes and saves.
            XViewPG.SelectedObject = ViewConfig;
            // The grid gets one Point (1,1) per entry in ViewConfig.View, so its row count equals
            // View's count. Its columns come from Point's public properties.
            XViewDG.DataSource = ViewConfig.View.Select(v => new Point() { X = 1, Y = 1 }).ToArray();
        }

        private void FormConfigView_FormClosing(object? sender, FormClosingEventArgs e)
        {
            // The current state of each control is gathered back before saving. This captures
            // edits made through PGridStyleConfig and the window's position after dragging.
            ViewConfig.GetFrom(XViewTBC);
            ViewConfig.GetFrom(XViewTBP);
            ViewConfig.GetFrom(XViewLab);
            ViewConfig.GetFrom(XViewCMS);
            ViewConfig.GetFrom(XViewTLP);
            ViewConfig.GetFrom(XViewDG);
            ViewConfig.GetFrom(XViewPG);
            ViewConfig.GetFrom(XViewBtn);
            ViewConfig.GetFrom(XViewTBox);
            ViewConfig.GetFrom(XViewCBox);
            ViewConfig.GetFrom(XViewCBO);
            ViewConfig.GetFrom(this);
            JsonHelp.Save(ViewConfig, Path.Combine(Application.StartupPath, "ViewConfig.json"));
        }

        private void PGridStyleConfig_SelectedObjectsChanged(object sender, EventArgs e)
        {

        }

        private void PGridStyleConfig_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {

        }

        private void XViewCBox_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// mouseOff holds the cursor position inside the client area at the moment of the press,
        /// with both signs negated.
        /// </summary>
        private Point mouseOff;
        private bool leftFlag;

        private void FormConfigView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Example: a press at client (10,20) stores (-10,-20). If the cursor later sits at
                // screen (500,300), MouseMove sets Location to (490,280).
                mouseOff = new Point(-e.X, -e.Y);
                leftFlag = true;
            }
        }

        private void FormConfigView_MouseMove(object sender, MouseEventArgs e)
        {
            // leftFlag is set only by a left-button press on the form, so moving the mouse without
            // that press does nothing.
            if (leftFlag)
            {
                // MousePosition is given in screen coordinates, which is the coordinate space
                // Location uses.
                var mouseSet = Control.MousePosition;
                mouseSet.Offset(mouseOff.X, mouseOff.Y);
                Location = mouseSet;
            }
        }

        private void FormConfigView_MouseUp(object sender, MouseEventArgs e)
        {
            if (leftFlag)
            {
                // Clearing the flag stops MouseMove from moving the window until the next
                // left-button press.
                leftFlag = false;
            }
        }
    }
}
