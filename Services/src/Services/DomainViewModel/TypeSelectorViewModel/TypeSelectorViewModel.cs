/*
 * Builds the tree for a reflected assembly. The root is labelled with the assembly name, so an
 * assembly named Shop shows as "Assembly (Shop)". It gets two children: a Dependencies folder over
 * the assembly's references, then a node for the assembly itself. The folder, being the first
 * child, starts expanded, and AllowEdit always returns false.
 */
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;
using Common.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using EventFramework.IxvaTro.SystemEvents;
using System.Windows.Forms;
using log4net;

namespace Services.DomainViewModel.TypeSelectorViewModel
{
    /// <summary>
    /// Encapsulates a TreeView representation of the user's Assembly.
    /// </summary>
    public class TypeSelectorViewModel : IxvaTro.DomainViewModel.TreeViewModel
    {
        public TypeSelectorViewModel(IReflectedAssembly assembly)
        {
            Root.Text = "Assembly (" + assembly.Name + ")";
            IconIndex = 0;
            SelectedIconIndex = 0;
            //First add the Assembly's dependencies
            Children.Add(new FolderViewModel("Dependencies", assembly.References));
            //Now add the User's Assembly
            Children.Add(new AssemblyViewModel(assembly));
            if (this.Children.Count > 0) { this.Children[0].IsExpanded = true; }
        }
        public override bool AllowEdit()
        {
           return false;
        }
    }
}
