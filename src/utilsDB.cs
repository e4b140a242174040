/*
 * Stores settings and scene-list state in a database file through SqlHelper. The static
 * constructor opens "tsmi.db" and creates two tables before any other member runs. The first,
 * hashkvs, is a key/value store that keeps every value as text with a type tag; the second,
 * scene_info_items, holds one row per scene entry. The typed get/set wrappers all go through two
 * generic helpers that look a key up, check its type tag and then read, update or insert the row.
 * The scene methods group rows into ScenePageCellGroupItemData, update a row's lock, selection and
 * progress, and find the selected entry.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class utilsDB
{
    private static SqlHelper db = null;

    /// <summary>
    /// A static constructor runs once, before the first use of any utilsDB member, so every public
    /// method can rely on db and both tables.
    /// </summary>
    static utilsDB()
    {
        db = new SqlHelper("data source=tsmi.db");
        initTableHashKVS();
        initTableSceneNames();
    }

    private static void initTableHashKVS()
    {
        string[] key = new[] { "key", "value", "type" };
        string[] type = new[]
        {
            "text",
            "text",
            "text"
        };
        db.CreateTable("hashkvs", key, type);
    }


    private static void initTableSceneNames()
    {
        string[] key = new[]
        {
            "id",
            "gtitle",
            "name",
            "img",
            "is_lock",
            "is_select",
            "progress",
            "rogress_max"
        };
        string[] type = new[]
        {
            "integer",
            "text",
            "text",
            "text",
            "boolean",
            "boolean",
            "integer",
            "integer"
        };
        db.CreateTable("scene_info_items", key, type);
    }

    private static string getDBValueDataByKey<T>(string key, string equalsType, T defvalue)
    {
        // Single quotes in the key are doubled and the whole key is quoted, so it's is matched as
        // 'it''s'.
        db.ReadSpecificData("hashkvs", "key", $"'{key?.Replace("'", "''")}'");
        List<Dictionary<string, object>> list = db.SqliteDataToList();
        // Exactly one row counts as a hit. Any other count stores the default under this type and
        // returns it, so the first read of a key also creates it.
        if (list.Count == 1)
        {
            // A row stored under another type is left as it is; the caller gets
            // defvalue.ToString() and an error is logged.
            if (!list[0]["type"].Equals(equalsType))
            {
                Debug.LogError($"对应key{key}的类型错误");
                return defvalue.ToString();
            }
            return list[0]["value"].ToString();
        }
        object[] data = new object[3]
        {
            key,
            defvalue.ToString(),
            equalsType
        };
        db.InsertInto("hashkvs", data);
        return defvalue.ToString();
    }

    private static bool setDBValueDataByKey<T>(string key, string equalsType, T value)
    {
        db.ReadSpecificData("hashkvs", "key", $"'{key?.Replace("'", "''")}'");
        List<Dictionary<string, object>> list = db.SqliteDataToList();
        // When the key exists under another type, nothing is written and false is returned;
        // otherwise the value is updated or inserted and true is returned.
        if (list.Count == 1)
        {
            if (!list[0]["type"].Equals(equalsType))
            {
                return false;
            }
            string[] column = new string[1] { "value" };
            // Values are stored through ToString, so a bool becomes "True" or "False", which
            // bool.Parse reads back since it ignores case.
            object[] values = new object[1] { value.ToString() };
            db.UpdateInto("hashkvs", column, values, "key", key);
        }
        else
        {
            object[] data = new object[3]
            {
                key,
                value.ToString(),
                equalsType
            };
            
            db.InsertInto("hashkvs", data);
        }
        return true;
    }

    public static int getDBIntDataByKey(string key, int defvalue = 0)
    {
        // int.Parse throws FormatException if the stored text is not an integer.
        return int.Parse(getDBValueDataByKey(key, "int", defvalue));
    }

    public static bool setDBIntDataByKey(string key, int value)
    {
        return setDBValueDataByKey(key, "int", value);
    }

    public static bool setDBBoolDataByKey(string key, bool value)
    {
        return setDBValueDataByKey(key, "bool", value);
    }
    
    public static bool getDBBoolDataByKey(string key, bool defvalue = false)
    {
        return bool.Parse(getDBValueDataByKey(key, "bool", defvalue).ToSafeString());
    }

    public static string getDBStringDataByKey(string key, string defvalue)
    {
        return getDBValueDataByKey(key, "string", defvalue);
    }

    public static bool setDBStringDataByKey(string key, string value)
    {
        return setDBValueDataByKey(key, "string", value);
    }

    public static string getDBJsonDataByKey(string key, string defvalue)
    {
        return getDBValueDataByKey(key, "json", defvalue);
    }

    public static bool setDBJsonDataByKey(string key, string value)
    {
        return setDBValueDataByKey(key, "json", value);
    }


    public static List<ScenePageCellGroupItemData> getScenePageCellGroupDataByDB()
    {
        List<ScenePageCellGroupItemData> rets = new List<ScenePageCellGroupItemData>();
        
        db.ReadFullTable("scene_info_items");
        List<Dictionary<string, object>> list = db.SqliteDataToList();

        // Maps each gtitle to its group's index in rets, so groups keep the order of their first
        // row: rows with gtitle A, B, A give [A with two items, B with one].
        Dictionary<string, int> keyGTitleToGTitelItemIdx = new Dictionary<string, int>();
        
        
        foreach (Dictionary<string,object> l in list)
        {
            string gtitle = l["gtitle"].ToString();
            int gtitelIdx = 0;
            if (!keyGTitleToGTitelItemIdx.ContainsKey(gtitle))
            {
                gtitelIdx = rets.Count;
                keyGTitleToGTitelItemIdx.Add(gtitle,rets.Count);
                ScenePageCellGroupItemData group = new ScenePageCellGroupItemData();
                group.name = gtitle;
                rets.Add(group);
            }
            else
            {
                gtitelIdx = keyGTitleToGTitelItemIdx[gtitle];
            }

            int gid = int.Parse(l["id"].ToSafeString());
            int jindu = int.Parse(l["progress"].ToSafeString());
            int jinduMax = int.Parse(l["rogress_max"].ToSafeString());
            string imgPath = l["img"].ToSafeString();
            string name = l["name"].ToSafeString();
            // The provider gives the boolean columns as bool.
            bool isLock = (bool)l["is_lock"];
            bool isSelect = (bool)l["is_select"];
            
            rets[gtitelIdx].addItem(gid,imgPath,name,isLock,isSelect,jindu,jinduMax);
        }
        // A group built from "Coming Soon" is always appended last, so the list has at least one
        // entry even when the table is empty.
        rets.Add(new ScenePageCellGroupItemData("Coming Soon"));
        return rets;
    }

    public static bool updateScenPageItemByDB(int gid, ScenePageCellItemData item)
    {
        db.ReadSpecificData("scene_info_items","id",gid.ToString());
        List<Dictionary<string, object>> list = db.SqliteDataToList();
        // No match or duplicate ids leave the table unchanged and return false.
        if (list.Count != 1)
            return false;

        string[] columns = new[]
        {
            "is_lock",
            "is_select",
            "progress"
        };

        // Only is_lock, is_select and progress change; gtitle, name, img and rogress_max are kept.
        string[] columnsVALUEs = new string[]
        {
            item.isLock.ToString(),
            item.isSelect.ToString(), 
            item.jindu.ToString()
        };
        db.UpdateInto("scene_info_items",columns,columnsVALUEs,"id",gid.ToString());
        return true;
    }

    public static ScenePageCellItemData getNowSelectScenePageItem()
    {
        // If no row matches this query, the row with id 1 is used; if neither exists, null is
        // returned.
        db.ReadSpecificData("scene_info_items","is_select","true");
        List<Dictionary<string, object>> list = db.SqliteDataToList();

        if (list.Count == 0)
        {
            db.ReadSpecificData("scene_info_items","id","1");
            list = db.SqliteDataToList();
        }
        if (list.Count == 0)
        {
            return null;
        }

        ScenePageCellItemData ret = new ScenePageCellItemData();
        //默认第一个下标
        {
            // When several rows match, only the first is used.
            Dictionary<string, object> l = list[0];
            ret.imgPath = l["img"].ToString();
            ret.name = l["name"].ToString();
            // The provider gives boolean columns as bool and integer columns as long.
            ret.isLock = (bool)l["is_lock"];
            // A locked entry is never reported as selected, whatever is_select holds.
            ret.isSelect = (!ret.isLock) && (bool)l["is_select"];
            ret.jindu = System.Convert.ToInt32(l["progress"]);
            ret.jindumax = System.Convert.ToInt32(l["rogress_max"]);
            ret.gid = System.Convert.ToInt32(l["id"]);
        }
        return ret;
    }
}
