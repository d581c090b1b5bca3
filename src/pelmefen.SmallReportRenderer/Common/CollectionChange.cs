/*
 * Handler signature the item collection raises when an item is inserted or removed.
 */
namespace pelmefen.SmallReportRenderer.Common{
	public delegate void CollectionChange(object sender /*DataItemCollection*/, CollectionChangingEventArgs e);
}
