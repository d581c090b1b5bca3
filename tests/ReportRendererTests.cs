/*
 * xUnit tests of SmallReportRendererControl: loading reports from XML, stacking items from the
 * top, scrolling, selecting and copying text, saving, printing and the scroll width.
 * TestReportControl calls the protected handlers to feed synthetic key, wheel, mouse and print
 * events. RecordingItem notes which items are drawn on the print page and where. Report builds
 * rows of two columns, the first of the given width and the second 20 wide. Parallel runs are
 * turned off because the tests share RecordingItem's static lists and the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using pelmefen.SmallReportRenderer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ReportRendererTests
{
    /// <summary>
    /// Reaches the control's protected handlers, as the mouse, the keyboard and printing do
    /// </summary>
    class TestReportControl : SmallReportRendererControl
    {
        public void Press(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
        public void Wheel(int delta) { OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 0, 0, delta)); }
        /// <summary>
        /// Sends a press, one move and a release, so the selection runs from the first point to the
        /// second.
        /// </summary>
        public void Drag(int x1, int y1, int x2, int y2)
        {
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x2, y2, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
        }
        public void PrintPage(PrintPageEventArgs e) { OnPrintPage(this, e); }
    }

    /// <summary>
    /// A table line that records the pages it is drawn on
    /// </summary>
    class RecordingItem : TableLineDataItem
    {
        /// <summary>
        /// Holds one list per printed page. The test adds an empty list before each page is
        /// printed.
        /// </summary>
        public static List<List<RecordingItem>> Pages = new List<List<RecordingItem>>();
        /// <summary>
        /// Only drawing on this Graphics is recorded, so painting on the screen is left out.
        /// </summary>
        public static Graphics Page;
        public float PrintedAt;
        public RecordingItem(string text) { Columns.Add(new TableColumn(text, 100)); }
        public override void DrawItem(Graphics g, int xoffset, int yoffset)
        {
            // Location.Y is read while the item is being drawn, which gives its position on the
            // printed page.
            if (g == Page) { Pages[Pages.Count - 1].Add(this); PrintedAt = Location.Y; }
            base.DrawItem(g, xoffset, yoffset);
        }
    }

    static Stream Report(int rows, int width)
    {
        var xml = new StringBuilder("<report>");
        for (int i = 1; i <= rows; i++)
            xml.Append("<datarecord Kind=\"TableLine\" backgrounds=\"LightGray\"><column width=\"" + width +
                "\" text=\"Row" + i + "\"/><column width=\"20\" text=\"v" + i + "\"/></datarecord>");
        return new MemoryStream(Encoding.UTF8.GetBytes(xml + "</report>"));
    }

    static TestReportControl Shown(Form form)
    {
        var control = new TestReportControl { Dock = DockStyle.Fill };
        // The form gets a client area of 400 × 200. DoEvents lets the form create its handle and
        // lay itself out before the test uses the control.
        form.ClientSize = new Size(400, 200);
        form.Controls.Add(control);
        form.Show();
        Application.DoEvents();
        return control;
    }

    [Fact]
    public void LoadingStylesTheRecordsSkipsUnknownKindsAndReplacesTheReport()
    {
        var control = new SmallReportRendererControl();
        control.LoadFromXml(Report(3, 100));
        control.LoadFromXml(new MemoryStream(Encoding.UTF8.GetBytes(
            "<r><datarecord Kind=\"TableLine\"><column text=\"plain\"/></datarecord>" +
            "<TextProperties size=\"10.5\" familyname=\"DejaVu Sans\"/><datarecord Kind=\"Chart\"/>" +
            "<datarecord Kind=\"TableLine\" backgrounds=\"Red\"><column width=\"50\" text=\"A\"/><column text=\"B\"/></datarecord></r>")));
        // 2, because the second load replaces the first report and the Chart record is skipped.
        Assert.Equal(2, control.Data.Count);
        // The TextProperties element applies to the records that follow it, not to the one before
        // it.
        Assert.Equal(10.5f, control.Data[1].TextProperties.Font.Size);
        Assert.NotEqual(10.5f, control.Data[0].TextProperties.Font.Size);
        var line = (TableLineDataItem)control.Data[1];
        Assert.Equal(Color.Red.ToArgb(), line.Background.ToArgb());
        Assert.Equal(new[] { "A", "B" }, line.Columns.Select(c => c.Text));
        // 150 is 50 for column A plus 100 for column B, which gives no width.
        Assert.Equal(150, line.Size.Width);
        // The second line starts right below the first, since neither line has a gap after it.
        Assert.Equal(control.Data[0].Location.Y + control.Data[0].Size.Height, line.Location.Y);

        // A broken report throws, but the update ends: the records read before the fault and later ones are laid out
        Assert.Throws<System.Xml.XmlException>(() => control.LoadFromXml(new MemoryStream(Encoding.UTF8.GetBytes(
            "<r><datarecord Kind=\"TableLine\"><column text=\"kept\"/></datarecord><r>"))));
        // The records are laid out after the failed load, so the update has ended. Items start 4
        // pixels from the top.
        control.Data.Add(new TableLineDataItem());
        Assert.Equal(new[] { 4, 4 + control.Data[0].Size.Height }, control.Data.Cast<DataItem>().Select(d => d.Location.Y));
    }

    [Fact]
    public void ItemsStackFromTheTopMoveUpOnRemovalAndClearingScrollsToTheTop()
    {
        using (var form = new Form())
        {
            var control = Shown(form);
            control.BeginUpdate();
            for (int i = 0; i < 3; i++)
                control.Data.Add(new RecordingItem("row" + i) { Space = 2 });
            control.EndUpdate();
            // Each step is one line height plus the Space of 2 after the item.
            float step = control.Data[0].Size.Height + 2;
            Assert.Equal(new[] { 4, 4 + step, 4 + 2 * step }, control.Data.Cast<DataItem>().Select(d => d.Location.Y));
            // Removing the first item moves the rest up to fill its place.
            control.Data.RemoveAt(0);
            Assert.Equal(new[] { 4, 4 + step }, control.Data.Cast<DataItem>().Select(d => d.Location.Y));
            for (int i = 0; i < 30; i++)
                control.Data.Add(new RecordingItem("more" + i));
            DataItem last = control.Data[control.Data.Count - 1], before = control.Data[control.Data.Count - 2];
            Assert.Equal(before.Location.Y + before.Size.Height, last.Location.Y);
            // Thirty more rows overflow the 200-pixel client area, and the view has scrolled down
            // to follow the added items.
            Assert.True(control.AutoScrollPosition.Y < 0);
            control.ClearData();
            Assert.Empty(control.Data);
            Assert.Equal(Point.Empty, control.AutoScrollPosition);

            // A newly assigned collection still lays out the items added to it.
            control.Data = new DataItemCollection();
            control.Data.Add(new RecordingItem("new0"));
            control.Data.Add(new RecordingItem("new1"));
            Assert.Equal(new[] { 4, 4 + control.Data[0].Size.Height }, control.Data.Cast<DataItem>().Select(d => d.Location.Y));
        }
    }

    [Fact]
    public void ScrollingByLineKeysAndWheel()
    {
        using (var form = new Form())
        {
            var control = Shown(form);
            control.LoadFromXml(Report(60, 100));
            control.ScrollToLine(20);
            Assert.Equal(-(int)control.Data[19].Location.Y, control.AutoScrollPosition.Y);
            control.Press(Keys.PageDown);
            // PageDown scrolls by the control's height.
            Assert.Equal(-(int)control.Data[19].Location.Y - control.Height, control.AutoScrollPosition.Y);
            control.Press(Keys.PageUp);
            control.Wheel(120);
            Assert.Equal(-(int)control.Data[19].Location.Y + 120, control.AutoScrollPosition.Y);
            control.ScrollDown();
            // The bottom is the content height minus the control height. Scrolling stops there,
            // and PageDown does not go past it.
            Assert.Equal(-(control.AutoScrollMinSize.Height - control.Height), control.AutoScrollPosition.Y);
            control.Press(Keys.PageDown);
            Assert.Equal(-(control.AutoScrollMinSize.Height - control.Height), control.AutoScrollPosition.Y);
        }
    }

    [Fact]
    public void DraggingSelectsTextThatCopyPutsOnTheClipboard()
    {
        using (var form = new Form())
        {
            var control = Shown(form);
            control.LoadFromXml(Report(40, 100));
            // The last pixel row of the second item, so the drag from the first item covers
            // exactly two lines.
            int bottom1 = (int)(control.Data[1].Location.Y + control.Data[1].Size.Height) - 1;
            control.Drag(1, 5, 300, bottom1);
            control.CopyToClipboard();
            // Columns are joined by a space, and each line ends with a newline.
            Assert.Equal("Row1 v1" + Environment.NewLine + "Row2 v2" + Environment.NewLine, Clipboard.GetText());

            control.ScrollToLine(20);
            // Client coordinates are the layout Y plus AutoScrollPosition, which is negative when
            // scrolled down.
            int top = (int)(control.Data[19].Location.Y + control.AutoScrollPosition.Y);
            control.Drag(1, top + 1, 300, top + 20);
            control.CopyToClipboard();
            Assert.Equal("Row20 v20" + Environment.NewLine, Clipboard.GetText());

            // A column without text selects and copies as empty
            control.LoadFromXml(new MemoryStream(Encoding.UTF8.GetBytes(
                "<r><datarecord Kind=\"TableLine\"><column width=\"50\"/><column width=\"50\" text=\"B\"/></datarecord></r>")));
            // x = 60 falls in the second column, because the first column is 50 wide.
            control.Drag(60, 5, 200, 5);
            control.CopyToClipboard();
            Assert.Equal("B" + Environment.NewLine, Clipboard.GetText());
        }
    }

    [Fact]
    public void SaveToFileWritesALinePerItem()
    {
        var control = new SmallReportRendererControl();
        control.LoadFromXml(Report(2, 100));
        string file = Path.GetTempFileName();
        control.SaveToFile(file);
        // Each column is followed by a space, which leaves a trailing space on every line.
        Assert.Equal(new[] { "Row1 v1 ", "Row2 v2 " }, File.ReadAllLines(file));
        File.Delete(file);
    }

    [Fact]
    public void PrintingDrawsEachItemOnceFromEachPageTopAndLeavesTheScreenLayout()
    {
        using (var form = new Form())
        using (var sheet = new Bitmap(850, 1100))
        {
            var control = Shown(form);
            for (int i = 0; i < 120; i++)
                control.Data.Add(new RecordingItem("r" + i));
            var screen = control.Data.Cast<DataItem>().Select(d => d.Location).ToList();
            // The bitmap is held until the end: under Mono a Graphics does not keep its image alive.
            RecordingItem.Page = Graphics.FromImage(sheet);
            for (int run = 0; run < 2; run++)
            {
                RecordingItem.Pages.Clear();
                // An 850 × 1100 sheet, with the margin bounds equal to the page bounds.
                var e = new PrintPageEventArgs(RecordingItem.Page, new Rectangle(0, 0, 850, 1100), new Rectangle(0, 0, 850, 1100), null);
                do
                {
                    RecordingItem.Pages.Add(new List<RecordingItem>());
                    control.PrintPage(e);
                } while (e.HasMorePages && RecordingItem.Pages.Count < 20);
                Assert.True(RecordingItem.Pages.Count > 1);
                // Every item is printed exactly once and in order. The second run shows that a new
                // print starts again from the first item.
                Assert.Equal(control.Data.Cast<DataItem>(), RecordingItem.Pages.SelectMany(p => p));
                Assert.All(RecordingItem.Pages, p => Assert.Equal(control.TopMargin, p[0].PrintedAt));
                // The last item on each page ends above the bottom margin.
                Assert.All(RecordingItem.Pages, p => Assert.True(p.Last().PrintedAt + p.Last().Size.Height <= 1100 - control.BottomMargin));
                // Printing leaves the items at their screen positions.
                Assert.Equal(screen, control.Data.Cast<DataItem>().Select(d => d.Location));
            }
        }
    }

    [Fact]
    public void ScrollWidthFollowsTheWidestItemOfTheCurrentReport()
    {
        using (var form = new Form())
        {
            var control = Shown(form);
            control.LoadFromXml(Report(3, 1280));
            // The scroll width is the first column's width plus 40, here 1280 + 40.
            Assert.Equal(1320, control.AutoScrollMinSize.Width);
            control.LoadFromXml(Report(3, 300));
            // A narrower report lowers the width again (300 + 40), so the width from the earlier
            // report is not kept.
            Assert.Equal(340, control.AutoScrollMinSize.Width);
        }
    }
}
