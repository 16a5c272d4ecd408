/*
 * Builds a 24x24, 32-bit-color ImageList holding two run images; the constructor is internal, so
 * other assemblies get the list only via GetImageList.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Controls.ImageLists
{
	#region TestbedImageList
	public class TestbedImageList
	{
		/// <summary>
		/// RUN's image is added first, so it sits at index 0 and RUNDOWN at 1; only the keys "18"
		/// and "19" match these values.
		/// </summary>
		public const int RUN = 18;
		public const int RUNDOWN = RUN + 1;
		private ImageList images = new ImageList();
		internal TestbedImageList()
		{
			images.ImageSize = new Size(24,24);
			images.ColorDepth = ColorDepth.Depth32Bit;
			images.Images.Add(TestbedImageList.RUN.ToString(),SystemResources.GlobalControlResources.execute_method);
			images.Images.Add(TestbedImageList.RUNDOWN.ToString(),SystemResources.GlobalControlResources.execute_method_down);
		}
		
		public static ImageList GetImageList()
		{
			TestbedImageList tmp = new TestbedImageList();
			return tmp.images;
		}
	}
	#endregion
}
