/*
 * Builds a 16x16, 32-bit-color ImageList of icons for columns, parameters, properties, fields and
 * classes, adding the images in the same order as the public constants count up from 0. Because of
 * that order each constant is both an index and, as a string, a key. GetImageList returns the list
 * of a fresh instance on each call.
 */
using System.Windows.Forms;
using System.Drawing;
namespace Controls.ImageLists
{
  #region MappableEntityControlImageList
	public class MappableEntityControlImageList
	{
		public const int COLUMNFIELD = 0;
		public const int DATABASEPARAMETERFIELD = COLUMNFIELD + 1;
		public const int SIMPLEPROPERTYFIELD = DATABASEPARAMETERFIELD + 1;
		public const int SIMPLEMEMBERFIELD = SIMPLEPROPERTYFIELD +1;
		public const int CLASS = SIMPLEMEMBERFIELD + 1;
		public const int EMPTY = CLASS + 1;

		private ImageList images = new ImageList();
		public MappableEntityControlImageList()
		{
			images.ImageSize = new Size(16,16);
			images.ColorDepth = ColorDepth.Depth32Bit;
			// Keys are the constants as strings, so COLUMNFIELD is found by index 0 or key "0",
			// and EMPTY by index 5 or key "5".
			images.Images.Add(MappableEntityControlImageList.COLUMNFIELD.ToString(),SystemResources.GlobalControlResources.ColumnField);
			images.Images.Add(MappableEntityControlImageList.DATABASEPARAMETERFIELD.ToString(),SystemResources.GlobalControlResources.ParameterIcon);
			images.Images.Add(MappableEntityControlImageList.SIMPLEPROPERTYFIELD.ToString(),SystemResources.GlobalControlResources.PublicProperty);
			images.Images.Add(MappableEntityControlImageList.SIMPLEMEMBERFIELD.ToString(),SystemResources.GlobalControlResources.PublicField);
			images.Images.Add(MappableEntityControlImageList.CLASS.ToString(),SystemResources.GlobalControlResources.Class);
			images.Images.Add(MappableEntityControlImageList.EMPTY.ToString(),SystemResources.GlobalControlResources.empty);
		}
		
		public static ImageList GetImageList()
		{
			MappableEntityControlImageList tmp = new MappableEntityControlImageList();
			return tmp.images;
		}
	}
	#endregion
}
