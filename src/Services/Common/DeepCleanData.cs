/*
 * Deletes rows by numeric key from a table in the MES schema, together with the rows at every
 * depth in tables whose foreign keys point at them, removing referencing rows before the rows they
 * refer to. CleanData opens one context and hands it to Recursion. Recursion asks the SQL Server
 * catalog for referencing tables, selects the keys of dependent rows, recurses into them and then
 * deletes the current rows. Each delete that affects rows, and each error text, is appended to the
 * thread-static Msg. CleanData resets Msg and returns it in a JSON object with STATUS Y, or
 * returns STATUS N with the exception text.
 */
using PrilaRo.Mes.CustomDataModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;


namespace PrilaRo.Mes.WebServer.Services.Common
{
    public class DeepCleanData
    {
        /// <summary>
        /// If the CustomEntities connection string is missing, the indexer returns null and
        /// ToString throws while the type initializes.
        /// </summary>
        private static string connStr = ConfigurationManager.ConnectionStrings["CustomEntities"].ToString();
        /// <summary>
        /// ThreadStatic gives each thread its own message log, but the initializer runs only on the
        /// first thread, so CleanData assigns string.Empty itself before each run.
        /// </summary>
        [ThreadStatic]
        private static string Msg = string.Empty;

        //Recursion递归

        //GetReference获得外键引用关系的

        //GetJoinNos获得n个No；

        //DeleteTable根据ID删除表数据

        //DeleteReferenceTable用于删除没有外键引用关系的父表数据

        public static string CleanData(string tableName, string F_PK_Column, decimal No)
        {
            // A single key is wrapped in a one-element list and follows the same path.
            return CleanData(tableName, F_PK_Column, new List<decimal> { No });
        }

        /// <summary>
        /// tableName and F_PK_Column name the starting table and its key column, and Nos holds the
        /// key values to delete along with everything that references them.
        /// </summary>
        public static string CleanData(string tableName, string F_PK_Column, List<decimal> Nos)
        {
            Msg = string.Empty;
            var dbEnity = new CustomEntities();
            var tableClass = new TableClass();

            tableClass.Ftable = tableName;
            tableClass.F_PK_column = F_PK_Column;

            try
            {
                // No transaction is opened here, so deletes that ran before a failure are not
                // undone by this method. The catch returns only the exception text, not the
                // accumulated Msg.
                Recursion(tableClass, Nos, dbEnity);

                var responseResult = new { STATUS = "Y", ERROR_MSG = Msg };

                return JsonConvert.SerializeObject(responseResult);
            }
            catch (Exception ex)
            {

                var responseResult = new { STATUS = "N", ERROR_MSG = ex.ToString() };
                return JsonConvert.SerializeObject(responseResult);
            }
            finally
            {
                dbEnity.Dispose();
            }

        }

        //通过表名获得外键引用关系的 父表表名和父表主键
        private static List<TableClass> GetReference(TableClass tableClass, CustomEntities dbEnity)
        {
            // Lists the foreign keys whose referenced table (rkeyid) is the given table. Each row
            // gives the referencing table (Ftable), its primary-key column (F_PK_column), its
            // foreign-key column (Fcolumn), and the referenced table and column. The {0}
            // placeholder is sent to SqlQuery as a parameter.
            string sql = @"select OBJECT_NAME(FTable.fkeyid) Ftable ,
                                                    PKTable.COLUMN_NAME F_PK_column ,
                                                    FsysColumns.name Fcolumn , 
                                                    OBJECT_NAME(FTable.rkeyid) Rtable, 
                                                    RsysColumnson.name Rcolumn 
                                                    from 
                                                    (select * from sysforeignkeys where rkeyid = (select id from sysobjects where name  = {0})) as  FTable 
                                                    join 
                                                    syscolumns as FsysColumns 
                                                    on FTable.fkeyid = FsysColumns.id 
                                                    and FTable.fkey = FsysColumns.colorder
                                                    join syscolumns RsysColumnson 
                                                    on FTable.rkeyid = RsysColumnson.id 
                                                    and FTable.rkey = RsysColumnson.colorder
                                                    join 
                                                    (select b.column_name , b.TABLE_NAME from information_schema.table_constraints a inner join information_schema.constraint_column_usage b on a.constraint_name = b.constraint_name where a.constraint_type = 'PRIMARY KEY') PKTable
                                                    on OBJECT_NAME(FTable.fkeyid) = PKTable.TABLE_NAME;";

            var result = dbEnity.Database.SqlQuery<TableClass>(sql, tableClass.Ftable);
            var resultList = new List<TableClass>();

            if (result != null)
            {
                foreach (var item in result)
                {
                    // Copying into a List enumerates the raw query once and returns a materialized
                    // list rather than a deferred query.
                    var table = new TableClass();
                    table.Ftable = item.Ftable;
                    table.F_PK_column = item.F_PK_column;
                    table.Fcolumn = item.Fcolumn;
                    table.Rtable = item.Rtable;
                    table.Rcolumn = item.Rcolumn;
                    resultList.Add(table);
                }
            }
            return resultList;
        }

