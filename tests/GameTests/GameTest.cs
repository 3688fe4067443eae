using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class GameTest
{
    static T Get<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(o);

    /// <summary>The window as form01.Main creates it, shown, with the pictures from the working folder.</summary>
    static MyForm Start()
    {
        var form = new MyForm();
        form.Show();
        return form;
    }

    static bool IsFullGrid(Func<int, int, int> cell)
    {
        for (int i = 0; i < 9; i++)
        {
            var row = Enumerable.Range(0, 9).Select(j => cell(i, j));
            var col = Enumerable.Range(0, 9).Select(j => cell(j, i));
            var box = Enumerable.Range(0, 9).Select(j => cell(i / 3 * 3 + j / 3, i % 3 * 3 + j % 3));
            if (new[] { row, col, box }.Any(u => !u.OrderBy(v => v).SequenceEqual(Enumerable.Range(1, 9))))
                return false;
        }
        return true;
    }

    /// <summary>The answer is a full valid grid; givens (layer 10 = 0) show it, the other cells are empty.</summary>
    static void AssertNewPuzzle(MyForm form)
    {
        var b = Get<int[,]>(form, "m_b");
        var t = Get<int[,,]>(form, "m_t");
        Assert.True(IsFullGrid((r, c) => b[r, c]));
        for (int r = 0; r < 9; r++)
            for (int c = 0; c < 9; c++)
                Assert.Equal(t[r, c, 10] == 0 ? b[r, c] : 0, t[r, c, 0]);
    }

    [Fact]
    public void StartLoadsPicturesAndNewPuzzle()
    {
        using var form = Start();
        Assert.Equal("Beginer", form.Text);
        Assert.Equal(new Size(600, 700), form.Size);
        Assert.Equal(new[] { "File(&F)", "NewGame(&G)", "Tool(&T)", "Hint(&P)", "TestMode(&T)", "Help(&H)" },
            form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
        foreach (var picture in new[] { "m_back", "m_number", "m_num", "m_mini", "m_color" })
            Assert.NotNull(Get<Bitmap>(Get<object>(form, picture), "bmp"));
        AssertNewPuzzle(form);
    }
}
