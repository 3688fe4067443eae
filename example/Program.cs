// The libraries' example: a caller's part only. It registers the JSON converters for drawing
// types, then opens CsForm's dialogs on its own data.
using System;
using System.Drawing;
using System.Windows.Forms;
using CsBase;
using CsForm;

public class Settings
{
    public string Name { get; set; } = "Example";
    public int Copies { get; set; } = 1;
    public Color Color { get; set; } = Color.SteelBlue;
}

static class Program
{
    [STAThread]
    static void Main()
    {
        // JSON options lock at their first use: register the converters before any JSON call.
        new JsonColorConverter().AddConverter();
        new JsonFontConverter().AddConverter();

        var edited = new Settings().TryEdit(title: "Settings");
        if (edited != null && CsFormEx.TryConfirm(edited.ToText(), "Edited copy"))
        {
            // Style editor: loads ViewConfig.json beside the exe and saves it on close.
            Application.Run(new FormConfigView());
        }
    }
}
