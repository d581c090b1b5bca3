/*
 * Opens the report file named by the first command-line argument in a resizable window and adds a
 * right-click menu to copy the selection, save it as text, print it and preview it. The control is
 * docked and gets its menu before the file is read. The file stream is closed as soon as
 * LoadFromXml returns, before the message loop starts.
 */
using System;
using System.IO;
using System.Windows.Forms;
using pelmefen.SmallReportRenderer;

/// <summary>
/// Shows the report file named on the command line in a SmallReportRendererControl
/// </summary>
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        Form form = new Form();
        // args[0] is used both as the window title and as the file path, so running with no
        // argument throws before any window opens.
        form.Text = args[0];
        form.Size = new System.Drawing.Size(640, 480);
        SmallReportRendererControl report = new SmallReportRendererControl();
        report.Dock = DockStyle.Fill;
        ContextMenuStrip menu = new ContextMenuStrip();
        menu.Items.Add("Copy", null, delegate { report.CopyToClipboard(); });
        menu.Items.Add("Save as text", null, delegate
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Text files|*.txt";
            if (dlg.ShowDialog(form) == DialogResult.OK)
                report.SaveToFile(dlg.FileName);
        });
        menu.Items.Add("Print", null, delegate
        {
            if (report.ShowPrintDialog() == DialogResult.OK)
                report.PrintDocument();
        });
        menu.Items.Add("Print preview", null, delegate { report.PrintPreview(); });
        report.ContextMenuStrip = menu;
        form.Controls.Add(report);
        using (FileStream stream = File.OpenRead(args[0]))
            report.LoadFromXml(stream);
        Application.Run(form);
    }
}
