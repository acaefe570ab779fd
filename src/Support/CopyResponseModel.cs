/*
 * Plain data holder with four public get/set properties and no validation, defaults or behaviour.
 */
using System;

namespace PrilaRo.Mes.WebServer.Support
{
    public class CopyResponseModel
    {
        public int ReturnCode { get; set; }
        public string ReturnErrorMessage { get; set; }
        public int ReturnStep { get; set; }
        public Decimal ReturnPK { get; set; }
    }
}
