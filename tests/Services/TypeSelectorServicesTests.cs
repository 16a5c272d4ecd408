/*
 * Checks that the type selector service turns a compiled assembly into a tree. The tree has one
 * assembly node, whose namespace node lists every exported type of the assembly, and each type
 * lists its properties as "Name [Type]" nodes. A project is created before the service is fetched
 * and called.
 */
using System.Linq;
using IxvaTro.DomainViewModel;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.Sample.DataAccess.Objects;
using Services;
using Services.TypeSelectorServices.Interfaces;
using Xunit;

namespace Studio.Tests.Services
{
    public class TypeSelectorServicesTests
    {
        [Fact]
        public void ListsThePublicTypesOfAnAssemblyWithTheirMembers()
        {
            TestProject.Create("Types");
            ITypeSelectorServices typeSelector = ServiceManager.GetService<ITypeSelectorServices>("TypeSelectorService");

            ITreeViewModel tree = typeSelector.CreateAssemblyViewModelFrom(typeof(Shipper).Assembly.Location, null);

            // Each Single fails on zero or on more than one match, so a duplicated assembly or
            // namespace node also fails the test.
            ITreeViewModel types = tree.Children.Single(node => node.ModelType == ViewModelType.ASSEMBLY)
                .Children.Single(node => node.Text == "IxvaTro.Sample.DataAccess.Objects");
            // Both sides are sorted by name, so the order of the tree's nodes doesn't matter, but
            // the set must be exactly the exported types, none missing and none extra.
            Assert.Equal(typeof(Shipper).Assembly.GetExportedTypes().Select(type => type.Name).OrderBy(name => name),
                types.Children.Select(node => node.Text).OrderBy(name => name));
            // Only PROPERTY nodes are compared, in the tree's own order; a nullable int property
            // is expected to read as Nullable<Int32>.
            Assert.Equal(new[] { "CompanyName [String]", "Phone [String]", "ShipperID [Nullable<Int32>]" },
                types.Children.Single(node => node.Text == "Shipper").Children
                    .Where(node => node.ModelType == ViewModelType.PROPERTY).Select(node => node.Text));
        }
    }
}
