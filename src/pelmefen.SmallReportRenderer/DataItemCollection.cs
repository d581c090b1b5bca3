using System;
using System.Collections;
using pelmefen.SmallReportRenderer.Common;

namespace pelmefen.SmallReportRenderer{
	/// <summary>
	/// Typed list of DataItems, which tells its owner about every change
	/// </summary>
	public class DataItemCollection : CollectionBase{

		/// <summary>
		/// Raised after the collection is cleared
		/// </summary>
		public event EventHandler Cleared;

		/// <summary>
		/// Raised after an item is inserted
		/// </summary>
		public event CollectionChange Inserted;

		/// <summary>
		/// Raised after an item is removed
		/// </summary>
		public event CollectionChange Removed;

		/// <summary>
		/// Gets the DataItem at the index
		/// </summary>
		public DataItem this[int index]{
			get{
				return (DataItem)List[index];
			}
		}

		/// <summary>
		/// Add a DataItem to the end of the collection
		/// </summary>
		/// <returns>Index of the added item</returns>
		public int Add(DataItem item){
			return List.Add(item);
		}

		protected override void OnClearComplete(){
			if(Cleared != null)
				Cleared(this, EventArgs.Empty);
		}

		protected override void OnInsertComplete(int index, object value){
			if(Inserted != null)
				Inserted(this, new CollectionChangingEventArgs(index, value));
		}

		protected override void OnRemoveComplete(int index, object value){
			if(Removed != null)
				Removed(this, new CollectionChangingEventArgs(index, value));
		}
	}
}
