/*
 * Reads and writes configuration kept as DataSet XML. Every reader goes through
 * XmlToDataTableByFile, which returns null for a missing file. The other methods use only the
 * first table and compare cell text by exact string equality. They return null or an empty result
 * when there is no file or no table. addColByFile reads a file, changes it and saves it back
 * through DataTable2XML, which writes the schema and creates the folder when needed.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Comm
{
    /// <summary>
    /// 配置文件（DataSet XML）的读写
    /// </summary>
    public static class XMLController
    {
        /// <summary>
        /// 读取XML文件为DataSet，文件不存在时返回null
        /// </summary>
        public static DataSet XmlToDataTableByFile(string path)
        {
            if (!File.Exists(path))
                return null;
            DataSet ds = new DataSet();
            ds.ReadXml(path);
            return ds;
        }

        /// <summary>
        /// 读取XML文件中同时满足两个条件的行
        /// </summary>
        public static DataSet XmlToDataTableByFile(string path, string col1, string val1, string col2, string val2)
        {
            DataSet ds = XmlToDataTableByFile(path);
            if (ds == null || ds.Tables.Count == 0)
                return ds;
            // Clone copies the columns but no rows, so the result keeps its layout even when
            // nothing matches. ImportRow then copies each matching row into it.
            DataTable table = ds.Tables[0].Clone();
            foreach (DataRow dr in ds.Tables[0].Rows)
                if (dr[col1].ToString() == val1 && dr[col2].ToString() == val2)
                    table.ImportRow(dr);
            // The filtered table goes into a new DataSet that keeps the source DataSetName, so
            // callers get the same shape as the unfiltered overload.
            DataSet result = new DataSet(ds.DataSetName);
            result.Tables.Add(table);
            return result;
        }

        /// <summary>
        /// 取第一条满足条件的行，没有时返回null
        /// </summary>
        public static DataRow getDatafromXML(string path, string col, string val)
        {
            // Passing null for col2 turns off the second condition in the five-argument overload.
            return getDatafromXML(path, col, val, null, null);
        }

        /// <summary>
        /// 取第一条同时满足两个条件的行，没有时返回null
        /// </summary>
        public static DataRow getDatafromXML(string path, string col1, string val1, string col2, string val2)
        {
            DataSet ds = XmlToDataTableByFile(path);
            if (ds == null || ds.Tables.Count == 0)
                return null;
            // Cells are compared through ToString, and a DBNull cell gives an empty string, so val
            // "" matches empty cells. A column name that is not in the table makes the indexer
            // throw.
            foreach (DataRow dr in ds.Tables[0].Rows)
                if (dr[col1].ToString() == val1 && (col2 == null || dr[col2].ToString() == val2))
                    return dr;
            return null;
        }

        /// <summary>
        /// 以两列建立字典（键重复时取第一个），文件不存在时为空
        /// </summary>
        public static Dictionary<string, string> GetDict(string path, string keyCol, string valueCol)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            DataSet ds = XmlToDataTableByFile(path);
            if (ds == null || ds.Tables.Count == 0)
                return dict;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string key = dr[keyCol].ToString();
                // The first key wins. For example, rows (A,1) and (A,2) give {A: "1"}.
                if (!dict.ContainsKey(key))
                    dict.Add(key, dr[valueCol].ToString());
            }
            return dict;
        }

        /// <summary>
        /// 将表写入XML文件（带架构，表名为空时用文件名）
        /// </summary>
        public static void DataTable2XML(string path, DataTable table)
        {
            // This renames the caller's table in place when it has no name. For example, a path
            // ending in Config.xml gives the table the name "Config".
            if (string.IsNullOrEmpty(table.TableName))
                table.TableName = Path.GetFileNameWithoutExtension(path);
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            // Writing the schema keeps column types and the table name, so a later ReadXml
            // rebuilds the same structure.
            table.WriteXml(path, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// 为文件中的表添加一列并全部赋值，然后保存
        /// </summary>
        public static void addColByFile(string path, string col, string value)
        {
            DataSet ds = XmlToDataTableByFile(path);
            if (ds == null || ds.Tables.Count == 0)
                return;
            DataTable table = ds.Tables[0];
            // A new column is added as a string column. An existing column is kept, and every row
            // gets the same value.
            if (!table.Columns.Contains(col))
                table.Columns.Add(col);
            foreach (DataRow dr in table.Rows)
                dr[col] = value;
            DataTable2XML(path, table);
        }
    }
}
