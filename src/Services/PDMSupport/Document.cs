/*
 * Describes one document from the product-data system: its number, version, state, audit and
 * classification fields, the product and model it belongs to, a list of file paths, and optional
 * links to a related part, process plan, operation and step. Each link is a small separate class
 * holding only a number and a version, so a document refers to those records by identity rather
 * than containing them. All classes use private string fields behind pass-through properties and
 * an Initialize shared by the constructor and deserialization.
 */
using System.Collections.Generic;

using PrilaRo.Mes.Business.Service;
using System.Runtime.Serialization;
namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    public   class DocumentFile
        {
        private string _number;
        private string _name;
        private string _version;
        private string _state;
        private string _creator;
        /// <summary>
        /// Dates are plain strings, stored without parsing or format checks.
        /// </summary>
        private string _createtime;
        private string _modifier;
        private string _modifytime;
        private string _description;
        private string _softtype;
        private string _docmidtype;
        private string _docsmltype;
        private string _modelcode;
        private string _productcode;
        private string _secretlevel;
        private string _phasemark;
        /// <summary>
        /// The four related references are independent and each stays null unless the sender
        /// supplies it, so a document may link to any mix of part, plan, operation and step, or to
        /// none.
        /// </summary>
        private DocumentRelaPart _relatedpart;
        private DocumentRelaPlan _relatedprocessplan;
        private DocumentRelaSegment _relatedoperation;
        private DocumentRelaStep _relatedstep;
        private List<string> _filepaths;

        /// <summary>
        /// Shares Initialize with the deserialization hook below, and because Initialize assigns
        /// nothing, fields start null on both paths.
        /// </summary>
        public DocumentFile()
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
        /// <summary>
        /// Lower-case property names double as the default XML element names, so renaming one
        /// breaks the match with incoming documents.
        /// </summary>
        public string number { get => _number; set => _number = value; }
        public string name { get => _name; set => _name = value; }
        public string version { get => _version; set => _version = value; }
        public string state { get => _state; set => _state = value; }
        public string creator { get => _creator; set => _creator = value; }
        public string createtime { get => _createtime; set => _createtime = value; }
        public string modifier { get => _modifier; set => _modifier = value; }
        public string modifytime { get => _modifytime; set => _modifytime = value; }
        public string description { get => _description; set => _description = value; }
        public string softtype { get => _softtype; set => _softtype = value; }
        public string docmidtype { get => _docmidtype; set => _docmidtype = value; }
        public string docsmltype { get => _docsmltype; set => _docsmltype = value; }
        public string modelcode { get => _modelcode; set => _modelcode = value; }
        public string productcode { get => _productcode; set => _productcode = value; }
        public string secretlevel { get => _secretlevel; set => _secretlevel = value; }
        public string phasemark { get => _phasemark; set => _phasemark = value; }
        public DocumentRelaPart relatedpart { get => _relatedpart; set => _relatedpart = value; }
        public DocumentRelaPlan relatedprocessplan { get => _relatedprocessplan; set => _relatedprocessplan = value; }
        /// <summary>
        /// The element is named relatedoperation after the property while its type is
        /// DocumentRelaSegment, because the XML follows the property name and not the class name.
        /// </summary>
        public DocumentRelaSegment relatedoperation { get => _relatedoperation; set => _relatedoperation = value; }
        public DocumentRelaStep relatedstep { get => _relatedstep; set => _relatedstep = value; }
        /// <summary>
        /// Writes each path as a filepath element inside filepaths.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem("filepath")]
        public List<string> filepaths { get => _filepaths; set => _filepaths = value; }
    }


    /// <summary>
    /// Holds the related part's number and version as two strings, with no check that either is
    /// present.
    /// </summary>
    public class DocumentRelaPart
    {
        private string _relatedpartnumber;
        private string _relatedpartversion;

        public DocumentRelaPart()
        {
            Initialize();
        }

        /// <summary>
        /// Runs the same empty setup when a serializer builds the object without its constructor.
        /// </summary>
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        public string relatedpartnumber { get => _relatedpartnumber; set => _relatedpartnumber = value; }
        public string relatedpartversion { get => _relatedpartversion; set => _relatedpartversion = value; }
    }


    public class DocumentRelaPlan
    {
        private string _relatedprocessplannumber;
        private string _relatedprocessplanversion;

        public DocumentRelaPlan()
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

        public string relatedprocessplannumber { get => _relatedprocessplannumber; set => _relatedprocessplannumber = value; }
        public string relatedprocessplanversion { get => _relatedprocessplanversion; set => _relatedprocessplanversion = value; }
    }


    /// <summary>
    /// Holds the operation's number and version and is reached through the relatedoperation
    /// property.
    /// </summary>
    public class DocumentRelaSegment
    {
        private string _operationnumber;
        private string _operationversion;

        public DocumentRelaSegment()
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

        public string operationnumber { get => _operationnumber; set => _operationnumber = value; }
        public string operationversion { get => _operationversion; set => _operationversion = value; }
    }

    /// <summary>
    /// Holds the step's number and version, with the same construct-and-deserialize pattern as the
    /// other reference classes.
    /// </summary>
    public class DocumentRelaStep
    {
        private string _stepnumber;
        private string _stepversion;

        public DocumentRelaStep()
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

        public string stepnumber { get => _stepnumber; set => _stepnumber = value; }
        public string stepversion { get => _stepversion; set => _stepversion = value; }
    }
}
