/*
 * Drives CsForm's dialogs from tests: property-grid editing, file selection and confirm boxes,
 * style sheets saved and reapplied, grid printing to a PDF printer, row selectors, a picture form
 * and a three-way dialog. Modal dialogs run through Ui.Answer, which takes the call that opens
 * them and a handler that works the form shown. It returns one entry per form it met, with the
 * form's type and title separated by colons. Controls are found by walking the whole control tree,
 * and protected grid handlers are raised through reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CsBase;
using CsForm;
using Xunit;

/// <summary>The caller's start: the converters go in before any JSON call, as the README says.</summary>
static class Caller
{
    /// <summary>
    /// Runs when the test assembly loads, so the Color and Font converters are in place before the
    /// first test.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Start()
    {
        new JsonColorConverter().AddConverter();
        new JsonFontConverter().AddConverter();
    }
}

public class Sample
{
    public string Name { get; set; } = "first";
    public Color Color { get; set; } = Color.SteelBlue;
}

public class DialogTest
{
    /// <summary>
    /// Depth first: each control comes before its own children.
    /// </summary>
    static IEnumerable<Control> All(Control root) => root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    /// <summary>
    /// Matches on Text or Name and takes the first control that fits; with no text given, it takes
    /// the first control of that type.
    /// </summary>
    static T Find<T>(Control root, string? text = null) where T : Control => All(root).OfType<T>().First(c => text == null || c.Text == text || c.Name == text);
    /// <summary>
    /// OnCellClick and OnCellDoubleClick are protected, so reflection calls them to stand in for a
    /// mouse click.
    /// </summary>
    static void Raise(Control control, string handler, EventArgs e) =>
        control.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(control, new object[] { e });

    [Fact]
    public void TryEditGivesTheEditedCopyOnOkAndDefaultOnCancel()
    {
        var original = new Sample();
        Sample? edited = null;
        var seen = Ui.Answer(() => edited = original.TryEdit(title: "Edit"), form =>
        {
            var grid = (PropertyGridForm)form;
            ((Sample)grid.PGridView.SelectedObject).Name = "second";
            grid.BtnAccept.PerformClick();
            return true;
        });
        // Only one form was seen: the grid form, carrying the title that was passed in.
        Assert.Equal("PropertyGridForm:Edit:", seen.Single());
        // Color is compared by ARGB, since the copy went through JSON.
        Assert.Equal(("second", Color.SteelBlue.ToArgb()), (edited!.Name, edited.Color.ToArgb()));
        // The edit leaves the original untouched.
        Assert.Equal("first", original.Name);
        Ui.Answer(() => edited = original.TryEdit(), form => { ((PropertyGridForm)form).BtnCancel.PerformClick(); return true; });
        // Cancel gives null rather than the unedited copy.
        Assert.Null(edited);
    }

    [Fact]
    public void SelectFilesGivesTheChosenFileAndTryConfirmTheAnswer()
    {
        var dir = Temp.NewFolder();
        var file = Path.Combine(dir, "a.txt");
        File.WriteAllText(file, "a");
        string[] files = null!;
        // Ui.FileName answers the file dialog with the given path.
        Ui.Answer(() => files = CsFormEx.SelectFiles("Text|*.txt", dir), Ui.FileName(file));
        Assert.Equal(new[] { file }, files);
        Ui.Answer(() => files = CsFormEx.SelectFiles("Text|*.txt", dir), form => { Find<Button>(form, "Cancel").PerformClick(); return true; });
        // Cancel gives an empty array, not null.
        Assert.Empty(files);
        bool confirmed = false;
        // Without a handler, the test expects the box to show the message and TryConfirm to return
        // true.
        Assert.Contains("Sure?", Ui.Answer(() => confirmed = CsFormEx.TryConfirm("Sure?", "Question")).Single());
        Assert.True(confirmed);
        // Setting DialogResult closes a modal form, and Cancel makes TryConfirm return false.
        Ui.Answer(() => confirmed = CsFormEx.TryConfirm("Sure?", "Question"), form => { form.DialogResult = DialogResult.Cancel; return true; });
        Assert.False(confirmed);
    }

    [Fact]
    public void ViewUnitSheetCarriesAStyleThroughJsonToAnotherControl()
    {
        var from = new Button { BackColor = Color.Red, Font = new Font(FontFamily.GenericSerif, 15, FontStyle.Bold), FlatStyle = FlatStyle.Flat };
        var sheet = new ViewUnitSheet();
        // GetFrom captures the button's style, and the sheet then travels as JSON text to a fresh
        // button.
        sheet.GetFrom(from);
        var to = new Button();
        JsonHelp.Parse<ViewUnitSheet>(sheet.ToText()).SetTo(to);
        Assert.Equal(Color.Red.ToArgb(), to.BackColor.ToArgb());
        Assert.Equal((from.Font.Name, 15f, FontStyle.Bold), (to.Font.Name, to.Font.Size, to.Font.Style));
        Assert.Equal(FlatStyle.Flat, to.FlatStyle);
        var label = new Label { BackColor = Color.Blue };
        sheet.SetTo(label);
        // The sheet came from a Button, so applying it to a Label leaves the label's BackColor as
        // it was.
        Assert.Equal(Color.Blue, label.BackColor);
    }

    [Fact]
    public void FormConfigViewSavesOnCloseAndAppliesOnTheNextOpen()
    {
        // The form keeps its config beside the program; deleting it first makes the first open
        // start from nothing and write a new file.
        var file = Path.Combine(Application.StartupPath, "ViewConfig.json");
        File.Delete(file);
        using (var form = new FormConfigView())
        {
            form.Show();
            // Showing the form is enough to create the file.
            Assert.True(File.Exists(file));
            Find<Button>(form, "XViewBtn").BackColor = Color.Red;
            form.Close();
        }
        // The saved file names the control type it holds styles for.
        Assert.Contains("System.Windows.Forms.Button", File.ReadAllText(file));
        using (var form = new FormConfigView())
        {
            form.Show();
            // The second open applies the saved red to the same named button.
            Assert.Equal(Color.Red.ToArgb(), Find<Button>(form, "XViewBtn").BackColor.ToArgb());
            form.Close();
        }
    }

    [Fact]
    public void TryPrintLaysTheRowsOverPagesAndPrintsTheChosenRange()
    {
        using var host = new Form();
        var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
        host.Controls.Add(grid);
        host.Show();
        grid.Columns.Add("Text", "Text");
        // Sixty rows, which is enough for more than one page.
        for (int i = 0; i < 60; i++) grid.Rows.Add($"row {i}");
        // The watermark, tips and QR image fill the page furniture; the tips text is later
        // searched for in the PDF.
        var printer = new DataGridViewPrinter { PageInfo = { WaterMarking = "mark", Tips = "tips", QR = new Bitmap(20, 20) } };
        var drawn = new List<int>();
        // Records each row index whose cell passes through GetCellInfo.
        printer.GetCellInfo += cell => { drawn.Add(cell.RowIndex); return new CellInfo { Text = (string)cell.Value, Font = SystemFonts.DefaultFont, ForeColor = Color.Black }; };
        var pdfs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        var before = Directory.Exists(pdfs) ? Directory.GetFiles(pdfs) : new string[0];
        var seen = Ui.Answer(() => printer.TryPrint(grid), form =>
        {
            // Only the Print dialog is handled here; any other form gets false from this handler.
            if (form.Text != "Print") return false;
            // By the time Print opens, GetCellInfo has been called for all 60 rows.
            Assert.Equal(Enumerable.Range(0, 60), drawn.Distinct());
            var range = Find<GroupBox>(form, "Print range");
            // The range defaults to pages 1 to 2, so the 60 rows fill two pages.
            Assert.Equal(new[] { "1", "2" }, range.Controls.OfType<TextBox>().Select(box => box.Text));
            drawn.Clear();
            Find<RadioButton>(range, "Pa&ges").Checked = true;
            // Choosing pages 1 to 1 prints only the first page.
            range.Controls.OfType<TextBox>().ToList().ForEach(box => box.Text = "1");
            Find<Button>(form, "OK").PerformClick();
            return true;
        });
        // The forms met, in order: Page Setup, one with an empty title, then Print.
        Assert.Equal(new[] { "Page Setup", "", "Print" }, seen.Select(s => s.Split(':')[1]));
        var next = drawn.Count;
        // Printing only the first page draws a run of rows from 0, at least one row and fewer than
        // all 60.
        Assert.InRange(next, 1, 59);
        Assert.Equal(Enumerable.Range(0, next), drawn);
        // cups-pdf writes the job to ~/PDF; pdfinfo and pdftotext read it once the file is whole.
        var (info, printed) = ("", "");
        // Polls for up to 30 seconds, every half second, reading only PDFs that were not there
        // before, until the text shows the tips.
        for (int i = 0; i < 60 && !printed.Contains("tips"); i++, Thread.Sleep(500))
            foreach (var pdf in Directory.Exists(pdfs) ? Directory.GetFiles(pdfs).Except(before) : new string[0])
                (info, printed) = ($"pdfinfo \"{pdf}\"".Execute("/bin/sh"), $"pdftotext \"{pdf}\" -".Execute("/bin/sh"));
        // The job holds a single page, with rows 0 to next-1 and without row next.
        Assert.Matches(@"Pages:\s+1\n", info);
        Assert.Contains("tips", printed);
        Assert.All(Enumerable.Range(0, next), i => Assert.Contains($"row {i}\n", printed));
        Assert.DoesNotContain($"row {next}\n", printed);
    }

    [Fact]
    public void FormSelectorGivesTheClickedRow()
    {
        var items = new[] { new Sample { Name = "a" }, new Sample { Name = "b" }, new Sample { Name = "c" } };
        using var selector = new FormSelector { Items = items };
        DialogResult result = DialogResult.None;
        Ui.Answer(() => result = selector.ShowDialog(), form =>
        {
            var grid = Find<DataGridView>(form);
            // A click in the Select column on row 1 picks the second item and closes the form with
            // OK.
            Raise(grid, "OnCellClick", new DataGridViewCellEventArgs(grid.Columns["Select"].Index, 1));
            return true;
        });
        Assert.Equal((DialogResult.OK, items[1]), (result, selector.Selected));
        using var second = new FormSelector { Items = items };
        // A double click on any cell of a row, here column 0 of row 2, also picks that row.
        Ui.Answer(() => result = second.ShowDialog(), form => { Raise(Find<DataGridView>(form), "OnCellDoubleClick", new DataGridViewCellEventArgs(0, 2)); return true; });
        Assert.Equal((DialogResult.OK, items[2]), (result, second.Selected));
    }

    [Fact]
    public void FormQRCShowsThePictureAtImagePath()
    {
        var path = Path.Combine(Temp.NewFolder(), "qr.png");
        using (var bmp = new Bitmap(8, 8)) { using (var g = Graphics.FromImage(bmp)) g.Clear(Color.Red); bmp.Save(path); }
        using var qrc = new FormQRC { ImagePath = path };
        qrc.Show();
        var box = Find<PictureBox>(qrc);
        // Waits, pumping messages for up to five seconds, until the image is set and is not the
        // InitialImage that PictureBox shows while loading.
        for (int i = 0; i < 50 && (box.Image == null || box.Image == box.InitialImage); i++) { Application.DoEvents(); Thread.Sleep(100); }
        // The centre pixel of the 8 by 8 picture must be the red it was drawn with.
        Assert.Equal(Color.Red.ToArgb(), ((Bitmap)box.Image!).GetPixel(4, 4).ToArgb());
    }

    [Fact]
    public void TernaryDialogGivesOkIgnoreOrCancelWithItsMessages()
    {
        // Each button text is paired with the DialogResult it must give.
        foreach (var (button, expected) in new[] { ("确定", DialogResult.OK), ("忽略", DialogResult.Ignore), ("取消", DialogResult.Cancel) })
        {
            DialogResult result = DialogResult.None;
            string[] lines = null!;
            Ui.Answer(() => result = TernaryDialog.Confirm(), form =>
            {
                lines = Find<TextBox>(form).Lines;
                Find<Button>(form, button).PerformClick();
                return true;
            });
            Assert.Equal(expected, result);
            // The message lines are the same whichever button is clicked.
            Assert.Equal(new[] { "确定:执行保存后退出", "忽略:忽略保存后退出", "取消:取消后返回" }, lines);
        }
    }
}
