/*
 * Carries the number and version strings that name the process route a plan links to. They are
 * read from the plan's <relatedprocessroute> element and hold no route object.
 */
using System.Runtime.Serialization;


namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public class ProcessPlanRelaRoute
    {
        #region Property
        public string relatedprocessroutenumber { get; set; }

        public string relatedprocessrouteversion { get; set; }

        #endregion

        #region Constructors

        public ProcessPlanRelaRoute()
        {
            Initialize();
        }

        [OnDeserializing()]
        private void Initialize(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion
    }

}
