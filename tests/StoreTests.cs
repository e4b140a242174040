/*
 * Checks the settings store utilsDB against the shared tsmi.db copy, and the SqlHelper statement
 * builder against a fresh in-memory SQLite database. Keys written here persist in the shared
 * database for the rest of the run. For that reason the scene-progress test restores the row it
 * changes in a finally block, leaving the values the scene picker tests read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;
using Xunit;

public class StoreTests
{
    [Fact]
    public void SettingsStoreKeepsTypedValuesWithDefaults()
    {
        // A get on a missing key stores its default, so the second get with default 8 still
        // returns 7.
        Assert.Equal(7, utilsDB.getDBIntDataByKey("test_int", 7));
        Assert.Equal(7, utilsDB.getDBIntDataByKey("test_int", 8));
        Assert.True(utilsDB.setDBIntDataByKey("test_int", 9));
        Assert.Equal(9, utilsDB.getDBIntDataByKey("test_int", 8));

        Assert.True(utilsDB.getDBBoolDataByKey("test_bool", true));
        Assert.True(utilsDB.setDBBoolDataByKey("test_bool", false));
        Assert.False(utilsDB.getDBBoolDataByKey("test_bool", true));

        // A default containing an apostrophe comes back unchanged, so string values are quoted
        // correctly when stored.
        Assert.Equal("it's", utilsDB.getDBStringDataByKey("test_str", "it's"));
        Assert.True(utilsDB.setDBStringDataByKey("test_str", "b"));
        Assert.Equal("b", utilsDB.getDBStringDataByKey("test_str", "x"));

        Assert.Equal("{}", utilsDB.getDBJsonDataByKey("test_json", "{}"));
        Assert.True(utilsDB.setDBJsonDataByKey("test_json", "{\"a\":[1,2]}"));
        Assert.Equal("{\"a\":[1,2]}", utilsDB.getDBJsonDataByKey("test_json", "{}"));

        // A key stored under another type gives the default on get and false on set.
        Assert.False(utilsDB.getDBBoolDataByKey("test_int", false));
        Assert.False(utilsDB.setDBBoolDataByKey("test_int", true));
        // The refused bool set leaves the stored int untouched.
        Assert.Equal(9, utilsDB.getDBIntDataByKey("test_int", 0));
    }

    [Fact]
    public void SceneProgressIsGroupedWithItsFlagsAndUpdatesAreReadBack()
    {
        List<ScenePageCellGroupItemData> groups = utilsDB.getScenePageCellGroupDataByDB();
        // Groups come back in stored order with their cells. The third group has no cells, and the
        // picker marks that row with its end image.
        Assert.Equal(new[] { "Relax Your Mind", "Deep Sea", "Coming Soon" }, groups.Select(g => g.name));
        Assert.Equal(new[] { "Forest", "Lake", "Mountain" }, groups[0].datas.Select(d => d.name));
        Assert.Equal(new[] { true, false, false }, groups[0].datas.Select(d => d.isSelect));
        Assert.Equal(new[] { false, false, true }, groups[0].datas.Select(d => d.isLock));
        Assert.Empty(groups[2].datas);

        ScenePageCellItemData selected = utilsDB.getNowSelectScenePageItem();
        // The selected item comes back as Forest, with group id 1 and its progress at its maximum
        // of 12.
        Assert.Equal((1, "Forest", 12, 12, true), (selected.gid, selected.name, selected.jindu, selected.jindumax, selected.isSelect));

        ScenePageCellItemData lake = groups[0].datas[1];
        try
        {
            lake.jindu = 6;
            lake.isLock = true;
            // Updating by an id with no row returns false instead of throwing.
            Assert.True(utilsDB.updateScenPageItemByDB(2, lake));
            Assert.False(utilsDB.updateScenPageItemByDB(99, lake));
            ScenePageCellItemData read = utilsDB.getScenePageCellGroupDataByDB()[0].datas[1];
            Assert.Equal((6, true), (read.jindu, read.isLock));
        }
        finally
        {
            // Restores the second cell to progress 5 and unlocked, the state the scene picker
            // tests expect.
            lake.jindu = 5;
            lake.isLock = false;
            utilsDB.updateScenPageItemByDB(2, lake);
        }
    }

    [Fact]
    public void SqlHelperBuildsItsStatements()
    {
        var db = new SqlHelper("data source=:memory:");
        db.CreateTable("items", new[] { "id", "name", "score" }, new[] { "integer", "text", "integer" });
        // A value with an apostrophe inserts intact, and InsertIntoSpecific leaves score NULL for
        // the second row.
        db.InsertInto("items", new object[] { 1, "O'Neil", 10 });
        db.InsertIntoSpecific("items", new[] { "id", "name" }, new object[] { 2, "b" });
        db.InsertInto("items", new object[] { 3, "c", 30 });

        db.ReadFullTable("items");
        Assert.Null(db.SqliteDataToList()[1]["score"]);  // row 2's score is NULL
        // ReadSpecificData takes the value as a ready SQL literal, already quoted and with the
        // apostrophe doubled. The integer score comes back as long.
        db.ReadSpecificData("items", "name", "'O''Neil'");
        Assert.Equal(10L, db.SqliteDataToList().Single()["score"]);

        // UpdateInto is given the value unescaped and still matches the row. ExitItem reports
        // whether any row has that column value.
        db.UpdateInto("items", new[] { "score" }, new object[] { 11 }, "name", "O'Neil");
        Assert.True(db.ExitItem("items", "score", "11"));
        Assert.False(db.ExitItem("items", "score", "10"));

        // Only rows that match every pair are deleted.
        db.Delete("items", new[] { "id", "name" }, new object[] { 1, "c" });
        Assert.True(db.ExitItem("items", "id", "1"));
        db.Delete("items", new[] { "id", "name" }, new object[] { 1, "O'Neil" });
        Assert.False(db.ExitItem("items", "id", "1"));
        Assert.True(db.ExitItem("items", "id", "3"));

        // Column and value arrays of different lengths make SQLite reject the statement with
        // SqliteException.
        Assert.Throws<SqliteException>(() => db.CreateTable("t", new[] { "a" }, new[] { "text", "text" }));
        Assert.Throws<SqliteException>(() => db.InsertIntoSpecific("items", new[] { "id" }, new object[] { 1, 2 }));
        db.CloseSqlConnection();
    }

    [Fact]
    public void SqliteDataToListReadsEachColumnType()
    {
        var db = new SqlHelper("data source=:memory:");
        // SqliteDataToList maps each declared type to its own .NET type: int to int, integer to
        // long, boolean to bool, tinyint to byte, blob to a byte array, decimal to decimal and
        // datetime to DateTime.
        db.CreateTable("types", new[] { "s", "i", "n", "b", "t", "bl", "d", "dt" },
            new[] { "text", "int", "integer", "boolean", "tinyint", "blob", "decimal", "datetime" });
        db.ExecuteQuery("INSERT INTO types VALUES ('x', 5, 6, 1, 7, x'0102', 1.5, '2024-01-02 03:04:05')");
        db.ReadFullTable("types");
        Dictionary<string, object> row = db.SqliteDataToList().Single();
        Assert.Equal("x", row["s"]);
        Assert.Equal(5, row["i"]);
        Assert.Equal(6L, row["n"]);
        Assert.Equal(true, row["b"]);
        Assert.Equal((byte)7, row["t"]);
        Assert.Equal(new byte[] { 1, 2 }, row["bl"]);
        Assert.Equal(1.5m, row["d"]);
        Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), row["dt"]);
    }
}
