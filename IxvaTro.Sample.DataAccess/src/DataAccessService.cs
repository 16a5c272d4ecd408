/*
 * Reads and writes rows of an order, product, employee and shipper database through the OLE DB
 * provider. Query methods turn result rows into lists of objects, and write methods turn lists of
 * objects into parameterized statements. Every public method follows the same path: create a
 * connection from ConnectionString, open it, run one query or one statement per list element, then
 * close and dispose the connection in a finally block. Query methods copy each column by name into
 * a nullable property, turning DBNull into null. Write methods do the reverse, sending DBNull for
 * null properties, and return the summed count of affected rows. The connection string is the only
 * state the methods share, and no connection outlives a call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using IxvaTro.Sample.DataAccess.Objects;

namespace IxvaTro.Sample.DataAccess
{
  /// <summary>
  /// An instance holds nothing but the connection string, and each method creates, opens and
  /// releases its own connection inside the call, so calls do not depend on one another.
  /// </summary>
  public class DataAccessService
  {
    /// <summary>
    /// Default data source, used until ConnectionString is assigned or overridden. It names the
    /// provider and a database file, and each method passes it unchanged to a new OleDbConnection.
    /// </summary>
    private string _connectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\Development\Software\DB\Nwind.mdb";
    #region Methods
    /// <summary>
    /// Virtual, so a subclass can supply another source. Each method reads it once, when it creates
    /// its connection, so a new value takes effect on the next call and not on one already running.
    /// </summary>
    public virtual string ConnectionString
    {
      get { return _connectionString; }
      // The value is not checked here. An unusable string only fails later, when a method creates
      // or opens its connection.
      set { _connectionString = value; }
    }

    /// <summary>
    /// Returns one object per order line joined to its order and product, with no filter. An empty
    /// result yields an empty list, not null. All rows are read before the connection closes, so
    /// the returned list no longer needs the connection.
    /// </summary>
    public IList<OrderDetals> GetOrderDetails()
    {
      IDbCommand cmd;
      IDataReader rdr = null;
      List<OrderDetals> list = new List<OrderDetals>();
      // The connection is created before the try block. If the constructor rejects the connection
      // string, the exception leaves the method without reaching finally, and there is no open
      // connection to release.
      IDbConnection conn = new OleDbConnection(ConnectionString);

      try
      {
        conn.Open();
        cmd = conn.CreateCommand();
        // Inner joins keep only order lines whose order and product rows both exist. [Order
        // Details] and Products each contribute a UnitPrice column, so the mapping below reads
        // those two values under table-qualified names instead of plain "UnitPrice".
        cmd.CommandText = @"Select Orders.OrderID, Products.ProductID, [Order Details].UnitPrice,
  [Order Details].Quantity, [Order Details].Discount, Orders.ShipPostalCode,
  Orders.ShipCountry, Orders.ShipRegion, Orders.ShipCity, Orders.ShipAddress,
  Orders.ShipName, Orders.Freight, Orders.ShipVia, Orders.ShippedDate,
  Orders.RequiredDate, Orders.OrderDate, Orders.EmployeeID,
  Products.ProductName, Products.QuantityPerUnit, Products.UnitPrice,
  Products.UnitsInStock, Products.UnitsOnOrder, Products.ReorderLevel
From ([Order Details] Inner Join
    Orders On Orders.OrderID = [Order Details].OrderID) Inner Join
  Products On Products.ProductID = [Order Details].ProductID";

        // The full SQL text goes to the console on every call, before the query executes.
        Console.WriteLine(@"Executing Query: {0}", cmd.CommandText);
        rdr = cmd.ExecuteReader();
        // Read advances one row at a time and returns false after the last row. A new object is
        // created per row, so list entries share no state.
        while (rdr.Read())
        {
          OrderDetals t = new OrderDetals();

          // Every column uses the same pattern: compare the boxed value with DBNull.Value and
          // unbox only when a value is present. The cast is an unboxing conversion, so it succeeds
          // only if the provider returns exactly that CLR type. For example, an Int32 value cast
          // to Int16 throws InvalidCastException, which ends the whole call with no list returned.
          if (!rdr["OrderID"].Equals(DBNull.Value))
          {
            t.OrderID = (System.Int32)(rdr["OrderID"]);
          }
          else
          {
            t.OrderID = null;
          }

          if (!rdr["ProductID"].Equals(DBNull.Value))
          {
            t.ProductID = (System.Int32)(rdr["ProductID"]);
          }
          else
          {
            t.ProductID = null;
          }

          if (!rdr["Quantity"].Equals(DBNull.Value))
          {
            // Quantity, and further down UnitsInStock, UnitsOnOrder and ReorderLevel, are unboxed
            // as Int16, so the provider must return those columns as 16-bit integers.
            t.Quantity = (System.Int16)(rdr["Quantity"]);
          }
          else
          {
            t.Quantity = null;
          }

          if (!rdr["Discount"].Equals(DBNull.Value))
          {
            // Discount is unboxed as Single. A value boxed as Double or Decimal would make this
            // line throw rather than convert.
            t.Discount = (System.Single)(rdr["Discount"]);
          }
          else
          {
            t.Discount = null;
          }

          if (!rdr["ShipPostalCode"].Equals(DBNull.Value))
          {
            t.ShipPostalCode = (string)(rdr["ShipPostalCode"]);
          }
          else
          {
            t.ShipPostalCode = null;
          }

          if (!rdr["ShipCountry"].Equals(DBNull.Value))
          {
            t.ShipCountry = (string)(rdr["ShipCountry"]);
          }
          else
          {
            t.ShipCountry = null;
          }

          if (!rdr["ShipRegion"].Equals(DBNull.Value))
          {
            t.ShipRegion = (string)(rdr["ShipRegion"]);
          }
          else
          {
            t.ShipRegion = null;
          }

          if (!rdr["ShipCity"].Equals(DBNull.Value))
          {
            t.ShipCity = (string)(rdr["ShipCity"]);
          }
          else
          {
            t.ShipCity = null;
          }

          if (!rdr["ShipAddress"].Equals(DBNull.Value))
          {
            t.ShipAddress = (string)(rdr["ShipAddress"]);
          }
          else
          {
            t.ShipAddress = null;
          }

          if (!rdr["ShipName"].Equals(DBNull.Value))
          {
            t.ShipName = (string)(rdr["ShipName"]);
          }
          else
          {
            t.ShipName = null;
          }

          if (!rdr["Freight"].Equals(DBNull.Value))
          {
            // Money columns, here Freight and below both unit prices, are unboxed as Decimal.
            t.Freight = (System.Decimal)(rdr["Freight"]);
          }
          else
          {
            t.Freight = null;
          }

          if (!rdr["ShipVia"].Equals(DBNull.Value))
          {
            t.ShipVia = (System.Int32)(rdr["ShipVia"]);
          }
          else
          {
            t.ShipVia = null;
          }

          if (!rdr["ShippedDate"].Equals(DBNull.Value))
          {
            // The three date columns are unboxed as DateTime. A NULL date becomes a null property,
            // not DateTime.MinValue, so callers must check HasValue.
            t.ShippedDate = (System.DateTime)(rdr["ShippedDate"]);
          }
          else
          {
            t.ShippedDate = null;
          }

          if (!rdr["RequiredDate"].Equals(DBNull.Value))
          {
            t.RequiredDate = (System.DateTime)(rdr["RequiredDate"]);
          }
          else
          {
            t.RequiredDate = null;
          }

          if (!rdr["OrderDate"].Equals(DBNull.Value))
          {
            t.OrderDate = (System.DateTime)(rdr["OrderDate"]);
          }
          else
          {
            t.OrderDate = null;
          }

          if (!rdr["EmployeeID"].Equals(DBNull.Value))
          {
            t.EmployeeID = (System.Int32)(rdr["EmployeeID"]);
          }
          else
          {
            t.EmployeeID = null;
          }

          if (!rdr["ProductName"].Equals(DBNull.Value))
          {
            t.ProductName = (string)(rdr["ProductName"]);
          }
          else
          {
            t.ProductName = null;
          }

          if (!rdr["QuantityPerUnit"].Equals(DBNull.Value))
          {
            t.QuantityPerUnit = (string)(rdr["QuantityPerUnit"]);
          }
          else
          {
            t.QuantityPerUnit = null;
          }

          if (!rdr["UnitsInStock"].Equals(DBNull.Value))
          {
            t.UnitsInStock = (System.Int16)(rdr["UnitsInStock"]);
          }
          else
          {
            t.UnitsInStock = null;
          }

          if (!rdr["UnitsOnOrder"].Equals(DBNull.Value))
          {
            t.UnitsOnOrder = (System.Int16)(rdr["UnitsOnOrder"]);
          }
          else
          {
            t.UnitsOnOrder = null;
          }

          if (!rdr["ReorderLevel"].Equals(DBNull.Value))
          {
            t.ReorderLevel = (System.Int16)(rdr["ReorderLevel"]);
          }
          else
          {
            t.ReorderLevel = null;
          }

          // The query selects two UnitPrice columns, and the code tells them apart by looking them
          // up as "Products.UnitPrice" and "Order Details.UnitPrice". These strings must match the
          // names the provider gives the duplicated columns exactly, including the space.
          if (!rdr["Products.UnitPrice"].Equals(DBNull.Value))
          {
            t.ProductsUnitPrice = (System.Decimal)(rdr["Products.UnitPrice"]);
          }
          else
          {
            t.ProductsUnitPrice = null;
          }

          if (!rdr["Order Details.UnitPrice"].Equals(DBNull.Value))
          {
            t.OrderDetailsUnitPrice = (System.Decimal)(rdr["Order Details.UnitPrice"]);
          }
          else
          {
            t.OrderDetailsUnitPrice = null;
          }

          // Added only after every column has been mapped. If any cast throws, the half-filled
          // object and the list are both abandoned as the exception propagates.
          list.Add(t);
        }
      }
      finally
      {
        // Runs on success and on any exception, so the connection is released either way. After an
        // exception no list is returned.
        conn.Close();
        conn.Dispose();
      }

      return list;
    }

    /// <summary>
    /// Same join and mapping as GetOrderDetails, restricted to one product. A null productID is
    /// sent as DBNull, and in SQL an equality test against NULL is never true, so a null argument
    /// returns an empty list rather than every row.
    /// </summary>
    public IList<OrderDetals> GetOrderDetailsByProductID(int? productID)
    {
      IDbCommand cmd;
      IDataReader rdr = null;
      List<OrderDetals> list = new List<OrderDetals>();
      IDbConnection conn = new OleDbConnection(ConnectionString);

      try
      {
        conn.Open();
        cmd = conn.CreateCommand();
        // The Where clause has a single @productID placeholder, so this statement needs exactly
        // one parameter.
        cmd.CommandText = @"Select Orders.OrderID, Products.ProductID, [Order Details].UnitPrice,
  [Order Details].Quantity, [Order Details].Discount, Orders.ShipPostalCode,
  Orders.ShipCountry, Orders.ShipRegion, Orders.ShipCity, Orders.ShipAddress,
  Orders.ShipName, Orders.Freight, Orders.ShipVia, Orders.ShippedDate,
  Orders.RequiredDate, Orders.OrderDate, Orders.EmployeeID,
  Products.ProductName, Products.QuantityPerUnit, Products.UnitPrice,
  Products.UnitsInStock, Products.UnitsOnOrder, Products.ReorderLevel
From ([Order Details] Inner Join
    Orders On Orders.OrderID = [Order Details].OrderID) Inner Join
  Products On Products.ProductID = [Order Details].ProductID
Where Products.ProductID = @productID";

        Console.WriteLine(@"Executing Query: {0}", cmd.CommandText);
        IDbDataParameter productIDParam = cmd.CreateParameter();
        // The OLE DB provider binds parameters to placeholders by their order in the Parameters
        // collection, not by this name. Here there is only one placeholder, so the order cannot go
        // wrong.
        productIDParam.ParameterName = @"productID";
        if (!productID.HasValue)
        {
          productIDParam.Value = DBNull.Value;
        }
        else
        {
          // Assigning a nullable that has a value boxes the underlying int. For example, productID
          // = 11 gives the parameter a boxed Int32 11.
          productIDParam.Value = productID;
        }

        cmd.Parameters.Add(productIDParam);
        // The reader yields only order lines for the requested product. A product with no order
        // lines gives an empty list.
        rdr = cmd.ExecuteReader();
        while (rdr.Read())
        {
          OrderDetals t = new OrderDetals();

          if (!rdr["OrderID"].Equals(DBNull.Value))
          {
            t.OrderID = (System.Int32)(rdr["OrderID"]);
          }
          else
          {
            t.OrderID = null;
          }

          if (!rdr["ProductID"].Equals(DBNull.Value))
          {
            t.ProductID = (System.Int32)(rdr["ProductID"]);
          }
          else
          {
            t.ProductID = null;
          }

          // Each column is fetched by name, so these blocks can appear in a different order from
          // GetOrderDetails without changing the result.
          if (!rdr["Order Details.UnitPrice"].Equals(DBNull.Value))
          {
            t.OrderDetailsUnitPrice = (System.Decimal)(rdr["Order Details.UnitPrice"]);
          }
          else
          {
            t.OrderDetailsUnitPrice = null;
          }

          if (!rdr["Quantity"].Equals(DBNull.Value))
          {
            t.Quantity = (System.Int16)(rdr["Quantity"]);
          }
          else
          {
            t.Quantity = null;
          }

          if (!rdr["Discount"].Equals(DBNull.Value))
          {
            t.Discount = (System.Single)(rdr["Discount"]);
          }
          else
          {
            t.Discount = null;
          }

          if (!rdr["ShipPostalCode"].Equals(DBNull.Value))
          {
            t.ShipPostalCode = (string)(rdr["ShipPostalCode"]);
          }
          else
          {
            t.ShipPostalCode = null;
          }

          if (!rdr["ShipCountry"].Equals(DBNull.Value))
          {
            t.ShipCountry = (string)(rdr["ShipCountry"]);
          }
          else
          {
            t.ShipCountry = null;
          }

          if (!rdr["ShipRegion"].Equals(DBNull.Value))
          {
            t.ShipRegion = (string)(rdr["ShipRegion"]);
          }
          else
          {
            t.ShipRegion = null;
          }

          if (!rdr["ShipCity"].Equals(DBNull.Value))
          {
            t.ShipCity = (string)(rdr["ShipCity"]);
          }
          else
          {
            t.ShipCity = null;
          }

          if (!rdr["ShipAddress"].Equals(DBNull.Value))
          {
            t.ShipAddress = (string)(rdr["ShipAddress"]);
          }
          else
          {
            t.ShipAddress = null;
          }

          if (!rdr["ShipName"].Equals(DBNull.Value))
          {
            t.ShipName = (string)(rdr["ShipName"]);
          }
          else
          {
            t.ShipName = null;
          }

          if (!rdr["Freight"].Equals(DBNull.Value))
          {
            t.Freight = (System.Decimal)(rdr["Freight"]);
          }
          else
          {
            t.Freight = null;
          }

          if (!rdr["ShipVia"].Equals(DBNull.Value))
          {
            t.ShipVia = (System.Int32)(rdr["ShipVia"]);
          }
          else
          {
            t.ShipVia = null;
          }

          if (!rdr["ShippedDate"].Equals(DBNull.Value))
          {
            t.ShippedDate = (System.DateTime)(rdr["ShippedDate"]);
          }
          else
          {
            t.ShippedDate = null;
          }

          if (!rdr["RequiredDate"].Equals(DBNull.Value))
          {
            t.RequiredDate = (System.DateTime)(rdr["RequiredDate"]);
          }
          else
          {
            t.RequiredDate = null;
          }

          if (!rdr["OrderDate"].Equals(DBNull.Value))
          {
            t.OrderDate = (System.DateTime)(rdr["OrderDate"]);
          }
          else
          {
            t.OrderDate = null;
          }

          if (!rdr["EmployeeID"].Equals(DBNull.Value))
          {
            t.EmployeeID = (System.Int32)(rdr["EmployeeID"]);
          }
          else
          {
            t.EmployeeID = null;
          }

          if (!rdr["ProductName"].Equals(DBNull.Value))
          {
            t.ProductName = (string)(rdr["ProductName"]);
          }
          else
          {
            t.ProductName = null;
          }

          if (!rdr["QuantityPerUnit"].Equals(DBNull.Value))
          {
            t.QuantityPerUnit = (string)(rdr["QuantityPerUnit"]);
          }
          else
          {
            t.QuantityPerUnit = null;
          }


          // The two UnitPrice columns are again read by their table-qualified names, for the same
          // reason as in GetOrderDetails.
          if (!rdr["Products.UnitPrice"].Equals(DBNull.Value))
          {
            t.ProductsUnitPrice = (System.Decimal)(rdr["Products.UnitPrice"]);
          }
          else
          {
            t.ProductsUnitPrice = null;
          }

          if (!rdr["UnitsInStock"].Equals(DBNull.Value))
          {
            t.UnitsInStock = (System.Int16)(rdr["UnitsInStock"]);
          }
          else
          {
            t.UnitsInStock = null;
          }

          if (!rdr["UnitsOnOrder"].Equals(DBNull.Value))
          {
            t.UnitsOnOrder = (System.Int16)(rdr["UnitsOnOrder"]);
          }
          else
          {
            t.UnitsOnOrder = null;
          }

          if (!rdr["ReorderLevel"].Equals(DBNull.Value))
          {
            t.ReorderLevel = (System.Int16)(rdr["ReorderLevel"]);
          }
          else
          {
            t.ReorderLevel = null;
          }

          // Every matching row adds one entry. If a product appears on many orders, each order
          // line produces its own object, with the product columns repeated in each.
          list.Add(t);
        }
      }
      finally
      {
        // Releases the connection whether the loop finished or a cast threw.
        conn.Close();
        conn.Dispose();
      }

      return list;
    }

    /// <summary>
    /// Returns order lines whose order shipped strictly after shippingDate and was placed strictly
    /// before orderDate; both conditions must hold. For example, with shippingDate = day 10 and
    /// orderDate = day 5, an order placed on day 3 and shipped on day 12 is kept. An order shipped
    /// exactly on day 10 is dropped, because the comparison is strict. A null for either argument
    /// becomes DBNull, its comparison is never true, and the list comes back empty.
    /// </summary>
    public IList<OrderDetals> GetOrderDetailsBetweenDates(DateTime? shippingDate,
                                                          DateTime? orderDate)
    {
      IDbCommand cmd;
      IDataReader rdr = null;
      List<OrderDetals> list = new List<OrderDetals>();
      IDbConnection conn = new OleDbConnection(ConnectionString);

      try
      {
        conn.Open();
        cmd = conn.CreateCommand();
        // The placeholders appear in the order @shippingDate, then @orderDate. Because OLE DB
        // binds by position, the two parameters are added below in that same order. Swapping the
        // Add calls would apply each date to the other column.
        cmd.CommandText = @"Select Orders.OrderID, Products.ProductID, [Order Details].UnitPrice,
  [Order Details].Quantity, [Order Details].Discount, Orders.ShipPostalCode,
  Orders.ShipCountry, Orders.ShipRegion, Orders.ShipCity, Orders.ShipAddress,
  Orders.ShipName, Orders.Freight, Orders.ShipVia, Orders.ShippedDate,
  Orders.RequiredDate, Orders.OrderDate, Orders.EmployeeID,
  Products.ProductName, Products.QuantityPerUnit, Products.UnitPrice,
  Products.UnitsInStock, Products.UnitsOnOrder, Products.ReorderLevel
From ([Order Details] Inner Join
    Orders On Orders.OrderID = [Order Details].OrderID) Inner Join
  Products On Products.ProductID = [Order Details].ProductID
Where Orders.ShippedDate > @shippingDate And Orders.OrderDate < @orderDate";

        Console.WriteLine(@"Executing Query: {0}", cmd.CommandText);
        IDbDataParameter shippingDateParam = cmd.CreateParameter();
        shippingDateParam.ParameterName = @"shippingDate";
        // A missing date becomes DBNull.Value rather than a null Value, which ADO.NET does not
        // send as a database NULL.
        if (!shippingDate.HasValue)
        {
          shippingDateParam.Value = DBNull.Value;
        }
        else
        {
          shippingDateParam.Value = shippingDate;
        }

        // Added first because @shippingDate is the first placeholder in the command text.
        cmd.Parameters.Add(shippingDateParam);
        IDbDataParameter orderDateParam = cmd.CreateParameter();
        orderDateParam.ParameterName = @"orderDate";
        if (!orderDate.HasValue)
        {
          orderDateParam.Value = DBNull.Value;
        }
        else
        {
          orderDateParam.Value = orderDate;
        }

        // Added second, matching the position of @orderDate after @shippingDate in the Where
        // clause.
        cmd.Parameters.Add(orderDateParam);
        rdr = cmd.ExecuteReader();
        // Rows with a NULL ShippedDate never satisfy the greater-than test, so every returned
        // object has a ShippedDate value.
        while (rdr.Read())
        {
          OrderDetals t = new OrderDetals();

          if (!rdr["OrderID"].Equals(DBNull.Value))
          {
            t.OrderID = (System.Int32)(rdr["OrderID"]);
          }
          else
          {
            t.OrderID = null;
          }

          if (!rdr["ProductID"].Equals(DBNull.Value))
          {
            t.ProductID = (System.Int32)(rdr["ProductID"]);
          }
          else
          {
            t.ProductID = null;
          }

          if (!rdr["Quantity"].Equals(DBNull.Value))
          {
            t.Quantity = (System.Int16)(rdr["Quantity"]);
          }
          else
          {
            t.Quantity = null;
          }

          if (!rdr["Discount"].Equals(DBNull.Value))
          {
            t.Discount = (System.Single)(rdr["Discount"]);
          }
          else
          {
            t.Discount = null;
          }

          if (!rdr["ShipPostalCode"].Equals(DBNull.Value))
          {
            t.ShipPostalCode = (string)(rdr["ShipPostalCode"]);
          }
          else
          {
            t.ShipPostalCode = null;
          }

          if (!rdr["ShipCountry"].Equals(DBNull.Value))
          {
            t.ShipCountry = (string)(rdr["ShipCountry"]);
          }
          else
          {
            t.ShipCountry = null;
          }

          if (!rdr["ShipRegion"].Equals(DBNull.Value))
          {
            t.ShipRegion = (string)(rdr["ShipRegion"]);
          }
          else
          {
            t.ShipRegion = null;
          }

          if (!rdr["ShipCity"].Equals(DBNull.Value))
          {
            t.ShipCity = (string)(rdr["ShipCity"]);
          }
          else
          {
            t.ShipCity = null;
          }

          if (!rdr["ShipAddress"].Equals(DBNull.Value))
          {
            t.ShipAddress = (string)(rdr["ShipAddress"]);
          }
          else
          {
            t.ShipAddress = null;
          }

          if (!rdr["ShipName"].Equals(DBNull.Value))
          {
            t.ShipName = (string)(rdr["ShipName"]);
          }
          else
          {
            t.ShipName = null;
          }

          if (!rdr["Freight"].Equals(DBNull.Value))
          {
            t.Freight = (System.Decimal)(rdr["Freight"]);
          }
          else
          {
            t.Freight = null;
          }

          if (!rdr["ShipVia"].Equals(DBNull.Value))
          {
            t.ShipVia = (System.Int32)(rdr["ShipVia"]);
          }
          else
          {
            t.ShipVia = null;
          }

          if (!rdr["ShippedDate"].Equals(DBNull.Value))
          {
            t.ShippedDate = (System.DateTime)(rdr["ShippedDate"]);
          }
          else
          {
            t.ShippedDate = null;
          }

          if (!rdr["RequiredDate"].Equals(DBNull.Value))
          {
            t.RequiredDate = (System.DateTime)(rdr["RequiredDate"]);
          }
          else
          {
            t.RequiredDate = null;
          }

          if (!rdr["EmployeeID"].Equals(DBNull.Value))
          {
            t.EmployeeID = (System.Int32)(rdr["EmployeeID"]);
          }
          else
          {
            t.EmployeeID = null;
          }

          if (!rdr["ProductName"].Equals(DBNull.Value))
          {
            t.ProductName = (string)(rdr["ProductName"]);
          }
          else
          {
            t.ProductName = null;
          }

          if (!rdr["QuantityPerUnit"].Equals(DBNull.Value))
          {
            t.QuantityPerUnit = (string)(rdr["QuantityPerUnit"]);
          }
          else
          {
            t.QuantityPerUnit = null;
          }

          if (!rdr["UnitsInStock"].Equals(DBNull.Value))
          {
            t.UnitsInStock = (System.Int16)(rdr["UnitsInStock"]);
          }
          else
          {
            t.UnitsInStock = null;
          }

          if (!rdr["UnitsOnOrder"].Equals(DBNull.Value))
          {
            t.UnitsOnOrder = (System.Int16)(rdr["UnitsOnOrder"]);
          }
          else
          {
            t.UnitsOnOrder = null;
          }

          if (!rdr["ReorderLevel"].Equals(DBNull.Value))
          {
            t.ReorderLevel = (System.Int16)(rdr["ReorderLevel"]);
          }
          else
          {
            t.ReorderLevel = null;
          }

          if (!rdr["Products.UnitPrice"].Equals(DBNull.Value))
          {
            t.ProductsUnitPrice = (System.Decimal)(rdr["Products.UnitPrice"]);
          }
          else
          {
            t.ProductsUnitPrice = null;
          }

          if (!rdr["Order Details.UnitPrice"].Equals(DBNull.Value))
          {
            t.OrderDetailsUnitPrice = (System.Decimal)(rdr["Order Details.UnitPrice"]);
          }
          else
          {
            t.OrderDetailsUnitPrice = null;
          }

          // OrderDate is mapped last in this method. Since the lookup is by name, the position of
          // this block has no effect on the result.
          if (!rdr["OrderDate"].Equals(DBNull.Value))
          {
            t.OrderDate = (System.DateTime)(rdr["OrderDate"]);
          }
          else
          {
            t.OrderDate = null;
          }

          list.Add(t);
        }
      }
      finally
      {
        // Closes and disposes the connection even if parameter binding or execution failed.
        conn.Close();
        conn.Dispose();
      }

      return list;
    }

    /// <summary>
    /// Inserts each Employee in the list as one row and returns the total rows affected; for
    /// example, three elements that each insert one row give 3. An empty list opens and closes the
    /// connection and returns 0. The statements run one at a time with no transaction, so if the
    /// fourth insert throws, the first three rows stay in the table and the exception propagates
    /// without a count.
    /// </summary>
    public int InsertEmployee(IList<Employee> objectList)
    {
      IDbCommand cmd = null;
      int rowsAffected = 0;
      // If objectList is null, the foreach below throws NullReferenceException after the
      // connection has opened. The finally block still closes it.
      IDbConnection conn = new OleDbConnection(ConnectionString);

      try
      {
        conn.Open();
        foreach (Employee t in objectList)
        {
          // A new command is built for each element, so the parameters and values of one employee
          // never carry over to the next.
          cmd = conn.CreateCommand();
          // The column list and the values list must stay aligned, and the parameters added below
          // must follow the same order, EmployeeID first and ReportsTo last, because the provider
          // matches them to these placeholders by position. EmployeeID is inserted explicitly,
          // from the element's property.
          cmd.CommandText = @"insert into Employees(EmployeeID,FirstName,LastName,Title,TitleOfCourtesy,BirthDate,HireDate,Address,City,Region,PostalCode,Country,HomePhone,Extension,Photo,Notes,ReportsTo) values (@EmployeeID,@FirstName,@LastName,@Title,@TitleOfCourtesy,@BirthDate,@HireDate,@Address,@City,@Region,@PostalCode,@Country,@HomePhone,@Extension,@Photo,@Notes,@ReportsTo)";
          // Logged once per element, so a list of n employees prints the statement n times.
          Console.WriteLine(@"Executing Query: {0}", cmd.CommandText);

          IDbDataParameter EmployeeIDParam = cmd.CreateParameter();
          // The "@" in these names does not drive binding under OLE DB. Only the order of the Add
          // calls does, so reordering these blocks would put values into the wrong columns.
          EmployeeIDParam.ParameterName = @"@EmployeeID";
          cmd.Parameters.Add(EmployeeIDParam);

          IDbDataParameter FirstNameParam = cmd.CreateParameter();
          FirstNameParam.ParameterName = @"@FirstName";
          cmd.Parameters.Add(FirstNameParam);

          IDbDataParameter LastNameParam = cmd.CreateParameter();
          LastNameParam.ParameterName = @"@LastName";
          cmd.Parameters.Add(LastNameParam);

          IDbDataParameter TitleParam = cmd.CreateParameter();
          TitleParam.ParameterName = @"@Title";
          cmd.Parameters.Add(TitleParam);

          IDbDataParameter TitleOfCourtesyParam = cmd.CreateParameter();
          TitleOfCourtesyParam.ParameterName = @"@TitleOfCourtesy";
          cmd.Parameters.Add(TitleOfCourtesyParam);

          IDbDataParameter BirthDateParam = cmd.CreateParameter();
          BirthDateParam.ParameterName = @"@BirthDate";
          cmd.Parameters.Add(BirthDateParam);

          IDbDataParameter HireDateParam = cmd.CreateParameter();
          HireDateParam.ParameterName = @"@HireDate";
          cmd.Parameters.Add(HireDateParam);

          IDbDataParameter AddressParam = cmd.CreateParameter();
          AddressParam.ParameterName = @"@Address";
          cmd.Parameters.Add(AddressParam);

          IDbDataParameter CityParam = cmd.CreateParameter();
          CityParam.ParameterName = @"@City";
          cmd.Parameters.Add(CityParam);

          IDbDataParameter RegionParam = cmd.CreateParameter();
          RegionParam.ParameterName = @"@Region";
          cmd.Parameters.Add(RegionParam);

          IDbDataParameter PostalCodeParam = cmd.CreateParameter();
          PostalCodeParam.ParameterName = @"@PostalCode";
          cmd.Parameters.Add(PostalCodeParam);

          IDbDataParameter CountryParam = cmd.CreateParameter();
          CountryParam.ParameterName = @"@Country";
          cmd.Parameters.Add(CountryParam);

          IDbDataParameter HomePhoneParam = cmd.CreateParameter();
          HomePhoneParam.ParameterName = @"@HomePhone";
          cmd.Parameters.Add(HomePhoneParam);

          IDbDataParameter ExtensionParam = cmd.CreateParameter();
          ExtensionParam.ParameterName = @"@Extension";
          cmd.Parameters.Add(ExtensionParam);

          IDbDataParameter PhotoParam = cmd.CreateParameter();
          PhotoParam.ParameterName = @"@Photo";
          cmd.Parameters.Add(PhotoParam);

          IDbDataParameter NotesParam = cmd.CreateParameter();
          NotesParam.ParameterName = @"@Notes";
          cmd.Parameters.Add(NotesParam);

          IDbDataParameter ReportsToParam = cmd.CreateParameter();
          ReportsToParam.ParameterName = @"@ReportsTo";
          cmd.Parameters.Add(ReportsToParam);
          // The parameters were added without values, and each is filled here before
          // ExecuteNonQuery. Nullable value properties are tested with HasValue and reference
          // properties with a null check. Either way, a missing value becomes DBNull.Value,
          // because ADO.NET does not treat a null Value as a database NULL.
          if (!t.EmployeeID.HasValue)
          {
            EmployeeIDParam.Value = DBNull.Value;
          }
          else
          {
            EmployeeIDParam.Value = t.EmployeeID;
          }

          // Only null is mapped to DBNull. An empty string is sent as an empty string, so "" and
          // null end up as different stored values.
          if (t.FirstName == null)
          {
            FirstNameParam.Value = DBNull.Value;
          }
          else
          {
            FirstNameParam.Value = t.FirstName;
          }

          if (t.LastName == null)
          {
            LastNameParam.Value = DBNull.Value;
          }
          else
          {
            LastNameParam.Value = t.LastName;
          }

          if (t.Title == null)
          {
            TitleParam.Value = DBNull.Value;
          }
          else
          {
            TitleParam.Value = t.Title;
          }

          if (t.TitleOfCourtesy == null)
          {
            TitleOfCourtesyParam.Value = DBNull.Value;
          }
          else
          {
            TitleOfCourtesyParam.Value = t.TitleOfCourtesy;
          }

          if (!t.BirthDate.HasValue)
          {
            BirthDateParam.Value = DBNull.Value;
          }
          else
          {
            BirthDateParam.Value = t.BirthDate;
          }

          if (!t.HireDate.HasValue)
          {
            HireDateParam.Value = DBNull.Value;
          }
          else
          {
            HireDateParam.Value = t.HireDate;
          }

          if (t.Address == null)
          {
            AddressParam.Value = DBNull.Value;
          }
          else
          {
            AddressParam.Value = t.Address;
          }

          if (t.City == null)
          {
            CityParam.Value = DBNull.Value;
          }
          else
          {
            CityParam.Value = t.City;
          }

          if (t.Region == null)
          {
            RegionParam.Value = DBNull.Value;
          }
          else
          {
            RegionParam.Value = t.Region;
          }

          if (t.PostalCode == null)
          {
            PostalCodeParam.Value = DBNull.Value;
          }
          else
          {
            PostalCodeParam.Value = t.PostalCode;
          }

          if (t.Country == null)
          {
            CountryParam.Value = DBNull.Value;
          }
          else
          {
            CountryParam.Value = t.Country;
          }

          if (t.HomePhone == null)
          {
            HomePhoneParam.Value = DBNull.Value;
          }
          else
          {
            HomePhoneParam.Value = t.HomePhone;
          }

          if (t.Extension == null)
          {
            ExtensionParam.Value = DBNull.Value;
          }
          else
          {
            ExtensionParam.Value = t.Extension;
          }

          if (t.Photo == null)
          {
            PhotoParam.Value = DBNull.Value;
          }
          else
          {
            // Photo is passed as whatever object the property holds; the code does no conversion
            // apart from turning null into DBNull.
            PhotoParam.Value = t.Photo;
          }

          if (t.Notes == null)
          {
            NotesParam.Value = DBNull.Value;
          }
          else
          {
            NotesParam.Value = t.Notes;
          }

          if (!t.ReportsTo.HasValue)
          {
            ReportsToParam.Value = DBNull.Value;
          }
          else
          {
            ReportsToParam.Value = t.ReportsTo;
          }

          // ExecuteNonQuery returns the rows this statement changed. Adding it means the result
          // counts affected rows, not list elements.
          rowsAffected += cmd.ExecuteNonQuery();
        }
      }
      finally
      {
        // Closes and disposes the connection whether every insert succeeded or one threw partway
        // through the list.
        conn.Close();
        conn.Dispose();
      }

      return rowsAffected;
    }

    /// <summary>
    /// Inserts each Shipper as one row, including the caller-supplied ShipperID, and returns the
    /// summed rows affected. It has the same behavior as InsertEmployee: an empty list returns 0,
    /// and a failure partway keeps the earlier rows and propagates the exception.
    /// </summary>
    public int InsertShipper(IList<Shipper> objectList)
    {
      IDbCommand cmd = null;
      int rowsAffected = 0;
      IDbConnection conn = new OleDbConnection(ConnectionString);

      try
      {
        conn.Open();
        foreach (Shipper t in objectList)
        {
          cmd = conn.CreateCommand();
          // Placeholders in the order ShipperID, CompanyName, Phone. The three Add calls below
          // follow that order, which positional binding requires.
          cmd.CommandText = @"insert into Shippers(ShipperID,CompanyName,Phone) values (@ShipperID,@CompanyName,@Phone)";
          Console.WriteLine(@"Executing Query: {0}", cmd.CommandText);

          IDbDataParameter ShipperIDParam = cmd.CreateParameter();
          ShipperIDParam.ParameterName = @"@ShipperID";
          cmd.Parameters.Add(ShipperIDParam);

          IDbDataParameter CompanyNameParam = cmd.CreateParameter();
          CompanyNameParam.ParameterName = @"@CompanyName";
          cmd.Parameters.Add(CompanyNameParam);

          IDbDataParameter PhoneParam = cmd.CreateParameter();
          PhoneParam.ParameterName = @"@Phone";
          cmd.Parameters.Add(PhoneParam);
          if (!t.ShipperID.HasValue)
          {
            ShipperIDParam.Value = DBNull.Value;
          }
          else
          {
            ShipperIDParam.Value = t.ShipperID;
          }

          if (t.CompanyName == null)
          {
            CompanyNameParam.Value = DBNull.Value;
          }
          else
          {
            CompanyNameParam.Value = t.CompanyName;
          }

          if (t.Phone == null)
          {
            PhoneParam.Value = DBNull.Value;
          }
          else
          {
            PhoneParam.Value = t.Phone;
          }

          // Each successful insert normally adds one row, so for an all-successful list the return
          // value equals the element count.
          rowsAffected += cmd.ExecuteNonQuery();
        }
      }
      finally
      {
        conn.Close();
        conn.Dispose();
      }

      return rowsAffected;
    }

    /// <summary>
    /// For each element, overwrites four columns of the product whose ID equals the element's
    /// productID, and returns the summed rows affected. An element with a null productID matches
    /// nothing and adds 0, as does an ID with no row, so the result can be less than the list
    /// count. All four columns are always written, so a null property sets its column to NULL
    /// rather than leaving it unchanged.
    /// </summary>
    public int UpdateProductByID(IList<PartialProduct> objectList)
    {
      IDbCommand cmd = null;
      int rowsAffected = 0;
      IDbConnection conn = new OleDbConnection(ConnectionString);

      try
      {
        conn.Open();
        foreach (PartialProduct t in objectList)
        {
          cmd = conn.CreateCommand();
          // Four SET placeholders come first and @productID comes last in the Where clause. The
          // parameters below are added in exactly this order, because OLE DB binds by position.
          // Moving any Add call would assign the values to the wrong columns or to the filter.
          cmd.CommandText = @"update Products set QuantityPerUnit = @QuantityPerUnit,
UnitPrice = @UnitPrice,
UnitsInStock = @UnitsInStock,
UnitsOnOrder = @UnitsOnOrder
where Products.ProductID = @productID";
          Console.WriteLine(@"Executing Query: {0}", cmd.CommandText);

          IDbDataParameter QuantityPerUnitParam = cmd.CreateParameter();
          QuantityPerUnitParam.ParameterName = @"@QuantityPerUnit";
          cmd.Parameters.Add(QuantityPerUnitParam);

          IDbDataParameter UnitPriceParam = cmd.CreateParameter();
          UnitPriceParam.ParameterName = @"@UnitPrice";
          cmd.Parameters.Add(UnitPriceParam);

          IDbDataParameter UnitsInStockParam = cmd.CreateParameter();
          UnitsInStockParam.ParameterName = @"@UnitsInStock";
          cmd.Parameters.Add(UnitsInStockParam);

          IDbDataParameter UnitsOnOrderParam = cmd.CreateParameter();
          UnitsOnOrderParam.ParameterName = @"@UnitsOnOrder";
          cmd.Parameters.Add(UnitsOnOrderParam);

          // Added last to match the position of @productID at the end of the command text.
          IDbDataParameter productIDParam = cmd.CreateParameter();
          productIDParam.ParameterName = @"@productID";
          cmd.Parameters.Add(productIDParam);
          if (t.QuantityPerUnit == null)
          {
            QuantityPerUnitParam.Value = DBNull.Value;
          }
          else
          {
            QuantityPerUnitParam.Value = t.QuantityPerUnit;
          }

          if (!t.UnitPrice.HasValue)
          {
            UnitPriceParam.Value = DBNull.Value;
          }
          else
          {
            UnitPriceParam.Value = t.UnitPrice;
          }

          if (!t.UnitsInStock.HasValue)
          {
            UnitsInStockParam.Value = DBNull.Value;
          }
          else
          {
            UnitsInStockParam.Value = t.UnitsInStock;
          }

          if (!t.UnitsOnOrder.HasValue)
          {
            UnitsOnOrderParam.Value = DBNull.Value;
          }
          else
          {
            UnitsOnOrderParam.Value = t.UnitsOnOrder;
          }

          // The element's property is spelled productID, in lower case, and is read as it stands.
          // Null becomes DBNull, so the Where test is never true for that element.
          if (!t.productID.HasValue)
          {
            productIDParam.Value = DBNull.Value;
          }
          else
          {
            productIDParam.Value = t.productID;
          }

          // Adds 0 for an element whose ID matches no product, and 1 for a single-row match.
          rowsAffected += cmd.ExecuteNonQuery();
        }
      }
      finally
      {
        conn.Close();
        conn.Dispose();
      }

      return rowsAffected;
    }

    /// <summary>
    /// Returns one object per order line, combined with its product, category and supplier rows
    /// through three inner joins. Any line whose product, category or supplier row is missing is
    /// left out. An empty result yields an empty list.
    /// </summary>
    public IList<ProductSuppliers> GetProductSuppliers()
    {
      IDbCommand cmd;
      IDataReader rdr = null;
      List<ProductSuppliers> list = new List<ProductSuppliers>();
      IDbConnection conn = new OleDbConnection(ConnectionString);

      try
      {
        conn.Open();
        cmd = conn.CreateCommand();
        // Select * returns every column of all four tables. The mapping below reads only the
        // columns it needs, by name, and ignores the rest. ProductID, CategoryID and SupplierID
        // each appear in two joined tables, and UnitPrice in Products and [Order Details], so
        // these are read further down by table-qualified name.
        cmd.CommandText = @"Select *
From ((Products Inner Join
      [Order Details] On Products.ProductID = [Order Details].ProductID)
    Inner Join
    Categories On Categories.CategoryID = Products.CategoryID) Inner Join
  Suppliers On Suppliers.SupplierID = Products.SupplierID";

        Console.WriteLine(@"Executing Query: {0}", cmd.CommandText);
        rdr = cmd.ExecuteReader();
        while (rdr.Read())
        {
          ProductSuppliers t = new ProductSuppliers();

          if (!rdr["ProductName"].Equals(DBNull.Value))
          {
            t.ProductName = (string)(rdr["ProductName"]);
          }
          else
          {
            t.ProductName = null;
          }

          if (!rdr["QuantityPerUnit"].Equals(DBNull.Value))
          {
            t.QuantityPerUnit = (string)(rdr["QuantityPerUnit"]);
          }
          else
          {
            t.QuantityPerUnit = null;
          }

          if (!rdr["UnitsInStock"].Equals(DBNull.Value))
          {
            t.UnitsInStock = (System.Int16)(rdr["UnitsInStock"]);
          }
          else
          {
            t.UnitsInStock = null;
          }

          if (!rdr["UnitsOnOrder"].Equals(DBNull.Value))
          {
            t.UnitsOnOrder = (System.Int16)(rdr["UnitsOnOrder"]);
          }
          else
          {
            t.UnitsOnOrder = null;
          }

          if (!rdr["ReorderLevel"].Equals(DBNull.Value))
          {
            t.ReorderLevel = (System.Int16)(rdr["ReorderLevel"]);
          }
          else
          {
            t.ReorderLevel = null;
          }

          if (!rdr["Discontinued"].Equals(DBNull.Value))
          {
            // Discontinued is unboxed as Boolean, so the provider must return it as a bool.
            t.Discontinued = (System.Boolean)(rdr["Discontinued"]);
          }
          else
          {
            t.Discontinued = null;
          }

          if (!rdr["OrderID"].Equals(DBNull.Value))
          {
            t.OrderID = (System.Int32)(rdr["OrderID"]);
          }
          else
          {
            t.OrderID = null;
          }

          if (!rdr["Quantity"].Equals(DBNull.Value))
          {
            t.Quantity = (System.Int16)(rdr["Quantity"]);
          }
          else
          {
            t.Quantity = null;
          }

          if (!rdr["Discount"].Equals(DBNull.Value))
          {
            t.Discount = (System.Single)(rdr["Discount"]);
          }
          else
          {
            t.Discount = null;
          }

          if (!rdr["CategoryName"].Equals(DBNull.Value))
          {
            t.CategoryName = (string)(rdr["CategoryName"]);
          }
          else
          {
            t.CategoryName = null;
          }

          if (!rdr["Description"].Equals(DBNull.Value))
          {
            t.Description = (string)(rdr["Description"]);
          }
          else
          {
            t.Description = null;
          }

          if (!rdr["Picture"].Equals(DBNull.Value))
          {
            // The binary Picture column must come back as a byte array for this cast to succeed.
            t.Picture = (byte[])(rdr["Picture"]);
          }
          else
          {
            t.Picture = null;
          }

          if (!rdr["CompanyName"].Equals(DBNull.Value))
          {
            t.CompanyName = (string)(rdr["CompanyName"]);
          }
          else
          {
            t.CompanyName = null;
          }

          if (!rdr["ContactName"].Equals(DBNull.Value))
          {
            t.ContactName = (string)(rdr["ContactName"]);
          }
          else
          {
            t.ContactName = null;
          }

          if (!rdr["ContactTitle"].Equals(DBNull.Value))
          {
            t.ContactTitle = (string)(rdr["ContactTitle"]);
          }
          else
          {
            t.ContactTitle = null;
          }

          if (!rdr["Address"].Equals(DBNull.Value))
          {
            t.Address = (string)(rdr["Address"]);
          }
          else
          {
            t.Address = null;
          }

          if (!rdr["City"].Equals(DBNull.Value))
          {
            t.City = (string)(rdr["City"]);
          }
          else
          {
            t.City = null;
          }

          if (!rdr["Region"].Equals(DBNull.Value))
          {
            t.Region = (string)(rdr["Region"]);
          }
          else
          {
            t.Region = null;
          }

          if (!rdr["PostalCode"].Equals(DBNull.Value))
          {
            t.PostalCode = (string)(rdr["PostalCode"]);
          }
          else
          {
            t.PostalCode = null;
          }

          if (!rdr["Country"].Equals(DBNull.Value))
          {
            t.Country = (string)(rdr["Country"]);
          }
          else
          {
            t.Country = null;
          }

          if (!rdr["Phone"].Equals(DBNull.Value))
          {
            t.Phone = (string)(rdr["Phone"]);
          }
          else
          {
            t.Phone = null;
          }

          if (!rdr["Fax"].Equals(DBNull.Value))
          {
            t.Fax = (string)(rdr["Fax"]);
          }
          else
          {
            t.Fax = null;
          }

          if (!rdr["HomePage"].Equals(DBNull.Value))
          {
            t.HomePage = (string)(rdr["HomePage"]);
          }
          else
          {
            t.HomePage = null;
          }

          // The join conditions make paired key columns equal on every row: OrderDetailsProductID
          // equals ProductsProductID, ProductsCategoryID equals CategoriesCategoryID, and
          // ProductsSupplierID equals SuppliersSupplierID. Both members of each pair are still
          // mapped separately.
          if (!rdr["Order Details.ProductID"].Equals(DBNull.Value))
          {
            t.OrderDetailsProductID = (System.Int32)(rdr["Order Details.ProductID"]);
          }
          else
          {
            t.OrderDetailsProductID = null;
          }

          // The order-line price and the product's list price are kept apart by their qualified
          // names; plain "UnitPrice" would not say which one is meant.
          if (!rdr["Order Details.UnitPrice"].Equals(DBNull.Value))
          {
            t.OrderDetailsUnitPrice = (System.Decimal)(rdr["Order Details.UnitPrice"]);
          }
          else
          {
            t.OrderDetailsUnitPrice = null;
          }

          if (!rdr["Products.CategoryID"].Equals(DBNull.Value))
          {
            t.ProductsCategoryID = (System.Int32)(rdr["Products.CategoryID"]);
          }
          else
          {
            t.ProductsCategoryID = null;
          }

          if (!rdr["Products.ProductID"].Equals(DBNull.Value))
          {
            t.ProductsProductID = (System.Int32)(rdr["Products.ProductID"]);
          }
          else
          {
            t.ProductsProductID = null;
          }

          if (!rdr["Products.SupplierID"].Equals(DBNull.Value))
          {
            t.ProductsSupplierID = (System.Int32)(rdr["Products.SupplierID"]);
          }
          else
          {
            t.ProductsSupplierID = null;
          }

          if (!rdr["Products.UnitPrice"].Equals(DBNull.Value))
          {
            t.ProductsUnitPrice = (System.Decimal)(rdr["Products.UnitPrice"]);
          }
          else
          {
            t.ProductsUnitPrice = null;
          }

          if (!rdr["Suppliers.SupplierID"].Equals(DBNull.Value))
          {
            t.SuppliersSupplierID = (System.Int32)(rdr["Suppliers.SupplierID"]);
          }
          else
          {
            t.SuppliersSupplierID = null;
          }

          if (!rdr["Categories.CategoryID"].Equals(DBNull.Value))
          {
            t.CategoriesCategoryID = (System.Int32)(rdr["Categories.CategoryID"]);
          }
          else
          {
            t.CategoriesCategoryID = null;
          }

          // One entry per joined row, so a product on many orders appears once per order line,
          // with its category and supplier columns repeated.
          list.Add(t);
        }
      }
      finally
      {
        conn.Close();
        conn.Dispose();
      }

      return list;
    }

    /// <summary>
    /// Deletes the employee whose ID equals each element's id, and returns the summed rows deleted.
    /// A null id becomes DBNull and deletes nothing. Duplicates count only once: for ids 5 and 5,
    /// the first statement removes the row, the second finds none, and the result is 1. Statements
    /// run without a transaction, so deletes completed before a failure remain.
    /// </summary>
    public int DeleteEmployee(IList<EmployeeID> objectList)
    {
      IDbCommand cmd = null;
      int rowsAffected = 0;
      IDbConnection conn = new OleDbConnection(ConnectionString);

      try
      {
        conn.Open();
        foreach (EmployeeID t in objectList)
        {
          cmd = conn.CreateCommand();
          // A single @id placeholder, so exactly one parameter is bound per statement.
          cmd.CommandText = @"Delete from Employees
Where Employees.EmployeeID = @id";
          Console.WriteLine(@"Executing Query: {0}", cmd.CommandText);

          IDbDataParameter idParam = cmd.CreateParameter();
          idParam.ParameterName = @"@id";
          cmd.Parameters.Add(idParam);
          if (!t.id.HasValue)
          {
            idParam.Value = DBNull.Value;
          }
          else
          {
            // The nullable id is boxed as its underlying value and compared with
            // Employees.EmployeeID.
            idParam.Value = t.id;
          }

          // Adds 0 when no employee has the given id, so the total shows how many list entries
          // actually matched a row.
          rowsAffected += cmd.ExecuteNonQuery();
        }
      }
      finally
      {
        conn.Close();
        conn.Dispose();
      }

      return rowsAffected;
    }
    #endregion
  }
}
