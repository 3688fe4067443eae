/*
 * Drives the sudoku window MyForm through its menus and its mouse handler and reads its private
 * grid by reflection. In m_t, layer 0 holds each cell's digit, layers 1-9 its notes (note z is set
 * when the value % 10 == z), and layer 10 a flag that is 0 for givens, 1 for an empty editable
 * cell, 2-4 for colours, 4 for a target and 6 for an error mark. m_b holds the answer. Menu clicks
 * run inside Ui.Answer, which closes or answers each dialog they open and returns the dialogs'
 * text, so tests can check the messages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class GameTest
{
    /// <summary>Made by Generate(50); Super found no answer for it while candidate 9 was never tried.</summary>
    const string NeedsNine = "....251633.1.8752452.61.78...8......65274..3...95.26.....89..56.4.3.6..2..6.54.17";
    /// <summary>Made by Generate(58); Super went past its nine-level limit while a cell's guess took an earlier cell's digit.</summary>
    const string OwnGuesses = "..4..97...7..4..3..1...7....2..8...9....92...8.9..4627...6.3...1.2..8.6...6..1...";
    /// <summary>Cell (0,0) sees 1-8 in its row and 9 in its column: no candidate is left.</summary>
    const string Broken = ".12345678" + "9........";

    /// <summary>
    /// Reads a field of any visibility by name; if the field is missing, GetValue is called on null
    /// and the test fails right at the lookup.
    /// </summary>
    static T Get<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(o);
    static int[,,] T(MyForm form) => Get<int[,,]>(form, "m_t");
    static int[,] B(MyForm form) => Get<int[,]>(form, "m_b");
    /// <summary>
    /// Row-major order, so First and Skip in the helpers below pick the topmost, then leftmost,
    /// cell.
    /// </summary>
    static IEnumerable<(int r, int c)> Cells() =>
        from r in Enumerable.Range(0, 9) from c in Enumerable.Range(0, 9) select (r, c);

    /// <summary>The window as form01.Main creates it, shown, with the pictures from the working folder.</summary>
    static MyForm Start()
    {
        var form = new MyForm();
        form.Show();
        return form;
    }

    /// <summary>Clicks a menu item as a user does; returns the dialogs it opened.</summary>
    static List<string> Menu(MyForm form, string top, string item, Func<Form, bool>? answer = null)
    {
        // Items are matched on the text before "(", since each menu text carries an accelerator
        // such as "File(&F)"; Single throws if no item or more than one item matches.
        var menu = (ToolStripMenuItem)form.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text.StartsWith(top + "("));
        return Ui.Answer(menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text.StartsWith(item + "(")).PerformClick, answer);
    }

    /// <summary>
    /// Calls the protected OnMouseDown directly, so the form's handler runs without real input,
    /// with a click count of 1 and a wheel delta of 0.
    /// </summary>
    static void Mouse(MyForm form, MouseButtons button, int x, int y) =>
        typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(form, new object[] { new MouseEventArgs(button, 1, x, y, 0) });

    /// <summary>Clicks at (dx, dy) inside the 60-pixel square of a cell.</summary>
    static void Click(MyForm form, MouseButtons button, (int r, int c) cell, int dx = 30, int dy = 30) =>
        Mouse(form, button, cell.c * 60 + 10 + dx, cell.r * 60 + 30 + dy);

    /// <summary>
    /// Digit d sits in a palette row at y = 600; digit 7 is clicked at x = 6*60+40 = 400.
    /// </summary>
    static void PickDigit(MyForm form, int digit) => Mouse(form, MouseButtons.Left, (digit - 1) * 60 + 40, 600);

    static (int r, int c) Editable(MyForm form, int skip = 0) => Cells().Where(p => T(form)[p.r, p.c, 10] != 0).Skip(skip).First();

    /// <summary>Puts into an editable cell the digit of a given in the same row.</summary>
    static (int r, int c) PutDuplicate(MyForm form)
    {
        var t = T(form);
        // The row must hold both an editable cell and a given, so the given's digit placed in the
        // editable cell duplicates it in that row.
        var cell = Cells().First(p => t[p.r, p.c, 10] != 0 && Enumerable.Range(0, 9).Any(c => t[p.r, c, 10] == 0));
        PickDigit(form, t[cell.r, Enumerable.Range(0, 9).First(c => t[cell.r, c, 10] == 0), 0]);
        Click(form, MouseButtons.Left, cell);
        return cell;
    }

    /// <summary>Loads 9 rows of a puzzle through File > Load.</summary>
    static void Load(MyForm form, string puzzle)
    {
        var path = Path.Combine(Temp.NewFolder(), "puzzle.num");
        // PadRight fills a short string with '.' up to 81 characters, so Broken's 18 characters
        // leave the other seven rows empty; each of the nine lines gets 9 characters.
        File.WriteAllLines(path, Enumerable.Range(0, 9).Select(r => puzzle.PadRight(81, '.').Substring(r * 9, 9)));
        Menu(form, "File", "Load", Ui.FileName(path));
    }

    /// <summary>
    /// Digits 1-9 minus those in the cell's row, column and box in layer 0. In the box term, r = 4,
    /// c = 7, i = 5 gives (3 + 1, 6 + 2) = (4, 8).
    /// </summary>
    static int[] Candidates(int[,,] t, int r, int c) => Enumerable.Range(1, 9).Except(Enumerable.Range(0, 9)
        .SelectMany(i => new[] { t[r, i, 0], t[i, c, 0], t[r / 3 * 3 + i / 3, c / 3 * 3 + i % 3, 0] })).ToArray();

    static int[] Notes(int[,,] t, (int r, int c) p) => Enumerable.Range(1, 9).Where(z => t[p.r, p.c, z] % 10 == z).ToArray();

    /// <summary>
    /// For each i, row i, column i and box i must each sort to exactly 1..9; box i starts at
    /// (i/3*3, i%3*3), so i = 5 starts at (3, 6).
    /// </summary>
    static bool IsFullGrid(Func<int, int, int> cell) => Enumerable.Range(0, 9).All(i =>
        new[] { Enumerable.Range(0, 9).Select(j => cell(i, j)), Enumerable.Range(0, 9).Select(j => cell(j, i)),
                Enumerable.Range(0, 9).Select(j => cell(i / 3 * 3 + j / 3, i % 3 * 3 + j % 3)) }
        .All(u => u.OrderBy(v => v).SequenceEqual(Enumerable.Range(1, 9))));

    /// <summary>The answer is a full valid grid; givens (layer 10 = 0) show it, the other cells are empty.</summary>
    static void AssertNewPuzzle(MyForm form)
    {
        var b = B(form);
        var t = T(form);
        Assert.True(IsFullGrid((r, c) => b[r, c]));
        // A given must show its answer digit and every other cell must be empty.
        Assert.All(Cells(), p => Assert.Equal(t[p.r, p.c, 10] == 0 ? b[p.r, p.c] : 0, t[p.r, p.c, 0]));
    }

    /// <summary>
    /// Any filled cell must hold the answer digit, so no wrong digit was placed.
    /// </summary>
    static void AssertOnlyAnswerDigits(MyForm form) =>
        Assert.All(Cells().Where(p => T(form)[p.r, p.c, 0] != 0), p => Assert.Equal(B(form)[p.r, p.c], T(form)[p.r, p.c, 0]));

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

    [Fact]
    public void MousePutsDigitsAndNotesButNotOnGivens()
    {
        using var form = Start();
        var t = T(form);
        var cell = Editable(form);
        var given = Cells().First(p => t[p.r, p.c, 10] == 0);
        PickDigit(form, 7);
        Mouse(form, MouseButtons.Left, 560, 600);
        // The first click enters the picked 7, and a second click with the same digit clears it
        // again.
        Click(form, MouseButtons.Left, cell);
        Assert.Equal(7, t[cell.r, cell.c, 0]);
        Click(form, MouseButtons.Left, cell);
        Assert.Equal(0, t[cell.r, cell.c, 0]);
        // The offset inside the square chooses the note: (45, 25) toggles note 6 here, while (5,
        // 5) sets note 1 in other tests.
        Click(form, MouseButtons.Right, cell, 45, 25);
        Assert.Equal(6, t[cell.r, cell.c, 6]);
        Click(form, MouseButtons.Right, cell, 45, 25);
        Assert.Equal(0, t[cell.r, cell.c, 6]);
        var digit = t[given.r, given.c, 0];
        // Givens ignore both buttons: their digit stays and no note is set.
        Click(form, MouseButtons.Left, given);
        Click(form, MouseButtons.Right, given, 5, 5);
        Assert.Equal(digit, t[given.r, given.c, 0]);
        Assert.Equal(0, t[given.r, given.c, 1]);
    }

    [Fact]
    public void ColorModeCyclesColoursUntilColorOff()
    {
        using var form = Start();
        var t = T(form);
        var cell = Editable(form);
        Menu(form, "Tool", "ColorON");
        // Select is lazy; the ToArray below runs the four clicks in order, and the colours wrap
        // from 4 back to 1.
        var colours = Enumerable.Range(0, 4).Select(i => { Click(form, MouseButtons.Left, cell); return t[cell.r, cell.c, 10]; });
        Assert.Equal(new[] { 2, 3, 4, 1 }, colours.ToArray());
        Click(form, MouseButtons.Right, cell, 5, 5);
        // In colour mode a right click stores 10 in the note layer instead of 1, and no digit is
        // entered.
        Assert.Equal(10, t[cell.r, cell.c, 1]);
        Assert.Equal(0, t[cell.r, cell.c, 0]);
        Menu(form, "Tool", "ColorOFF");
        Click(form, MouseButtons.Left, cell);
        // No digit was picked in this test, yet after ColorOFF a left click enters 1.
        Assert.Equal(1, t[cell.r, cell.c, 0]);
    }

    [Fact]
    public void SaveThenLoadGivesBackDigitsAndFlags()
    {
        using var form = Start();
        var cell = Editable(form);
        PickDigit(form, 5);
        Click(form, MouseButtons.Left, cell);
        var saved = (int[,,])T(form).Clone();
        var path = Path.Combine(Temp.NewFolder(), "puzzle.num");
        Menu(form, "File", "Save", Ui.FileName(path));
        var lines = File.ReadAllLines(path);
        // Nine rows of digits ('.' for empty) are followed by nine rows of layer-10 flags, one
        // character per cell.
        Assert.Equal(18, lines.Length);
        Assert.All(Cells(), p => Assert.Equal(saved[p.r, p.c, 0] == 0 ? '.' : (char)('0' + saved[p.r, p.c, 0]), lines[p.r][p.c]));
        Assert.All(Cells(), p => Assert.Equal((char)('0' + saved[p.r, p.c, 10]), lines[9 + p.r][p.c]));
        // A new puzzle is made before loading, so the asserts below only pass if the load really
        // restores the saved state.
        Menu(form, "NewGame", "Level-1");
        Menu(form, "File", "Load", Ui.FileName(path));
        Assert.Equal(path, form.Text);
        Assert.All(Cells(), p => Assert.Equal((saved[p.r, p.c, 0], saved[p.r, p.c, 10]), (T(form)[p.r, p.c, 0], T(form)[p.r, p.c, 10])));
        // A file of nine lines holding just "5" is accepted: column 0 becomes given 5s and every
        // other cell becomes empty with flag 1.
        File.WriteAllLines(path, Enumerable.Repeat("5", 9));
        Menu(form, "File", "Load", Ui.FileName(path));
        Assert.All(Cells(), p => Assert.Equal(p.c == 0 ? (5, 0) : (0, 1), (T(form)[p.r, p.c, 0], T(form)[p.r, p.c, 10])));
    }

    [Fact]
    public void SaveAllBringsBackNotesThenExitCloses()
    {
        using var form = Start();
        var cell = Editable(form);
        Click(form, MouseButtons.Right, cell, 5, 5);
        var path = Path.Combine(Temp.NewFolder(), "puzzle.num");
        Menu(form, "File", "SaveAll", Ui.FileName(path));
        // SaveAll writes 81 lines after the 18, one per cell, and the note comes back from them on
        // load.
        Assert.Equal(18 + 81, File.ReadAllLines(path).Length);
        Menu(form, "NewGame", "Init");
        Assert.Equal(0, T(form)[cell.r, cell.c, 1]);
        Menu(form, "File", "Load", Ui.FileName(path));
        Assert.Equal(1, T(form)[cell.r, cell.c, 1]);
        Menu(form, "File", "Exit");
        // Exit disposes the form; the using then disposes it a second time.
        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void LevelsMakeNewPuzzlesAndInitKeepsOnlyTheGivens()
    {
        using var form = Start();
        foreach (var level in new[] { "Level-1", "Level-2", "Level-3" })
        {
            Menu(form, "NewGame", level);
            Assert.Equal(level, form.Text);
            AssertNewPuzzle(form);
        }
        PickDigit(form, 3);
        Click(form, MouseButtons.Left, Editable(form));
        Click(form, MouseButtons.Right, Editable(form, 1), 5, 5);
        // Init resets the grid to the givens and clears both the entered digit and the note; a new
        // level also drops notes.
        Menu(form, "NewGame", "Init");
        AssertNewPuzzle(form);
        Assert.All(Cells(), p => Assert.Empty(Notes(T(form), p)));
        Click(form, MouseButtons.Right, Editable(form), 5, 5);
        Menu(form, "NewGame", "Level-1");
        Assert.All(Cells(), p => Assert.Empty(Notes(T(form), p)));
    }

    [Fact]
    public void CompleteSaysAndMarksAContradiction()
    {
        using var form = Start();
        // On a clean puzzle Complete opens no dialog; after a duplicate is entered it opens one
        // failure message and marks the cell 6.
        Assert.Empty(Menu(form, "NewGame", "Complete"));
        var cell = PutDuplicate(form);
        Assert.Contains("失敗しました", Menu(form, "NewGame", "Complete").Single());
        Assert.Equal(6, T(form)[cell.r, cell.c, 10]);
    }

    [Fact]
    public void ErrCheckMarksOnlyTheEnteredDuplicate()
    {
        using var form = Start();
        var cell = PutDuplicate(form);
        Menu(form, "Tool", "ErrCheck");
        // Only the entered cell gets the mark, not the given it clashes with.
        Assert.Equal(new[] { cell }, Cells().Where(p => T(form)[p.r, p.c, 10] == 6));
    }

    [Fact]
    public void HintShowsCandidatesAndAnserTheAnswer()
    {
        using var form = Start();
        var t = T(form);
        Menu(form, "Tool", "Hint");
        // Hint writes each empty cell's notes as exactly the candidates left by its row, column
        // and box.
        Assert.All(Cells().Where(p => t[p.r, p.c, 0] == 0), p => Assert.Equal(Candidates(t, p.r, p.c), Notes(t, p)));
        Menu(form, "Tool", "Anser");
        Assert.All(Cells(), p => Assert.Equal(B(form)[p.r, p.c], t[p.r, p.c, 0]));
    }

    [Fact]
    public void HintMenuTagsOnlyTheAnswerAndKeepsItsCandidates()
    {
        using var form = Start();
        Menu(form, "NewGame", "Level-2");
        var t = T(form);
        var b = B(form);
        void AssertTags()
        {
            // Note values above 40 count as tags, and each tag must sit on the answer digit of its
            // cell.
            var tags = Cells().SelectMany(p => Enumerable.Range(1, 9).Where(z => t[p.r, p.c, z] > 40).Select(z => (p, z))).ToList();
            Assert.NotEmpty(tags);
            Assert.All(tags, tag => Assert.Equal(b[tag.p.r, tag.p.c], tag.z));
        }
        Menu(form, "Hint", "SetHint");
        AssertTags();
        Menu(form, "Hint", "HintOne");
        // HintOne prunes notes but never removes any empty cell's answer digit.
        Assert.All(Cells().Where(p => t[p.r, p.c, 0] == 0), p => Assert.Contains(b[p.r, p.c], Notes(t, p)));
        // HintAll and PreHint each open one message dialog and keep the tags.
        Assert.Contains("ヒントを引き継ぎます", Menu(form, "Hint", "HintAll").Single());
        AssertTags();
        Assert.All(Cells().Where(p => t[p.r, p.c, 0] == 0), p => Assert.Contains(b[p.r, p.c], Notes(t, p)));
        Assert.Contains("ヒントを引き継ぎます", Menu(form, "Hint", "PreHint").Single());
        AssertTags();
        // On NeedsNine, SetHint followed by two HintOne calls must narrow cell (3, 5) down to 9
        // alone.
        Load(form, NeedsNine);
        Menu(form, "Hint", "SetHint");
        Menu(form, "Hint", "HintOne");
        Menu(form, "Hint", "HintOne");
        // The second HintOne works on the columns, which leave (3, 5) only its 9.
        Assert.Equal(new[] { 9 }, Notes(T(form), (3, 5)));
    }

    [Fact]
    public void RunHintFillsSinglesUntilNoneAndThinkOnlyTheAnswer()
    {
        using var form = Start();
        Menu(form, "NewGame", "Level-2");
        // RunHint opens no dialog; afterwards no empty cell has exactly one candidate left, and
        // every placed digit matches the answer.
        Assert.Empty(Menu(form, "Hint", "RunHint"));
        AssertOnlyAnswerDigits(form);
        Assert.All(Cells().Where(p => T(form)[p.r, p.c, 0] == 0), p => Assert.NotEqual(1, Candidates(T(form), p.r, p.c).Length));
        // Think and Thinking each need the notes from Hint first and must place at least one
        // digit, all of them correct.
        foreach (var think in new[] { "Think", "Thinking" })
        {
            Menu(form, "NewGame", "Level-2");
            var empty = Cells().Count(p => T(form)[p.r, p.c, 0] == 0);
            Menu(form, "Tool", "Hint");
            Assert.Empty(Menu(form, "Hint", think));
            AssertOnlyAnswerDigits(form);
            Assert.True(Cells().Count(p => T(form)[p.r, p.c, 0] == 0) < empty);
        }
    }

    [Fact]
    public void ThinkingAndPlaySayWhenTheGridBreaks()
    {
        using var form = Start();
        // Play reports no contradiction on a fresh puzzle; on Broken, where cell (0,0) has no
        // candidate, both Thinking and Play report a failure.
        Assert.Contains("矛盾は発見されません", Menu(form, "TestMode", "Play").Single());
        Load(form, Broken);
        Menu(form, "Tool", "Hint");
        Assert.Contains("破綻しました", Menu(form, "Hint", "Thinking").Single());
        Assert.Contains("失敗しました", Menu(form, "TestMode", "Play").Single());
    }

    [Fact]
    public void ChengeKeepsASnapshotAndASecondChengeRestoresIt()
    {
        using var form = Start();
        // A flat copy of all 9*9*11 = 891 values, taken before the mode switch.
        var before = T(form).Cast<int>().ToArray();
        Assert.Contains("テストモード", Menu(form, "TestMode", "Chenge").Single());
        PickDigit(form, 4);
        Click(form, MouseButtons.Left, Editable(form));
        Assert.NotEqual(before, T(form).Cast<int>());
        // Search run in between does not stop the second Chenge from restoring the snapshot
        // exactly.
        Menu(form, "TestMode", "Search");
        Assert.Contains("通常モード", Menu(form, "TestMode", "Chenge").Single());
        Assert.Equal(before, T(form).Cast<int>());
    }

    [Fact]
    public void TergetMarksTheClickedCellAndChainPropagatesFromIt()
    {
        using var form = Start();
        Load(form, NeedsNine);
        Menu(form, "Tool", "Hint");
        var t = T(form);
        var cell = Editable(form);
        Menu(form, "TestMode", "Terget");
        Click(form, MouseButtons.Left, cell);
        // In Terget mode a left click flags the cell 4 and enters no digit; m_pt stores the cell
        // as X = column, Y = row.
        Assert.Equal((4, 0), (t[cell.r, cell.c, 10], t[cell.r, cell.c, 0]));
        Assert.Equal(new Point(cell.c, cell.r), Get<Point>(form, "m_pt"));
        var notes = Notes(t, cell).Length;
        Menu(form, "TestMode", "Chain");
        Assert.Equal(4, t[cell.r, cell.c, 10]);
        // Chain keeps the flag and must either remove notes from the cell or fill it.
        Assert.True(Notes(t, cell).Length < notes || t[cell.r, cell.c, 0] != 0);
    }

    [Fact]
    public void SearchSaysWhetherAChainHolds()
    {
        using var form = Start();
        Load(form, NeedsNine);
        Menu(form, "Tool", "Hint");
        var digits = Cells().Select(p => T(form)[p.r, p.c, 0]).ToArray();
        Assert.Contains("チェーン", Menu(form, "TestMode", "Search").Single());
        // Search only reports on a chain; no digit changes.
        Assert.Equal(digits, Cells().Select(p => T(form)[p.r, p.c, 0]));
    }

    [Fact]
    public void SuperSolvesPuzzlesWhoseGuessesNeedNineAndTheirOwnDigits()
    {
        using var form = Start();
        foreach (var puzzle in new[] { NeedsNine, OwnGuesses })
        {
            Load(form, puzzle);
            Assert.Empty(Menu(form, "Help", "Super"));
            var t = T(form);
            // Super must fill a valid full grid and keep every given of the puzzle as it was.
            Assert.True(IsFullGrid((r, c) => t[r, c, 0]));
            Assert.All(Cells().Where(p => puzzle[p.r * 9 + p.c] != '.'), p => Assert.Equal(puzzle[p.r * 9 + p.c] - '0', t[p.r, p.c, 0]));
        }
    }

    [Fact]
    public void VersionSaysItsVersion()
    {
        using var form = Start();
        // The single dialog must contain this version text.
        Assert.Contains("Ver 3.1", Menu(form, "Help", "Version").Single());
    }
}
