/*
 * Provides WinForms helpers: a file picker, a property-grid editor that returns an edited copy of
 * a settings object, and an OK/Cancel confirm box. ViewUnitSheet stores appearance settings per
 * control type, keyed by full type name, and each ViewUnit maps property names to values.
 * DataGridViewPrinter runs one PrintPage handler twice per TryPrint: first inside the preview to
 * count pages, then for the real print, drawing only the pages the user picked. Its row, cursor
 * and page counters carry over between PrintPage calls and are reset at the end of each run.
 */
using CsBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Forms;

namespace CsForm;
public static class CsFormEx
{ 
    /// <summary>
    /// Returns the chosen paths, or an empty array when the dialog closes any way other than OK;
    /// with multi false the array holds at most one path.
    /// </summary>
    public static string[] SelectFiles(string filter,string directory,bool multi=true)
    {
        OpenFileDialog openFileDialog = new OpenFileDialog()
        {
            Multiselect = multi,
        };
        openFileDialog.Filter = filter;
        openFileDialog.InitialDirectory = directory;
        if (openFileDialog.ShowDialog() != DialogResult.OK)
        {
            return Array.Empty<string>();
        }
        return openFileDialog.FileNames;
    }
    /// <summary>
    /// Returns default when cfg is null, when the ToText/Parse round trip yields null, or when the
    /// form is not closed with OK; otherwise returns the object Parse produced, which is what the
    /// grid edited, since cfg reaches the form only through that text.
    /// </summary>
    public static T? TryEdit<T>(this T cfg, Font? font = null, string? title = null)
    {
        if (cfg == null)
        {
            return default;
        }
        var copy = cfg.ToText().Parse<T>();
        if (copy == null)
        {
            return default;
        }
        using PropertyGridForm form = new PropertyGridForm(copy);
        if (font != null)
        {
            form.PGridView.Font = font;
        }
        if (title != null)
        {
            form.Text = title;
        }
        if (form.ShowDialog() != DialogResult.OK)
        {
            return default;
        }
        return copy;
    }
    public static bool TryConfirm(string msg, string caption)
    {
        return MessageBox.Show(msg, caption, MessageBoxButtons.OKCancel) == DialogResult.OK;
    }
}
/// <summary>
/// Holds one ViewUnit per control type; View is the form seen by JSON and the property grid, while
/// the indexers are JsonIgnore.
/// </summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class ViewUnitSheet
{ 
    public ViewUnit[] View
    {
        get
        {
            return Map.Values.ToArray();
        }
        // Merges into the existing map rather than replacing it: null units or null type names are
        // skipped, and a later entry with the same name overwrites an earlier one.
        set
        {
            foreach (var v in value)
            {
                if (v?.FullTypeName==null)
                { 
                    continue;
                }
                Map[v.FullTypeName]=v;
            }
        }
    }
    private Dictionary<string, ViewUnit> Map { get; set; } = new();
    [JsonIgnore]
    public ViewUnit? this[string fullname]
    {
        get
        {
            if (!Map.TryGetValue(fullname, out var unit))
            {
                return null;
            }
            return unit;
        }
        set
        {
            if (fullname != null)
            {
                Map[fullname] = value;
            }
        }
    }
    /// <summary>
    /// Keys by the runtime type of view, so all instances of one control type share a unit.
    /// </summary>
    [JsonIgnore]
    public ViewUnit? this[object view]
    {
        get => this[view.GetType().FullName];
        set => this[view.GetType().FullName] = value;
    }
    /// <summary>
    /// Applies the stored unit for view's type and returns ViewUnit.SetTo's result; with no stored
    /// unit, view comes back unchanged.
    /// </summary>
    public object SetTo(object view)
    {
        if (this[view] == null)
        {
            return view;
        }
        return this[view].SetTo(view);
    }
    /// <summary>
    /// Captures view's current appearance and stores it under its type name, replacing any earlier
    /// unit for that type.
    /// </summary>
    public ViewUnit? GetFrom(object view)
    { 
        return this[view] = new ViewUnit(view);
    }
}
[TypeConverter(typeof(ExpandableObjectConverter))]
public class ViewUnit
{
    private Dictionary<string, object> Map=new Dictionary<string, object>(); 
    /// <summary>
    /// Compares the exact declared property type against this fixed list, so properties such as
    /// Text or Size are never captured.
    /// </summary>
    public static bool MatchGP(System.Reflection.PropertyInfo property) => 
        new Type[]
    {
        typeof(Color), typeof(Font),

        typeof(FlatStyle),typeof(BorderStyle),typeof(Appearance),typeof(FlatButtonAppearance),
        typeof(ComboBoxStyle),
        typeof(ContentAlignment),
        typeof(TabDrawMode),typeof(TabAppearance),typeof(TabAlignment),typeof(TabSizeMode),

    }.Contains(property.PropertyType);
    public ViewUnit() { }
    [ReadOnly(true)]
    [Browsable(false)]
    public string? FullTypeName { get; set; }
    /// <summary>
    /// List form of Map for serializing and grid display; the setter replaces the whole map and, as
    /// ToDictionary does, throws when two entries share a Name.
    /// </summary>
    public GraphProperty[] Units
    {
        get
        {
            return Map.Select(x => new GraphProperty()
            {
                Name = x.Key,
                Value = x.Value
            }).ToArray();
        }
        set
        {
            Map = value.ToDictionary(v => v.Name, v => v.Value);
        }
    }
    public ViewUnit(object obj)
    {
        FullTypeName = obj.GetType().FullName;
        Map = obj.ToMap(MatchGP);
    }
    /// <summary>
    /// Serializes the map, parses it as obj's runtime type, and passes that with MatchGP to
    /// CopyFrom so only the listed appearance properties are considered.
    /// </summary>
    public object SetTo(object obj)
    {
        return obj.CopyFrom(JsonHelp.Parse(obj.GetType(), Map.ToText()), MatchGP);
    } 
    public override string ToString()
    {
        return FullTypeName;
    }
}
[TypeConverter(typeof(ExpandableObjectConverter))]
public class GraphProperty<T>
{
    [Browsable(false)]
    public string? Name { get; set; }
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public T? Value { get; set; }
    public override string ToString()
    {
        return Name ?? "";
    }
} 
/// <summary>
/// Untyped name/value pair used by ViewUnit.Units; ToString labels it in the grid, empty when Name
/// is null.
/// </summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class GraphProperty
{
    [Browsable(false)]
    public string? Name { get; set; }
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public object? Value { get; set; }
    public override string ToString()
    {
        return Name??"";
    }
} 
/// <summary>
/// Prints a DataGridView row by row with optional watermark, footer text and image per page, taking
/// each cell's text, font and colour from GetCellInfo.
/// </summary>
public class DataGridViewPrinter
{
    private readonly System.Drawing.Printing.PrintDocument Doc = new System.Drawing.Printing.PrintDocument();
    private readonly System.Windows.Forms.PrintPreviewDialog PreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
    private readonly System.Windows.Forms.PrintDialog PrintDialog = new System.Windows.Forms.PrintDialog();
    private readonly System.Windows.Forms.PageSetupDialog PageSetupDialog = new System.Windows.Forms.PageSetupDialog();

