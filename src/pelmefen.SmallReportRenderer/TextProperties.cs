using System;
using System.Xml;
using System.Drawing;
using System.Reflection;

namespace pelmefen.SmallReportRenderer{
	/// <summary>
	/// Text properties of DataItems.
	/// Uses xml for storing data
	/// </summary>
	public class TextProperties{
		
		private float m_fltSize = 10;
		private bool m_bBold = false;
		private string m_sFamilyName = "Arial";
		private Font m_Font;
		private Color m_Color = System.Drawing.Color.Black;

		public TextProperties(){
			// Until a property is set, the default system font is used rather than the Arial 10
			// defaults. Any setter builds the font from all the current fields.
			m_Font = System.Drawing.SystemFonts.DefaultFont;
		}

		/// <summary>
		/// Font size
		/// </summary>
		public float Size{
			get{
				return m_fltSize;
			}
			set{
				m_fltSize = value;
				InternalRebuildFont();
			}
		}

		/// <summary>
		/// Bold style of font
		/// </summary>
		public bool Bold{
			get{
				return m_bBold;
			}
			set{
				m_bBold = value;
				InternalRebuildFont();
			}
		}

		/// <summary>
		/// Font family
		/// </summary>
		public string FamilyName{
			get{
				return m_sFamilyName;
			}
			set{
				m_sFamilyName = value;
				InternalRebuildFont();
			}
		}

        /// <summary>
        /// Gets the built font
        /// </summary>
        public System.Drawing.Font Font
        {
            get
            {
                return m_Font;
            }
        }

		public System.Drawing.Color Color{
			get{
				return m_Color;
			}
			set{
				m_Color = value;
			}
		}

		/// <summary>
		/// Rebuild font according to current properties
		/// </summary>
		private void InternalRebuildFont(){
			
			System.Drawing.FontStyle fs = System.Drawing.FontStyle.Regular;
			if(Bold)
				fs = fs | System.Drawing.FontStyle.Bold;
			m_Font = new System.Drawing.Font(FamilyName, Size, fs);
		}

		public TextProperties Clone(){
			TextProperties tp = new TextProperties();
            // Every private field is copied, including the Font reference, so a clone shares the
            // same Font object.
            foreach (FieldInfo fi in typeof(TextProperties).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)){
				fi.SetValue(tp, fi.GetValue(this));
			}
			return tp;
		}

		/// <summary>
		/// Read data from xml stream
		/// </summary>
		/// <param name="xmlIn">Reader</param>
		public void LoadFromXml(XmlTextReader xmlIn){
			for(int i=0;i<xmlIn.AttributeCount;i++){
				xmlIn.MoveToAttribute(i);
                switch (xmlIn.Name.ToLower())
                {
					case "size":
						Size = System.Convert.ToSingle(xmlIn.Value, System.Globalization.CultureInfo.InvariantCulture);
						break;
					case "familyname":
						FamilyName = xmlIn.Value;
						break;
				}
			}
		}
	}
}
