using System;

namespace pelmefen.SmallReportRenderer.Common{
	/// <summary>
	/// Arguments of the insert and remove notifications
	/// </summary>
	public class CollectionChangingEventArgs : EventArgs{

		/// <summary>
		/// Index of the item
		/// </summary>
		private int m_nIndex;

		/// <summary>
		/// The item inserted or removed
		/// </summary>
		private object m_Value;

		/// <summary>
		/// Create the arguments
		/// </summary>
		/// <param name="index">Index of the item</param>
		/// <param name="value">The item inserted or removed</param>
		public CollectionChangingEventArgs(int index, object value){
			m_nIndex = index;
			m_Value = value;
		}

		/// <summary>
		/// Index of the item
		/// </summary>
		public int Index{
			get{
				return m_nIndex;
			}
		}

		/// <summary>
		/// The item inserted or removed
		/// </summary>
		public object Value{
			get{
				return m_Value;
			}
		}
	}
}
