/*
 * Carries the number and version strings that name the part a process route links to. They are
 * read from the route's <relatedpart> element, and no part object is held.
 */
using System.Runtime.Serialization;


namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public class ProcessRouteRelaPart
    {
        #region Property
        public string relatedpartnumber { get; set; }

        public string relatedpartversion { get; set; }

        #endregion

        #region Constructors

        public ProcessRouteRelaPart()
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
