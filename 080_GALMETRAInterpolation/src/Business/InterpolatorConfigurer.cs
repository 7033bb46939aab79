using System;
using System.Xml;

namespace GALMETRA.Interpolation.Business
{
    /// <summary>
    /// This class is responsible for settings xml file
    /// </summary>
    abstract class InterpolatorConfigurer
    {
        protected XmlDocument doc;
        /// <summary>
        /// Set by the subclass's Load; until then every item accessor fails.
        /// </summary>
        protected XmlNode Settings; /* interpol settings node */
        /// <summary>
        /// These scratch fields are overwritten by every accessor, so their contents hold only
        /// until the next get or set on this object.
        /// </summary>
        protected XmlNode parameter; /* Item node */
        protected XmlAttributeCollection parameterAttributes; /* Item attributes */
        public InterpolatorConfigurer() { doc = null; }
        /// <summary>
        /// "0" and "1" are the only file type codes. Any other value raises Interpol_Err naming the
        /// parameter.
        /// </summary>
        private string ConvertFileTypeToString(TFileReader.TFileType fType)
        {
            switch (fType)
            {
                case TFileReader.TFileType.bna:
                    return "0";
                case TFileReader.TFileType.data:
                    return "1";
                default:
                    throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err, null, "fType", null);
            }
        }
        private TFileReader.TFileType ConvertStringToFileType(string strFileType)
        {
            switch (strFileType)
            {
                case "0":
                    return TFileReader.TFileType.bna;
                case "1":
                    return TFileReader.TFileType.data;
                default:
                    throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err, null, "strFileType", null);
            }
        }
        /// <summary>
        /// Load xml file from a string.
        /// </summary>
        /// <param name="xmlDoc">Contain a xml file.</param>
        public virtual void Load(string xmlDoc)
        {
            // Replaces the whole document and leaves Settings untouched, so a subclass must select
            // the node again after loading.
            doc = new XmlDocument();
            doc.LoadXml(xmlDoc);
        }
        public virtual void Load(IInterpolator interpol)
        {
            doc = new XmlDocument();
            doc.LoadXml(interpol.Settings.ToString());
        }
        /// <summary>
        /// Sets the new settings into the interpolator
        /// </summary>
        /// <param name="interpol">the interpolator</param>
        public void Set(IInterpolator interpol)
        {
            // Writes back only the selected node's XML, not the whole document.
            interpol.Settings = Settings.OuterXml;
        }
        /// <summary>
        /// Gets the value of the given item.
        /// </summary>
        /// <param name="key">the key of the item.</param>
        /// <returns>Item's value.</returns>
        protected string GetItem(string key)
        {
            try
            {
                // The key is placed inside single quotes in the XPath, so it must not contain an
                // apostrophe. A missing item, a missing Value attribute or a null Settings all
                // become Interpol_Err with the key as ParamName. The original exception is not
                // kept as the inner exception.
                parameter = Settings.SelectSingleNode("descendant::Item[@Key='" + key + "']");
                parameterAttributes = parameter.Attributes;
                foreach (XmlAttribute attr in parameterAttributes)
                {
                    if (attr.Name.Equals("Value"))
                        return attr.Value;
                }
                throw new Exception();
            }
            catch (Exception)
            {
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err, null, key, null);
            }
        }
        /// <summary>
        /// Sets the value of the given item.
        /// </summary>
        /// <param name="val">the new item's value.</param>
        /// <param name="key">the key of the item.</param>
        protected void SetItem(string val, string key)
        {
            try
            {
                // Only an existing Value attribute is changed; nothing is created. Failures report
                // "key=value" as ParamName.
                parameter = Settings.SelectSingleNode("descendant::Item[@Key='" + key + "']");
                parameterAttributes = parameter.Attributes;
                foreach (XmlAttribute attr in parameterAttributes)
                {
                    if (attr.Name.Equals("Value"))
                    {
                        attr.Value = val;
                        return;
                    }
                }
                throw new Exception();
            }
            catch (Exception)
            {
                throw new InterpolationException(InterpolationException.InterpolationErrorCode.Interpol_Err, null, key + "=" + val, null);
            }
        }
        /// <summary>
        /// The minimum polygon x value, in user coordinates.
        /// </summary>
        public double XMin
        {
            // Parse runs outside GetItem's try block, so a malformed value throws FormatException
            // rather than InterpolationException. Parse and ToString use the current culture: 2.5
            // is written "2,5" under a comma culture and must be read back under one.
            get { return double.Parse(GetItem("0000")); }
            set { SetItem(value.ToString(), "0000"); }
        }
        /// <summary>
        /// The maximum polygon x value, in user coordinates.
        /// </summary>
        public double XMax
        {
            get { return double.Parse(GetItem("0001")); }
            set { SetItem(value.ToString(), "0001"); }
        }
        /// <summary>
        ///  The minimum polygon y value, in user coordinates.
        /// </summary>
        public double YMin
        {
            get { return double.Parse(GetItem("0003")); }
            set { SetItem(value.ToString(), "0003"); }
        }
        /// <summary>
        /// The maximum polygon y value, in user coordinates.
        /// </summary>
        public double YMax
        {
            get { return double.Parse(GetItem("0004")); }
            set { SetItem(value.ToString(), "0004"); }
        }
        /// <summary>
        /// Set if its to restrict mininum value of interpolation
        /// </summary>
        public bool RestrictMinValue
        {
            get {
                // Only the exact text "false" reads as false. "False", "0" or any other text reads
                // as true.
                if (GetItem("000521") == "false")
                    return false;
                return true;
            }
            set {
                if (value == true)
                    SetItem("true", "000521");
                else
                    SetItem("false", "000521");
            }
        }
        /// <summary>
        /// Set if its to restrict maximum value of interpolation
        /// </summary>
        public bool RestrictMaxValue
        {
            get {
                if (GetItem("000522") == "false")
                    return false;
                return true;
            }
            set {
                if (value == true)
                    SetItem("true", "000522");
                else
                    SetItem("false", "000522");
            }
        }
        /// <summary>
        /// the maximum value to be boud
        /// </summary>
        public float MaxValue
        {
            get { return float.Parse(GetItem("00054")); }
            set { SetItem(value.ToString(), "00054"); }
        }
        /// <summary>
        /// the minimum value to be bound
        /// </summary>
        public float MinValue
        {
            get { return float.Parse(GetItem("00053")); }
            set { SetItem(value.ToString(), "00053"); }
        }
        /// <summary>
        /// Number of x grid nodes.
        /// </summary>
        public int Xnode
        {
            get { return int.Parse(GetItem("0002")); }
            set { SetItem(value.ToString(), "0002"); }
        }
        /// <summary>
        /// Number of y grid nodes.
        /// </summary>
        public float Ynode
        {
            get { return int.Parse(GetItem("0005")); }
            set { SetItem(value.ToString(), "0005"); }
        }
        /// <summary>
        /// Set if its to use logarithm in interpolation.
        /// </summary>
        public bool useLogInterpolation
        {
            get {
                if (GetItem("00051") == "false")
                    return false;
                return true;
            }
            set {
                if (value == true)
                    SetItem("true", "00051");
                else
                    SetItem("false", "00051");
            }
        }
        /// <summary>
        /// Not used.
        /// </summary>
        public float MaxTrimming
        {
            get { return float.Parse(GetItem("0014")); }
            set { SetItem(value.ToString(), "00054"); }
        }
        /// <summary>
        /// Not used
        /// </summary>
        public float MinTrimming
        {
            get { return float.Parse(GetItem("0013")); }
            set { SetItem(value.ToString(), "00053"); }
        }
        /// <summary>
        /// Set the input file.
        /// </summary>
        public string InputFile
        {
            get { return GetItem("0006"); }
            set { SetItem(value, "0006"); }
        }
        /// <summary>
        /// Type of input file.
        /// </summary>
        public TFileReader.TFileType InputFileType
        {
            get {
                // The file type is read from the attribute at a fixed position, not by name, so
                // attribute order in the XML matters. This path bypasses GetItem, so a missing
                // item throws an unwrapped NullReferenceException.
                parameter = Settings.SelectSingleNode("descendant::Item[@Key='0006']");
                parameterAttributes = parameter.Attributes;
                return ConvertStringToFileType(parameterAttributes[9].Value);
            }
            set {
                parameter = Settings.SelectSingleNode("descendant::Item[@Key='0006']");
                parameterAttributes = parameter.Attributes;
                parameterAttributes[9].Value = ConvertFileTypeToString(value);
            }
        }
        /// <summary>
        /// Type of output file.
        /// </summary>
        public TFileReader.TFileType OutputFileType
        {
            get {
                // Same positional read as InputFileType, at a different index.
                parameter = Settings.SelectSingleNode("descendant::Item[@Key='0007']");
                parameterAttributes = parameter.Attributes;
                return ConvertStringToFileType(parameterAttributes[8].Value); 
            }
            set
            {
                parameter = Settings.SelectSingleNode("descendant::Item[@Key='0007']");
                parameterAttributes = parameter.Attributes;
                parameterAttributes[8].Value = ConvertFileTypeToString(value); 
            }
        }
        /// <summary>
        /// Set the output file.
        /// </summary>
        public string OutputFile
        {
            get { return GetItem("0007"); }
            set { SetItem(value, "0007"); }
        }
        /// <summary>
        /// Parsed as double, then narrowed to float; a value beyond float range becomes infinity.
        /// </summary>
        public float RealMin
        {
            get 
            {
                //se nao rodou, nao tem como informar.
                return (float)double.Parse(GetItem("000541")); 
            }
        }
        public float RealMax
        {
            get
            {
                return (float)double.Parse(GetItem("000542"));
            }
        }
    }
}
