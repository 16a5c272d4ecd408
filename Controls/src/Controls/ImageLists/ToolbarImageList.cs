/*
 * Builds the 32-bit-color ImageList of toolbar icons: 32 images keyed by the decimal strings of
 * the public constants and added in the same order as the constants count up from 0, so each
 * constant works both as index and key. The constructor is internal, so other assemblies obtain a
 * list through GetImageList, which builds a new instance and returns its list on every call. The
 * icon size is taken from the CHECK constant, which ties that size to the chain of constants.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Controls.ImageLists
{
#region ToolbarImageList
	public class ToolbarImageList
	{
		/// <summary>
		/// The constants form one chain, each one more than the one before; inserting or removing a
		/// name shifts every later value and must be matched by the same change in the list of
		/// adds.
		/// </summary>
		public const int EXECUTE = 0;
		public const int SAVE = EXECUTE +1;
		public const int OPEN = SAVE +1;
		public const int CREATEMAPPING = OPEN +1;
		public const int PERSPECTIVE = CREATEMAPPING + 1;
		public const int DBCONNECT = PERSPECTIVE + 1;
		public const int EXECUTEMAPPING = DBCONNECT + 1;
		public const int ADDMAPPING = EXECUTEMAPPING + 1;
		public const int EDITDBCONNECTION = ADDMAPPING  + 1;
		public const int RUNTESTER = EDITDBCONNECTION + 1;
		public const int NEWPROJECT = RUNTESTER + 1;
		public const int EXECUTEQUERY = NEWPROJECT + 1;
		public const int CLOSEPROJECT = EXECUTEQUERY + 1;
		public const int LAUNCHINVS = CLOSEPROJECT + 1;
		public const int TYPENAVIGATOR = LAUNCHINVS + 1;
		public const int COMPILE = TYPENAVIGATOR + 1;
		/// <summary>
		/// CHECK works out to 16: EXECUTE is 0 and CHECK is the seventeenth name in the chain.
		/// </summary>
		public const int CHECK = COMPILE +1;
		public const int COMMITQUERY = CHECK + 1;
		public const int HELP = COMMITQUERY + 1;
		public const int ACTIVATE = HELP + 1;
		public const int DBEXPLORER = ACTIVATE + 1;
		public const int PROPERTIES = DBEXPLORER + 1;
		public const int STARTPAGE = PROPERTIES + 1;
		public const int TABLE = STARTPAGE + 1;
		public const int MAPPINGEXPLORER = TABLE + 1;
		public const int OUTPUT = MAPPINGEXPLORER + 1;
		public const int QUERYBUILDER = OUTPUT + 1;
		public const int CANCEL = QUERYBUILDER + 1;
		public const int CSHARP = CANCEL + 1;
		public const int VB = CSHARP + 1;
		public const int METHOD = VB + 1;
		public const int INFO = METHOD + 1;
		
		private ImageList images = new ImageList();
		internal ToolbarImageList()
		{
			// CHECK doubles as the pixel size, giving 16x16; adding a constant anywhere before
			// CHECK would also grow every icon by one pixel in each direction.
			images.ImageSize = new Size(CHECK,CHECK);
			images.ColorDepth = ColorDepth.Depth32Bit;
			images.Images.Add(ToolbarImageList.EXECUTE.ToString(),SystemResources.GlobalControlResources.Play);
			images.Images.Add(ToolbarImageList.SAVE.ToString(),SystemResources.GlobalControlResources.Save);
			images.Images.Add(ToolbarImageList.OPEN.ToString(),SystemResources.GlobalControlResources.openfolderHS);
			// The same add_mapping resource is added here at index 3 and again for ADDMAPPING at
			// index 7, so both constants show the same picture.
			images.Images.Add(ToolbarImageList.CREATEMAPPING.ToString(),SystemResources.GlobalControlResources.add_mapping);
			images.Images.Add(ToolbarImageList.PERSPECTIVE.ToString(),SystemResources.GlobalControlResources.Perspective);
			images.Images.Add(ToolbarImageList.DBCONNECT.ToString(),SystemResources.GlobalControlResources.db_connect);
			images.Images.Add(ToolbarImageList.EXECUTEMAPPING.ToString(),SystemResources.GlobalControlResources.execute_mapping);
			images.Images.Add(ToolbarImageList.ADDMAPPING.ToString(),SystemResources.GlobalControlResources.add_mapping);
			images.Images.Add(ToolbarImageList.EDITDBCONNECTION.ToString(),SystemResources.GlobalControlResources.edit_db_connection);
			images.Images.Add(ToolbarImageList.RUNTESTER.ToString(),SystemResources.GlobalControlResources.run_tester);
			images.Images.Add(ToolbarImageList.NEWPROJECT.ToString(),SystemResources.GlobalControlResources.new_project);
			images.Images.Add(ToolbarImageList.EXECUTEQUERY.ToString(),SystemResources.GlobalControlResources.execute_query);
			images.Images.Add(ToolbarImageList.CLOSEPROJECT.ToString(),SystemResources.GlobalControlResources.close_project);
			images.Images.Add(ToolbarImageList.LAUNCHINVS.ToString(),SystemResources.GlobalControlResources.launch_project_in_vs);
			images.Images.Add(ToolbarImageList.TYPENAVIGATOR.ToString(),SystemResources.GlobalControlResources.type_navigator);
			images.Images.Add(ToolbarImageList.COMPILE.ToString(),SystemResources.GlobalControlResources.build_project);
			images.Images.Add(ToolbarImageList.CHECK.ToString(),SystemResources.GlobalControlResources.check);
			images.Images.Add(ToolbarImageList.COMMITQUERY.ToString(),SystemResources.GlobalControlResources.commit_query);
			images.Images.Add(ToolbarImageList.HELP.ToString(),SystemResources.GlobalControlResources.Help);
			images.Images.Add(ToolbarImageList.ACTIVATE.ToString(),SystemResources.GlobalControlResources.ProtectFormHS);
			images.Images.Add(ToolbarImageList.DBEXPLORER.ToString(),SystemResources.GlobalControlResources.db_explorer);
			images.Images.Add(ToolbarImageList.PROPERTIES.ToString(),SystemResources.GlobalControlResources.properties_window);
			images.Images.Add(ToolbarImageList.STARTPAGE.ToString(),SystemResources.GlobalControlResources.start_page);
			// TABLE in this class is 23, not the 1 that DatabaseExplorerImageList uses, so the
			// constants only work against the list built by their own class.
			images.Images.Add(ToolbarImageList.TABLE.ToString(),SystemResources.GlobalControlResources.TableHS);
			images.Images.Add(ToolbarImageList.MAPPINGEXPLORER.ToString(),SystemResources.GlobalControlResources.mapping_explorer);
			images.Images.Add(ToolbarImageList.OUTPUT.ToString(),SystemResources.GlobalControlResources.output);
			images.Images.Add(ToolbarImageList.QUERYBUILDER.ToString(),SystemResources.GlobalControlResources.query_builder);
			images.Images.Add(ToolbarImageList.CANCEL.ToString(),SystemResources.GlobalControlResources.cancel);
			images.Images.Add(ToolbarImageList.CSHARP.ToString(),SystemResources.GlobalControlResources.c_sharp);
			images.Images.Add(ToolbarImageList.VB.ToString(),SystemResources.GlobalControlResources.vb_file);
			images.Images.Add(ToolbarImageList.METHOD.ToString(),SystemResources.GlobalControlResources.Method);
			// INFO is the last add, at index 31, making 32 images.
			images.Images.Add(ToolbarImageList.INFO.ToString(),SystemResources.GlobalControlResources.info);
			
		}
		
		public static ImageList GetImageList()
		{
			// Each call builds a separate list; callers that want one shared set of images have to
			// keep the returned list.
			ToolbarImageList tmp = new ToolbarImageList();
			return tmp.images;
		}
	}
#endregion
}
