/*
 * End-to-end checks of the material and BOM sync endpoints of the data-transfer service. Each test
 * writes rows straight into the PLM interface tables and the MES tables through MesServer.Execute.
 * It then calls the sync over HTTP GET and checks four things: the summary text returned, the
 * definitions or BOM rows written, the MESSTATE flags left on the interface rows, and the
 * USER_DATATRANSFER_RECORD entry. The later steps in each test depend on what its earlier sync
 * runs left behind, so the steps must stay in this order.
 */
using System;
using System.Linq;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class DataTransferServiceTests
    {
        /// <summary>
        /// Returns the first column of a query that must yield exactly one row; Single throws on
        /// zero or several rows, so each call also asserts uniqueness.
        /// </summary>
        private static object Scalar(string sql, params object[] values)
        {
            return MesServer.Query(sql, values).Single()[0];
        }

        [Fact]
        public void MaterialSyncCopiesNewPartsThenChangedPartsOnce()
        {
            // Seeds two product-type domain values at positions 1 and 5, so the purchase-part type
            // created by the sync is expected below at position 6, one past the highest seeded
            // position.
            MesServer.Execute("INSERT INTO MD_DOM_VALUE (DOM_VAL_NO, DOM_ID, DOM_VAL_POS, VALUE, DESCRIPTION, VALID_YN) VALUES (@p0, @p1, @p2, @p3, @p4, @p5), (@p6, @p7, @p8, @p9, @p10, @p11)",
                10001, "MM_PRD_TYPE", 1, "F", "成品", "Y", 10002, "MM_PRD_TYPE", 5, "S", "半成品", "Y");
            // A released part carrying a manufacturer model; the assertions below expect it to
            // land in DEF_SPEC and DEFAULTUNIT in UOM_ID.
            MesServer.Execute("INSERT INTO A_PART_INFO (PARTNUMBER, PARTNAME, VERSION, STATE, MANUFACTURERMODEL, DEFAULTUNIT, CREATESTAMP, CREATOR) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                "M10001", "电机", "A", "已发布", "YE3-90", "台", new DateTime(2026, 1, 2, 3, 4, 5), "plm");
            // M10001 comes in both tables: one definition, updated by the second row
            MesServer.Execute("INSERT INTO A_PURCHASE_PART_INFO (PARTNUMBER, PARTNAME, VERSION, STATE, DEFAULTUNIT) VALUES (@p0, @p1, @p2, NULL, @p3), (@p4, @p5, @p6, NULL, @p7)",
                "M10101", "轴承", "A", "个", "M10001", "电机", "A", "台");

            // Expected counts: two new definitions (M10001 and M10101) and one update, because the
            // purchase row for M10001 updates the definition created from A_PART_INFO in the same
            // run.
            Assert.Equal("同步成功。新增了2条物料,更新了1条物料。", MesServer.Get("Services/DataTransferService.asmx/GetDefDataTransferResult"));
            var part = MesServer.Query("SELECT DEF_NAME, STATUS, PRD_TYPE, DEF_SPEC, UOM_ID FROM MM_DEFINITION WHERE DEF_ID = @p0 AND VERSION = @p1", "M10001", "A").Single();
            // PRD_TYPE "-" shows the purchase row did not retype the existing part; the released
            // state is stored as STATUS A.
            Assert.Equal(new object[] { "电机", "A", "-", "YE3-90", "台" }, part);
            // Single fails if the sync did not create the purchase-part type or created it twice.
            var purchaseType = MesServer.Query("SELECT VALUE, DOM_VAL_POS FROM MD_DOM_VALUE WHERE DOM_ID = @p0 AND DESCRIPTION = @p1", "MM_PRD_TYPE", "采购件").Single();
            Assert.Equal((short)6, Convert.ToInt16(purchaseType[1]));
            Assert.Equal(purchaseType[0], Scalar("SELECT PRD_TYPE FROM MM_DEFINITION WHERE DEF_ID = @p0", "M10101"));
            // Zero NULL MESSTATE rows means every interface row was flagged, which is what stops
            // the second run from counting them again.
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM A_PART_INFO WHERE MESSTATE IS NULL")));
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM A_PURCHASE_PART_INFO WHERE MESSTATE IS NULL")));

            // PLM sends the part again, now scrapped, and one more purchase part
            MesServer.Execute("INSERT INTO A_PART_INFO (PARTNUMBER, PARTNAME, VERSION, STATE, MANUFACTURERMODEL, DEFAULTUNIT, CREATESTAMP, CREATOR) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                "M10001", "电机(停用)", "A", "已作废", "YE3-100", "台", new DateTime(2026, 1, 2, 3, 4, 5), "plm");
            MesServer.Execute("INSERT INTO A_PURCHASE_PART_INFO (PARTNUMBER, PARTNAME, VERSION, STATE, DEFAULTUNIT) VALUES (@p0, @p1, @p2, NULL, @p3)", "M10102", "垫圈", "A", "个");

            // Second run: only the new rows are unflagged, giving one insert (M10102) and one
            // update (M10001).
            string answer = MesServer.Get("Services/DataTransferService.asmx/GetDefDataTransferResult");
            Assert.Equal("同步成功。新增了1条物料,更新了1条物料。", answer);
            part = MesServer.Query("SELECT DEF_NAME, STATUS, PRD_TYPE, DEF_SPEC, UOM_ID FROM MM_DEFINITION WHERE DEF_ID = @p0", "M10001").Single();
            // Name and spec follow the newer row, and the scrapped state is stored as STATUS C.
            Assert.Equal(new object[] { "电机(停用)", "C", "-", "YE3-100", "台" }, part);
            // The purchase-part domain value is reused, not added a second time.
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM MD_DOM_VALUE WHERE DOM_ID = @p0 AND DESCRIPTION = @p1", "MM_PRD_TYPE", "采购件")));
            Assert.Equal(purchaseType[0], Scalar("SELECT PRD_TYPE FROM MM_DEFINITION WHERE DEF_ID = @p0", "M10102"));
            // The run is logged with the service's answer text as DESCRIPTION; Scalar fails unless
            // exactly one such record exists.
            Assert.Equal("成功", Scalar("SELECT RESULT FROM USER_DATATRANSFER_RECORD WHERE TYPE = @p0 AND DESCRIPTION = @p1", "物料", answer));
        }

        [Fact]
        public void BomSyncBuildsOneBomForTheTopPartLevelByLevelAndSkipsUnknownParts()
        {
            // Three levels B10001, B10002, B10003, with B10003 in two versions that differ only by
            // VERSION and UPDATE_TIME, so the BOM has to pick one.
            MesServer.Execute("INSERT INTO MM_DEFINITION (DEF_NO, DEF_ID, DEF_NAME, VERSION, DEF_TYPE, PRD_TYPE, STATUS, UOM_ID, UPDATE_TIME) VALUES " +
                "(@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8), (@p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17), " +
                "(@p18, @p19, @p20, @p21, @p22, @p23, @p24, @p25, @p26), (@p27, @p28, @p29, @p30, @p31, @p32, @p33, @p34, @p35)",
                10011, "B10001", "水泵", "A", "-", "-", "A", "台", new DateTime(2026, 1, 1),
                10012, "B10002", "泵体组件", "A", "-", "-", "A", "件", new DateTime(2026, 1, 1),
                10013, "B10003", "叶轮", "A", "-", "-", "A", "个", new DateTime(2026, 1, 1),
                10014, "B10003", "叶轮", "B", "-", "-", "A", "个", new DateTime(2026, 2, 1));
            // The last line points at B10999, which has no MM_DEFINITION, and 1.5m checks that
            // fractional quantities survive.
            MesServer.Execute("INSERT INTO A_BOM_INFO (PARENT_NUMBER, CHILD_NUMBER, ACOUNT, UNIT) VALUES (@p0, @p1, @p2, @p3), (@p4, @p5, @p6, @p7), (@p8, @p9, @p10, @p11)",
                "B10001", "B10002", 2, "件", "B10002", "B10003", 1.5m, "个", "B10002", "B10999", 1, "个");

            // Only the top part gets an MM_BOM, so one BOM is reported even though three lines are
            // processed.
            Assert.Equal("同步成功。新增了1条BOM。", MesServer.Get("Services/DataTransferService.asmx/GetBomDataTransferResult"));

            var bom = MesServer.Query("SELECT BOM_NO, DEF_NO, BOM_NAME FROM MM_BOM WHERE BOM_ID = @p0", "B10001").Single();
            // DEF_NO is read back from MySQL as decimal, hence the m suffix on the expected
            // values.
            Assert.Equal(10011m, bom[1]);
            Assert.Equal("水泵", bom[2]);
            // The intermediate parts appear only as items of the top BOM, never as BOMs of their
            // own.
            Assert.Empty(MesServer.Query("SELECT BOM_NO FROM MM_BOM WHERE BOM_ID IN (@p0, @p1)", "B10002", "B10003"));
            var items = MesServer.Query("SELECT DEF_NO, QUANTITY, UOM_ID, PARENT_NO FROM MM_BOM_ITEM WHERE BOM_NO = @p0 ORDER BY BOMI_NO", bom[0]);
            Assert.Equal(3, items.Count);
            // The root item has quantity 1, its own unit and no parent, which the reader returns
            // as DBNull.Value.
            Assert.Equal(new object[] { 10011m, 1m, "台", DBNull.Value }, items[0]);
            Assert.Equal(new object[] { 10012m, 2m, "件", 10011m }, items[1]);
            // B10003 resolves to DEF_NO 10014, the version B row with the later UPDATE_TIME, and
            // keeps quantity 1.5.
            Assert.Equal(new object[] { 10014m, 1.5m, "个", 10012m }, items[2]);

            // the line whose part MES does not know stays unflagged for a later run
            var states = MesServer.Query("SELECT CHILD_NUMBER, MESSTATE FROM A_BOM_INFO WHERE PARENT_NUMBER IN (@p0, @p1) ORDER BY CHILD_NUMBER", "B10001", "B10002");
            // Rows are formatted as CHILD:MESSTATE; the NULL state of B10999 concatenates as empty
            // text.
            Assert.Equal(new[] { "B10002:1", "B10003:1", "B10999:" }, states.Select(r => r[0] + ":" + r[1]).ToArray());
            Assert.Equal("成功", Scalar("SELECT RESULT FROM USER_DATATRANSFER_RECORD WHERE TYPE = @p0 AND DESCRIPTION = @p1", "BOM", "同步成功。新增了1条BOM。"));

            // A run whose BOM items cannot be saved leaves the interface rows unflagged for the next run
            MesServer.Execute("INSERT INTO MM_DEFINITION (DEF_NO, DEF_ID, DEF_NAME, VERSION, DEF_TYPE, PRD_TYPE, STATUS, UOM_ID) VALUES (@p0, @p1, @p2, @p3, @p4, @p4, @p5, @p6), (@p7, @p8, @p2, @p3, @p4, @p4, @p5, @p6)",
                10021, "B10021", "阀", "A", "-", "A", "个", 10022, "B10022");
            MesServer.Execute("INSERT INTO A_BOM_INFO (PARENT_NUMBER, CHILD_NUMBER, ACOUNT, UNIT) VALUES (@p0, @p1, @p2, @p3)", "B10021", "B10022", 1e15, "个");
            Assert.StartsWith("同步失败", MesServer.Get("Services/DataTransferService.asmx/GetBomDataTransferResult"));
            // The failed run must not flag the interface row.
            Assert.Equal(DBNull.Value, Scalar("SELECT MESSTATE FROM A_BOM_INFO WHERE PARENT_NUMBER = @p0", "B10021"));
            // Once the quantity is corrected, the next run picks up the same still-unflagged row
            // and sets MESSTATE to 1.
            MesServer.Execute("UPDATE A_BOM_INFO SET ACOUNT = @p1 WHERE PARENT_NUMBER = @p0", "B10021", 3);
            Assert.StartsWith("同步成功", MesServer.Get("Services/DataTransferService.asmx/GetBomDataTransferResult"));
            Assert.Equal(1, Scalar("SELECT MESSTATE FROM A_BOM_INFO WHERE PARENT_NUMBER = @p0", "B10021"));
        }
    }
}
