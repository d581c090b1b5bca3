using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using System.Windows.Forms;

namespace AlroVex.Common
{
    /// <summary>
    /// RSS reader
    /// </summary>
    public class RssNewsReader
    {
        /// <summary>
        /// RSS records
        /// </summary>
        private List<RssItem> rssContent = new List<RssItem>();

        /// <summary>
        /// Creates an instance of the RSS reader
        /// </summary>
        public RssNewsReader()
        {
        }

        /// <summary>
        /// Public property for rssContent
        /// </summary>
        public List<RssItem> RssContent
        {
            // The setter swaps the list. The load methods clear and fill whatever list is current,
            // and RssNewsForm shows that same instance.
            get { return rssContent; }
            set { rssContent = value; }
        } //RssContent

        /// <summary>
        /// Gets RSS stream from the URL
        /// </summary>
        /// <param name="url">URL</param>
        /// <returns></returns>
        private StreamReader GetRssStream(String url)
        {
            // Create sits outside the try, so a malformed URL or unsupported scheme throws to the
            // caller. Only WebException (connection failure, timeout, HTTP error) becomes null.
            WebRequest request = WebRequest.Create(url); //create the request
            try
            {
                // Timeout is in milliseconds, so this allows one second for the response.
                request.Timeout = 1000;
                HttpWebResponse response = (HttpWebResponse)request.GetResponse(); //get the response
                // Closing the returned reader also closes the response stream.
                return new StreamReader(response.GetResponseStream()); //return the stream
            }
            catch (WebException) //in case a bad url is given
            {
                return null;
            }
        } //GetRssStream

        /// <summary>
        /// Parses RSS
        /// </summary>
        /// <param name="stream">Stream with RSS messages</param>
        private void ParseRssFile(StreamReader stream)
        {
            XmlTextReader xmlreader = new XmlTextReader(stream);
            // With whitespace skipped, Read lands only on elements, text and end tags, which the
            // loops here and in RssItem step through.
            xmlreader.WhitespaceHandling = WhitespaceHandling.None;
            // Null resolver: no external DTDs or entities are fetched while parsing.
            xmlreader.XmlResolver = null;
            try
            {
                // MoveToContent throws on an empty or malformed document. That case ends with an
                // empty list instead of an exception.
                xmlreader.MoveToContent();
            }
            catch
            {
                return;
            }
            // Steps past the root element into its children.
            xmlreader.Read();
            //parse each item we find and add it to our collection
            do
            {
                //if we're at the end of the feed
                if (xmlreader.NodeType == XmlNodeType.EndElement &&
                    xmlreader.Name.ToLower() == "rss")
                {
                    xmlreader.Read();
                    break;
                }
                else if (xmlreader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    if (!xmlreader.Read()) break;
                    continue;
                }
                else if (xmlreader.Name == "item")
                {
                    // RssItem consumes the whole item including </item>, so no Read is needed
                    // here. This name match is case-sensitive, unlike RssItem's field names.
                    RssItem rssItem = new RssItem(xmlreader);
                    rssContent.Add(rssItem);
                }
                else if(!xmlreader.Read()) break;
            }
            while (!xmlreader.EOF);

            //close the reader
            xmlreader.Close();
        } //ParseRssFile

        /// <summary>
        /// Saves the RSS stream to the file
        /// </summary>
        /// <param name="stream">RSS stream</param>
        /// <param name="filename">Filename</param>
        /// <returns>true if success</returns>
        private bool SaveStreamToFile(StreamReader stream, String filename)
        {
            try
            {
                // false overwrites any existing file.
                using (StreamWriter writer = new StreamWriter(filename, false))
                {
                    // Copied line by line, so line endings become Environment.NewLine and a final
                    // newline is always added.
                    while (!stream.EndOfStream)
                    {
                        writer.WriteLine(stream.ReadLine());
                    } //while
                }
                return true;
            }
            catch
            {
                return false;
            }
        } //SaveStreamToFile

        /// <summary>
        /// Shows the RSS messages on the dialog box.
        /// </summary>
        /// <param name="parent">Owner form</param>
        private void ShowRssDialog(Form parent)
        {
            // ShowDialog blocks until the form closes. The form shares this reader's list.
            RssNewsForm newsForm = new RssNewsForm(rssContent);
            newsForm.Owner = parent;
            newsForm.ShowDialog();
        } //ShowRssDialog

        /// <summary>
        /// Loads RSS from URL
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="saveCopyTo">Save the RSS contents to a file (can be null)</param>
        /// <returns>true if success</returns>
        public bool LoadRssFromUrl(String url, String saveCopyTo)
        {
            // Cleared first, so a failed load leaves the list empty instead of holding older
            // records.
            rssContent.Clear();
            StreamReader stream = GetRssStream(url);
            if (stream == null) return false;
            if (saveCopyTo != null && saveCopyTo != "")
            {
                // With a copy path, the response is written to disk and then parsed from that
                // file. The same file is the cache CheckNewRss reads on its next call.
                bool saved = SaveStreamToFile(stream, saveCopyTo);
                stream.Close();
                if (!saved) return false;
                stream = new StreamReader(saveCopyTo);
            }
            try
            {
                // Parse errors are swallowed and the method still returns true, keeping the items
                // parsed before the failure.
                ParseRssFile(stream);
            }
            catch
            {
            }

            stream.Close();
            return true;
        }

        /// <summary>
        ///  Loads RSS from the file
        /// </summary>
        /// <param name="file">RSS saved in file</param>
        /// <returns>true if success</returns>
        public bool LoadRssFromFile(String file)
        {
            rssContent.Clear();
            // Load Rss from a file
            StreamReader stream;
            try
            {
                // Opened before the parsing try so that finally only ever closes an open reader.
                stream = new StreamReader(file); //get the stream
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                ParseRssFile(stream);
            }
            catch (Exception)
            {
                // Here a parse failure returns false, but items read before it stay in the list.
                return false;
            }
            finally
            {
                stream.Close();
            }
            return true;
        } //LoadRssFromFile

        /// <summary>
        /// Checks new RSS and shows them in the dialog box.
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="filename">Temporary filename</param>
        /// <param name="parent">Owner form</param>
        public void CheckNewRss(String url, String filename, Form parent)
        {
            // Load the previous records from cache
            RssNewsReader rssOld = new RssNewsReader();
            // The cache must be read before LoadRssFromUrl overwrites the same file. A missing
            // file just leaves rssOld empty.
            rssOld.LoadRssFromFile(filename);
            // Load Rss from the URL
            LoadRssFromUrl(url, filename);
            int i;
            // Removes each downloaded item whose GuidString equals a cached one, at most one per
            // cached item, so only new items remain. Two items without a guid both hold null and
            // also match.
            foreach (RssItem o in rssOld.rssContent)
            {
                for (i = 0; i < rssContent.Count; i++)
                    if (o.GuidString == rssContent[i].GuidString)
                    {
                        rssContent.RemoveAt(i);
                        break;
                    }
            }
            // The dialog opens only when some new item is left.
            if (rssContent.Count > 0) ShowRssDialog(parent);
        }

        /// <summary>
        /// Loads RSS from the URL and shows it in the dialog box
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="filename">Filename</param>
        /// <param name="parent">Owner form</param>
        public void ShowRss(String url, String filename, Form parent)
        {
            // Load Rss from the URL
            LoadRssFromUrl(url, null);
            // Also reached when the download fails, since LoadRssFromUrl then leaves the list
            // empty.
            if (rssContent.Count == 0)
            {
                MessageBox.Show("RSS records are not found", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ShowRssDialog(parent);
        }

    }
}
