/*
 * Builds the 32-bit-color ImageList of icons for the type selector (assemblies, types, members,
 * namespaces, references and folders), adding 18 images in the order of the public constants.
 * Because of that order each constant is both its image's index and, as a decimal string, its key.
 * Only GetImageList is public; it builds a new instance and returns its list on each call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Controls.ImageLists
{
	#region TypeSelectorImageList
	public class TypeSelectorImageList
	{
		public const int ASSEMBLY = 0;
		public const int CLASS = ASSEMBLY + 1;
		public const int ENUM = CLASS + 1;
		public const int FOLDER = ENUM + 1;
		public const int INTERFACE = FOLDER + 1;
		public const int INTERNALMEMBER = INTERFACE + 1;
		public const int METHOD = INTERNALMEMBER + 1;
		public const int NAMESPACE = METHOD + 1;
		public const int PUBLICFIELD = NAMESPACE + 1;
		public const int PUBLICPROPERTY = PUBLICFIELD + 1;
		public const int PRIVATEFIELD = PUBLICPROPERTY + 1;
		public const int PROTECTEDPROPERTY = PRIVATEFIELD + 1;
		public const int WARNING = PROTECTEDPROPERTY + 1;
		public const int MISSINGREFERENCE = WARNING + 1;
		public const int REFERENCE = MISSINGREFERENCE + 1;
		public const int REFERENCESFOLDERCLOSED = REFERENCE + 1;
		public const int REFERENCESFOLDEROPEN = REFERENCESFOLDERCLOSED + 1;
		/// <summary>
		/// FOLDEROPEN comes last, at 17, so it is not next to FOLDER at 3; the closed and open
		/// reference folders sit together at 15 and 16.
		/// </summary>
		public const int FOLDEROPEN = REFERENCESFOLDEROPEN + 1;
		private ImageList images = new ImageList();
		
		internal TypeSelectorImageList()
		{
			// REFERENCESFOLDEROPEN evaluates to 16, so the icons are 16x16; inserting a constant
			// before it in the chain would change the size as well as the indexes.
			images.ImageSize = new Size(TypeSelectorImageList.REFERENCESFOLDEROPEN,REFERENCESFOLDEROPEN);
			images.ColorDepth = ColorDepth.Depth32Bit;
			// Keys are strings such as "0" for ASSEMBLY, so an ImageKey or an ImageIndex built
			// from the same constant reaches the same image.
			images.Images.Add(TypeSelectorImageList.ASSEMBLY.ToString(),SystemResources.GlobalControlResources.Assembly);
			images.Images.Add(TypeSelectorImageList.CLASS.ToString(),SystemResources.GlobalControlResources.Class);
			images.Images.Add(TypeSelectorImageList.ENUM.ToString(),SystemResources.GlobalControlResources.Enum);
			images.Images.Add(TypeSelectorImageList.FOLDER.ToString(),SystemResources.GlobalControlResources.Folder);
			images.Images.Add(TypeSelectorImageList.INTERFACE.ToString(),SystemResources.GlobalControlResources.Interface);
			images.Images.Add(TypeSelectorImageList.INTERNALMEMBER.ToString(),SystemResources.GlobalControlResources.InternalMember);
			images.Images.Add(TypeSelectorImageList.METHOD.ToString(),SystemResources.GlobalControlResources.Method);
			images.Images.Add(TypeSelectorImageList.NAMESPACE.ToString(),SystemResources.GlobalControlResources.Namespace);
			images.Images.Add(TypeSelectorImageList.PUBLICFIELD.ToString(),SystemResources.GlobalControlResources.PublicField);
			images.Images.Add(TypeSelectorImageList.PUBLICPROPERTY.ToString(),SystemResources.GlobalControlResources.PublicProperty);
			images.Images.Add(TypeSelectorImageList.PRIVATEFIELD.ToString(),SystemResources.GlobalControlResources.PrivateField);
			images.Images.Add(TypeSelectorImageList.PROTECTEDPROPERTY.ToString(),SystemResources.GlobalControlResources.ProtectedProperty);
			images.Images.Add(TypeSelectorImageList.WARNING.ToString(),SystemResources.GlobalControlResources.Warning);
			images.Images.Add(TypeSelectorImageList.MISSINGREFERENCE.ToString(),SystemResources.GlobalControlResources.MissingReference);
			images.Images.Add(TypeSelectorImageList.REFERENCE.ToString(),SystemResources.GlobalControlResources.Reference);
			images.Images.Add(TypeSelectorImageList.REFERENCESFOLDERCLOSED.ToString(),SystemResources.GlobalControlResources.ReferencesFolderClosed);
			images.Images.Add(TypeSelectorImageList.REFERENCESFOLDEROPEN.ToString(),SystemResources.GlobalControlResources.ReferencesFolderOpen);
			// This add has to stay last for FOLDEROPEN's index to equal its value of 17.
			images.Images.Add(TypeSelectorImageList.FOLDEROPEN.ToString(),SystemResources.GlobalControlResources.FolderOpen);
	}
				
		public static ImageList GetImageList()
		{
			// A fresh list per call means two callers each hold their own 18 images.
			TypeSelectorImageList tmp = new TypeSelectorImageList();
			return tmp.images;
		}
	}
	#endregion
}
