/*
 * Exercises the custom entities data service over HTTP. It covers function calls for sequences,
 * code rules, route file import and row deletion, and it reads entities and uploads, replaces and
 * deletes a stored file. Every request goes through Call, which hands the method, path, UTF-8 body
 * and optional Slug header to MesServer.Send. Get adds the 200 check and unwraps the JSON "d"
 * member, and ErrorMessage reads the text of failure answers. Tests seed rows with
 * MesServer.Execute and check them with MesServer.Query, using key numbers in the 14000 range that
 * differ between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class CustomEntitiesDataServiceTests
    {
        /// <summary>
        /// Relative to the server's base address; each call appends a function name with its query,
        /// or an entity path.
        /// </summary>
        private const string Service = "Services/CustomEntitiesDataService.svc/";

        // Sends a request to the data service and returns its status and its answer's text.
        private static (HttpStatusCode Status, string Body) Call(HttpMethod method, string path, string body = null, string slug = null)
        {
            // No header dictionary is passed at all when there is no slug, so the upload without a
            // Slug really sends none.
            var headers = slug == null ? null : new Dictionary<string, string> { { "Slug", slug } };
            var response = MesServer.Send(method, Service + path, body == null ? null : Encoding.UTF8.GetBytes(body), headers);
            // Blocks on .Result to read the answer text; both status and body are returned so
            // callers can assert failures as well as successes.
            return (response.StatusCode, response.Content.ReadAsStringAsync().Result);
        }

        // The "d" of a JSON answer that must be 200 OK.
        private static JToken Get(string path)
        {
            var answer = Call(HttpMethod.Get, path);
            // The body is the assertion message, so a failing call shows the server's own error
            // text.
            Assert.True(answer.Status == HttpStatusCode.OK, answer.Body);
            return JObject.Parse(answer.Body)["d"];
        }

        private static string ErrorMessage(string body)
        {
            // Failure answers nest their text as error.message.value, which the tests search for
            // the name of the bad parameter or value.
            return (string)JObject.Parse(body)["error"]["message"]["value"];
        }

        private static string Hex(string text)
        {
            // Upper-case hex of the UTF-8 bytes, two digits per byte, e.g. "14" becomes "3134";
            // the uploads send their Slug in this form.
            return string.Concat(Encoding.UTF8.GetBytes(text).Select(b => b.ToString("X2")));
        }

        [Fact]
        public void GetSequenceNextValueDrawsTheNextValue()
        {
            // Two draws from the same sequence must rise; an empty sequence name must instead fail
            // with 500 and a message naming the parameter.
            decimal first = (decimal)Get("GetSequenceNextValue?sequenceName='PM_SEQ_NO'")["GetSequenceNextValue"];
            decimal second = (decimal)Get("GetSequenceNextValue?sequenceName='PM_SEQ_NO'")["GetSequenceNextValue"];
            Assert.True(second > first);

            var answer = Call(HttpMethod.Get, "GetSequenceNextValue?sequenceName=''");
            Assert.Equal(HttpStatusCode.InternalServerError, answer.Status);
            Assert.Contains("sequenceName", ErrorMessage(answer.Body));
        }

        [Fact]
        public void GetSequenceNextValuesDrawsCountValues()
        {
            // Here the answer's d is an array; three distinct values show that count 3 draws three
            // separate numbers, while count 0 is refused.
            var values = Get("GetSequenceNextValues?sequenceName='MD_SEQ_NO'&count=3").Select(v => (decimal)v).ToList();
            Assert.Equal(3, values.Count);
            Assert.Equal(3, values.Distinct().Count());

            var answer = Call(HttpMethod.Get, "GetSequenceNextValues?sequenceName='MD_SEQ_NO'&count=0");
            Assert.Equal(HttpStatusCode.InternalServerError, answer.Status);
            Assert.Contains("count", ErrorMessage(answer.Body));
        }

        [Fact]
        public void GenerateCodeValueFollowsTheCodeRule()
        {
            // Rule T14001: prefix SR-, a yyyy date part and a four-digit serial whose last value
            // is 0.
            MesServer.Execute("INSERT INTO CODE_RULE (CODE_RULE_NO, CODE_RULE_ID, PREFIX, DATE_FORMAT, SERIAL_LENGTH, LAST_SERIAL) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                14001, "T14001", "SR-", "yyyy", 4, 0);
            // Taken from the local clock at test time, to match the yyyy date format of the rule.
            string year = DateTime.Now.Year.ToString();

            // Worked: prefix SR- plus bizContext L1- plus year plus serial 1 padded to
            // SERIAL_LENGTH 4 gives 0001. The next call with L2- gets 0002, so the serial counts
            // per rule, not per business context.
            Assert.Equal("SR-L1-" + year + "0001", (string)Get("GenerateCodeValue?codeRuleId='T14001'&bizContext='L1-'")["GenerateCodeValue"]);
            Assert.Equal("SR-L2-" + year + "0002", (string)Get("GenerateCodeValue?codeRuleId='T14001'&bizContext='L2-'")["GenerateCodeValue"]);

            // An unknown rule id fails with 500 and names the id.
            var answer = Call(HttpMethod.Get, "GenerateCodeValue?codeRuleId='T14999'&bizContext='L1-'");
            Assert.Equal(HttpStatusCode.InternalServerError, answer.Status);
            Assert.Contains("T14999", ErrorMessage(answer.Body));
        }

        [Fact]
        public void ImportPDMRouteFileRefusesFilesOutsideItsFolder()
        {
            // The function's answer is XML text inside the JSON, parsed to read ResultCode and
            // Message. A ../ path is refused with N and one fixed message, an empty name with
            // another.
            XElement refused = XElement.Parse((string)Get("ImportPDMRouteFile?fileName='../route14001.xml'")["ImportPDMRouteFile"]);
            Assert.Equal("N", refused.Element("ResultCode").Value);
            Assert.Equal("文件名无效！", refused.Element("Message").Value);

            XElement empty = XElement.Parse((string)Get("ImportPDMRouteFile?fileName=''")["ImportPDMRouteFile"]);
            Assert.Equal("文件名不能为空！", empty.Element("Message").Value);
        }

        [Fact]
        public void ImportPDMRouteFileImportsAFileOfItsFolder()
        {
            // Path.Combine drops Root when the second part is rooted, as a drive path is on
            // Windows; where backslash is not a separator, the whole string becomes one folder
            // name under Root.
            string folder = System.IO.Path.Combine(MesServer.Root, "D:\\MESProject\\INTF_PDM\\TibcoFile");
            // Export comes from the PDM web service tests; the assertions below rely on it
            // producing route R14050 with two segments.
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "route14050.xml"), PDMWebServiceTests.Export("14050", "900"));

            XElement result = XElement.Parse((string)Get("ImportPDMRouteFile?fileName='route14050.xml'")["ImportPDMRouteFile"]);

            // Y means the import succeeded; otherwise the answer's Message is shown.
            Assert.True(result.Element("ResultCode").Value == "Y", result.Element("Message").Value);
            // Counts segment rows joined to the route id, so 2 means both operations were stored
            // under R14050.
            Assert.Equal(2, MesServer.Query("SELECT 1 FROM PDM_PRODUCT_SEGMENT s JOIN PDM_PRODUCTION_ROUTE r ON r.PPR_NO = s.PPR_NO WHERE r.PPR_ID = @p0", "R14050").Count);
        }

        [Fact]
        public void DeepCleanDataDeletesTheRow()
        {
            // Two rows, so the test can show that only the keyed one is removed.
            MesServer.Execute("INSERT INTO STF_STAFF (STF_NO, STF_ID) VALUES (@p0, @p1), (@p2, @p3)", 14011, "DC14011", 14012, "DC14012");

            // 14011M is a decimal key literal in OData URL syntax; the function answers a JSON
            // string with a STATUS field.
            JObject answer = JObject.Parse((string)Get("DeepCleanData?tableName='STF_STAFF'&F_PK_Column='STF_NO'&No=14011M")["DeepCleanData"]);

            Assert.Equal("Y", (string)answer["STATUS"]);
            Assert.Empty(MesServer.Query("SELECT 1 FROM STF_STAFF WHERE STF_NO = @p0", 14011));
            Assert.Single(MesServer.Query("SELECT 1 FROM STF_STAFF WHERE STF_NO = @p0", 14012));
        }

        [Fact]
        public void EntitySetsAndEntitiesAreRead()
        {
            MesServer.Execute("INSERT INTO STF_STAFF (STF_NO, STF_ID, CITIZEN_ID) VALUES (@p0, @p1, @p2)", 14021, "RD14021", "330101198001014021");

            // A set read lists entities under d.results, a read by key returns the entity itself,
            // and a key with no row answers 404.
            Assert.Contains(Get("STF_STAFF")["results"], e => (string)e["STF_ID"] == "RD14021");
            JToken staff = Get("STF_STAFF(14021M)");
            Assert.Equal("330101198001014021", (string)staff["CITIZEN_ID"]);

            Assert.Equal(HttpStatusCode.NotFound, Call(HttpMethod.Get, "STF_STAFF(14029M)").Status);
        }

        [Fact]
        public void FileIsUploadedReadReplacedAndDeleted()
        {
            // The Slug packs FILE_NO, PATH and SR_NO separated by colons; the request body becomes
            // the file content.
            var created = Call(HttpMethod.Post, "USER_PP_SR_FILE", "first version of the file", Hex("14031:sr14031/drawing.txt:14032"));
            Assert.True(created.Status == HttpStatusCode.Created, created.Body);
            object[] row = MesServer.Query("SELECT FILE_ID, PATH, SR_NO FROM USER_PP_SR_FILE WHERE FILE_NO = @p0", 14031).Single();
            // FILE_ID is expected as the file name without folder or extension, and SR_NO comes
            // back as a decimal.
            Assert.Equal(new object[] { "drawing", "sr14031/drawing.txt", 14032m }, row);
            // $value reads the stored content rather than the entity's fields.
            Assert.Equal("first version of the file", Call(HttpMethod.Get, "USER_PP_SR_FILE(14031M)/$value").Body);

            // A shorter file replaces the whole old one.
            Assert.Equal(HttpStatusCode.NoContent, Call(HttpMethod.Put, "USER_PP_SR_FILE(14031M)/$value", "second").Status);
            Assert.Equal("second", Call(HttpMethod.Get, "USER_PP_SR_FILE(14031M)/$value").Body);

            // Deleting the entity removes its row, after which its content can no longer be read.
            Assert.Equal(HttpStatusCode.NoContent, Call(HttpMethod.Delete, "USER_PP_SR_FILE(14031M)").Status);
            Assert.Empty(MesServer.Query("SELECT 1 FROM USER_PP_SR_FILE WHERE FILE_NO = @p0", 14031));
            Assert.Equal(HttpStatusCode.NotFound, Call(HttpMethod.Get, "USER_PP_SR_FILE(14031M)/$value").Status);
        }

        [Fact]
        public void UploadsWithABadSlugAreRefused()
        {
            // A PATH with ../ is refused with 400 and the file name. A missing Slug or a
            // non-numeric SR_NO fails with 500, and the message names what is wrong.
            var outside = Call(HttpMethod.Post, "USER_PP_SR_FILE", "x", Hex("14041:../escape14041.txt:14042"));
            Assert.Equal(HttpStatusCode.BadRequest, outside.Status);
            Assert.Contains("escape14041.txt", ErrorMessage(outside.Body));

            var noSlug = Call(HttpMethod.Post, "USER_PP_SR_FILE", "x");
            Assert.Equal(HttpStatusCode.InternalServerError, noSlug.Status);
            Assert.Contains("Slug", ErrorMessage(noSlug.Body));

            var badField = Call(HttpMethod.Post, "USER_PP_SR_FILE", "x", Hex("14043:sr/a.txt:notanumber"));
            Assert.Equal(HttpStatusCode.InternalServerError, badField.Status);
            Assert.Contains("SR_NO", ErrorMessage(badField.Body));

            // None of the refused uploads may leave a row behind.
            Assert.Empty(MesServer.Query("SELECT 1 FROM USER_PP_SR_FILE WHERE FILE_NO IN (@p0, @p1)", 14041, 14043));
        }
    }
}
