using IxvaTro.DomainViewModel;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace Services.DomainViewModel.TypeSelectorViewModel
{
    /// <summary>
    /// ViewModel for a reflected type; its children are the type's base type, interfaces, methods,
    /// fields and properties.
    /// </summary>
    public class TypeViewModel : TreeViewModel
    {
        /// <summary>
        /// A base type shown under the type that derives from it is marked DERIVEDTYPE.
        /// </summary>
        public TypeViewModel(IReflectedType type, bool isBaseType)
            : base()
        {
            this.ModelType = isBaseType ? ViewModelType.DERIVEDTYPE : ViewModelType.TYPE;
            this.IconIndex = type.TypeIndex;
            this.SelectedIconIndex = type.TypeIndex;
            this.Text = type.Text;
            this.Data = type;

            if (type.BaseType != null)
                Children.Add(new TypeViewModel(type.BaseType, true));
            foreach (IReflectedMember iface in type.Interfaces)
                Children.Add(new InterfaceViewModel(iface));
            if (type.Methods != null)
            {
                foreach (IReflectedMember method in type.Methods)
                    Children.Add(new MethodViewModel((IReflectedMethod)method));
            }
            foreach (IReflectedMember field in type.Fields)
                Children.Add(new FieldViewModel(field));
            foreach (IReflectedMember property in type.Properties)
                Children.Add(new PropertyViewModel(property));
        }

        public IReflectedType ReflectedType
        {
            get { return (IReflectedType)this.Data; }
        }

        /// <summary>
        /// Type nodes cannot be edited.
        /// </summary>
        public override bool AllowEdit()
        {
            return false;
        }
    }
}
