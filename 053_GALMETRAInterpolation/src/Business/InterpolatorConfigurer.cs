/*
 * Reads and edits one interpolator's settings held as XML. Load parses XML text, given directly or
 * taken from an IInterpol's Settings, into doc; a derived class must then point Settings at the
 * Interpolator element it owns before any property is used. Each typed property finds the Item
 * element with a fixed Key under Settings and reads or writes its Value attribute, converting
 * numbers and flags to and from text. Edits stay inside doc until Set copies the selected element
 * back to the interpolator, so the order is Load, property access, then Set.
 */
using System;
using GALMETRA.Interpolation.Business.Model;
using System.Xml;
using IntFrm;

namespace GALMETRA.Interpolation.Business
{
    /// <summary>
    /// Sets and Gets configuration settings for a configurable interpolator.
    /// </summary>
    internal abstract class InterpolatorConfigurer
    {
        #region Attributes, Constructors

        /// <summary>
        /// The XML document for the interpolator.
        /// </summary>
        protected XmlDocument doc;

        /// <summary>
        /// The node with all the settings for the interpolator.
        /// </summary>
        protected XmlNode Settings;

        /// <summary>
        /// Used to select the parameter items in the configuration file
        /// </summary>
        protected XmlNode parameter;

        /// <summary>
        /// Used to select the parameter item attributes in the configuration file
        /// </summary>
        protected XmlAttributeCollection parameterAttributes;



        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public InterpolatorConfigurer()
        {

        }
        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Inverse of ConvertStringToFileType: only tctError and tctData have codes, "0" and "1",
        /// and any other member raises Interpol_Err naming fType.
        /// </summary>
        private string ConvertFileTypeToString(TCFileType fType)
        {
            switch (fType)
            {
                case TCFileType.tctError:
                        return "0";
                case TCFileType.tctData:
                        return "1";
                default:
                        throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err, null, "fType", null);
            }

        }