    private System.Windows.Forms.DataGridView View = new DataGridView();

    /// <summary>
    /// True when the next PrintPage call starts a physical page and must draw the decorations and
    /// reset the cursor.
    /// </summary>
    private bool NewPage = true;
    private int[] Widths = new int[1];
    /// <summary>
    /// True while the preview lays out and draws every page; false for the real print, where only
    /// pages in PageNos are drawn.
    /// </summary>
    private bool PreView = true;
    /// <summary>
    /// Logical page number; after the preview run it holds the total page count, which TryPrint
    /// offers as the default last page.
    /// </summary>
    private int PageNo = 0;
    private List<int> PageNos = new List<int>();
    public PageInfo PageInfo = new PageInfo();
    public DataGridViewPrinter()
    {
        this.Doc.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.Doc_BeginPrint);
        this.Doc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.Doc_PrintPage);
    }
    /// <summary>
    /// Returning null leaves the cell blank, though its column width is still stepped over.
    /// </summary>
    public event Func<DataGridViewCell, CellInfo?>? GetCellInfo;

    /// <summary>
    /// Order matters: page setup, then the preview (which runs the print handlers to count pages),
    /// then the print dialog seeded with that count, then the real print. Cancelling page setup or
    /// the print dialog stops there; closing the preview does not.
    /// </summary>
    public void TryPrint(DataGridView dataGridView )
    {
        if (dataGridView == null)
        {
            return;
        }
        if (dataGridView.RowCount == 0)
        {
            return;
        }
        PreView = true;
        PageNos = new List<int>();

        this.View = dataGridView;
        this.NewPage = true;
        PageNo = 1;
        r = 0;
        Doc.DocumentName = "测试";
        PageSetupDialog.Document = Doc;
        PrintDialog.Document = Doc;
        PreviewDialog.Document = Doc;
        PageSetupDialog.AllowPaper = true;
        PageSetupDialog.AllowPrinter = true;
        PageSetupDialog.AllowMargins = true;
        if (PageSetupDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
        {
            return;
        }
        // The preview puts its own print controller on Doc; Mono leaves it there, so ours goes back.
        var controller = Doc.PrintController;
        this.PreviewDialog.ShowDialog();
        Doc.PrintController = controller;

        PrintDialog.AllowSomePages = true;
        PrintDialog.PrinterSettings.FromPage = 1;
        PrintDialog.PrinterSettings.ToPage = PageNo;
        if (PrintDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
        {
            return;
        }
        int f = PrintDialog.PrinterSettings.FromPage;
        int t = PrintDialog.PrinterSettings.ToPage;
        // Clamps the last page to the counted total, e.g. pages 2 to 9 of a 3-page grid become 2
        // to 3; with All selected the range is 1 to PageNo.
        t = t > PageNo ? PageNo : t;
        if (PrintDialog.PrinterSettings.PrintRange == PrintRange.AllPages)
        {
            f = 1;
            t = PageNo;
        }
        for (int i = f; i <= t; i++)
        {
            PageNos.Add(i);
        }
        PreView = false;
        this.Doc.Print();
    }
    /// <summary>
    /// Runs at the start of both the preview and the real print, restarting the page count and
    /// widening each column by 20 percent, e.g. a 100-pixel column prints 120 units wide.
    /// </summary>
    private void Doc_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
    {
        if (View == null)
        {
            return;
        }
        if (View.RowCount == 0)
        {
            return;
        }
        PageNo = 1;
        this.Widths = new int[this.View.Columns.Count];
        for (int i = 0; i < this.View.Columns.Count; i++)
        {
            DataGridViewColumn col = this.View.Columns[i];
            this.Widths[i] = (int)(col.Width * 1.2);
        }
    }
    /// <summary>
    /// r is the next row to print; x and y are the top-left of the next cell.
    /// </summary>
    int r = 0;
    float x = 0;
    float y = 0;
    /// <summary>
    /// A row that would pass the bottom margin ends the logical page. In the real print, an
    /// unselected page is skipped by resetting the cursor on the same sheet. Example: with pages 2
    /// and 3 chosen, page 1's rows are consumed undrawn, page 2 is drawn, then HasMorePages brings
    /// the call for page 3.
    /// </summary>
    private void Doc_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
    {
        if (NewPage)
        {
           var bottom = e.PageSettings.Bounds.Bottom;
           var right = e.PageSettings.Bounds.Right;
            if (PageInfo.WaterMarking != null)
            {
                // Draws in a frame rotated 45 degrees counter-clockwise, then undoes the rotation
                // so later drawing is unaffected.
                e.Graphics!.RotateTransform(-45);
                e.Graphics.DrawString(PageInfo.WaterMarking, PageInfo.WaterMarkingFont, PageInfo.WaterMarkingBrush, new PointF(-300, bottom / 2  - 100));
                e.Graphics.RotateTransform(45);
            }
            if (PageInfo.Tips != null)
            {
                // At a moved origin, as the cells' text below, for Mono.
                e.Graphics!.TranslateTransform(20, bottom - 60);
                e.Graphics.DrawString(PageInfo.Tips, PageInfo.UrlFont, PageInfo.UrlBrush, new PointF(0, 0));
                e.Graphics.TranslateTransform(-20, -(bottom - 60));
            }  
            if (PageInfo.QR != null)
            {
                // The image is 150 units square, 20 units in from the right and bottom of the page
                // bounds.
                var qrsize = 150;
                e.Graphics!.DrawImage(PageInfo.QR, right - qrsize - 20, bottom - qrsize - 20, qrsize, qrsize);
            }
            this.y = e.MarginBounds.Top;
            this.x = e.MarginBounds.Left;
            NewPage = false;
        }
        while (this.r < this.View.RowCount)
        {
            DataGridViewRow row = this.View.Rows[this.r];
            float nextceny = this.y + row.Height;
            // The overflowing row is not advanced past, so it starts the next page.
            if (nextceny > e.MarginBounds.Bottom)
            {
                if (!PreView && !PageNos.Contains(PageNo))
                {
                    PageNo++;
                    this.y = e.MarginBounds.Top;
                    this.x = e.MarginBounds.Left;
                    continue;
                }
                PageNo++;
                // The run ends here, as after the last row, when no later page is to be printed.
                if (!PreView && !PageNos.Contains(PageNo))
                {
                    break;
                }
                NewPage = true;
                e.HasMorePages = true;
                return;
            }
            // Rows on unselected pages are still measured so page breaks match the preview, but
            // nothing is drawn.
            if (PreView || PageNos.Contains(PageNo))
            {
                for (int i = 0; i < row.Cells.Count; i++)
                {
                    DataGridViewCell dvc = row.Cells[i];

                    RectangleF cr = new RectangleF()
                    {
                        X = x,
                        Y = y,
                        Height = row.Height,
                        Width = Widths[i]
                    };
                    var info = GetCellInfo?.Invoke(dvc);
                    if (info != null)
                    {
                        // NoClip: Mono's printer surface drops text clipped to a layout rectangle; the
                        // text still wraps to the cell's width. Mono also places text as if its x and y
                        // were points, but moves the transform in page units, so the text goes at the
                        // origin of a transform moved to the cell.
                        e.Graphics?.TranslateTransform(cr.X, cr.Y);
                        e.Graphics?.DrawString(info.Text, info.Font, new SolidBrush(info.ForeColor), new RectangleF(0, 0, cr.Width, cr.Height), new StringFormat(StringFormatFlags.NoClip));
                        e.Graphics?.TranslateTransform(-cr.X, -cr.Y);

                    }
                    // x advances even for blank cells so later columns stay aligned.
                    this.x += Widths[i];
                }
            }
                this.x = e.MarginBounds.Left;
                this.y = y + row.Height;
                this.r++;
        }
        // Reset so the preview and the real print each begin at row 0.
        NewPage = true;
        r = 0;
    }

}
/// <summary>
/// A null WaterMarking, Tips or QR leaves that item off the page.
/// </summary>
public class PageInfo
{
    public Font WaterMarkingFont = new Font("微软雅黑", 100, FontStyle.Bold);
    public string? WaterMarking;
    /// <summary>
    /// Alpha 60 of 255 makes the watermark and footer text translucent grey.
    /// </summary>
    public Brush WaterMarkingBrush = new SolidBrush(Color.FromArgb(60, 137, 131, 131));
    public Image? QR;

    public Font UrlFont = new Font("微软雅黑", 14, FontStyle.Regular);
    public string? Tips;
    public Brush UrlBrush = new SolidBrush(Color.FromArgb(60, 137, 131, 131));
} 
/// <summary>
/// The printer reads Text, Font and ForeColor from this.
/// </summary>
public class CellInfo
{
    public string Text = string.Empty;
    public Font Font = new Font(FontFamily.GenericSansSerif, 26);
    public Color ForeColor;
    public Color BackColor;
    public string FormatString = string.Empty;
} 
