/*
 * Describes one bill-of-material material received from the product-data system: its identity,
 * version, state, audit fields, material and product codes, classification attributes and a list
 * of file paths. Every value is a string in a private field behind a pass-through property, so the
 * object only carries data between the serialization layer and the rest of the service.
 * Construction and deserialization both go through one parameterless Initialize.
 */
using System.Collections.Generic;
using PrilaRo.Mes.Business.Service;
using System.Runtime.Serialization;
namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public class BomMaterialItem
    {
        //属性
        private string _name;
        private string _number;
        private string _version;
        private string _state;
        private string _creator;
        /// <summary>
        /// Timestamps are kept as text and never parsed, so whatever format the sender uses, or an
        /// empty string, is stored unchanged.
        /// </summary>
        private string _createtime;
        private string _modifier;
        private string _modifytime;
        private string _remark;
        private string _materialcode;
        private string _materialspec;
        private string _materialspecstd;
        private string _materialtechcode;
        private string _materialname;
        private string _materialmark;
        private string _materialstatus;
        private string _productcode;
        private string _productcategory;
        private string _partdegree;
        private string _phasemark;
        private string _productindex;
        private string _secretlevel;
        private string _secretleveltime;
        private string _productionfactory;
        private string _codeofmaterial;
        private string _modelcode;
        private string _responsible;
        private string _cname;
        private string _modelshort;
        private string _codeofmateriala;
        private string _standardcode;
        private string _surfacetreatment;
        private string _shortname;
        private string _fullname;
        private string _performanceranting;
        private string _specification;
        private string _productgrade;
        private string _structuretype;
        private string _tightentype;
        /// <summary>
        /// Stays null unless a setter or the deserializer assigns a list, so callers should check
        /// for null before iterating filepaths.
        /// </summary>
        private List<string> _filepaths;

        /// <summary>
        /// Runs the shared setup so that objects made with new match those produced by
        /// deserialization.
        /// </summary>
        public BomMaterialItem()
        {
            Initialize();
        }

        /// <summary>
        /// Marked OnDeserializing so that a serializer which creates the object without calling the
        /// constructor still runs the same Initialize before it fills in the members; the
        /// StreamingContext is ignored.
        /// </summary>
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// Assigns no field, so every string and the file-path list begin as null.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Property names are lower case because the XML serializer uses them as element names by
        /// default, so renaming one changes the element it reads and writes and a sender using the
        /// old name would no longer fill it. No setter checks its value.
        /// </summary>
        public string name { get => _name; set => _name = value; }
        public string number { get => _number; set => _number = value; }
        public string version { get => _version; set => _version = value; }
        public string state { get => _state; set => _state = value; }
        public string creator { get => _creator; set => _creator = value; }
        public string createtime { get => _createtime; set => _createtime = value; }
        public string modifier { get => _modifier; set => _modifier = value; }
        public string modifytime { get => _modifytime; set => _modifytime = value; }
        public string remark { get => _remark; set => _remark = value; }
        public string materialcode { get => _materialcode; set => _materialcode = value; }
        public string materialspec { get => _materialspec; set => _materialspec = value; }
        public string materialspecstd { get => _materialspecstd; set => _materialspecstd = value; }
        public string materialtechcode { get => _materialtechcode; set => _materialtechcode = value; }
        public string materialname { get => _materialname; set => _materialname = value; }
        public string materialmark { get => _materialmark; set => _materialmark = value; }
        public string materialstatus { get => _materialstatus; set => _materialstatus = value; }
        public string productcode { get => _productcode; set => _productcode = value; }
        public string productcategory { get => _productcategory; set => _productcategory = value; }
        public string partdegree { get => _partdegree; set => _partdegree = value; }
        public string phasemark { get => _phasemark; set => _phasemark = value; }
        public string productindex { get => _productindex; set => _productindex = value; }
        public string secretlevel { get => _secretlevel; set => _secretlevel = value; }
        public string secretleveltime { get => _secretleveltime; set => _secretleveltime = value; }
        public string productionfactory { get => _productionfactory; set => _productionfactory = value; }
        public string codeofmaterial { get => _codeofmaterial; set => _codeofmaterial = value; }
        public string modelcode { get => _modelcode; set => _modelcode = value; }
        public string responsible { get => _responsible; set => _responsible = value; }
        public string cname { get => _cname; set => _cname = value; }
        public string modelshort { get => _modelshort; set => _modelshort = value; }
        public string codeofmateriala { get => _codeofmateriala; set => _codeofmateriala = value; }
        public string standardcode { get => _standardcode; set => _standardcode = value; }
        public string surfacetreatment { get => _surfacetreatment; set => _surfacetreatment = value; }
        public string shortname { get => _shortname; set => _shortname = value; }
        public string fullname { get => _fullname; set => _fullname = value; }
        public string performanceranting { get => _performanceranting; set => _performanceranting = value; }
        public string specification { get => _specification; set => _specification = value; }
        public string productgrade { get => _productgrade; set => _productgrade = value; }
        public string structuretype { get => _structuretype; set => _structuretype = value; }
        public string tightentype { get => _tightentype; set => _tightentype = value; }
        /// <summary>
        /// Each list entry is written and read as its own filepath element inside the filepaths
        /// element, so two paths become two filepath children.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem("filepath")]
        public List<string> filepaths { get => _filepaths; set => _filepaths = value; }

    }
}
