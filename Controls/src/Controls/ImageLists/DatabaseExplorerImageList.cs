/*
 * Builds a 16x16, 32-bit-color ImageList of database-explorer icons in which each public constant
 * is both the position of its image and, as a decimal string, its key. GetImageList is the only
 * way the list leaves the class.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Controls.ImageLists
{
	#region DatabaseExplorerImageList
	public class DatabaseExplorerImageList
	{
		public const int DATABASE = 0;
		/// <summary>
		/// Each constant is one more than the last, matching the order of the adds below; an image
		/// added out of that order would no longer sit at its constant's index.
		/// </summary>
		public const int TABLE = DATABASE + 1;
		public const int COLUMN =TABLE + 1;
		public const int QUERY = COLUMN + 1;
		public const int USERVIEW = QUERY + 1;
		public const int STOREDPROC = USERVIEW + 1;

		private ImageList images = new ImageList();
		public DatabaseExplorerImageList()
		{
			images.ImageSize = new Size(16,16);
			images.ColorDepth = ColorDepth.Depth32Bit;
			images.Images.Add(DatabaseExplorerImageList.DATABASE.ToString(),SystemResources.GlobalControlResources.database);
			images.Images.Add(DatabaseExplorerImageList.TABLE.ToString(),SystemResources.GlobalControlResources.TableHS);
			images.Images.Add(DatabaseExplorerImageList.COLUMN.ToString(),SystemResources.GlobalControlResources.column);
			images.Images.Add(DatabaseExplorerImageList.QUERY.ToString(),SystemResources.GlobalControlResources.query);
			images.Images.Add(DatabaseExplorerImageList.USERVIEW.ToString(),SystemResources.GlobalControlResources.RelationshipsHS);
			images.Images.Add(DatabaseExplorerImageList.STOREDPROC.ToString(),SystemResources.GlobalControlResources.stored_procedure);
		}
		
		public static ImageList GetImageList()
		{
			// A new list is built on every call, so callers do not share one.
			DatabaseExplorerImageList tmp = new DatabaseExplorerImageList();
			return tmp.images;
		}
	}
	#endregion
}
