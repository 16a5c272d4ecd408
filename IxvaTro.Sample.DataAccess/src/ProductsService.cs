/*
 * Loads product and order-line rows for one category from an OLE DB database into a list of
 * ProductCategoryInfo objects. A caller may set ConnectionString first.
 * GetProductsAndSuppliersByCategoryID then opens a new connection, runs one parameterized join
 * query, and copies each reader row field by field, turning database nulls into nulls. It closes
 * the connection before returning, so the connection string is the only state kept between calls.
 */
using System;
using System.Data;
using System.Collections.Generic;
using IxvaTro.Sample.DataAccess.Objects;

using System.Data.OleDb; // for OleDbConnection

namespace IxvaTro.Sample.DataAccess 
{ 
public  class ProductsService
{
	
	/// <summary>
	/// Read on every query call, so a new value takes effect on the next call.
	/// </summary>
	public virtual string ConnectionString
	{
		get 
		{
			return _connectionString;
		}
		set
		{
			_connectionString = value;
		}
	}
	
	/// <summary>
	/// Returns rows for the category categoryID, one record per order line, in the order
	/// the reader yields them.
	/// </summary>
	public System.Collections.Generic.IList<ProductCategoryInfo> GetProductsAndSuppliersByCategoryID( Int32? categoryID )
	{
		IDbCommand cmd;
		IDataReader rdr = null;
		List<ProductCategoryInfo> arrayList = new List<ProductCategoryInfo>();

		// Each call gets its own connection, which the finally block closes and disposes whether
		// the query succeeds or throws.
		IDbConnection conn = new OleDbConnection( ConnectionString ); 
		  
		try
		{
			conn.Open(); 

			cmd = conn.CreateCommand();

			// The inner joins drop any product with no order lines, category or supplier, and
			// return a product once per order line. Suppliers adds no columns and only filters
			// rows. ProductID and UnitPrice are in both Products and Order Details, and CategoryID
			// is in both Products and Categories, so those columns come back under table-qualified
			// names.
			cmd.CommandText = 
				"Select Products.*, [Order Details].*, Categories.CategoryID\n" +
				"From ((Products Inner Join\n" +
				"      [Order Details] On Products.ProductID = [Order Details].ProductID)\n" +
				"    Inner Join\n" +
				"    Categories On Categories.CategoryID = Products.CategoryID) Inner Join\n" +
				"  Suppliers On Suppliers.SupplierID = Products.SupplierID\n" +  
				"Where Categories.CategoryID = @categoryID";

			// Writes the full SQL text to standard output on every call.
			Console.WriteLine( "Executing Query: {0}", cmd.CommandText );

			IDbDataParameter paramcategoryID = cmd.CreateParameter();
            paramcategoryID.ParameterName = "categoryID";
            // A null categoryID is sent as DBNull. In SQL, a comparison with NULL is never true,
            // so no rows match and the method returns an empty list.
            if (!categoryID.HasValue)
            {
                paramcategoryID.Value = System.DBNull.Value;
            }
            else 
            {
                paramcategoryID.Value = categoryID;
            }
			// OleDb binds parameters by position, not by name, so this single parameter fills the
			// one placeholder in the WHERE clause.
			cmd.Parameters.Add(paramcategoryID);

			rdr = cmd.ExecuteReader();
			
			while (rdr.Read())
			{
				ProductCategoryInfo productCategory = new ProductCategoryInfo();

                // Every field follows one pattern: DBNull becomes null, and any other value is
                // unboxed with a cast. That cast must match the column's exact provider type, or
                // it throws InvalidCastException.
                if (!rdr["ProductName"].Equals(DBNull.Value))
                {
                    productCategory.ProductName = (string)rdr["ProductName"];
                }
                else
                {
                    productCategory.ProductName = null;
                }
                if (!rdr["SupplierID"].Equals(DBNull.Value))
                {
                    productCategory.SupplierID = (Int32)rdr["SupplierID"];
                }
                else
                {
                    productCategory.SupplierID = null;
                }
                if (!rdr["QuantityPerUnit"].Equals(DBNull.Value))
                {
                    productCategory.QuantityPerUnit = (string)rdr["QuantityPerUnit"];
                }
                else
                {
                    productCategory.QuantityPerUnit = null;
                }

                if (!rdr["UnitsInStock"].Equals(DBNull.Value))
                {
                    // These count columns arrive as Int16, and unboxing them as Int32 would throw.
                    productCategory.UnitsInStock = (Int16)rdr["UnitsInStock"];
                }
                else
                {
                    productCategory.UnitsInStock = null;
                }
                if (!rdr["UnitsOnOrder"].Equals(DBNull.Value))
                {
                    productCategory.UnitsOnOrder = (Int16)rdr["UnitsOnOrder"];
                }
                else
                {
                    productCategory.UnitsOnOrder = null;
                }
                if (!rdr["ReorderLevel"].Equals(DBNull.Value))
                {
                    productCategory.ReorderLevel = (Int16)rdr["ReorderLevel"];
                }
                else
                {
                    productCategory.ReorderLevel = null;
                }
                if (!rdr["Discontinued"].Equals(DBNull.Value))
                {
                    productCategory.Discontinued = (Boolean)rdr["Discontinued"];
                }
                else
                {
                    productCategory.Discontinued = null;
                }
                if (!rdr["OrderID"].Equals(DBNull.Value))
                {
                    productCategory.OrderID = (Int32)rdr["OrderID"];
                }
                else
                {
                    productCategory.OrderID = null;
                }
                
                if (!rdr["Quantity"].Equals(DBNull.Value))
                {
                    productCategory.Quantity = (Int16)rdr["Quantity"];
                }
                else
                {
                    productCategory.Quantity = null;
                }
                if (!rdr["Discount"].Equals(DBNull.Value))
                {
                    // Discount is unboxed as Single, so it cannot be read as Decimal or Double.
                    productCategory.Discount = (Single)rdr["Discount"];
                }
                else
                {
                    productCategory.Discount = null;
                }
				
                // Duplicate column names are read with their table prefix. Because of the join
                // condition, "Order Details.ProductID" and "Products.ProductID" hold the same
                // value.
                if (!rdr["Order Details.ProductID"].Equals(DBNull.Value))
                {
                    productCategory.OrderDetailsProductID = (Int32)rdr["Order Details.ProductID"];
                }
                else
                {
                    productCategory.OrderDetailsProductID = null;
                }
                if (!rdr["Order Details.UnitPrice"].Equals(DBNull.Value))
                {
                    productCategory.OrderDetailsUnitPrice = (Decimal)rdr["Order Details.UnitPrice"];
                }
                else
                {
                    productCategory.OrderDetailsUnitPrice = null;
                }
                if (!rdr["Products.CategoryID"].Equals(DBNull.Value))
                {
                    productCategory.ProductsCategoryID = (Int32)rdr["Products.CategoryID"];
                }
                else
                {
                    productCategory.ProductsCategoryID = null;
                }
                if (!rdr["Products.ProductID"].Equals(DBNull.Value))
                {
                    productCategory.ProductsProductID = (Int32)rdr["Products.ProductID"];
                }
                else
                {
                    productCategory.ProductsProductID = null;
                }
                if (!rdr["Products.UnitPrice"].Equals(DBNull.Value))
                {
                    productCategory.ProductsUnitPrice = (Decimal)rdr["Products.UnitPrice"];
                }
                else
                {
                    productCategory.ProductsUnitPrice = null;
                }
                if (!rdr["Categories.CategoryID"].Equals(DBNull.Value))
                {
                    productCategory.CategoriesCategoryID = (Int32)rdr["Categories.CategoryID"];
                }
                else
                {
                    productCategory.CategoriesCategoryID = null;
                }

        		// Rows are added in reader order, with no sorting and no removal of duplicates.
        		arrayList.Add(productCategory);            	
        	}
        	
        }
        finally
        {
			// Also runs when Open, ExecuteReader or a cast throws, so the exception still
			// propagates after the connection is closed.
			conn.Close(); 
			conn.Dispose();
        } // gracefully close the database connection

		// Never null; the list is empty when no rows match.
		return arrayList;
	}

		/// <summary>
		/// Used until ConnectionString is set; it names an OLE DB provider and a local database
		/// file.
		/// </summary>
		private string _connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\\Development\\Software\\DB\\Nwind.mdb";
	
		/// <summary>
		/// Does nothing, so a new instance keeps the default connection string above.
		/// </summary>
		public ProductsService()
	
		{
			
		}
	
}
}
