/*
 * Tests the identity lookups. The certificate methods answer Base64 text taken from the subject
 * sent as "dnname", and the staff methods map an identity number or a card to a staff ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

namespace PrilaRo.Mes.WebServer.Tests
{
    public class CaAuthServiceTests
    {
        private static string Decode(string base64)
        {
            // The bytes are read with Encoding.Default, the platform's default encoding.
            return Encoding.Default.GetString(Convert.FromBase64String(base64));
        }

        private static Dictionary<string, string> Subject(string dnname)
        {
            return new Dictionary<string, string> { { "dnname", dnname } };
        }

        [Fact]
        public void GetIdentifyAnswersTheTitleOfTheCertificateSubject()
        {
            // The T= part is answered; a subject without it, or no subject at all, gives
            // "Unknown".
            Assert.Equal("110101199001011234", Decode(MesServer.Get("Services/CaAuthService.asmx/GetIdentify", Subject("CN=Zhang San,T=110101199001011234,O=MES"))));
            Assert.Equal("Unknown", Decode(MesServer.Get("Services/CaAuthService.asmx/GetIdentify", Subject("CN=Zhang San,O=MES"))));
            Assert.Equal("Unknown", Decode(MesServer.Get("Services/CaAuthService.asmx/GetIdentify")));
        }

        [Fact]
        public void GetIdentifyWEAnswersTheWholeSubject()
        {
            Assert.Equal("CN=Li Si,T=220101199202021234", Decode(MesServer.Get("Services/CaAuthService.asmx/GetIdentifyWE", Subject("CN=Li Si,T=220101199202021234"))));
            Assert.Equal("Unknown", Decode(MesServer.Get("Services/CaAuthService.asmx/GetIdentifyWE")));
        }

        [Fact]
        public void StaffIsFoundByIdentityOrByCard()
        {
            MesServer.Execute("INSERT INTO STF_STAFF (STF_NO, STF_ID, CITIZEN_ID, EXT_VALUE04) VALUES (@p0, @p1, @p2, @p3)", 9001, "CA001", "330101198001011111", "CARD-9001");

            // The identity is matched against CITIZEN_ID and the card against EXT_VALUE04, and
            // both answer STF_ID. An unknown identity is answered with itself, while an unknown
            // card gives an empty text.
            Assert.Equal("CA001", MesServer.Get("Services/CaAuthService.asmx/GetUserNameByIdentity?identity=330101198001011111"));
            Assert.Equal("330101198001019999", MesServer.Get("Services/CaAuthService.asmx/GetUserNameByIdentity?identity=330101198001019999"));
            Assert.Equal("CA001", MesServer.Get("Services/CaAuthService.asmx/GetUserNameByCardID?cardId=CARD-9001"));
            Assert.Equal("", MesServer.Get("Services/CaAuthService.asmx/GetUserNameByCardID?cardId=CARD-0000"));
        }
    }
}
