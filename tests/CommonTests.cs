/*
 * xUnit tests that drive the RSS reader, its news dialog and the export dialog the way a user
 * would. FeedServer serves a generated feed over HTTP on a loopback port, and it can split the
 * reply around a pause. Modal polls the open forms with a WinForms timer. Because a modal dialog
 * keeps pumping messages, the timer still ticks while the blocking call that opened the dialog
 * waits, so a test can inspect and close that dialog. Feed builds the RSS text, Find looks up
 * controls by name and ClickLink raises a link click.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlroVex.Common;
using AlroVex.Common.Dialogs;
using Xunit;

public class CommonTests
{
    /// <summary>
    /// Serves one feed on 127.0.0.1 for every request
    /// </summary>
    class FeedServer : IDisposable
    {
        readonly HttpListener m_Listener = new HttpListener();
        /// <summary>
        /// Body is encoded again for each request, so a test can change the feed between two checks
        /// against the same server.
        /// </summary>
        public string Body;
        /// <summary>
        /// Sends the body in two parts that end a line, the second after a pause
        /// </summary>
        public bool Slow;
        public readonly string Url;

        public FeedServer(string body)
        {
            Body = body;
            // Port 0 makes the system choose a free port. The probe is stopped at once so that the
            // HttpListener can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_Listener.Start();
            Url = "http://127.0.0.1:" + port + "/feed.xml";
            // A background thread does not keep the test process alive. It answers requests one at
            // a time until the listener is closed.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            // Dispose closes the listener, which makes GetContext throw. The empty catch then ends
            // the serving thread quietly.
            try
            {
                while (true)
                {
                    HttpListenerContext context = m_Listener.GetContext();
                    byte[] bytes = Encoding.UTF8.GetBytes(Body);
                    // Body.Length / 2 is a character index, and IndexOf finds the first newline
                    // after the middle of the body. Adding 1 keeps that newline in the first part.
                    // The result is used as a byte count, which equals the character count only
                    // while the body is ASCII, as Feed's output is. If no newline follows the
                    // middle, IndexOf gives -1, half becomes 0 and the whole body goes out in the
                    // second write.
                    int half = Slow ? Body.IndexOf('\n', Body.Length / 2) + 1 : bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, half);
                    // Flushing before the pause makes the client receive the first part alone, so
                    // the reader must cope with a feed that arrives in pieces.
                    context.Response.OutputStream.Flush();
                    if (Slow)
                        Thread.Sleep(300);
                    context.Response.OutputStream.Write(bytes, half, bytes.Length - half);
                    context.Response.Close();
                }
            }
            catch (Exception) { }
        }

        public void Dispose() { m_Listener.Close(); }
    }

    /// <summary>
    /// Reads the modal dialog with the given title once it opens, then closes it
    /// </summary>
    class Modal
    {
        /// <summary>
        /// A WinForms timer ticks on the UI thread's message loop, which the modal dialog's own
        /// loop keeps running. It checks every 50 ms.
        /// </summary>
        readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer { Interval = 50 };
        Exception m_Failure;
        bool m_bSeen;

        public Modal(string title, Action<Form> read)
        {
            m_Timer.Tick += delegate
            {
                // The match needs both the title and visibility, so a form with the same title
                // that is already hidden is not picked up.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.Visible);
                if (dialog == null)
                    return;
                // The timer stops before read runs, because read may open a nested modal dialog
                // whose message loop would deliver more ticks to this handler.
                m_Timer.Stop();
                m_bSeen = true;
                // An exception thrown inside a tick would escape into the message loop. The
                // exception is kept instead and thrown again by Seen on the test's own call.
                try { read(dialog); }
                catch (Exception e) { m_Failure = e; }
                // The dialog is closed only if read has not closed it already, which lets the
                // blocking ShowDialog or ShowRss call return.
                if (dialog.Visible)
                    dialog.Close();
            };
            m_Timer.Start();
        }

        /// <summary>
        /// Whether the dialog opened; a failure inside it is thrown here
        /// </summary>
        public bool Seen()
        {
            // Stopping the timer here keeps a dialog that never opened from being watched for into
            // later tests.
            m_Timer.Stop();
            // ExceptionDispatchInfo rethrows the failure with its original stack trace, so an
            // assertion inside the dialog reports where it failed.
            if (m_Failure != null)
                ExceptionDispatchInfo.Capture(m_Failure).Throw();
            return m_bSeen;
        }
    }

    static T Find<T>(Control parent, string name) where T : Control
    {
        // The search covers all descendants. A missing name makes indexing the empty result throw.
        return (T)parent.Controls.Find(name, true)[0];
    }

    static void ClickLink(LinkLabel link)
    {
        // OnLinkClicked is protected, so reflection is used to raise LinkClicked with the first
        // link, as a user's click would.
        typeof(LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
    }

    static string Feed(params string[] guids)
    {
        // Each item carries every field and ends with a newline, which gives FeedServer its split
        // points. The & in the link is written as &amp;, so the parsed Link holds a plain &. With
        // no guids the channel has no items.
        var xml = new StringBuilder("<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Channel</title><link>http://127.0.0.1/</link>");
        foreach (string g in guids)
            xml.Append("<item><title>Title " + g + "</title><link>http://127.0.0.1/" + g + "?a=1&amp;b=2</link>" +
                "<description>Text of " + g + "</description><author>author@example.org</author><category>News</category>" +
                "<comments>http://127.0.0.1/c/" + g + "</comments><guid isPermaLink=\"false\">" + g + "</guid>" +
                "<pubDate>Mon, 14 Dec 2026 10:00:00 GMT</pubDate><enclosure url=\"http://127.0.0.1/e\"/></item>\n");
        return xml + "</channel></rss>";
    }

    [Fact]
    public void LoadFromUrlReadsEveryFieldAndSavesACopy()
    {
        string copy = Path.GetTempFileName();
        // 300 items make the body large enough that the slow split falls mid-feed and the reader
        // must read across the pause.
        string[] guids = Enumerable.Range(1, 300).Select(i => "g" + i).ToArray();
        using (var server = new FeedServer(Feed(guids)) { Slow = true })
        {
            var reader = new RssNewsReader();
            // The second argument is the path of the copy, which a fresh reader then loads from
            // disk to confirm it holds the same items.
            Assert.True(reader.LoadRssFromUrl(server.Url, copy));
            Assert.Equal(guids, reader.RssContent.Select(i => i.GuidString));
            RssItem item = reader.RssContent[0];
            Assert.Equal(new[] { "Title g1", "http://127.0.0.1/g1?a=1&b=2", "Text of g1", "author@example.org", "News",
                "http://127.0.0.1/c/g1", "Mon, 14 Dec 2026 10:00:00 GMT" },
                new[] { item.Title, item.Link, item.Description, item.Author, item.Category, item.Comments, item.PubDate });

            var saved = new RssNewsReader();
            Assert.True(saved.LoadRssFromFile(copy));
            Assert.Equal(guids, saved.RssContent.Select(i => i.GuidString));
        }
        File.Delete(copy);
    }

    [Fact]
    public void UnreachableUrlAndMissingFileGiveFalseAndNoItems()
    {
        var reader = new RssNewsReader();
        // This first load succeeds, so the failed load after it must also clear the items it left
        // behind.
        using (var server = new FeedServer(Feed("g1")))
            Assert.True(reader.LoadRssFromUrl(server.Url, null));
        // The port is taken and released at once, so nothing listens on it and the connection is
        // refused.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        Assert.False(reader.LoadRssFromUrl("http://127.0.0.1:" + port + "/feed.xml", null));
        Assert.Empty(reader.RssContent);
        Assert.False(reader.LoadRssFromFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml")));
    }

    [Fact]
    public void ShowRssWalksTheItemsAndOpensTheTitleLink()
    {
        // Mono finds no URL handler here and runs the link as a path below the current folder,
        // so a script there stands in for the browser and notes the link it was given.
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        // The link's slashes become folders below the current directory, matching the path the
        // link is run as when no URL handler exists.
        string browser = Path.Combine(folder, "http:", "127.0.0.1", "g1?a=1&b=2");
        Directory.CreateDirectory(Path.GetDirectoryName(browser));
        File.WriteAllText(browser, "#!/bin/sh\necho \"$0\" > \"" + folder + "/opened\"\n");
        // The script has to be executable to be started in place of a browser.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("chmod", "+x \"" + browser + "\"") { UseShellExecute = false }).WaitForExit();
        string current = Environment.CurrentDirectory;
        Environment.CurrentDirectory = folder;
        try
        {
            using (var server = new FeedServer(Feed("g1", "g2").Replace("Text of g1", "&lt;b&gt;Bridge&lt;/b&gt; reopens &amp; more")))
            {
                // The watcher is created before ShowRss because ShowRss blocks until the news
                // dialog closes.
                var dialog = new Modal("SelsaVia RSS News Reader", form =>
                {
                    LinkLabel title = Find<LinkLabel>(form, "titleLinkLabel");
                    Button prev = Find<Button>(form, "prevMessageButton"), next = Find<Button>(form, "nextMessageButton");
                    Assert.Equal("Title g1", title.Text);
                    // The XML text of the description is <b>Bridge</b> reopens & more, and the
                    // dialog is expected to show it without the tags.
                    Assert.Equal("Bridge reopens & more", Find<RichTextBox>(form, "descriptionRichTextBox").Text);
                    Assert.False(prev.Enabled);
                    next.PerformClick();
                    Assert.Equal("Title g2", title.Text);
                    Assert.False(next.Enabled);
                    prev.PerformClick();
                    Assert.Equal("Title g1", title.Text);
                    Assert.True(next.Enabled);
                    ClickLink(title);
                    Find<Button>(form, "closeButton").PerformClick();
                    Assert.False(form.Visible);
                });
                new RssNewsReader().ShowRss(server.Url, null, null);
                Assert.True(dialog.Seen());
            }
            // Waits up to 5 seconds (50 × 100 ms), because the script runs in its own process and
            // writes its file later.
            for (int i = 0; i < 50 && !File.Exists(Path.Combine(folder, "opened")); i++)
                Thread.Sleep(100);
            // The script writes its own path ($0), which is the current folder joined with the
            // link that was opened.
            Assert.Equal(Path.Combine(folder, "http://127.0.0.1/g1?a=1&b=2"), File.ReadAllText(Path.Combine(folder, "opened")).Trim());
        }
        finally
        {
            Environment.CurrentDirectory = current;
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void ShowRssWithNoItemsShowsTheMessageInstead()
    {
        using (var server = new FeedServer(Feed()))
        {
            // An empty feed must bring up the Error message box and never the news dialog.
            var news = new Modal("SelsaVia RSS News Reader", form => { });
            var message = new Modal("Error", form => { });
            var reader = new RssNewsReader();
            reader.ShowRss(server.Url, null, null);
            Assert.True(message.Seen());
            Assert.False(news.Seen());

            // The dialog's title link, clicked with no item shown, says that there is no link
            using (var form = new RssNewsForm(reader.RssContent))
            {
                // The form is shown modelessly, so the message loop keeps running and the Modal
                // timer can catch the message box that ClickLink opens.
                form.Show();
                message = new Modal("Error", f => { });
                ClickLink(Find<LinkLabel>(form, "titleLinkLabel"));
                Assert.True(message.Seen());
            }
        }
    }

    [Fact]
    public void CheckNewRssShowsOnlyItemsThatThePreviousCheckDidNotSee()
    {
        string cache = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        // A cache that does not parse counts as no earlier check
        File.WriteAllText(cache, "<rss><channel><title>Old</tite></channel></rss>");
        using (var server = new FeedServer(Feed("g1", "g2")))
        {
            string shown = null;
            // Records the first title shown and whether the next button is enabled, that is,
            // whether more items follow.
            Action<Form> read = form => shown = Find<LinkLabel>(form, "titleLinkLabel").Text +
                (Find<Button>(form, "nextMessageButton").Enabled ? " and more" : "");
            var dialog = new Modal("SelsaVia RSS News Reader", read);
            new RssNewsReader().CheckNewRss(server.Url, cache, null);
            Assert.True(dialog.Seen());
            // The unparsable cache counts as no earlier check, so both items are new and the first
            // is shown with more after it.
            Assert.Equal("Title g1 and more", shown);

            // Only g3 is new relative to the cache written by the previous check.
            server.Body = Feed("g1", "g2", "g3");
            dialog = new Modal("SelsaVia RSS News Reader", read);
            new RssNewsReader().CheckNewRss(server.Url, cache, null);
            Assert.True(dialog.Seen());
            Assert.Equal("Title g3", shown);

            dialog = new Modal("SelsaVia RSS News Reader", read);
            new RssNewsReader().CheckNewRss(server.Url, cache, null);
            // Nothing is new on the third check, so no dialog opens and the call returns by
            // itself.
            Assert.False(dialog.Seen());
        }
        File.Delete(cache);
    }

    [Fact]
    public void ExportDialogTakesFormatFilenameAndColumnNames()
    {
        string folder = Path.GetTempPath();
        using (var export = new SaveListViewToFileDlg())
        {
            var dialog = new Modal("Export parameters", form =>
            {
                TextBox delimiter = Find<TextBox>(form, "delimiterTextBox");
                // The delimiter box stays hidden until format index 0 is chosen.
                Assert.False(delimiter.Visible);
                Find<ComboBox>(form, "fileFormatComboBox").SelectedIndex = 0;
                Assert.True(delimiter.Visible && Find<Label>(form, "delimiterLabel").Visible);
                delimiter.Text = ";";
                Find<CheckBox>(form, "columnNamesCheckBox").Checked = true;
                // The nested watcher starts from inside the outer tick, after the outer timer has
                // stopped, and it catches the file dialog that the choose button opens.
                var save = new Modal("Save As", files =>
                {
                    var combos = files.Controls.OfType<ComboBox>().ToList();
                    Assert.Contains(combos, c => c.Items.Cast<object>().SequenceEqual(new object[] { "CSV files", "All files" }));
                    // The editable, empty drop-down is taken as the file-name box. The name is
                    // given without an extension, and the expected result is export.csv.
                    combos.First(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.Items.Count == 0).Text = Path.Combine(folder, "export");
                    files.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
                });
                Find<Button>(form, "chooseFilenameButton").PerformClick();
                Assert.True(save.Seen());
                Find<Button>(form, "okButton").PerformClick();
            });
            // Blocks until the okButton click inside the watcher closes the dialog.
            DialogResult result = export.ShowDialog();
            Assert.True(dialog.Seen());
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(new object[] { 0, ";", Path.Combine(folder, "export.csv"), true },
                new object[] { export.ExportFormatIndex, export.Delimiter, export.Filename, export.NeedColumnNames });
        }
    }
}
