/*
 * Enumerates the kinds of view model nodes, from solutions and projects through database, mapping,
 * reflected-type and project-action kinds. The same file also declares the display attributes a
 * presentable view model exposes: icons, text, bold and italic style, font color and tooltip.
 */
namespace IxvaTro.DomainViewModel
{
   public enum  ViewModelType
	{
		/// <summary>
		/// NONE is the first member, so it has the value zero and is the enum's default value.
		/// </summary>
		NONE,
		SOLUTION,
		SOLUTIONS,
		DATABASESOLUTIONS,
		PROJECT,
		REFERENCES,
		REFERENCE,
		FILES,
		CODEFILE,
		DATABASE,
		MAPPING,
		MAPPINGS,
		MAPPINGDIAGRAM,
		CONNECTION,
		QUERY,
		SQL,
		TYPE,
		RETURNTYPE,
		RETURNTYPEHEADER,
		LIBRARY,
		MAPPABLEENTITY,
		ENTITYMAPPING,
		MAPPEDFIELDS,
		MAPPEDFIELD,
		MAPPINGRESULT,
		ASSEMBLY,
		NAMESPACE,
		PROPERTY,
		FIELD,
		CLASS,
		CLASSES,
		ENUM,
		FOLDER,
		METHOD,
		METHODS,
		PARAMETER,
		PARAMETERS,
		DERIVEDTYPE,
		INTERFACE,
		MEMBER,
		TRANSACTION,
		TRANSACTIONS,
		OPENPROJECT,
		SAVEPROJECT,
        DATABASECONNECTION,
        OUTPUT,
        COMPLEXTYPE,
        TYPESDISPLAY
	}
}

namespace IxvaTro.DomainViewModel.Interfaces
{
   public interface IPresentableViewModel
   {
       int IconIndex { get; set; }
       int SelectedIconIndex { get; }
       string Text { get; set; }
       bool Bold { get; set; }
       bool Italic { get; set; }
       int FontColor { get; set; }
       string TooltipText { get; set; }
   }
   
}
