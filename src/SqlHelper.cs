using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Wraps one SQLite connection plus the last command and reader it created; each query replaces
/// those fields, so only the most recent reader is kept for SqliteDataToList and
/// CloseSqlConnection.
/// </summary>
public class SqlHelper
{
    private SqliteConnection dbConnection;
    private SqliteCommand dbCommand;
    private SqliteDataReader dbReader;

    public SqlHelper(string conStr)
    {

        OpenSQLite(conStr);

    }

    /// <summary>
    /// connect to SQLite
    /// </summary>
    /// 
    public void OpenSQLite(string conStr)
    {
        // A failed open is only logged, so dbConnection may be unusable afterwards and the first
        // query will throw instead of this constructor.
        try
        {
            dbConnection = new SqliteConnection(conStr);
            dbConnection.Open();
            Debug.Log("Connect successful!");
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Create a table, name, column array, column type array
    /// </summary>
    /// <param name="tabName">table name</param>
    /// <param name="col">column name array</param>
    /// <param name="colType">column type array</param>
    /// <returns></returns>
    public SqliteDataReader CreateTable(string tabName, string[] col, string[] colType)
    {

        // make sure col and colType is the same langth
        if (col.Length != colType.Length)
        {
            // Checked first so the loop below can index colType with the same i as col.
            throw new SqliteException("columns.Length != colType.Length");
        }

        // Create table if table not exit
        // CREATE TABLE MyTable1 (ID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,item TEXT ,quantity INTEGER)
        string query;
        // Names and types are pasted into the SQL text as given, so callers must pass valid
        // identifiers and type strings; col must hold at least one entry or col[0] throws.
        query = "CREATE TABLE if not exists  " + tabName + " (" + col[0] + " " + colType[0];

        // Starts at 1 because the first column was added without a leading comma; e.g. ["id","n"]
        // with ["INTEGER","TEXT"] gives "(id INTEGER, n TEXT)".
        for (int i = 1; i < col.Length; ++i)
        {
            query += ", " + col[i] + " " + colType[i];
        }
        query += ")";

        return ExecuteQuery(query);
    }

    /// <summary>
    /// close the connection Db
    /// </summary>
    public void CloseSqlConnection()
    {
        // Command and reader are disposed before the connection is closed, and every field is
        // nulled so a second call does nothing but log.
        if (dbCommand != null)
        {
            dbCommand.Dispose();
        }
        dbCommand = null;
        if (dbReader != null)
        {
            dbReader.Dispose();
        }
        dbReader = null;
        if (dbConnection != null)
        {
            dbConnection.Close();
        }
        dbConnection = null;
        UnityEngine.Debug.Log("Disconnected from db.");
    }

    /// <summary>
    /// Execute Querry
    /// </summary>
    /// <param name="sqlQuery"> Sql language</param>
    /// <returns></returns>
    public SqliteDataReader ExecuteQuery(string sqlQuery)
    {

        // The previous command and reader are disposed before being replaced; the returned reader
        // is the same object SqliteDataToList reads from.
        dbReader?.Dispose();
        dbCommand?.Dispose();
        dbCommand = dbConnection.CreateCommand();
        dbCommand.CommandText = sqlQuery;
        dbReader = dbCommand.ExecuteReader();

        return dbReader;
    }

    /// <summary>
    /// insert into, name, values array
    /// </summary>
    /// <param name="tableName"> table name </param>
    /// <param name="values"> Column<br/><br/>
    /// object[] {“abc”, 2.3, 4.5f, "3" ...}
    /// </param>
    /// <returns></returns>
    public SqliteDataReader InsertInto(string tableName, object[] values)
    {
        return InsertInto(tableName, objsToStrings(values));
    }

    /// <summary>
    /// insert into, name, values array
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="values"></param>
    /// <returns></returns>
    public SqliteDataReader InsertInto(string tableName, string[] values)
    {
        // insert into table_name values (value1, value2....)
        string query;
        // Values go in verbatim, so strings must already be quoted; the object[] overload does
        // that via objsToStrings. An empty array throws on values[0].
        query = "INSERT INTO " + tableName + " VALUES (" + values[0];
        for (int i = 1; i < values.Length; ++i)
        {
            query += ", " + values[i];
        }
        query += ")";
        return ExecuteQuery(query);
    }

    /// <summary>
    ///  Read full table
    /// </summary>
    /// <param name="tableName"></param>
    /// <returns></returns>
    public SqliteDataReader ReadFullTable(string tableName)
    {
        string query;
        query = "SELECT * FROM " + tableName;
        return ExecuteQuery(query);

    }

    /// <summary>
    /// Read a specific (by key-value) data
    /// </summary>
    /// <param name="tableName">table name</param>
    /// <param name="selectkey"> g. name</param>
    /// <param name="selectvalue"> g. Punch</param>
    /// <returns></returns>
    public SqliteDataReader ReadSpecificData(string tableName, string selectkey, string selectvalue)
    {
        // select * from table_name where key = value
        string query;
        // Both key and value are inserted as raw SQL text, so a text value must arrive already
        // wrapped in single quotes.
        query = "SELECT * FROM " + tableName + " where " + selectkey + " = " + selectvalue + " ";

        return ExecuteQuery(query);
    }

    ///<summary>
    /// Read the SQLite database data as a list.
    ///</summary>
    /// <returns>
    /// One dictionary per row; a NULL column gives null.
    /// </returns>
    public List<Dictionary<string, object>> SqliteDataToList()
    {
        List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
        List<string> nameList = new List<string>();
        // Reads whatever dbReader the last ExecuteQuery left, so the matching Read or Select call
        // must come right before this one.
        while (dbReader.Read())
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            for (int i = 0; i < dbReader.FieldCount; ++i)
            {
                var name_ = dbReader.GetName(i);
                var type_ = dbReader.GetFieldType(i);
                if (dbReader.IsDBNull(i))
                {
                    dict.Add(name_, null);
                    continue;
                }

                if (type_ == typeof(string))
                {
                    dict.Add(name_, dbReader.GetString(i));
                }
                else if (type_ == typeof(int))
                {
                    dict.Add(name_, dbReader.GetInt32(i));
                }
                else if (type_ == typeof(bool))
                {
                    dict.Add(name_, (bool)dbReader.GetValue(i));
                }
                else if (type_ == typeof(byte))
                {

                    dict.Add(name_, dbReader.GetByte(i));
                }
                else if (type_ == typeof(byte[]))
                {
                    // A null buffer asks for the blob's length.
                    byte[] reads = new byte[dbReader.GetBytes(i, 0, null, 0, 0)];
                    dbReader.GetBytes(i, 0, reads, 0, reads.Length);
                    dict.Add(name_, reads);
                }
                else if (type_ == typeof(decimal))
                {
                    dict.Add(name_, dbReader.GetDecimal(i));
                }
                else if (type_ == typeof(DateTime))
                {
                    DateTime date = dbReader.GetDateTime(i);
                    dict.Add(name_, date);
                }
                else
                {
                    dict.Add(name_, dbReader.GetValue(i));
                }


            }
            rows.Add(dict);
        }

        return rows;
    }

    /// <summary>
    /// Update into specific value 
    /// </summary>
    /// <param name="tableName"> table name</param>
    /// <param name="cols"> update colum name</param>
    /// <param name="colsvalues"> update colum vlaues</param>
    /// <param name="selectkey"> seach colum name</param>
    /// <param name="selectvalue"> seach colum values</param>
    /// <returns></returns>
    public SqliteDataReader UpdateInto(string tableName, string[] cols, object[] colsvalues, string selectkey, object selectvalue)
    {
        // Only a string key gets quoted, with each ' doubled, so O'Neil becomes 'O''Neil'; numbers
        // and other types pass through ToString().
        if (selectvalue is string)
        {

            return UpdateInto(tableName, cols, objsToStrings(colsvalues), selectkey, ("'" + selectvalue.ToString().Replace("'", "''") + "'"));

        }
        else
        {
            return UpdateInto(tableName, cols, objsToStrings(colsvalues), selectkey, selectvalue.ToString());
        }
    }


    /// <summary>
    /// update into...set
    /// set col = newValue
    /// where key = selectvalue
    /// update table_name set columns[0] = colsValues[0] where selectkey = selectValue
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="cols"> ["name", "score"]</param>
    /// <param name="colsvalues"> ["myName", 60] </param>
    /// <param name="selectkey"> [name]</param>
    /// <param name="selectvalue">["myName"]</param>
    /// <returns></returns>
    public SqliteDataReader UpdateInto(string tableName, string[] cols, string[] colsvalues, string selectkey, string selectvalue)
    {
        // update table_name set columns[0] = colsValues[0], columns[1] = colsValuse[1] where selectkey = selectValue
        string query;
        // Pairs cols[i] with colsvalues[i] and loops on the values length, so cols must be at
        // least as long as colsvalues.
        query = "UPDATE " + tableName + " SET " + cols[0] + " = " + colsvalues[0];
        for (int i = 1; i < colsvalues.Length; ++i)
        {
            query += ", " + cols[i] + " =" + colsvalues[i];
        }
        query += " WHERE " + selectkey + " = " + selectvalue + " ";
        return ExecuteQuery(query);

    }

    /// <summary>
    /// Quotes strings and doubles embedded single quotes so they become SQL literals; other values
    /// use ToString(), so a null element throws.
    /// </summary>
    private string[] objsToStrings(object[] values)
    {
        List<string> rs = new List<string>();
        for (int i = 0; i < values.Length; i++)
        {
            var value = values[i];
            if (value is string)
            {
                rs.Add("'" + value.ToString().Replace("'", "''") + "'");
            }
            else
            {
                rs.Add(value.ToString());
            }
        }
        return rs.ToArray<string>();
    }

    /// <summary>
    /// Delete specific, value is for and
    /// </summary>
    /// <param name="tableName"> table name</param>
    /// <param name="cols"> columns</param>
    /// <param name="colsvalues"> values</param>
    /// <returns></returns>
    public SqliteDataReader Delete(string tableName, string[] cols, object[] colsvalues)
    {
        return Delete(tableName, cols, objsToStrings(colsvalues));
    }
    /// <summary>
    /// Delete specific value
    /// </summary>
    /// <param name="tableName"> table name</param>
    /// <param name="cols"> colums</param>
    /// <param name="colsvalues"> values</param>
    /// <returns></returns>
    public SqliteDataReader Delete(string tableName, string[] cols, string[] colsvalues)
    {
        // if you want to delete a row
        // delete from table_name where columns[0] = colsvalues[0]
        string query;
        // Extra conditions are joined with AND, so only a row matching every column and value pair
        // is deleted.
        query = "DELETE FROM " + tableName + " WHERE " + cols[0] + " = " + colsvalues[0];
        for (int i = 1; i < colsvalues.Length; ++i)
        {
            query += " and " + cols[i] + " = " + colsvalues[i];
        }

        return ExecuteQuery(query);
    }



    /// <summary>
    /// Insert into specific
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="cols"></param>
    /// <param name="values"></param>
    /// <returns></returns>
    public SqliteDataReader InsertIntoSpecific(string tableName, string[] cols, object[] values)
    {

        return InsertIntoSpecific(tableName, cols, objsToStrings(values));
    }

    /// <summary>
    /// put some value in certain columns of table insert into table_name (col[0] , col[1]) values (value[0] , value[1] )
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="cols">Lenth = 2, ["name", "score"]</param>
    /// <param name="values">Lenth = 2, ["myname", 90] </param>
    /// <returns></returns>
    public SqliteDataReader InsertIntoSpecific(string tableName, string[] cols, string[] values)
    {
        // make sure cols length and values length is the same
        if (cols.Length != values.Length)
        {
            throw new SqliteException("columns.Length != values.Length");
        }

        //insert into table_name (coloumn1 , coloumn2.....) values (value1, value2...)
        string query;
        // Cols and values must be non-empty and of equal length, as checked above; the column list
        // and the value list are built in the same order.
        query = "INSERT INTO " + tableName + "(" + cols[0];
        for (int i = 1; i < cols.Length; ++i)
        {
            query += ", " + cols[i];
        }
        query += ") VALUES (" + values[0];
        for (int i = 1; i < values.Length; ++i)
        {
            query += ", " + values[i];
        }
        query += ")";

        return ExecuteQuery(query);
    }

    /// <summary>
    /// exit item in the table
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="itemName"></param>
    /// <param name="itemValue"></param>
    /// <returns></returns>
    public bool ExitItem(string tableName, string itemName, string itemValue)
    {
        bool rs = false;
        // Scans every row of the table and compares values as strings, so 5 matches "5" whatever
        // the column type; the break only leaves the column loop, not the row loop.
        dbReader = ReadFullTable(tableName);
        while (dbReader.Read())
        {
            for (int i = 0; i < dbReader.FieldCount; ++i)
            {
                if (dbReader.GetName(i) == itemName)
                {
                    if (dbReader.GetValue(i).ToString() == itemValue)
                    {
                        rs = true;
                        break;

                    }

                }


            }


        }
        return rs;
    }


}
