/*
 * A dialog pages through a list of RSS items one at a time. The CurrentItem setter is the single
 * path for moving: it checks the index, stores it, redraws the title and description, then
 * recomputes which navigation buttons are enabled. The list is kept by reference from the
 * constructor. The previous and next handlers step the index by one within bounds, and clicking
 * the title opens the item's link. With an empty list the index stays -1, the title keeps its
 * designer text, and the buttons stay enabled but do nothing because their guards fail.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Diagnostics;

namespace AlroVex.Common
{
    /// <summary>
    /// Dialogue which displays RSS news
    /// </summary>
    public class RssNewsForm : Form
    {
        /// <summary>
        /// RSS messages
        /// </summary>
        private List<RssItem> rssContent;

        private LinkLabel titleLinkLabel;
        private RichTextBox descriptionRichTextBox;
        private Button closeButton;
        private Button prevMessageButton;
        private Button nextMessageButton;
        private PictureBox logoPictureBox;

        /// <summary>
        /// Index of the shown record
        /// </summary>
        private int currentItem = -1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor of the dialog. Initializes an instance of the dialogue with RSS messages
        /// </summary>
        /// <param name="rssContent">RSS messages</param>
        public RssNewsForm(List<RssItem> rssContent)
        {
            InitializeComponent();
            // Must be assigned before CurrentItem is set, because the setter and the methods it
            // calls read this list.
            this.rssContent = rssContent;

            //Initialize the current item with the first record (if exists)
            if (rssContent.Count > 0) CurrentItem = 0;
        }

        /// <summary>
        /// Current item (record)
        /// </summary>
        private int CurrentItem
        {
            get
            {
                return currentItem;
            }
            set
            {
                if (value < 0 || value > rssContent.Count)
                    throw new Exception("Item is out of range");
                // The field is stored before redrawing because ShowRssRecord and CheckButtonsState
                // read the field, not the incoming value.
                currentItem = value;
                ShowRssRecord();
                CheckButtonsState();
            }
        }

        /// <summary>
        /// Shows the current RSS record
        /// </summary>
        private void ShowRssRecord()
        {
            titleLinkLabel.Text = rssContent[currentItem].Title;
            // GetDescription clears the box first and then appends the description with HTML tags
            // removed.
            rssContent[currentItem].GetDescription(descriptionRichTextBox);
        }

        /// <summary>
        /// Open associated URL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void titleLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The index is -1 only when the list is empty, which leads to the message box. The
            // encoded ampersand is restored before launching, so "?x=1&amp;y=2" becomes
            // "?x=1&y=2".
            if (currentItem >= 0 && rssContent[currentItem].Link != null)
                Process.Start(rssContent[currentItem].Link.Replace("&amp;", "&"));
            else MessageBox.Show("The link is not found.", "Error",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Close the dialogue
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Goes to the previos RSS record
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void prevMessageButton_Click(object sender, EventArgs e)
        {
            // Going through the property instead of the field makes each step refresh the display
            // and the button states.
            if (currentItem > 0) CurrentItem -= 1;
        }

        /// <summary>
        /// Goes to the next RSS record
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nextMessageButton_Click(object sender, EventArgs e)
        {
            // With 3 items, index 2 is the last one: 2 < 2 fails and nothing happens.
            if (currentItem < rssContent.Count - 1) CurrentItem += 1;
        }

        /// <summary>
        /// Makes buttons tuned to the corresponded state
        /// </summary>
        private void CheckButtonsState()
        {
            // Both buttons are enabled first and then disabled at the ends. With a single item
            // (Count 1, index 0), both end up disabled.
            prevMessageButton.Enabled = true;
            nextMessageButton.Enabled = true;
            if (!(currentItem > 0))
                prevMessageButton.Enabled = false;
            if (!(currentItem < rssContent.Count - 1))
                nextMessageButton.Enabled = false;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RssNewsForm));
            this.titleLinkLabel = new System.Windows.Forms.LinkLabel();
            this.descriptionRichTextBox = new System.Windows.Forms.RichTextBox();
            this.closeButton = new System.Windows.Forms.Button();
            this.prevMessageButton = new System.Windows.Forms.Button();
            this.nextMessageButton = new System.Windows.Forms.Button();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // titleLinkLabel
            // 
            this.titleLinkLabel.AutoSize = true;
            this.titleLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.titleLinkLabel.ForeColor = System.Drawing.Color.Coral;
            this.titleLinkLabel.Location = new System.Drawing.Point(166, 9);
            this.titleLinkLabel.Name = "titleLinkLabel";
            this.titleLinkLabel.Size = new System.Drawing.Size(83, 13);
            this.titleLinkLabel.TabIndex = 0;
            this.titleLinkLabel.TabStop = true;
            this.titleLinkLabel.Text = "titleLinkLabel";
            this.titleLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.titleLinkLabel_LinkClicked);
            // 
            // descriptionRichTextBox
            // 
            this.descriptionRichTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.descriptionRichTextBox.Location = new System.Drawing.Point(169, 29);
            this.descriptionRichTextBox.Name = "descriptionRichTextBox";
            this.descriptionRichTextBox.ReadOnly = true;
            this.descriptionRichTextBox.Size = new System.Drawing.Size(387, 292);
            this.descriptionRichTextBox.TabIndex = 1;
            this.descriptionRichTextBox.Text = "";
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(481, 336);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // prevMessageButton
            // 
            this.prevMessageButton.Location = new System.Drawing.Point(12, 336);
            this.prevMessageButton.Name = "prevMessageButton";
            this.prevMessageButton.Size = new System.Drawing.Size(75, 23);
            this.prevMessageButton.TabIndex = 4;
            this.prevMessageButton.Text = "<<";
            this.prevMessageButton.UseVisualStyleBackColor = true;
            this.prevMessageButton.Click += new System.EventHandler(this.prevMessageButton_Click);
            // 
            // nextMessageButton
            // 
            this.nextMessageButton.Location = new System.Drawing.Point(93, 336);
            this.nextMessageButton.Name = "nextMessageButton";
            this.nextMessageButton.Size = new System.Drawing.Size(75, 23);
            this.nextMessageButton.TabIndex = 5;
            this.nextMessageButton.Text = ">>";
            this.nextMessageButton.UseVisualStyleBackColor = true;
            this.nextMessageButton.Click += new System.EventHandler(this.nextMessageButton_Click);
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("logoPictureBox.Image")));
            this.logoPictureBox.Location = new System.Drawing.Point(6, 9);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new System.Drawing.Size(157, 312);
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.logoPictureBox.TabIndex = 13;
            this.logoPictureBox.TabStop = false;
            // 
            // RssNewsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(568, 371);
            this.Controls.Add(this.logoPictureBox);
            this.Controls.Add(this.nextMessageButton);
            this.Controls.Add(this.prevMessageButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.descriptionRichTextBox);
            this.Controls.Add(this.titleLinkLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RssNewsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SelsaVia RSS News Reader";
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
