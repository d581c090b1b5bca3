using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using pelmefen.SmallReportRenderer.Common;
using System.Xml;
using System.IO;
using System.Text;

namespace pelmefen.SmallReportRenderer{
	/// <summary>
	/// The report control for showing DataItems
	/// </summary>
	public class SmallReportRendererControl : UserControl{

		/// <summary>
		/// PrintDocument referent
		/// </summary>
		private PrintDocument m_pd;

		/// <summary>
		/// Index of first drawn DataItem in PrintPage event
		/// </summary>
		private int m_nPageFirstItem;

		/// <summary>
		/// Index of the first displayed item
		/// </summary>
		private int m_nFirstDisplayedItem;

		/// <summary>
		/// Maximum width
		/// </summary>
		private float m_MaxWidth;

		/// <summary>
		/// IsMouseDown flag
		/// </summary>
		private bool m_IsMouseDown;

		/// <summary>
		/// MouseDown coord, with [Bounds] coordinate system
		/// </summary>
		private Point m_StartMouseDown;

		/// <summary>
		/// MouseUp coord, with [Bounds] coordinate system
		/// </summary>
		private Point m_EndMouseDown;

		/// <summary>
		/// Text selection start.
		/// The position of the character in text.
		/// X is character index
		/// Y is DataItem index
		/// </summary>
		private Point m_CharStartMouseDown;

		/// <summary>
		/// Text selection end.
		/// The position of the character in text.
		/// X is character index
		/// Y is DataItem index
		/// </summary>
		private Point m_CharEndMouseDown;

		/// <summary>
		/// Buffer image
		/// </summary>
		private System.Drawing.Bitmap m_bmp;

		/// <summary>
		/// Update level counter
		/// Enables/disables refreshes of the form. 
		/// Each 'BeginUpdate' will increase this counter 
		/// and each 'EndUpdate' will decrease it.
		/// If the counter is zero the form will be updated.
		/// </summary>
		private int m_nCountUpdates;

		/// <summary>
		/// Components container
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The gap between lines
		/// </summary>
		private int m_nLineSpace;

		/// <summary>
		/// Top margin for printing
		/// </summary>
		private int m_nTopMargin;

		/// <summary>
		/// Bottom margin for printing
		/// </summary>
		private int m_nBottomMargin;

		/// <summary>
		/// Item list drawn by this control. The constructor and the Data setter subscribe to its
		/// events.
		/// </summary>
		private DataItemCollection m_Data = new DataItemCollection();

		[Browsable(false)]
		public Bitmap Bitmap{
			get{
				return m_bmp;
			}
		}

