using System;
using System.Drawing;
using System.Xml;

namespace pelmefen.SmallReportRenderer{
	/// <summary>
	/// The base of the items shown by SmallReportRendererControl
	/// </summary>
	public abstract class DataItem{

		private DataItemKind m_Kind;

		/// <summary>
		/// The gap after the item
		/// </summary>
		private int m_nSpace;

		private TextProperties m_TextProperties = new TextProperties();

		private PointF m_Location;

		private SizeF m_Size;

		/// <summary>
		/// Selection start, the position of the character in Text; -1 for none
		/// </summary>
		private int m_nSelectionStart = -1;

		/// <summary>
		/// Selection end, the position of the character in Text; -1 for none
		/// </summary>
		private int m_nSelectionEnd = -1;

		/// <summary>
		/// The kind of the item
		/// </summary>
		public DataItemKind Kind{
			get{
				return m_Kind;
			}
			protected set{
				m_Kind = value;
			}
		}

		/// <summary>
		/// The gap after the item
		/// </summary>
		public int Space{
			get{
				return m_nSpace;
			}
			set{
				m_nSpace = value;
			}
		}

		/// <summary>
		/// Text properties of the item
		/// </summary>
		public TextProperties TextProperties{
			get{
				return m_TextProperties;
			}
			set{
				m_TextProperties = value;
			}
		}

		/// <summary>
		/// Location in the report
		/// </summary>
		public PointF Location{
			get{
				return m_Location;
			}
			set{
				m_Location = value;
			}
		}

		/// <summary>
		/// Size in the report
		/// </summary>
		public SizeF Size{
			get{
				return m_Size;
			}
			set{
				m_Size = value;
			}
		}

		/// <summary>
		/// Selection start, the position of the character in Text; -1 for none
		/// </summary>
		public int SelectionStart{
			get{
				return m_nSelectionStart;
			}
			set{
				m_nSelectionStart = value;
			}
		}

		/// <summary>
		/// Selection end, the position of the character in Text; -1 for none
		/// </summary>
		public int SelectionEnd{
			get{
				return m_nSelectionEnd;
			}
			set{
				m_nSelectionEnd = value;
			}
		}

		/// <summary>
		/// The text of the item, which the selection positions count in
		/// </summary>
		public string Text{
			get{
				return GetText();
			}
		}

		/// <summary>
		/// Returns the index of the character by a coordinate
		/// </summary>
		/// <param name="g">The DataItem's owner Graphics object</param>
		/// <param name="x">X coordinate in client area</param>
		public abstract int GetCharAt(Graphics g, int x);

		/// <summary>
		/// Draw item to Graphics
		/// </summary>
		public abstract void DrawItem(Graphics g, int xoffset, int yoffset);

		/// <summary>
		/// Write current DataItem to a Stream
		/// </summary>
		public abstract void SaveToStream(System.IO.Stream stream);

		/// <summary>
		/// Gets the text selected in current data item
		/// </summary>
		/// <returns>Selected string</returns>
		public abstract string GetSelectedText();

		/// <summary>
		/// Read additional data of the kind from Xml
		/// </summary>
		protected abstract void ReadAdditionData(XmlTextReader xmlIn);

		/// <summary>
		/// Gets the text of the item
		/// </summary>
		protected abstract string GetText();

		/// <summary>
		/// Place the item at the top and size it to its text, one line high
		/// </summary>
		/// <param name="g">Graphics to measure in</param>
		/// <param name="top">Y coordinate of the item</param>
		public virtual void CalculateBounds(Graphics g, float top){
			Location = new PointF(0, top);
			Size = new SizeF(g.MeasureString(Text, TextProperties.Font).Width, TextProperties.Font.GetHeight(g));
		}

		/// <summary>
		/// Returns the index of the character at a coordinate in a text drawn in the item's font
		/// </summary>
		/// <param name="g">Graphics to measure in</param>
		/// <param name="x">X coordinate from the start of the text</param>
		/// <param name="size">Size of the whole text</param>
		/// <param name="text">Text</param>
		protected int GetCharAtString(Graphics g, int x, SizeF size, string text){
			if(x >= size.Width)
				return text.Length;
			using(StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
				for(int i = 0; i < text.Length; i++)
					if(g.MeasureString(text.Substring(0, i + 1), TextProperties.Font, PointF.Empty, sf).Width > x)
						return i;
			return text.Length;
		}

		/// <summary>
		/// Read the item from Xml
		/// </summary>
		/// <param name="xmlIn">Reader on the datarecord element</param>
		public void LoadFromXml(XmlTextReader xmlIn){
			ReadAdditionData(xmlIn);
		}

		/// <summary>
		/// Create a DataItem of the kind
		/// </summary>
		/// <param name="kind">Name of the kind</param>
		/// <returns>A new DataItem, or null for an unknown kind</returns>
		public static DataItem CreateItemByKind(string kind){
			if(kind == DataItemKind.TableLine.ToString())
				return new TableLineDataItem();
			return null;
		}
	}
}
