/*
 * Overrides hooks of the CodeGenerator base: the base builds each method's declaration, and this
 * class fills in its body according to the mapping's kind, adds imports for the mapped types and
 * adds compile references. Every body is wrapped by AddConnectionScope. AddCommand and
 * AddParameter emit statements that refer to the fixed local names conn and cmd, so the order in
 * which they are emitted matters. All steps read the project settings field, including the
 * provider metadata and connection string, so GenerateDatabaseToTypeCode replaces it before
 * generating.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using Common.Utilities;
using DbCommon.Interfaces;
using DBCommon.Common;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services.CodeGenerationService.CodeGenerator.Interfaces;

namespace Services.CodeGenerationService.CodeGenerator
{
    /// <summary>
    /// Generates and compiles the data-access classes of a database project: one class per class
    /// setting, one method per method setting. A method opens a connection through the project's
    /// provider, runs its mapping's SQL with parameters and closes the connection it opened: a
    /// query-to-type mapping returns a list of its type filled from the reader, a type-to-query
    /// mapping takes a list of its type and returns the rows affected.
    /// </summary>
    public class DatabaseToTypeCodeGenerator : CodeGenerator, IDatabaseToTypeCodeGenerator
    {
        /// <summary>
        /// Not readonly: GenerateDatabaseToTypeCode replaces it. It must be an
        /// IDatabaseProjectSettings whenever code is generated, or the casts in ProviderMetadata
        /// and AddConnectionScope throw.
        /// </summary>
        private IProjectSettings projectSettings;

        public DatabaseToTypeCodeGenerator(IProjectSettings projectSettings)
            : base(projectSettings)
        {
            // The settings also go to the base; a later GenerateDatabaseToTypeCode changes only
            // this field.
            this.projectSettings = projectSettings;
        }

        /// <summary>
        /// The project the generator was made for, or the one last given to
        /// GenerateDatabaseToTypeCode.
        /// </summary>
        protected override IProjectSettings SystemProjectSettings
        {
            get { return projectSettings; }
        }

        public void GenerateDatabaseToTypeCode(IDatabaseProjectSettings aProjectSettings)
        {
            // Set before GenerateCode so that the provider metadata and connection string come
            // from the new project.
            projectSettings = aProjectSettings;
            GenerateCode();
        }

        #region Code Generation

        /// <summary>
        /// The provider's connection metadata of the project.
        /// </summary>
        private IDbMetadata ProviderMetadata
        {
            // Read fresh on each use, so it follows the current project; it throws
            // InvalidCastException when that project is not a database project.
            get { return ((IDatabaseProjectSettings)SystemProjectSettings).DatabaseProperties.ConnectionProvider.DbMetadata; }
        }

        /// <summary>
        /// Adds the namespaces of the types the class's methods read or write.
        /// </summary>
        protected override SortedList<string, string> GenerateImportStatements(IClassSettings cs)
        {
            // The base's list is extended and returned.
            SortedList<string, string> codeImports = base.GenerateImportStatements(cs);
            foreach (IMethodSettings ms in cs.Methods.GetAllSettings())
            {
                // A null MappingReference or a mapping of neither kind gives null, so such methods
                // add no imports.
                IComplexTypeField type = MappedType(ms.MappingReference);
                if (type != null)
                {
                    WalkComplexGraphAndAddImports(codeImports, type);
                }
            }
            return codeImports;
        }

        /// <summary>
        /// A read method for a query-to-type mapping, a write method for a type-to-query mapping.
        /// </summary>
        protected override CodeMemberMethod GenerateCodeForMethod(IMethodSettings ms)
        {
            // The base supplies the declaration, and AddConnectionScope later checks its
            // Attributes for Static.
            CodeMemberMethod method = base.GenerateCodeForMethod(ms);
            IQueryToComplexType readMapping = ms.MappingReference as IQueryToComplexType;
            IComplexTypeToQuery writeMapping = ms.MappingReference as IComplexTypeToQuery;
            // A mapping that is both kinds is treated as a read; a mapping that is neither leaves
            // the base's method unchanged.
            if (readMapping != null)
            {
                GenerateReadMethod(method, ms, readMapping);
            }
            else if (writeMapping != null)
            {
                GenerateWriteMethod(method, writeMapping);
            }
            return method;
        }

        /// <summary>
        /// IList&lt;T&gt; M(parameters): runs the query and adds one T per row, each mapped column
        /// written to its field; a NULL leaves null (a field that cannot hold null keeps its default).
        /// </summary>
        private void GenerateReadMethod(CodeMemberMethod method, IMethodSettings ms, IQueryToComplexType mapping)
        {
            // The item type is named by its class name only, so it resolves through the namespaces
            // that GenerateImportStatements collects.
            CodeTypeReference itemType = new CodeTypeReference(mapping.DestinationComplexType.FieldRuntimeInfo.ClassName);
            CodeTypeReference listType = new CodeTypeReference("System.Collections.Generic.List", itemType);
            // Declared as IList<T>, while the object created is a List<T>; the list local takes
            // this declared type.
            method.ReturnType = new CodeTypeReference("System.Collections.Generic.IList", itemType);

            CodeVariableReferenceExpression list = new CodeVariableReferenceExpression("list");
            CodeVariableReferenceExpression cmd = new CodeVariableReferenceExpression("cmd");
            CodeVariableReferenceExpression rdr = new CodeVariableReferenceExpression("rdr");
            CodeVariableReferenceExpression item = new CodeVariableReferenceExpression("t");

            // Declared outside the connection scope, so the return after the finally block can
            // still reach it.
            method.Statements.Add(new CodeVariableDeclarationStatement(method.ReturnType, list.VariableName, new CodeObjectCreateExpression(listType)));

            // These statements end up inside the try block built by AddConnectionScope, where the
            // local conn exists.
            CodeStatementCollection body = new CodeStatementCollection();
            // Must come before the parameters, because AddCommand declares cmd, which AddParameter
            // refers to.
            AddCommand(body, mapping.SourceQuery);
            // SortParameters fixes the order both of the method's arguments and of the parameters
            // added to the command. Each parameter setting must reference an
            // IDatabaseParameterField, or the cast throws.
            foreach (IParameterSettings ps in ms.SortParameters())
            {
                IDatabaseParameterField parameter = (IDatabaseParameterField)ps.ParameterFieldReference;
                // The same ReplaceChars form names the argument here and the Param local in
                // AddParameter, e.g. a replaced name id gives argument id and local idParam.
                string argumentName = StringUtil.ReplaceChars(parameter.FieldName);
                method.Parameters.Add(new CodeParameterDeclarationExpression(EnumConversionUtils.ConvertBasicTypeToType(parameter.FieldType), argumentName));
                // Passing the argument's own declared type lets AddParameter decide whether the
                // emitted code needs a null test.
                AddParameter(body, parameter, new CodeArgumentReferenceExpression(argumentName), EnumConversionUtils.ConvertBasicTypeToType(parameter.FieldType));
            }
            // Runs only after every parameter has been attached to cmd.
            body.Add(new CodeVariableDeclarationStatement(typeof(IDataReader), rdr.VariableName, new CodeMethodInvokeExpression(cmd, "ExecuteReader")));

            // A for loop with empty init and increment acts as while (rdr.Read()), making one item
            // per row; a query with no rows returns an empty list.
            CodeIterationStatement readLoop = new CodeIterationStatement(new CodeSnippetStatement(), new CodeMethodInvokeExpression(rdr, "Read"), new CodeSnippetStatement());
            readLoop.Statements.Add(new CodeVariableDeclarationStatement(itemType, item.VariableName, new CodeObjectCreateExpression(itemType)));
            foreach (IFieldMapping fieldMapping in mapping.GetAllFieldMappings())
            {
                ISimpleTypeField field = fieldMapping.Destination;
                // The field's nullability flag picks the cast type; ChangeType below converts to
                // the type built without that flag.
                Type fieldType = EnumConversionUtils.ConvertBasicTypeToType(field.FieldType, field.IsNullable);
                // Columns are read by the source field's name through the reader's indexer, so it
                // must match a column the query returns.
                CodeExpression column = new CodeIndexerExpression(rdr, new CodePrimitiveExpression(fieldMapping.Source.FieldName));
                CodeExpression target = new CodePropertyReferenceExpression(item, FieldMemberName(field));

                // Emits if (rdr["Name"].Equals(DBNull.Value) == false) t.Member =
                // (FieldType)Convert.ChangeType(rdr["Name"], typeof(BaseType)); so conversion
                // happens only for non-NULL values.
                CodeConditionStatement notNull = new CodeConditionStatement(
                    new CodeBinaryOperatorExpression(new CodeMethodInvokeExpression(column, "Equals", DbNullValue()), CodeBinaryOperatorType.ValueEquality, new CodePrimitiveExpression(false)),
                    new CodeAssignStatement(target, new CodeCastExpression(fieldType, new CodeMethodInvokeExpression(
                        new CodeTypeReferenceExpression(typeof(Convert)), "ChangeType", column, new CodeTypeOfExpression(EnumConversionUtils.ConvertBasicTypeToType(field.FieldType))))));
                // True for reference types and Nullable<T>, e.g. string or int?, and false for a
                // plain int, where assigning null would not compile.
                if (!fieldType.IsValueType || Nullable.GetUnderlyingType(fieldType) != null)
                {
                    notNull.FalseStatements.Add(new CodeAssignStatement(target, new CodePrimitiveExpression(null)));
                }
                readLoop.Statements.Add(notNull);
            }
            // Added after all field assignments, so each item is complete when it joins the list.
            readLoop.Statements.Add(new CodeMethodInvokeExpression(list, "Add", item));
            body.Add(readLoop);
            body.Add(new CodeMethodInvokeExpression(rdr, "Close"));

            // Called only once the body is complete, because AddConnectionScope copies the body's
            // statements into the try block at call time.
            AddConnectionScope(method, body);
            // The return follows the try/finally, so the connection is closed before the list is
            // returned.
            method.Statements.Add(new CodeMethodReturnStatement(list));
        }

        /// <summary>
        /// int M(List&lt;T&gt; objectList): runs the statement once per object, its parameters taken
        /// from the mapped fields (null as NULL), and returns the sum of the rows affected.
        /// </summary>
        private void GenerateWriteMethod(CodeMemberMethod method, IComplexTypeToQuery mapping)
        {
            CodeTypeReference itemType = new CodeTypeReference(mapping.SourceComplexType.FieldRuntimeInfo.ClassName);
            method.ReturnType = new CodeTypeReference(typeof(int));
            // The argument is List<T>, not IList<T>; the loop uses its Count and indexer.
            method.Parameters.Add(new CodeParameterDeclarationExpression(new CodeTypeReference("System.Collections.Generic.List", itemType), "objectList"));

            CodeArgumentReferenceExpression objectList = new CodeArgumentReferenceExpression("objectList");
            CodeVariableReferenceExpression rowsAffected = new CodeVariableReferenceExpression("rowsAffected");
            CodeVariableReferenceExpression index = new CodeVariableReferenceExpression("i");
            CodeVariableReferenceExpression item = new CodeVariableReferenceExpression("t");

            // Declared outside the connection scope so the final return can read it.
            method.Statements.Add(new CodeVariableDeclarationStatement(typeof(int), rowsAffected.VariableName, new CodePrimitiveExpression(0)));

            // Emits for (int i = 0; i < objectList.Count; i = i + 1); an empty list runs no
            // command and returns 0.
            CodeIterationStatement writeLoop = new CodeIterationStatement(
                new CodeVariableDeclarationStatement(typeof(int), index.VariableName, new CodePrimitiveExpression(0)),
                new CodeBinaryOperatorExpression(index, CodeBinaryOperatorType.LessThan, new CodePropertyReferenceExpression(objectList, "Count")),
                new CodeAssignStatement(index, new CodeBinaryOperatorExpression(index, CodeBinaryOperatorType.Add, new CodePrimitiveExpression(1))));
            writeLoop.Statements.Add(new CodeVariableDeclarationStatement(itemType, item.VariableName, new CodeIndexerExpression(objectList, index)));
            // A new command is created in each pass, with its own parameters, and its text is
            // written to the console each time.
            CodeStatementCollection commandStatements = new CodeStatementCollection();
            AddCommand(commandStatements, mapping.DestinationQuery);
            writeLoop.Statements.AddRange(commandStatements);

            // Parameters are taken from the query, not from the field mappings, so every query
            // parameter is set, including unmapped ones.
            foreach (IDatabaseParameterField parameter in mapping.DestinationQuery.GetAllDatabaseParameterFields())
            {
                // An unmapped parameter gets DBNull.Value typed as object, so AddParameter wraps
                // it in a null test, which passes DBNull through.
                CodeExpression value = DbNullValue();
                Type valueType = typeof(object);
                // Matches by field name, and the loop does not stop at a match, so when several
                // mappings target one parameter the last one wins.
                foreach (IFieldMapping fieldMapping in mapping.GetAllFieldMappings())
                {
                    if (fieldMapping.Destination != null && fieldMapping.Destination.FieldName == parameter.FieldName)
                    {
                        value = new CodePropertyReferenceExpression(item, FieldMemberName(fieldMapping.Source));
                        // The source field's nullability decides the type, so AddParameter adds a
                        // null test only for reference and Nullable<T> members.
                        valueType = EnumConversionUtils.ConvertBasicTypeToType(fieldMapping.Source.FieldType, fieldMapping.Source.IsNullable);
                    }
                }
                // Emitted after the command statements in the same loop body, so cmd is declared
                // by then.
                AddParameter(writeLoop.Statements, parameter, value, valueType);
            }
            // Emits rowsAffected = rowsAffected + cmd.ExecuteNonQuery(); e.g. three objects that
            // each update one row return 3.
            writeLoop.Statements.Add(new CodeAssignStatement(rowsAffected, new CodeBinaryOperatorExpression(rowsAffected, CodeBinaryOperatorType.Add,
                new CodeMethodInvokeExpression(new CodeVariableReferenceExpression("cmd"), "ExecuteNonQuery"))));

            // Only the loop goes inside the try; rowsAffected stays outside it.
            CodeStatementCollection body = new CodeStatementCollection();
            body.Add(writeLoop);
            AddConnectionScope(method, body);
            method.Statements.Add(new CodeMethodReturnStatement(rowsAffected));
        }

        /// <summary>
        /// Takes the connection set on DBConnection (an instance method only) or creates one of the
        /// provider's type on the project's connection string, opens it when closed, runs the body
        /// and closes in a finally block the connection it opened.
        /// </summary>
        private void AddConnectionScope(CodeMemberMethod method, CodeStatementCollection body)
        {
            // The name conn is fixed because AddCommand's CreateCommand call refers to it by name.
            CodeVariableReferenceExpression conn = new CodeVariableReferenceExpression("conn");
            CodeVariableReferenceExpression opened = new CodeVariableReferenceExpression("opened");
            // Built once and used in whichever branch applies; the connection string is written
            // into the generated code as a literal.
            CodeExpression newConnection = new CodeObjectCreateExpression(ProviderMetadata.ConnectionType,
                new CodePrimitiveExpression(((IDatabaseProjectSettings)SystemProjectSettings).DatabaseProperties.ConnectionString));

            // Static methods have no this, so they always create a new connection.
            if ((method.Attributes & MemberAttributes.Static) == MemberAttributes.Static)
            {
                method.Statements.Add(new CodeVariableDeclarationStatement(typeof(IDbConnection), conn.VariableName, newConnection));
            }
            else
            {
                method.Statements.Add(new CodeVariableDeclarationStatement(typeof(IDbConnection), conn.VariableName,
                    new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "DBConnection")));
                // A null DBConnection falls back to a new connection, so an instance method also
                // works when none has been set.
                method.Statements.Add(new CodeConditionStatement(
                    new CodeBinaryOperatorExpression(conn, CodeBinaryOperatorType.IdentityEquality, new CodePrimitiveExpression(null)),
                    new CodeAssignStatement(conn, newConnection)));
            }
            // opened records whether this method opened the connection; a connection that was
            // already open on entry stays open afterwards.
            method.Statements.Add(new CodeVariableDeclarationStatement(typeof(bool), opened.VariableName,
                new CodeBinaryOperatorExpression(new CodePropertyReferenceExpression(conn, "State"), CodeBinaryOperatorType.ValueEquality,
                    new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(ConnectionState)), "Closed"))));
            method.Statements.Add(new CodeConditionStatement(opened, new CodeExpressionStatement(new CodeMethodInvokeExpression(conn, "Open"))));

            CodeTryCatchFinallyStatement scope = new CodeTryCatchFinallyStatement();
            // The body's statements are copied in here, so anything added to body later would not
            // appear in the method.
            scope.TryStatements.AddRange(body);
            // Runs on success and on exception, and closes the connection only if it was closed on
            // entry.
            scope.FinallyStatements.Add(new CodeConditionStatement(opened, new CodeExpressionStatement(new CodeMethodInvokeExpression(conn, "Close"))));
            method.Statements.Add(scope);
        }

        /// <summary>
        /// IDbCommand cmd = conn.CreateCommand() with the query's text, which is also written to the
        /// console.
        /// </summary>
        private void AddCommand(CodeStatementCollection statements, IQueryEntity query)
        {
            // Every statement refers to conn and cmd by name, so the list must be placed where
            // AddConnectionScope has declared conn.
            CodeVariableReferenceExpression cmd = new CodeVariableReferenceExpression("cmd");
            statements.Add(new CodeVariableDeclarationStatement(typeof(IDbCommand), cmd.VariableName,
                new CodeMethodInvokeExpression(new CodeVariableReferenceExpression("conn"), "CreateCommand")));
            // The query text is compiled in as a literal, and values reach it only through the
            // command's parameters.
            statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(cmd, "CommandText"), new CodePrimitiveExpression(query.QueryText)));
            statements.Add(new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(typeof(Console)), "WriteLine",
                new CodePrimitiveExpression("Executing Query: {0}"), new CodePropertyReferenceExpression(cmd, "CommandText")));
        }

        /// <summary>
        /// Adds a parameter named as the provider names them, its value the given expression, or
        /// DBNull when that can be null and is.
        /// </summary>
        private void AddParameter(CodeStatementCollection statements, IDatabaseParameterField parameter, CodeExpression value, Type valueType)
        {
            CodeVariableReferenceExpression cmd = new CodeVariableReferenceExpression("cmd");
            CodeVariableReferenceExpression param = new CodeVariableReferenceExpression(StringUtil.ReplaceChars(parameter.FieldName) + "Param");
            CodePropertyReferenceExpression paramValue = new CodePropertyReferenceExpression(param, "Value");
            // Metadata that is not a DbMetadata always gets the prefix; a DbMetadata gets it only
            // when UseParameterNamePrefixInParameterCollection is set. E.g. with prefix @ and
            // parameter Id the name is @Id or Id.
            DbMetadata metadata = ProviderMetadata as DbMetadata;
            string prefix = (metadata == null || metadata.UseParameterNamePrefixInParameterCollection) ? ProviderMetadata.ParameterNamePrefix : string.Empty;

            // The local is named from the parameter, e.g. a replaced name Id gives IdParam, so
            // each parameter in one scope gets its own variable.
            statements.Add(new CodeVariableDeclarationStatement(typeof(IDbDataParameter), param.VariableName, new CodeMethodInvokeExpression(cmd, "CreateParameter")));
            statements.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(param, "ParameterName"), new CodePrimitiveExpression(prefix + parameter.FieldName)));
            // A non-nullable value type cannot be null, so its value is assigned directly; any
            // other type gets if (value == null) Value = DBNull.Value; else Value = value.
            if (valueType.IsValueType && Nullable.GetUnderlyingType(valueType) == null)
            {
                statements.Add(new CodeAssignStatement(paramValue, value));
            }
            else
            {
                statements.Add(new CodeConditionStatement(
                    new CodeBinaryOperatorExpression(value, CodeBinaryOperatorType.IdentityEquality, new CodePrimitiveExpression(null)),
                    new CodeStatement[] { new CodeAssignStatement(paramValue, DbNullValue()) },
                    new CodeStatement[] { new CodeAssignStatement(paramValue, value) }));
            }
            statements.Add(new CodeMethodInvokeExpression(new CodePropertyReferenceExpression(cmd, "Parameters"), "Add", param));
        }

        /// <summary>
        /// The member of the type that holds the field: a property under its alias when it has one,
        /// as the managed types name them.
        /// </summary>
        public static string FieldMemberName(ISimpleTypeField field)
        {
            // A property gives its alias when one is set, or else its PropertyName after
            // ReplaceChars; a member field gives MemberName as it is; any other field falls back
            // to FieldName.
            ISimplePropertyField property = field as ISimplePropertyField;
            if (property != null)
            {
                return string.IsNullOrEmpty(property.AliasName) ? StringUtil.ReplaceChars(property.PropertyName) : property.AliasName;
            }
            ISimpleMemberField member = field as ISimpleMemberField;
            return member != null ? member.MemberName : field.FieldName;
        }

        private static CodeExpression DbNullValue()
        {
            // Used in the NULL test of read methods and as the value of unmapped or null
            // parameters.
            return new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(DBNull)), "Value");
        }

        private static IComplexTypeField MappedType(IEntityMapping mapping)
        {
            // Read mappings give their destination type, write mappings their source type, and
            // other mappings null.
            if (mapping is IQueryToComplexType) return ((IQueryToComplexType)mapping).DestinationComplexType;
            if (mapping is IComplexTypeToQuery) return ((IComplexTypeToQuery)mapping).SourceComplexType;
            return null;
        }

        #endregion

        #region Compilation

        /// <summary>
        /// The generated code also needs System.Data and the assembly of the provider's connection.
        /// </summary>
        public override void BuildReferences(CompilerParameters compileParams)
        {
            // The base references come first; System.dll and System.Data.dll are added without a
            // Contains check.
            base.BuildReferences(compileParams);
            compileParams.ReferencedAssemblies.Add("System.dll");
            compileParams.ReferencedAssemblies.Add("System.Data.dll");
            // The assembly of the provider's connection type is added by file path, and only if it
            // is not already listed, so it is never referenced twice.
            string providerAssembly = ProviderMetadata.ConnectionType.Assembly.Location;
            if (!compileParams.ReferencedAssemblies.Contains(providerAssembly))
            {
                compileParams.ReferencedAssemblies.Add(providerAssembly);
            }
        }

        #endregion
    }
}
