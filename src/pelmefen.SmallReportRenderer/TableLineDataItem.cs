/*
 * Draws one table row as fixed-width columns, each a filled, bordered cell with unwrapped text.
 * Character positions run across the column texts joined with no separators, so a column starts at
 * the summed length of the texts before it. GetCharAt, DrawItem, GetSelectedText and GetText all
 * use that one index space. ReadAdditionData takes colors from the record's attributes, then its
 * nested column elements.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Drawing;
using System.Collections.Generic;

namespace pelmefen.SmallReportRenderer{

	/// <summary>
	/// The type of DataItem, representing a table line
	/// </summary>
	public class TableLineDataItem : DataItem{
		
		private System.Drawing.Color m_Background, m_LineColor;

		/// <summary>
		/// Column order sets both the left-to-right drawing order and the order of character
		/// offsets.
		/// </summary>
		private List<TableColumn> m_Columns = new List<TableColumn>();

		public TableLineDataItem(){
			Kind = DataItemKind.TableLine;
			Background = SystemColors.Window;
			LineColor = SystemColors.WindowText;
			// With no gap, the control's top += Height + Space stepping places consecutive table
			// lines directly below one another.
			Space = 0;
		}

		public TableLineDataItem(TextProperties textProperties)
            : this()
        {

			this.TextProperties = textProperties;
		}

		/// <summary>
		/// Background color
		/// </summary>
		public Color Background{
			get{
				return m_Background;
			}
			set{
				m_Background = value;
			}
		}

		/// <summary>
		/// Line color
		/// </summary>
		public Color LineColor{
			get{
				return m_LineColor;
			}
			set{
				m_LineColor = value;
			}
		}

		public List<TableColumn> Columns{
			get{
				return m_Columns;
			}
			set{
				m_Columns = value;
			}
		}

        /// <summary>
        /// Returns the index of the character by a coordinate
        /// </summary>
        /// <param name="g">The DataItem's owner Graphics object</param>
        /// <param name="x">X coordinate in client area</param>
        public override int GetCharAt(Graphics g, int x){

			int left = 0;
			int head = 0;
			// The first column whose right edge lies past x gets the hit. With widths 100 and 80
			// and texts "Name" and "Value", x = 130 goes to the second column: GetCharAtString
			// receives 130 - 100 - 4 = 26, and its result is offset by 4.
			foreach(TableColumn tc in m_Columns){
				if(tc.Width + left > x){
					SizeF size = g.MeasureString(tc.Text, this.TextProperties.Font);
					return GetCharAtString(g, x - left - 4, size, tc.Text) + head;
				}
				left += tc.Width;
				head += tc.Text.Length;
			}
			// A point right of every column maps to the total text length, the position after the
			// last character.
			return head;
		}

		/// <summary>
		/// Draw item to Graphics
		/// </summary>
		public override void DrawItem(Graphics g, int xoffset, int yoffset){

			try{ // We should trap GDI exceptions, becose of possibility of not enought memory
				
				int left = 0;
				int head = 0;
				using(SolidBrush background = new SolidBrush(Background), text = new SolidBrush(this.TextProperties.Color))
				using(Pen line = new Pen(LineColor))
				using(StringFormat noWrap = new StringFormat(StringFormatFlags.NoWrap))
				foreach(TableColumn tc in m_Columns){
					// Background
					g.FillRectangle(background, 
						(int)Location.X + left - xoffset, (int)Location.Y - yoffset, tc.Width, (int)Size.Height + 1);
					// Fill and border share one rectangle, one pixel taller than the measured
					// height.
					g.DrawRectangle(line, 
						(int)Location.X + left - xoffset, (int)Location.Y - yoffset, tc.Width, (int)Size.Height + 1);

					// Draw selected string, if selected
					if(SelectionStart >= 0 && 
						head + tc.Text.Length >= SelectionStart && 
						head <= SelectionEnd){
						// Highlight the whole column, if the selection end is not set
						if(SelectionStart>0 && SelectionEnd<0){
							g.FillRectangle(SystemBrushes.Highlight, 
								(int)Location.X + left - xoffset, (int)Location.Y - yoffset, tc.Width, (int)Size.Height + 1);
						}
						else{
							// Clips the item-wide selection to this column. With texts "Name" and
							// "Value" and selection 2 to 7, the first column gets 2 to 4 and the
							// second 0 to 3, which is "Val".
							int selectionStart = Math.Max(SelectionStart - head, 0);
							int selectionEnd = Math.Min(SelectionEnd - head, tc.Text.Length);
							StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
							System.Drawing.CharacterRange[] cr = {
								new CharacterRange(0, selectionStart),
								new CharacterRange(selectionStart, selectionEnd - selectionStart),
								new CharacterRange(selectionEnd, tc.Text.Length - selectionEnd)
							};
							sf.SetMeasurableCharacterRanges(cr);
							Region[] regions = g.MeasureCharacterRanges(tc.Text, this.TextProperties.Font, 
								new RectangleF(this.Location.X + left - xoffset, this.Location.Y - yoffset, tc.Width, this.Size.Height),
								sf);
							// Of the three measured ranges (before, selected, after), only the
							// middle one is highlighted.
							g.FillRegion(SystemBrushes.Highlight, regions[1]);
							sf.Dispose();
						}
					}
					// Normal text
					g.DrawString(tc.Text, this.TextProperties.Font, text, 
						this.Location.X + left - xoffset, this.Location.Y - yoffset, 
						noWrap);
					left += tc.Width;
					head += tc.Text.Length;
				}
			}
			catch(Exception){}
		}

		/// <summary>
		/// Write current DataItem to a Stream
		/// </summary>
		public override void SaveToStream(System.IO.Stream stream){
			// Writes each column text followed by one space, in UTF-8, with no line break; the
			// control adds the newline between items.
			StringBuilder sb = new StringBuilder();
			foreach(TableColumn tc in m_Columns){
				sb.Append(tc.Text);
				sb.Append(" ");
			}
			byte[] toStream = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
			stream.Write(toStream, 0, toStream.Length);
		}

		public override void CalculateBounds(Graphics g, float top){
			base.CalculateBounds(g, top);
			int width = 0;
			foreach(TableColumn tc in Columns)
				width += tc.Width;
			// Width comes from the column widths alone, while the height keeps the base
			// measurement plus 8.
			Size = new SizeF(width, Size.Height + 8);
		}

		/// <summary>
		/// Gets the text selected in current data item
		/// </summary>
		/// <returns>Selected string</returns>
		public override string GetSelectedText(){
            StringBuilder sb = new StringBuilder();
			int head = 0;
			foreach(TableColumn tc in m_Columns){
				// Columns ending at or before SelectionStart are skipped; the example above gives
				// "me" from the first column and "Val" from the second.
				if(SelectionStart < head + tc.Text.Length){
					int start = Math.Max(SelectionStart - head, 0);
					sb.Append(tc.Text.Substring(start, 
						Math.Min(Math.Max(SelectionEnd - head, 0), tc.Text.Length) - start));
					// A space follows a column's piece only when the selection continues beyond
					// that column, so the example yields "me Val".
					if(head + tc.Text.Length < SelectionEnd)
						sb.Append(@" ");
				}
				head += tc.Text.Length;
			}
			return sb.ToString();
		}

		/// <summary>
		/// Read additional data from Xml
		/// </summary>
		protected override void ReadAdditionData(XmlTextReader xmlIn){
			for(int i=0;i<xmlIn.AttributeCount; i++){
				xmlIn.MoveToAttribute(i);
				// Attribute names match case-insensitively; the plain names take an integer ARGB
				// value, and the names ending in s take a known color name.
				switch(xmlIn.Name.ToLower()){
					case "background":
						Background = Color.FromArgb(System.Convert.ToInt32(xmlIn.Value));
						break;
					case "backgrounds":
						Background = Color.FromName(xmlIn.Value);
						break;
					case "linecolor":
						LineColor = Color.FromArgb(System.Convert.ToInt32(xmlIn.Value));
						break;
					case "linecolors":
						LineColor = Color.FromName(xmlIn.Value);
						break;
				}
			}
			// Columns come from the nested elements, read after the attributes.
			ReadColumns(xmlIn);
		}

		/// <summary>
		/// Gets the text to search
		/// This method concatenates all columns text
		/// </summary>
		/// <returns>All columns text</returns>
		protected override string GetText(){
			StringBuilder sb = new StringBuilder();
			foreach(TableColumn tc in this.m_Columns)
				sb.Append(tc.Text);
			return sb.ToString();
		}

		protected void ReadColumns(XmlTextReader xmlIn){
			try{
				// Consumes nodes up to the closing datarecord element. Any failure, including
				// running out of input, ends reading and keeps the columns already added.
				while(true){
					if(!xmlIn.Read())
						throw new ArgumentException("Non-ending XML");
					if(xmlIn.NodeType == XmlNodeType.EndElement && xmlIn.Name == "datarecord"){
						return;
					}
					else if(xmlIn.NodeType != XmlNodeType.EndElement && xmlIn.Name == "column"){
						TableColumn tc = new TableColumn();
						tc.LoadFromXml(xmlIn);
						m_Columns.Add(tc);
					}
				}
			}
			catch(Exception){}
		}
	}
}
