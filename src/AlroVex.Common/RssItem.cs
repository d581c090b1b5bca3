using System;
using System.Xml;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AlroVex.Common
{
    /// <summary>
    /// RSS item
    /// </summary>
    public class RssItem
    {
        /// <summary>
        /// RSS item header
        /// </summary>
        private String title;
        /// <summary>
        /// URL
        /// </summary>
        private String link;
        /// <summary>
        /// RSS item's description
        /// </summary>
        private String description;
        /// <summary>
        /// Author
        /// </summary>
        private String author;
        /// <summary>
        /// Category
        /// </summary>
        private String category;
        /// <summary>
        /// Comments
        /// </summary>
        private String comments;
        /// <summary>
        /// Identifier string of RSS item
        /// </summary>
        private String guidString;
        /// <summary>
        /// Publication date
        /// </summary>
        private String pubDate;

        /// <summary>
        /// Creates an empty RSS item
        /// </summary>
        public RssItem()
        {
            // Every field starts as an empty string. The XML constructor does not chain to this
            // one, so there any field missing from the feed stays null.
            Title = "";
            Link = "";
            Description = "";
            Author = "";
            Category = "";
            Comments = "";
            GuidString = "";
            PubDate = "";
        }

        /// <summary>
        /// title
        /// </summary>
        public String Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// URL
        /// </summary>
        public String Link
        {
            get { return link; }
            set { link = value; }
        }

        /// <summary>
        /// Description
        /// </summary>
        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Author
        /// </summary>
        public String Author
        {
            get { return author; }
            set { author = value; }
        }

        /// <summary>
        /// Category
        /// </summary>
        public String Category
        {
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// Comments
        /// </summary>
        public String Comments
        {
            get { return comments; }
            set { comments = value; }
        }

        /// <summary>
        /// Identifier string
        /// </summary>
        public String GuidString
        {
            get { return guidString; }
            set { guidString = value; }
        }

        /// <summary>
        /// Publication date
        /// </summary>
        public String PubDate
        {
            get { return pubDate; }
            set { pubDate = value; }
        }

        /// <summary>
        /// Constructor for the RSS item
        /// </summary>
        /// <param name="xmlIn"></param>
        public RssItem(XmlTextReader xmlIn)
        {
            // Any exception while reading is caught here. This leaves a partly filled item and the
            // reader wherever it stopped.
            try
            {
                // The caller leaves the reader on the <item> start tag; this Read steps to its
                // first child.
                if (!xmlIn.Read())
                    throw new ArgumentException("An element was expected but could not " +
                        "be read in");

                //loop through each element we need
                do
                {
                    //check for end of this item
                    if (xmlIn.NodeType == System.Xml.XmlNodeType.EndElement &&
                        xmlIn.Name.ToLower() == "item")
                    {
                        // Moves past </item> so the caller resumes at the node after the item.
                        xmlIn.Read();
                        return;
                    }
                    else if (xmlIn.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        // End tags of the fields and of any nested elements are passed over here.
                        xmlIn.Read();
                        continue;
                    }
                    //get the info we want for our rss item
                    switch (xmlIn.Name.ToLower())
                    {
                        //article title
                        case "title":
                            // Names are lower-cased before matching, so "pubDate" from the feed
                            // hits the "pubdate" case. ReadElementContentAsString consumes the
                            // element through its end tag, so no extra Read follows.
                            Title = xmlIn.ReadElementContentAsString();
                            break;
                        //article description
                        case "description":
                            Description = xmlIn.ReadElementContentAsString();
                            break;
                        //Article author
                        case "author":
                            Author = xmlIn.ReadElementContentAsString();
                            break;
                        //Article category
                        case "category":
                            Category = xmlIn.ReadElementContentAsString();
                            break;
                        //Article link
                        case "link":
                            Link = xmlIn.ReadElementContentAsString();
                            break;
                        //Article comments
                        case "comments":
                            Comments = xmlIn.ReadElementContentAsString();
                            break;
                        //Article ID
                        case "guid":
                            GuidString = xmlIn.ReadElementContentAsString();
                            break;
                        //Publication date
                        case "pubdate":
                            PubDate = xmlIn.ReadElementContentAsString();
                            break;
                        // Unknown nodes advance by one node only, so their children are visited
                        // too. A nested child with a known name (e.g. a <title> inside another
                        // element) is read into this item.
                        default:
                            // Skip unknown nodes
                            xmlIn.Read();
                            break;
                    }
                }
                while (!xmlIn.EOF);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gets the description of the item and shows it in the rich text box
        /// </summary>
        /// <param name="richTextBox">The rich text box instance</param>
        public void GetDescription(RichTextBox richTextBox)
        {
            // The box is cleared first, so a null Description leaves it empty rather than showing
            // the previous item.
            richTextBox.Clear();
            if (Description == null) return;
            // Splits only on "<p>", one whitespace character, "</p>"; "<p></p>" or two spaces do
            // not split. Example: "A<p> </p>B" gives "A" and "B", each on its own line.
            String[] paragraphs = Regex.Split(Description, "<p>\\s</p>", RegexOptions.IgnoreCase);
            if (paragraphs.Length > 1)
            {
                for (int i = 0; i < paragraphs.Length; i++)
                    richTextBox.AppendText(FormatLine(paragraphs[i]) + "\n");
            }
            else
                richTextBox.AppendText(FormatLine(Description));
        }

        /// <summary>
        /// Removes HTML description from a line 
        /// </summary>
        /// <param name="line">A line of text</param>
        /// <returns>The simple text</returns>
        public string FormatLine(String line)
        {
            // The lazy match removes each tag on its own: "<b>x</b> y" becomes "x y". Entities
            // such as &amp; are kept, and a tag broken across lines is not matched because "."
            // skips newlines.
            return Regex.Replace(line, "<.*?>", "");
        }
    }
}
