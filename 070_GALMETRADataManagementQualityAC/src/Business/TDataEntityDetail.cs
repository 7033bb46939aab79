using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace GALMETRA.DataManagement.QualityAC.Business
{
    ///<summary> 
    /// This class contains all the properties that can be set for a data entity on the Data Model.
    /// This object allows a user to view the results from a query, even if the data entity is hidden.
    /// It also gives a user the ability to enable/disable the check box on the Table Selection window.
    ///</summary> 
    [ComVisible(false)]
    [XmlRootAttribute("DataEntity")]
    public class TDataEntityDetail
    {
        /// <summary>
        /// The Name property is stored in this field; XML serialization sees only the public
        /// property names.
        /// </summary>
        private string dataSource;
        private string languageResourceID;
        private bool isRequired;
        private bool isVisibleInResults;
        private string defaultSchemaField;

        /// <summary>
        /// Constructor
        /// </summary>
        public TDataEntityDetail()

        {
        }

        ///<summary> 
        ///The name of the data entity.
        ///</summary> 
        public string Name
        {
            get
            {
                return dataSource;
            }
            set
            {
                this.dataSource = value;
            }
        }

        /// <summary> 
        /// The ID of the record in the LanguageResources table.
        /// The text value gets extracted from that record.
        /// </summary> 
        public string LanguageResourceID
        {
            get
            {
                return languageResourceID;
            }
            set
            {
                this.languageResourceID = value;
            }
        }
        ///<summary> 
        ///Setting this to true enables and checks the check box on the Table Selection window.
        ///A user will not be permitted to disable the data entity if this property is set to true. 
        ///</summary> 
        public bool IsRequired
        {
            // Required entities are checked and cannot be unchecked on the Table Selection window.
            get
            {
                return isRequired;
            }
            set
            {
                this.isRequired = value;
            }
        }

        ///<summary> 
        ///Setting this to false hides the data entity in the Table Selection window.
        ///It also prevents this data entity's field from being included in the query results.
        ///</summary> 
        public bool IsVisibleInResults
        {
            // Defaults to false, so an entity whose XML omits this element is hidden and left out
            // of results.
            get
            {
                return isVisibleInResults;
            }
            set
            {
                this.isVisibleInResults = value;
            }
        }

        ///<summary> 
        ///The default select field to be include in the query string for this data entity.
        ///</summary> 
        public string DefaultSchemaField
        {
            // Null when the XML omits it.
            get
            {
                return defaultSchemaField;
            }
            set
            {
                this.defaultSchemaField = value;
            }
        }
    }

    ///<summary> 
    /// This class is an array of type TDataEntityDetail.
    ///</summary> 
    [ComVisible(false)]
    [XmlRootAttribute("DataEntities")]
    public class TDataEntityDetailsCollection
    {
        /// <summary>
        /// Null until assigned or deserialized; an empty DataEntitiesCollection element
        /// deserializes to an empty array.
        /// </summary>
        private TDataEntityDetail[] dataEntityCollection;

        /// <summary>
        /// Constructor
        /// </summary>
        public TDataEntityDetailsCollection()
        {
        }

        ///<summary> 
        ///An Array of TDataEntityDetail.
        ///</summary> 
        [XmlArray("DataEntitiesCollection"), XmlArrayItem("DataEntity", typeof(TDataEntityDetail))]
        public TDataEntityDetail[] DataEntityDetails
        {
            get
            {
                return dataEntityCollection;
            }
            set
            {
                this.dataEntityCollection = value;
            }
        }
    }
}