        /// <summary>
        /// Accepts exactly "0" or "1"; any other text, including surrounding spaces, raises
        /// Interpol_Err naming strFileType.
        /// </summary>
        private TCFileType ConvertStringToFileType(string strFileType)
        {
            
            switch (strFileType)
            {
                case "0":
                    return TCFileType.tctError;
                case "1":
                    return TCFileType.tctData;
                default:
                    throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err, null, "strFileType", null);
            }

        }


        #region External methods

        /// <summary>
        /// Load the configuration based on a XML document
        /// </summary>
        /// <param name="xmlDoc">XML document</param>

        public virtual void Load(string xmlDoc)
        {
            // A fresh document replaces any earlier one, so Settings from a previous Load still
            // points into the old document until the derived class selects it again.
            doc = new XmlDocument();
            doc.LoadXml(xmlDoc);

        }

        public virtual void Load(IInterpol interpol)
        {
            doc = new XmlDocument();
            // Parses the text that ToString gives for the interpolator's Settings; invalid XML
            // makes LoadXml throw XmlException, which is not wrapped here.
            doc.LoadXml(interpol.Settings.ToString());
        }
        /// <summary>
        /// Set the configuration
        /// </summary>
        /// <param name="interpol">Interpolator whose settings receive the Xml document</param>
        public void Set(IInterpol interpol)
        {
            // Only the selected Interpolator element is written back, not the whole document; if
            // no derived Load has set Settings this throws NullReferenceException.
            interpol.Settings = this.Settings.OuterXml;
        }

        /// <summary>
        /// Returns the Value attribute of the first Item under Settings whose Key equals key; the
        /// lookup also overwrites the shared parameter and parameterAttributes fields.
        /// </summary>
        protected String GetItem(string key)
        {
            try
            {
                parameter = Settings.SelectSingleNode("descendant::Item[@Key='" + key + "']");
                parameterAttributes = parameter.Attributes;
                foreach (XmlAttribute attribute in parameterAttributes)
                    if (attribute.Name.Equals("Value"))
                        return attribute.Value;

                // Reached when the Item exists but has no Value attribute, so it joins the same
                // error path as a missing Item.
                throw new Exception();
            }
            catch (Exception)
            {
                // Every failure above, whether a null Settings, no matching Item (null parameter)
                // or no Value attribute, becomes Interpol_Err with the key as ParamName; the
                // original exception is not kept as InnerException.
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err, null, key, null);
            }
        }

        protected void SetItem(string val, string key)
        {
            try
            {
                parameter = Settings.SelectSingleNode("descendant::Item[@Key='" + key + "']");
                parameterAttributes = parameter.Attributes;
                foreach (XmlAttribute attribute in parameterAttributes)
                    if (attribute.Name.Equals("Value"))
                    {
                        // Changes the attribute inside doc in place; the interpolator sees the new
                        // value only after Set.
                        attribute.Value = val;
                        return;
                    }
                throw new Exception();
            }
            catch (Exception)
            {
                // ParamName carries key=val, for example "0001=12.5", so a handler sees the
                // rejected value as well as the key.
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err, null, key + "=" + val, null);

            }
        }
        #endregion

        #endregion
        #region Properties

        public double XMin
        {
            // Double.Parse and value.ToString both use the current culture, so stored text must
            // use that culture's decimal separator; text that does not parse throws
            // FormatException, not InterpolationException.
            get { return Double.Parse(GetItem("0000")); }
            set { SetItem(value.ToString(), "0000"); }
        }

        public double XMax
        {
            get { return Double.Parse(GetItem("0001")); }
            set { SetItem(value.ToString(), "0001"); }
        }

        public double YMin
        {
            get { return Double.Parse(GetItem("0003")); }
            set {SetItem(value.ToString(), "0003"); }
        }

        public double YMax
        {
            get { return Double.Parse(GetItem("0004")); }
            set { SetItem(value.ToString(), "0004"); }
        }

        public bool RestrictMinValue
        {
            // Only the exact text "false" reads as false; "False", "0" or any other value reads as
            // true, and the same rule holds for RestrictMaxValue and useLogInterpolation.
            get { if (GetItem("000521") == "false")
                    return false;
                else return true;}
            set { if (value == true)
                    SetItem("true", "000521");
                else
                    SetItem("false", "000521");
            }
        }

        public bool RestrictMaxValue
        {
            get
            {
                if (GetItem("000522") == "false")
                    return false;
                else
                    return true;
            }
            set
            {
                if (value == true)
                    SetItem("true", "000522");
                else
                    SetItem("false", "000522");
            }
        }

        public float MaxValue
        {
            get { return float.Parse(GetItem("00054")); }
            set { SetItem(value.ToString(), "00054"); }
        }

        public float MinValue
        {
            get { return float.Parse(GetItem("00053")); }
            set { SetItem(value.ToString(), "00053"); }
        }

        public int Xnode
        {
            get { return int.Parse(GetItem("0002")); }
            set { SetItem(value.ToString(), "0002"); }
        }

        public float Ynode
        {
            get { return int.Parse(GetItem("0005")); }
            set { SetItem(value.ToString(), "0005"); }
        }

        public bool useLogInterpolation
        {
            get
            { if (GetItem("00051") == "false")
                    return false;
                else
                    return true;
            }
            set
            {
                if (value == true)
                    SetItem("true", "00051");
                else
                    SetItem("false", "00051");
            }
        }

        public float MaxTrimming
        {
            get { return float.Parse(GetItem("0014")); }
            set { SetItem(value.ToString(), "0014"); }
        }

        public float MinTrimming
        {
            get { return float.Parse(GetItem("0013")); }
            set { SetItem(value.ToString(), "0013"); }
        }

        public string InputFile
        {
            get { return GetItem("0006"); }
            set { SetItem(value, "0006"); }
        }

        public TCFileType InputFileType
        {
            //tctError = 0, tctData = 1
            get {
                // Reads the file type of the Item with Key 0006 by attribute position, not by
                // name: the tenth attribute (index 9) must hold "0" or "1". A missing Item or too
                // few attributes throws directly, without the wrapping that GetItem gives.
                parameter = Settings.SelectSingleNode("descendant::Item[@Key='0006']");
                parameterAttributes = parameter.Attributes;
                return ConvertStringToFileType(parameterAttributes[9].Value); }
            set {
                parameter = Settings.SelectSingleNode("descendant::Item[@Key='0006']");
                parameterAttributes = parameter.Attributes;
                parameterAttributes[9].Value = ConvertFileTypeToString(value); }
        }

        public TCFileType OutputFileType
        {
            //tctError = 0, tctData = 1
            get { 
                // Same lookup as InputFileType, but for the Item with Key 0007, whose file type
                // sits at index 8, the ninth attribute.
                parameter = Settings.SelectSingleNode("descendant::Item[@Key='0007']");
                parameterAttributes = parameter.Attributes;
                return ConvertStringToFileType(parameterAttributes[8].Value); }
            set { 
                parameter = Settings.SelectSingleNode("descendant::Item[@Key='0007']");
                parameterAttributes = parameter.Attributes;
                parameterAttributes[8].Value = ConvertFileTypeToString(value); }
        }

        public string OutputFile
        {
            get { return GetItem("0007"); }
            set { SetItem(value, "0007"); }
        }

        public float RealMin
        {
            // Read-only; the text is parsed as double and then narrowed to float, so digits beyond
            // float precision are dropped.
            get { return (float)Double.Parse(GetItem("000541")); }
        }

        public float RealMax
        {
            get { return (float)Double.Parse(GetItem("000542")); }
        }

        #endregion
    }
}
