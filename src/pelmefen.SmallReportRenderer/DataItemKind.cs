namespace pelmefen.SmallReportRenderer{
	/// <summary>
	/// Kinds of DataItems
	/// </summary>
	public enum DataItemKind{
		/// <summary>
		/// A table line, TableLineDataItem
		/// </summary>
		TableLine
	}
}
