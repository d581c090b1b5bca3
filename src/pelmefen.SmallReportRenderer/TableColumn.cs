using System;
using System.Xml;

namespace pelmefen.SmallReportRenderer{
	/// <summary>
	/// Columns of DataTable
	/// </summary>
	public class TableColumn{

		/// <summary>
		/// Header text
		/// </summary>
		private string m_sText;

		/// <summary>
		/// Header width
		/// </summary>
		private int m_nWidth;

		/// <summary>
		/// Create a TableColumn
		/// </summary>
		public TableColumn(){
			// The default width is 100 and the default text is empty when the XML gives no width or
			// text attribute.
			Width = 100;
			Text = "";
		}

		/// <summary>
		/// Create a TableColumn and set text and width
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="width">Column width</param>
		public TableColumn(string text, int width)
            : this()
        {
			Width = width;
			Text = text;
        }

		/// <summary>
		/// Column text
		/// </summary>
		public string Text{
			get{
				return m_sText;
			}
			set{
				m_sText = value;
			}
		}

		/// <summary>
		/// Column width
		/// </summary>
		public int Width{
			get{
				return m_nWidth;
			}
			set{
				m_nWidth = value;
			}
		}

		public void LoadFromXml(XmlTextReader xmlIn){
			// Unknown attributes are ignored. A non-numeric width makes Convert throw.
			for(int i=0;i<xmlIn.AttributeCount;i++){
				xmlIn.MoveToAttribute(i);
				switch(xmlIn.Name){
					case "width":
						Width = System.Convert.ToInt32(xmlIn.Value);
						break;
					case "text":
						Text = xmlIn.Value;
						break;
				}
			}
		}
	}
}
