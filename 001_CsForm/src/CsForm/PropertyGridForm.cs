/*
 * Shows any object in a property grid. The constructor stores the object, and the Load handler
 * binds it to the grid when the form opens.
 */
using System;
using System.Windows.Forms;

namespace CsForm;

public partial class PropertyGridForm : Form
{
    public PropertyGridForm()
    {
        InitializeComponent();
    }

    public PropertyGridForm(object obj, string? text = null) : this()
    {
        if (text is not null) Text = text;
        TargetObject = obj;
    }

    public object TargetObject { get; set; }

    protected void PropertyGridForm_Load(object sender, EventArgs e)
    {
        PGridView.SelectedObject = TargetObject;
    }
}
