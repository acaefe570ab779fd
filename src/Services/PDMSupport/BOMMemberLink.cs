/*
 * Records one parent–child structure link: the parent's file number and version, and a list of
 * children, each with its own file number, version, quantity and unit. Both types are plain string
 * holders whose constructor and deserialization hook share an empty Initialize.
 */
using System.Collections.Generic;
using PrilaRo.Mes.Business.Service;
using System.Runtime.Serialization;
namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public class BomMemberLink
    {
        private string _parentfilenumber;
        private string _parentfileversion;
        private List<BomMemberChild> _children;

        public BomMemberLink()
        {
            Initialize();
        }

        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        public string parentfilenumber { get => _parentfilenumber; set => _parentfilenumber = value; }
        public string parentfileversion { get => _parentfileversion; set => _parentfileversion = value; }
        /// <summary>
        /// Serializes each entry as a child element inside children, and the list is null until
        /// assigned.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem("child")]
        public List<BomMemberChild> children { get => _children; set => _children = value; }
    }
    public class BomMemberChild
    {
        private string _childfilenumber;
        private string _childfileversion;
        private string _quantity;
        private string _unit;

        public BomMemberChild()
        {
            Initialize();
        }

        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        public string childfilenumber { get => _childfilenumber; set => _childfilenumber = value; }
        public string childfileversion { get => _childfileversion; set => _childfileversion = value; }
        /// <summary>
        /// Quantity and unit stay text, so a value such as 2.5 is never converted to a number here
        /// and nothing checks it against the unit.
        /// </summary>
        public string quantity { get => _quantity; set => _quantity = value; }
        public string unit { get => _unit; set => _unit = value; }
    }
}