		/// <summary>
		/// The data of SmallReportRendererControl. 
		/// Consist of DataItems.
		/// </summary>
		public DataItemCollection Data{
			get{
				return m_Data;
			}
			set{
				m_Data.Cleared -= new EventHandler(OnDataCleared);
				m_Data.Inserted -= new CollectionChange(OnDataInserted);
				m_Data.Removed -= new CollectionChange(OnDataRemoved);
				m_Data = value;
				m_Data.Cleared += new EventHandler(OnDataCleared);
				m_Data.Inserted += new CollectionChange(OnDataInserted);
				m_Data.Removed += new CollectionChange(OnDataRemoved);
				// The new items are laid out and drawn from the top.
				OnDataCleared(m_Data, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The gap between lines
		/// </summary>
		public int LineSpace{
			get{
				return m_nLineSpace;
			}
			set{
				m_nLineSpace = value;
			}
		}

		/// <summary>
		/// Shows whether the control is updating or not yet
		/// If true the object is updating, false otherwise.
		/// </summary>
		public bool IsUpdating{
			get{
				return m_nCountUpdates > 0;
			}
		}

		private bool m_bAutoScrollDown = true;

		/// <summary>
		/// Automatical scroll down switcher
		/// </summary>
		public bool AutoScrollDown{
			get{
				return m_bAutoScrollDown;
			}
			set{
				m_bAutoScrollDown = value;
			}
		}

		/// <summary>
		/// Top margin for printing
		/// </summary>
		public int TopMargin{
			get{
				return m_nTopMargin;
			}
			set{
				m_nTopMargin = value;
			}
		}

		/// <summary>
		/// Bottom margin for printing
		/// </summary>
		public int BottomMargin{
			get{
				return m_nBottomMargin;
			}
			set{
				m_nBottomMargin = value;
			}
		}

		private bool m_bCanSelectText = true;

		/// <summary>
		/// Enable the possibility of text selection in this control
		/// </summary>
		[DefaultValue(true)]
		public bool CanSelectText{
			get{
				return m_bCanSelectText;
			}
			set{
				m_bCanSelectText = value;
			}
		}

		public SmallReportRendererControl(){

			InitializeComponent();
			m_Data.Cleared += new EventHandler(OnDataCleared);
			m_Data.Inserted += new CollectionChange(OnDataInserted);
			m_Data.Removed += new CollectionChange(OnDataRemoved);
			TopMargin = 4;
			BottomMargin = 4;
			CanSelectText = true;
			// Bitmap size follows the control's size at construction; OnResize replaces it
			// whenever both dimensions are positive.
			m_bmp = new Bitmap(this.Width, this.Height);
		}

		/// <summary>
		/// Processing PageDown/PageUp buttons or Up/Down arrow depress.
		/// Scroll the control up/down.
		/// </summary>
		/// <param name="e">A KeyEventArgs</param>
		protected override void OnKeyDown(KeyEventArgs e){
			// AutoScrollPosition reads back negative, so Math.Abs turns it into a positive offset.
			// Clamping to AutoScrollMinSize.Height - Height keeps PageDown and Down from passing
			// the last screen.
			switch(e.KeyCode){
				case Keys.Next:
					this.AutoScrollPosition = 
						new Point(this.AutoScrollPosition.X, 
						    Math.Min(Math.Abs(this.AutoScrollPosition.Y) + this.Height,
							this.AutoScrollMinSize.Height - this.Height));
				break;

				case Keys.Prior:
					this.AutoScrollPosition = 
						new Point(this.AutoScrollPosition.X, 
							Math.Max(Math.Abs(this.AutoScrollPosition.Y) - this.Height, 0));
				break;

				case Keys.Down:
					this.AutoScrollPosition = 
						new Point(this.AutoScrollPosition.X, 
							Math.Min(Math.Abs(this.AutoScrollPosition.Y) + 10, 
								this.AutoScrollMinSize.Height - this.Height));
				break;

				case Keys.Up:
					this.AutoScrollPosition = 
						new Point(this.AutoScrollPosition.X, 
							Math.Max(Math.Abs(this.AutoScrollPosition.Y) - 10, 0));
				break;

				case Keys.Right:
				break;
			}
			base.OnKeyDown(e);
			// The first visible item is recomputed from the new scroll offset before repainting,
			// so drawing starts at the right item.
			NormaliseFirstDisplayPos(Math.Abs(this.AutoScrollPosition.Y));
            this.Refresh();
		}
		
		/// <summary>
		/// Left empty on purpose: OnPaint copies a full buffer that DrawToBuffer has already
		/// cleared, so erasing the background would only cause flicker.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e){}
		protected override void OnPaint(PaintEventArgs pe){

            // The buffer is redrawn on every paint, because selection changes only call Invalidate
            // and do not redraw the buffer themselves.
            RefreshBuffer(false);
            pe.Graphics.DrawImage(m_bmp, 0, 0);
		}

		protected override void OnResize(EventArgs e){
			// A Bitmap cannot have a zero or negative dimension, which happens when a form is
			// minimized, so those sizes are skipped.
			if(this.Height <= 0 || this.Width <= 0)
				return;
			m_bmp.Dispose();
			m_bmp = new Bitmap(this.Width, this.Height);
            RefreshBuffer(false);
			base.OnResize(e);
            this.Refresh();
		}

		protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e){

			// A positive wheel Delta scrolls up. For example, offset 300 and Delta 120 give 180,
			// and the result is floored at 0.
			int nPos = Math.Max(Math.Abs(this.AutoScrollPosition.Y) - e.Delta, 0);
			nPos = Math.Min(nPos, this.AutoScrollMinSize.Height - this.Height); 
			this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, nPos);

            NormaliseFirstDisplayPos(Math.Abs(this.AutoScrollPosition.Y));
            this.Refresh();
		}

		/// <summary>
		/// Up and Down are handled here rather than left to the default, so the arrow keys scroll
		/// this control instead of moving focus. Here Up moves 20 pixels and Down moves 10.
		/// </summary>
		protected override bool IsInputKey(System.Windows.Forms.Keys keyData){
			switch(keyData){
				case Keys.Up:
					this.AutoScrollPosition = 
						new Point(this.AutoScrollPosition.X, 
							Math.Max(Math.Abs(this.AutoScrollPosition.Y) - 20, 0));
                    NormaliseFirstDisplayPos(Math.Abs(this.AutoScrollPosition.Y));
                    this.Refresh();
					return true;

				case Keys.Down:
					this.AutoScrollPosition = 
						new Point(this.AutoScrollPosition.X, 
							Math.Min(Math.Abs(this.AutoScrollPosition.Y) + 10, 
								this.AutoScrollMinSize.Height - this.Height));
                    NormaliseFirstDisplayPos(Math.Abs(this.AutoScrollPosition.Y));
                    this.Refresh();
					return true;


                default:
                    return base.IsInputKey(keyData);
			}

		}

        /// <summary>
        /// Redraw the control on vertical scrolling
        /// </summary>
		protected override void OnScroll(System.Windows.Forms.ScrollEventArgs se){
			base.OnScroll(se);
			if(se.ScrollOrientation == ScrollOrientation.VerticalScroll){
                NormaliseFirstDisplayPos(se.NewValue);
                this.Refresh();
			}

		}

		/// <summary>
		/// The first displayed item is the first item whose bottom edge lies below the scroll
		/// offset. For example, with offset 50, an item spanning Y 40 to 60 is chosen. If no item
		/// qualifies, the previous index is kept.
		/// </summary>
		private void NormaliseFirstDisplayPos(int value){

            //Determine the first item, that can be displayed
            for (int i = 0; i < m_Data.Count; i++)
                if ((m_Data[i].Location.Y + m_Data[i].Size.Height - Math.Abs(value)) > 0){
                    m_nFirstDisplayedItem = i;
                    return;
                }
		}


		protected override void OnMouseDown(MouseEventArgs e){

			base.OnMouseDown(e);

			if(e.Button == MouseButtons.Left && this.CanSelectText){
                // The old range is cleared before the start point is reset, because
                // ClearSelectionCoords reads the old character positions.
                ClearSelectionCoords();

				m_StartMouseDown = e.Location;
				m_CharStartMouseDown = PointToCharPosition(e.Location);
				m_CharEndMouseDown = m_CharStartMouseDown;
				// A -1 result means there are no items, so no drag starts and no selection is set.
				if(m_CharStartMouseDown.X == -1)
					return;

				m_IsMouseDown = true;
				SetSelectionCoords();

				this.Invalidate();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e){
			base.OnMouseMove(e);
			if (m_IsMouseDown){

                ClearSelectionCoords();
				m_CharEndMouseDown = PointToCharPosition(e.Location);
				SetSelectionCoords();
				this.Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e){
			base.OnMouseUp(e);
			if(m_IsMouseDown){
				m_EndMouseDown = e.Location;
				m_IsMouseDown = false;
			}
		}

		/// <summary>
		/// Clear all data.
		/// </summary>
		protected void OnDataCleared(object o, EventArgs e){
			// The scroll position is reset before the bounds are rebuilt, so the scroll bar and
			// buffer start from the top for the new data.
			this.AutoScrollPosition = new Point(0, 0);
            m_nFirstDisplayedItem = 0;
			RefreshBuffer(true);

			this.Refresh();
		}
		protected void OnDataInserted(object o, CollectionChangingEventArgs e){
			// Inside BeginUpdate/EndUpdate, layout is skipped here; EndUpdate runs RebuildReport
			// once for the whole batch.
			if(IsUpdating)
				return;
			Graphics gr = Graphics.FromImage(m_bmp);
			float top;
			// The first item starts at Y=4, the same top margin RebuildReport uses. Each later
			// item starts at the previous item's bottom plus its Space.
			if(e.Index - 1 < 0)
				top = 4;
			else
				top = m_Data[e.Index-1].Location.Y + m_Data[e.Index-1].Size.Height + m_Data[e.Index-1].Space;
			for (int i = e.Index; i < m_Data.Count; i++){
				m_Data[i].CalculateBounds(gr, top);
				if(m_Data[i].Size.Width > m_MaxWidth)
					m_MaxWidth = m_Data[i].Size.Width;
				top += m_Data[i].Size.Height + m_Data[i].Space;
			}
			gr.Dispose();
			if(m_bAutoScrollDown)
				ScrollDown();
			RefreshBuffer(false);
            this.Refresh();
		}

		protected void OnDataRemoved(object o, CollectionChangingEventArgs e){
			if(IsUpdating)
				return;
			// Items after the removed one move up by its height plus Space. Removing the last item
			// needs no shift.
			if(e.Index < m_Data.Count){
				float dy = ((DataItem)e.Value).Size.Height + ((DataItem)e.Value).Space;
				for (int i = e.Index; i < m_Data.Count; i++)
					m_Data[i].Location = new PointF(m_Data[i].Location.X, m_Data[i].Location.Y - dy);
			}
			RefreshBuffer(false);
			this.Refresh();
		}

        /// <summary>
        /// Print DataItems on the Graphics
        /// </summary>
        protected void OnPrintPage(object o, PrintPageEventArgs args){
            // Each page starts at its top margin and ends at its bottom margin. Items are laid out
            // again at print coordinates; the on-screen bounds are rebuilt after the last page.
            float y = TopMargin;
            int nPageBottom = args.PageBounds.Height - BottomMargin;
            for (int i = m_nPageFirstItem; i < m_Data.Count; i++){
                m_Data[i].CalculateBounds(args.Graphics, y);
                // When the item would cross the page bottom, this page ends and the next page
                // starts with this item.
                if((y + m_Data[i].Size.Height + m_Data[i].Space) > nPageBottom){
                    args.HasMorePages = true;
                    m_nPageFirstItem = i;
                    return;
                }
                m_Data[i].DrawItem(args.Graphics, 0, 0);
                y += m_Data[i].Size.Height + m_Data[i].Space;
            }
            args.HasMorePages = false;
            // The next print or preview starts again at the first item.
            m_nPageFirstItem = 0;
            RefreshBuffer(true);
        }

        /// <summary>
        /// The bounds are rebuilt only when asked, because CalculateBounds measures text. The
        /// scroll bar and buffer are always refreshed.
        /// </summary>
        private void RefreshBuffer(bool rebuildItemsBounds){
            if (rebuildItemsBounds)
                RebuildReport();

            RefreshScrollBar();
            DrawToBuffer();
        }

        private void DrawToBuffer(){
            Graphics g = Graphics.FromImage(m_bmp);

            //Clearing the buffer
            using (SolidBrush background = new SolidBrush(this.BackColor))
                g.FillRectangle(background, new Rectangle(0, 0, m_bmp.Width, m_bmp.Height));

            for (int i = m_nFirstDisplayedItem; i < m_Data.Count; i++){
                // Drawing stops at the first item whose top is below the visible buffer, since
                // later items are lower still.
                if (this.AutoScrollPosition.Y + m_Data[i].Location.Y > m_bmp.Height)
                    break;
                m_Data[i].DrawItem(g, Math.Abs(this.AutoScrollPosition.X), Math.Abs(this.AutoScrollPosition.Y));
            }
            g.Dispose();
        }


		/// <summary>
		/// Refresh the scrollbar location, when the internal cursor position is updated
		/// </summary>
		private void RefreshScrollBar(){

			if(m_Data.Count == 0)
				return;

			// The scroll height is the bottom of the last item plus 20. With no items the old
			// scroll size is kept.
			int nNeedHeight = (int)(m_Data[m_Data.Count-1].Location.Y +
				m_Data[m_Data.Count-1].Size.Height + 20); // Size of areas below and above
			// AutoScrollMinSize is assigned only when it changes, which avoids needless layout and
			// scroll events.
			if(nNeedHeight != this.AutoScrollMinSize.Height || (m_MaxWidth + 20) != this.AutoScrollMinSize.Width)
				this.AutoScrollMinSize = new Size((int)m_MaxWidth + 20, nNeedHeight);
		}

		private void PrepareForPrinting(){
			if(m_pd == null){
				m_pd = new System.Drawing.Printing.PrintDocument();
                m_pd.DocumentName = "SmallReportRenderer document";
				m_pd.PrintPage += new PrintPageEventHandler(OnPrintPage);
			}
		}

		private void SetSelectionCoords(){
			Point start = m_CharStartMouseDown;
			Point end = m_CharEndMouseDown;
			// The start and end are put in document order, so a drag upward or to the left gives
			// the same range as a forward drag.
			if(m_CharStartMouseDown.Y > m_CharEndMouseDown.Y ||
				(m_CharStartMouseDown.Y == m_CharEndMouseDown.Y && m_CharEndMouseDown.X < m_CharStartMouseDown.X)){
				start = m_CharEndMouseDown;
				end = m_CharStartMouseDown;
			}
			m_Data[start.Y].SelectionStart = start.X;
			m_Data[end.Y].SelectionEnd = end.X;
			// On a multi-line selection, the first line runs to its end and the last line starts
			// at 0. Lines in between are fully selected.
			if(start.Y != end.Y){
				m_Data[start.Y].SelectionEnd = m_Data[start.Y].Text == null ? -1 : m_Data[start.Y].Text.Length;
				m_Data[end.Y].SelectionStart = 0;
			}
			for(int i = start.Y + 1; i < end.Y; i++){
				m_Data[i].SelectionStart = 0;
				m_Data[i].SelectionEnd = m_Data[i].Text == null ? -1 : m_Data[i].Text.Length;
			}
		}

		private void ClearSelectionCoords(){
			Point start = m_CharStartMouseDown;
			Point end = m_CharEndMouseDown;
			if(m_CharStartMouseDown.Y > m_CharEndMouseDown.Y ||
				(m_CharStartMouseDown.Y == m_CharEndMouseDown.Y && m_CharEndMouseDown.X < m_CharStartMouseDown.X)){
				start = m_CharEndMouseDown;
				end = m_CharStartMouseDown;
			}
            // Indexes are bounds-checked because the stored positions may be -1 or may point past
            // a collection that has since shrunk.
            for (int i = start.Y; i <= end.Y; i++)
            if (i < m_Data.Count && i >= 0){
                m_Data[i].SelectionStart = -1;
                m_Data[i].SelectionEnd = -1;
            }
		}

		/// <summary>
		/// Get the index of the DataItem at the client Y coordinate
		/// </summary>
		protected int GetRowAt(int y){
			if(m_Data.Count == 0)
				return -1;
			float total = 0; // The length of all items
			// y relative to the top of the first displayed item, as drawn with the autoscroll position
			y = (int)(y - (m_Data[m_nFirstDisplayedItem].Location.Y + this.AutoScrollPosition.Y));
			for(int i = m_nFirstDisplayedItem; i < m_Data.Count; i++){
				total += m_Data[i].Size.Height + m_Data[i].Space;
				if(total > y)
					return i;
			}
			// A point below the last item maps to the last item.
			return m_Data.Count - 1;
		}

        /// <summary>
        /// Recalculate the bounds of all DataItems
        /// </summary>
        public void RebuildReport(){

			// The item bounds are measured against the buffer's Graphics, so on-screen layout uses
			// screen metrics. m_MaxWidth is measured again from all the items.
			Graphics gr = Graphics.FromImage(m_bmp);

			float top = 4f;
			m_MaxWidth = 0;
			// Calculating the bounds of all DataItems
			// Summary width (the width of the longer DataItem)
			// Top surround area
			for (int i = 0; i < m_Data.Count; i++){
				m_Data[i].CalculateBounds(gr, top);
				if(m_Data[i].Size.Width > m_MaxWidth)
					m_MaxWidth = m_Data[i].Size.Width;
				top += m_Data[i].Size.Height + m_Data[i].Space;
			}
			gr.Dispose();
        }

        /// <summary>
        /// Begin Update process
        /// </summary>
        public void BeginUpdate(){
            m_nCountUpdates++;
        }

        /// <summary>
        /// End update process, redraw the control
        /// </summary>
        public void EndUpdate(){
            // The counter is floored at 0, so an unmatched EndUpdate does not make the nesting
            // negative.
            if (m_nCountUpdates > 0)
                m_nCountUpdates--;
            if (m_nCountUpdates == 0){
                RebuildReport();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Clear all control data
        /// </summary>
        public void ClearData(){
            m_nPageFirstItem = 0;
            m_Data.Clear();
        }

        /// <summary>
        /// Load control data from XML stream
        /// </summary>
        public void LoadFromXml(System.IO.Stream stream){

            // BeginUpdate keeps the per-item Inserted handler from laying out and repainting on
            // every Add. EndUpdate then rebuilds once.
            BeginUpdate();
            ClearData();
            TextProperties tp = new TextProperties();
            XmlTextReader xmlIn = new XmlTextReader(stream);
            // With a null resolver, external entities and DTDs are not fetched.
            xmlIn.XmlResolver = null;
            xmlIn.WhitespaceHandling = WhitespaceHandling.None;
            // A malformed stream throws to the caller; the records read before the fault are kept,
            // and the update ends all the same.
            try{
                xmlIn.MoveToContent();

                while (!xmlIn.EOF){

                    if (!xmlIn.Read()) break;

                    if(xmlIn.NodeType == XmlNodeType.EndElement)
                        continue;

                    // TextProperties elements set the style for the datarecord items that follow. Each
                    // item gets its own clone, so later changes do not touch it.
                    if (xmlIn.Name == "TextProperties")
                        tp.LoadFromXml(xmlIn); // Current TextProperties
                    else if (xmlIn.Name == "datarecord"){ // Next item
                        // Unknown Kind values give null and are skipped.
                        DataItem dataItem = DataItem.CreateItemByKind(xmlIn.GetAttribute("Kind"));
                        if (dataItem != null){
                            dataItem.TextProperties = tp.Clone();
                            dataItem.LoadFromXml(xmlIn);
                            m_Data.Add(dataItem);
                        }
                    }
                }
            }
            finally{
                xmlIn.Close();
                EndUpdate();
            }
            this.Refresh();
        }

        /// <summary>
        /// Print the control
        /// </summary>
        public void PrintDocument(){
            // The page cursor is reset so that each print starts at the first item.
            m_nPageFirstItem = 0;
            PrepareForPrinting();
            m_pd.Print();
        }

        /// <summary>
        /// Preview document
        /// </summary>
        public void PrintPreview(){
            PrepareForPrinting();
            PrintPreviewDialog pd = new PrintPreviewDialog();
            pd.Document = m_pd;
            pd.ShowDialog();
            pd.Dispose();
        }

        /// <summary>
        /// Save control content in file
        /// </summary>
        /// <param name="filename">Filename to save in</param>
        public void SaveToFile(string filename){

            FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
            // Each item is followed by a UTF-8 newline, the same encoding the items use when they
            // write themselves.
            byte[] newLine = Encoding.UTF8.GetBytes(Environment.NewLine);
            foreach (DataItem di in Data){
                di.SaveToStream(fs);
                fs.Write(newLine, 0, newLine.Length);
            }
            fs.Flush();
            fs.Close();
        }

        /// <summary>
        /// Shows a PrintDialog and receives printing settings to SmallReportRenderer
        /// </summary>
        public DialogResult ShowPrintDialog(){

            PrepareForPrinting();
            PrintDialog pd = new PrintDialog();
            pd.UseEXDialog = true;
            pd.AllowSomePages = false;
            pd.AllowSelection = false;
            pd.PrinterSettings = m_pd.PrinterSettings;
            // The chosen printer settings are kept only when the dialog returns OK.
            DialogResult dr = pd.ShowDialog(this.Parent);
            if (dr != DialogResult.OK)
                return dr;
            m_pd.PrinterSettings = pd.PrinterSettings;
            return dr;
        }

        /// <summary>
        /// Scroll the control to the very bottom
        /// </summary>
        public void ScrollDown(){
            if (this.AutoScrollMinSize.Height > this.Height)
                this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, this.AutoScrollMinSize.Height - this.Height);
        }

		/// <summary>
		/// Get position of the char by mouse client coordinate
		/// </summary>
		public Point PointToCharPosition(Point p){
			int nIndex = GetRowAt(p.Y);
			if(nIndex < 0)
				return new Point(-1, -1);
			using(Graphics g = Graphics.FromImage(m_bmp))
				return new Point(m_Data[nIndex].GetCharAt(g, p.X), nIndex);
		}

		/// <summary>
		/// Copy the selected text to clipboard
		/// </summary>
		public void CopyToClipboard(){

			Point start = m_CharStartMouseDown;
			Point end = m_CharEndMouseDown;
			if(start.Y > end.Y){
				start = m_CharEndMouseDown;
				end = m_CharStartMouseDown;
			}

			StringBuilder sb = new StringBuilder();
			for (int i = Math.Max(start.Y, 0); i <= end.Y; i++){

				// End of data
				if(i >= m_Data.Count)
					break;

                sb.Append(m_Data[i].GetSelectedText());
                sb.Append(Environment.NewLine);
            }
			// Setting clipboard only if the SB is not empty
			if(sb.Length > 0)
				Clipboard.SetText(sb.ToString());
		}

		/// <summary>
		/// Set control to show a specific DataItem. The first DataItem in control has the number 1
		/// </summary>
		public void ScrollToLine(int line){
			// Line numbers are 1-based, so they become indexes here. Line 0 also maps to index 0.
			if(line > 0)
				line--;
			if(line >= 0 && line < m_Data.Count){
				this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, 
					Math.Min((int)m_Data[line].Location.Y, this.AutoScrollMinSize.Height - this.Height));
                NormaliseFirstDisplayPos(Math.Abs(this.AutoScrollPosition.Y));
                this.Refresh();
			}
		}

        /// <summary>
        /// Release the components
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Component initialize
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
	}
}