        //将多个ids转换为格式如：（id1,id2,id3）
        private static string GetJoinNos(List<decimal> Nos)
        {
            // For example, [5, 7] becomes "5,7," and the trailing comma is removed to give "5,7".
            // An empty list leaves "", and Remove(-1, 1) throws, so callers must pass at least one
            // value; Recursion returns early on an empty list.
            string sqlnos = string.Empty;
            foreach (var no in Nos)
                sqlnos += string.Format("{0},", no);
            sqlnos = sqlnos.Remove((sqlnos.Length - 1), 1);
            return sqlnos;
        }

        //将表名、列名转换为带方括号的标识符
        private static string QuoteName(string name)
        {
            // Wraps the name in brackets and doubles any "]", so "a]b" becomes "[a]]b]" and null
            // gives "[]".
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        //删除外键主表
        //参数：主表表名，相关id，数据上下文
        private static void DeleteReferenceTable(TableClass tableClass, List<decimal> nos, CustomEntities dbEnity)
        {
            string sqlnos = GetJoinNos(nos);

            // Deletes by primary key in the MES schema; the values placed in the IN list come only
            // from decimals.
            string deletesql = string.Format(@"delete from MES.{0} where {1} in ({2});", QuoteName(tableClass.Ftable), QuoteName(tableClass.F_PK_column), sqlnos);

            try
            {
                var result = dbEnity.Database.ExecuteSqlCommand(deletesql);
                // A delete that affects zero rows adds nothing to Msg.
                if (result > 0)
                {
                    Msg = Msg + deletesql + "执行成功" + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                Msg = Msg + ex.ToString() + Environment.NewLine;
                System.Console.WriteLine(deletesql + ex.ToString());
                // Rethrown after logging, so the failure stops the whole recursion and reaches the
                // catch in CleanData.
                throw;
            }
        }
        //根据主键删除表数据
        private static void DeleteTable(TableClass tableClass, List<decimal> nos, CustomEntities dbEnity)
        {
            string sqlnos = GetJoinNos(nos);

            string deletesql = string.Format(@"delete from MES.{0} where {1} in ({2});", QuoteName(tableClass.Ftable), QuoteName(tableClass.F_PK_column), sqlnos);

            try
            {
                var result = dbEnity.Database.ExecuteSqlCommand(deletesql);
                if (result > 0)
                {
                    Msg = Msg + deletesql + "执行成功" + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                Msg = Msg + ex.ToString() + Environment.NewLine;
                System.Console.WriteLine(deletesql + ex.ToString());
                throw;
            }
        }

        //删除表名和删除的关系。
        private static void Recursion(TableClass tableClass, List<decimal> nos, CustomEntities dbEnity)
        {
            // Recursion stops when the level above found no dependent rows.
            if (nos.Count == 0) return;
            var resultList = GetReference(tableClass, dbEnity);//获得table信息
            if (resultList == null || resultList.Count == 0)
            {
                DeleteReferenceTable(tableClass, nos, dbEnity);
            }

            // For each referencing table, select the primary keys of rows whose foreign key holds
            // one of the current keys. For example, keys 5 and 7 in the parent may yield 11, 12
            // and 13 in a child, and those are cleared first through the recursive call.
            foreach (var result in resultList)
            {
                string joinNo = GetJoinNos(nos);     //将Nos转换为格式如：（id1,id2,id3）
                string sqlstr = string.Format(@"select {0} from MES.{1} where {2} in ({3});",
                    QuoteName(result.F_PK_column), QuoteName(result.Ftable), QuoteName(result.Fcolumn), joinNo);
                List<decimal> argNos = new List<decimal>();
                var tempNos = dbEnity.Database.SqlQuery<decimal>(sqlstr);
                if (tempNos != null)
                {
                    argNos.AddRange(tempNos);
                }
                Recursion(result, argNos, dbEnity);
            }

            if (nos.Count > 0)
            {
                // The current rows are deleted only after all their dependents, so foreign-key
                // constraints no longer block the delete.
                DeleteTable(tableClass, nos, dbEnity);
            }
        }



    }

    /// <summary>
    /// Row shape for the catalog query; the property names must match the query's column aliases
    /// for SqlQuery to fill them.
    /// </summary>
    public class TableClass
    {
        public string Ftable { get; set; }

        public string F_PK_column { get; set; }

        public string Fcolumn { get; set; }

        public string Rtable { get; set; }

        public string Rcolumn { get; set; }
    }
}
