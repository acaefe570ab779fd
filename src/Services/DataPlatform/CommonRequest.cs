/*
 * Holds the START_TIME/END_TIME range parsed from data-platform query requests.
 */
using System;
using System.Web;

namespace PrilaRo.Mes.WebServer.Services.DataPlatform
{
    public class CommonRequest
    {
        public DateTime START_TIME { get; set; }
        public DateTime END_TIME { get; set; }
    }
}
