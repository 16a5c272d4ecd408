/*
 * Checks shared helpers from the Common namespaces: a dot-delimited path built from small test
 * segments, conversions between BasicType values, .NET types and parser vendors, the type
 * compatibility check and the message resources. The two private classes supply PathExpression
 * segments whose equality and hashing rest only on their text value. A new segment with the same
 * text therefore finds or equals one already in a path.
 */
using System;
using Common;
using Common.Interfaces;
using Common.Types;
using Common.Utilities;
using gudusoft.gsqlparser;
using IxvaTro.SystemMappings;
using Xunit;

namespace Studio.Tests.Common
{
    public class CommonTests
    {
        /// <summary>
        /// A field key compared by Value alone; Clone is a shallow MemberwiseClone copy, which for
        /// this single string property gives an equal key.
        /// </summary>
        private class Id : IFieldID
        {
            public string Value { get; set; }
            public bool Equals(IFieldID other) { return other != null && other.Value == Value; }
            public object Clone() { return MemberwiseClone(); }
        }

        private class Segment : IPathSegment
        {
            /// <summary>
            /// The key field takes the same text as the segment, so Segment("Address") carries key
            /// "Address"; the segment has no parent and is not a root.
            /// </summary>
            public Segment(string value) { Value = value; KeyField = new Id { Value = value }; }
            public IFieldID KeyField { get; private set; }
            public IPathSegment Parent { get { return null; } }
            public bool IsRoot { get { return false; } }
            public string Value { get; private set; }
            public bool Equals(IPathSegment other) { return other != null && other.Value == Value; }
            public override int GetHashCode() { return Value.GetHashCode(); }
        }

        /// <summary>
        /// Appends segments in argument order, so Path("Customer", "Address") holds Customer and
        /// then Address.
        /// </summary>
        private static PathExpression<Segment, DotPathDelimeter> Path(params string[] values)
        {
            PathExpression<Segment, DotPathDelimeter> path = new PathExpression<Segment, DotPathDelimeter>(new DotPathDelimeter());
            foreach (string value in values) path.AddPathSegmentLast(new Segment(value));
            return path;
        }

        [Fact]
        public void PathExpressionBuildsAndComparesDottedPaths()
        {
            PathExpression<Segment, DotPathDelimeter> path = Path("Customer", "Address");
            path.AddPathSegmentFirst(new Segment("Order"));
            Assert.Equal("Order.Customer.Address", path.FullPath);
            // The indexer is zero based: after Order is prepended, index 1 is Customer.
            Assert.Equal("Customer", path[1].Value);
            Assert.True(path.FindPathSegment(new Segment("Address")));
            Assert.True(path.Equals(Path("Order", "Customer", "Address")));
            // Equality needs the same segments in the same order, so a shorter path and a reversed
            // path both differ.
            Assert.False(path.Equals(Path("Order", "Customer")));
            Assert.False(path.Equals(Path("Address", "Customer", "Order")));
            // Removes Address, the segment at index 2, which leaves two segments.
            Assert.True(path.RemovePathSegment(path[2]));
            Assert.Equal("Order.Customer", path.FullPath);
        }

        [Fact]
        public void EnumConversionUtilsConvertsBetweenBasicTypeTypeAndDatabaseType()
        {
            // With the second argument true, Int32 maps to the nullable int? while String stays
            // string.
            Assert.Equal(typeof(int?), EnumConversionUtils.ConvertBasicTypeToType(BasicType.Int32, true));
            Assert.Equal(typeof(string), EnumConversionUtils.ConvertBasicTypeToType(BasicType.String, true));
            foreach (BasicType basicType in Enum.GetValues(typeof(BasicType)))
            {
                // The members after Object (such as Undefined) stand for no .NET type.
                if (basicType > BasicType.Object) continue;
                // Each basic type up to Object must convert to a .NET type that counts as basic
                // and converts back to the same member.
                Type type = EnumConversionUtils.ConvertBasicTypeToType(basicType);
                Assert.True(EnumConversionUtils.IsBasicType(type));
                Assert.Equal(basicType, EnumConversionUtils.ConvertTypeToBasicType(type));
            }
            // A type outside the basic set, here the test class itself, is not basic.
            Assert.False(EnumConversionUtils.IsBasicType(typeof(CommonTests)));
            Assert.Equal(TDbVendor.DbVMysql, EnumConversionUtils.ConvertDbTypeToTDbVendor(DatabaseType.MySql));
            // A database type with no vendor of its own, ODBC here, maps to the generic vendor.
            Assert.Equal(TDbVendor.DbVGeneric, EnumConversionUtils.ConvertDbTypeToTDbVendor(DatabaseType.Odbc));
        }

        [Fact]
        public void CheckTypeCompatibleAcceptsWideningAndRejectsImpossibleConversions()
        {
            Assert.True(TypeConverterUtils.CheckTypeCompatible(BasicType.Int32, BasicType.Int32));
            Assert.True(TypeConverterUtils.CheckTypeCompatible(BasicType.Guid, BasicType.String));
            // Widening from Int16 to Int64 is accepted, while String to Int32 is rejected below.
            Assert.True(TypeConverterUtils.CheckTypeCompatible(BasicType.Int16, BasicType.Int64));
            Assert.False(TypeConverterUtils.CheckTypeCompatible(BasicType.DateTime, BasicType.Int32));
            Assert.False(TypeConverterUtils.CheckTypeCompatible(BasicType.String, BasicType.Int32));
        }

        [Fact]
        public void StringMessagesReturnTheirTexts()
        {
            Assert.False(string.IsNullOrEmpty(StringMessages.MappingNameRequiredError));
            Assert.False(string.IsNullOrEmpty(StringMessages.FieldRequiredError));
            Assert.False(string.IsNullOrEmpty(StringMessages.PropertyNameAlreadyExists));
            // The NamespaceInvalid resource is a format string whose first placeholder receives
            // the given name.
            Assert.Contains("x1", string.Format(global::Common.Properties.Resources.NamespaceInvalid, "x1"));
        }
    }
}
