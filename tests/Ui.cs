using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

/// <summary>Answers the modal dialogs that a call opens, from a timer that ticks inside their modal loop.</summary>
static class Ui
{
    /// <summary>Runs the call; each modal form it opens is noted ("type:title:message") and, unless
    /// answer handles it, closed with OK.</summary>
    public static List<string> Answer(Action call, Func<Form, bool>? answer = null)
    {
        var seen = new List<string>();
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
            {
                var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form);
                seen.Add($"{form.GetType().Name}:{form.Text}:{text}");
                if (answer == null || !answer(form)) form.DialogResult = DialogResult.OK;
            }
        };
        timer.Start();
        try { call(); } finally { timer.Dispose(); }
        return seen;
    }

    /// <summary>Answers a file dialog with the given path.</summary>
    public static Func<Form, bool> FileName(string path) => form =>
    {
        var name = form.Controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
        if (name == null) return false;
        name.Text = path;
        form.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
        return true;
    };
}
