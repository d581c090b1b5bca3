/*
 * A modal form collects export settings: the format index, the delimiter, the target filename and
 * whether to write column names. Its public properties read and write the controls directly, so
 * the values exist only while the form does. The format combo box drives the other controls. Its
 * index picks the default extension and filter from the two parallel static arrays when the file
 * picker opens, and only index 0 shows the delimiter field. OK and Cancel close the form through
 * their DialogResult settings, and the results are read back through the properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlroVex.Common.Dialogs
{
    /// <summary>
    /// Describes parameters of exporting list view to a file
    /// </summary>
    public class SaveListViewToFileDlg : Form
    {
        /// <summary>
        /// Default extensions of export formats
        /// </summary>
        public static String[] ExportFormatExtension = { ".csv", ".txt" };

        /// <summary>
        /// Filter for export format
        /// </summary>
        public static String[] ExportFormatFilter = { "CSV files|*.csv", "Text files|*.txt" };

        private Button chooseFilenameButton;
        private TextBox filenameTextBox;
        private Label label2;
        private TextBox delimiterTextBox;
        private Label delimiterLabel;
        private ComboBox fileFormatComboBox;
        private Label label1;
        private Button okButton;
        private Button cancelButton;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private CheckBox columnNamesCheckBox;

        /// <summary>
        /// Creates an instance of the dialogue
        /// </summary>
        public SaveListViewToFileDlg()
        {
            // Must run first, because it creates every control the next lines touch.
            InitializeComponent();
            fileFormatComboBox.SelectedIndex = 1; //Text Tiles
            // Calls the handler directly so the delimiter row's visibility matches the starting
            // format; with index 1 both delimiter controls end up hidden.
            fileFormatComboBox_SelectedIndexChanged(null, null);
        } //SaveListViewToFileDlg

        /// <summary>
        /// Gets or sets an export format
        /// </summary>
        public int ExportFormatIndex
        {
            // The same index is used on the two static arrays, so a new format needs an entry at
            // the same position in the combo list and in both arrays. The getter returns -1 when
            // nothing is selected.
            get { return fileFormatComboBox.SelectedIndex; }
            set { fileFormatComboBox.SelectedIndex = value; }
        }

        /// <summary>
        /// Gets or sets a delimiter
        /// </summary>
        public String Delimiter
        {
            // The text is returned even while the box is hidden, so text format still reports
            // whatever delimiter was last typed.
            get { return delimiterTextBox.Text; }
            set { delimiterTextBox.Text = value; }
        }

        /// <summary>
        /// Gets or sets a filename
        /// </summary>
        public String Filename
        {
            // No validation is done here; the value may be empty if the user never picked or typed
            // a file.
            get { return filenameTextBox.Text; }
            set { filenameTextBox.Text = value; }
        }

        /// <summary>
        /// Gets or sets a need for column names
        /// </summary>
        public bool NeedColumnNames
        {
            get { return columnNamesCheckBox.Checked; }
            set { columnNamesCheckBox.Checked = value; }
        }

        /// <summary>
        /// User choises a file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chooseFilenameButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlgFile = new SaveFileDialog();
            // Skips the defaults when the index is -1, which would fall outside both arrays.
            if (fileFormatComboBox.SelectedIndex >= 0)
            {
                dlgFile.DefaultExt = ExportFormatExtension[fileFormatComboBox.SelectedIndex];
                // The chosen format is put before a catch-all entry. For example, index 0 gives
                // the filter "CSV files|*.csv|All files|*.*" and the default extension ".csv".
                dlgFile.Filter = ExportFormatFilter[fileFormatComboBox.SelectedIndex] + "|All files|*.*";
            }
            // On Cancel the existing filename text is left unchanged.
            if (dlgFile.ShowDialog() == DialogResult.OK)
                filenameTextBox.Text = dlgFile.FileName;
            dlgFile.Dispose();
        }

        /// <summary>
        /// User changing a file format. The delimiter is visible for CSV files only
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fileFormatComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is CSV in both the combo list and the arrays, and it is the only format that
            // uses a delimiter.
            delimiterTextBox.Visible = (fileFormatComboBox.SelectedIndex == 0);
            delimiterLabel.Visible = delimiterTextBox.Visible;
        }

        /// <summary>
        /// When user enters an empty filename box, the choose file dialogue is started
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void filenameTextBox_Enter(object sender, EventArgs e)
        {
            // If the picker is cancelled the box stays empty, so the picker opens again the next
            // time focus enters the box.
            if (filenameTextBox.Text == "") chooseFilenameButton_Click(null, null);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chooseFilenameButton = new System.Windows.Forms.Button();
            this.filenameTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.delimiterTextBox = new System.Windows.Forms.TextBox();
            this.delimiterLabel = new System.Windows.Forms.Label();
            this.fileFormatComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.columnNamesCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chooseFilenameButton
            // 
            this.chooseFilenameButton.Location = new System.Drawing.Point(352, 37);
            this.chooseFilenameButton.Name = "chooseFilenameButton";
            this.chooseFilenameButton.Size = new System.Drawing.Size(30, 23);
            this.chooseFilenameButton.TabIndex = 17;
            this.chooseFilenameButton.Text = "...";
            this.chooseFilenameButton.UseVisualStyleBackColor = true;
            this.chooseFilenameButton.Click += new System.EventHandler(this.chooseFilenameButton_Click);
            // 
            // filenameTextBox
            // 
            this.filenameTextBox.Location = new System.Drawing.Point(77, 39);
            this.filenameTextBox.Name = "filenameTextBox";
            this.filenameTextBox.Size = new System.Drawing.Size(269, 20);
            this.filenameTextBox.TabIndex = 14;
            this.filenameTextBox.Enter += new System.EventHandler(this.filenameTextBox_Enter);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "Filename";
            // 
            // delimiterTextBox
            // 
            this.delimiterTextBox.Location = new System.Drawing.Point(77, 65);
            this.delimiterTextBox.Name = "delimiterTextBox";
            this.delimiterTextBox.Size = new System.Drawing.Size(305, 20);
            this.delimiterTextBox.TabIndex = 15;
            // 
            // delimiterLabel
            // 
            this.delimiterLabel.AutoSize = true;
            this.delimiterLabel.Location = new System.Drawing.Point(13, 68);
            this.delimiterLabel.Name = "delimiterLabel";
            this.delimiterLabel.Size = new System.Drawing.Size(51, 13);
            this.delimiterLabel.TabIndex = 13;
            this.delimiterLabel.Text = "Delimeter";
            // 
            // fileFormatComboBox
            // 
            this.fileFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fileFormatComboBox.FormattingEnabled = true;
            this.fileFormatComboBox.Items.AddRange(new object[] {
            "CSV",
            "Text tiles"});
            this.fileFormatComboBox.Location = new System.Drawing.Point(77, 12);
            this.fileFormatComboBox.Name = "fileFormatComboBox";
            this.fileFormatComboBox.Size = new System.Drawing.Size(305, 21);
            this.fileFormatComboBox.TabIndex = 12;
            this.fileFormatComboBox.SelectedIndexChanged += new System.EventHandler(this.fileFormatComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Format file";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(226, 218);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 10;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(307, 218);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // columnNamesCheckBox
            // 
            this.columnNamesCheckBox.AutoSize = true;
            this.columnNamesCheckBox.Location = new System.Drawing.Point(77, 92);
            this.columnNamesCheckBox.Name = "columnNamesCheckBox";
            this.columnNamesCheckBox.Size = new System.Drawing.Size(168, 17);
            this.columnNamesCheckBox.TabIndex = 18;
            this.columnNamesCheckBox.Text = "Save column names to the file";
            this.columnNamesCheckBox.UseVisualStyleBackColor = true;
            // 
            // SaveListViewToFileDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 252);
            this.Controls.Add(this.columnNamesCheckBox);
            this.Controls.Add(this.chooseFilenameButton);
            this.Controls.Add(this.filenameTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.delimiterTextBox);
            this.Controls.Add(this.delimiterLabel);
            this.Controls.Add(this.fileFormatComboBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SaveListViewToFileDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export parameters";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
