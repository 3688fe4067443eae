/*
 * A picker dialog that lists Items in a read-only grid with an extra button column. Clicking a
 * button or double-clicking a cell stores that row's item in Selected and closes the form with OK.
 * Callers set Items before showing the form and read Selected after it closes.
 */
using System.Windows.Forms;
using System;

namespace CsForm
{
    public partial class FormSelector : Form
    {
        public FormSelector()
        {
            InitializeComponent();
        }

        public object[] Items = [];
        public object? Selected { get; private set; }

        private void Form_Load(object sender, EventArgs e)
        {
            // Selected is reset each time the form loads, so a reused form never returns an
            // earlier choice.
            Selected = null;
            GViewItems.DataSource = Items;

            // The column's Name is "Select", taken from the Form.Select method name, and CellClick
            // matches on exactly that name.
            GViewItems.Columns.Add(new DataGridViewButtonColumn()
            {
                HeaderText = "选择",
                Name = nameof(Select),
                Text = "点击",
                UseColumnTextForButtonValue = true
            });
        }

        private void GViewItems_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // An index of -1 means a header cell was clicked, which has no matching item.
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
            {
                return;
            }
            if (GViewItems.Columns[e.ColumnIndex].Name == nameof(Select))
            {
                // The row index points straight into Items because the grid is bound to that array
                // and users cannot add or delete rows.
                Selected = Items[e.RowIndex];
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void GViewItems_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
            {
                return;
            }
            Selected = Items[e.RowIndex];
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
