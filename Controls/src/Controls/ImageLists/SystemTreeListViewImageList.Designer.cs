using System;
using System.Windows.Forms;
using System.Drawing;

namespace Controls.ImageLists
{
    public class SystemTreeListViewImageList
    {
        public const int ASSEMBLY = 0;
        public const int CLASS = 1;
        public const int ENUM = 2;
        public const int FOLDER = 3;
        public const int INTERFACE = 4;
        public const int INTERNALMEMBER = 5;
        public const int METHOD = 6;
        public const int NAMESPACE = 7;
        public const int PUBLICFIELD = 8;
        public const int PUBLICPROPERTY = 9;
        public const int PRIVATEFIELD = 10;
        public const int PROTECTEDPROPERTY = 11;
        public const int WARNING = 12;
        public const int MISSINGREFERENCE = 13;
        public const int COLUMNSPLIT = 14;
        public const int LISTVIEW = 15;
        public const int TREEVIEW = 16;
        public const int TV_MINUS = 17;
        public const int TV_PLUS = 18;

        private ImageList images = new ImageList();

        internal SystemTreeListViewImageList()
        {
            images.ImageSize = new Size(TREEVIEW, TREEVIEW);
            images.ColorDepth = ColorDepth.Depth32Bit;

            images.Images.Add(
                0.ToString(),
                SystemResources.GlobalControlResources.Assembly);
            images.Images.Add(
                1.ToString(),
                SystemResources.GlobalControlResources.Class);
            images.Images.Add(
                2.ToString(),
                SystemResources.GlobalControlResources.Enum);
            images.Images.Add(
               3.ToString(),
                SystemResources.GlobalControlResources.Folder);
            images.Images.Add(
                4.ToString(),
                SystemResources.GlobalControlResources.Interface);
            images.Images.Add(
                5.ToString(),
                SystemResources.GlobalControlResources.InternalMember);
            images.Images.Add(
                6.ToString(),
                SystemResources.GlobalControlResources.Method);
            images.Images.Add(
                7.ToString(),
                SystemResources.GlobalControlResources.Namespace);
            images.Images.Add(
                8.ToString(),
                SystemResources.GlobalControlResources.PublicField);
            images.Images.Add(
                9.ToString(),
                SystemResources.GlobalControlResources.PublicProperty);
            images.Images.Add(
                10.ToString(),
                SystemResources.GlobalControlResources.PrivateField);
            images.Images.Add(
                11.ToString(),
                SystemResources.GlobalControlResources.ProtectedProperty);
            images.Images.Add(
                12.ToString(),
                SystemResources.GlobalControlResources.Warning);
            images.Images.Add(
                13.ToString(),
                SystemResources.GlobalControlResources.MissingReference);
            images.Images.Add(
                14.ToString(),
                SystemResources.GlobalControlResources.collsplit);
            images.Images.Add(
                15.ToString(),
                SystemResources.GlobalControlResources.listview);
            images.Images.Add(
                16.ToString(),
                SystemResources.GlobalControlResources.treeview);
            images.Images.Add(
                17.ToString(),
                SystemResources.GlobalControlResources.tv_minus);
            images.Images.Add(
                18.ToString(),
                SystemResources.GlobalControlResources.tv_plus);
        }

        public static ImageList GetImageList()
        {
            SystemTreeListViewImageList listView = new SystemTreeListViewImageList();
            return listView.images;
        }
    }
}
