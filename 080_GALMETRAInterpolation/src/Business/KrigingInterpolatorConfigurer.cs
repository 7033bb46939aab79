/*
 * Translates kriging parameters to and from text items of the Interpolator node with Type '1' in
 * the XML template, with each item keyed by a short numeric string. One of the two Load overloads
 * must run first so that Settings points at that node. Decimals are written and read with the
 * invariant number format, enumerations are stored as digit codes and flags as the words true and
 * false. The variogram list is stored in ten fixed slots whose keys are built from the slot
 * number. The controller's ConfigureKriging assigns these properties in turn and then calls Set to
 * pass them to the engine.
 */
using System;
using System.Xml;
using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Business.Model;
using System.Collections;
using System.Globalization;

namespace GALMETRA.Interpolation.Business
{
    class KrigingInterpolatorConfigurer : InterpolatorConfigurer
    {
        /// <summary>
        /// The invariant format makes decimals always use a point, whatever the machine culture;
        /// the integer items for points per block and block kriging are written without it.
        /// </summary>
        NumberFormatInfo format = NumberFormatInfo.InvariantInfo;

        public KrigingInterpolatorConfigurer()
            : base()
        {
        }

        public override void Load(string xmlDoc)
        {
            base.Load(xmlDoc);
            
            XmlNodeList nodeList = doc.GetElementsByTagName("Interpolators");
            // Runs after the base has filled doc from the XML text, selecting the kriging node
            // inside the first Interpolators element.
            Settings = nodeList[0].SelectSingleNode("descendant::Interpolator[@Type='1']");
        }

        public override void Load(IInterpolator interpol)
        {
            base.Load(interpol);

            XmlNodeList interpList = doc.GetElementsByTagName("Interpolators");
            // Makes the same node selection when the configuration starts from an engine rather
            // than from XML text.
            Settings = interpList[0].SelectSingleNode("descendant::Interpolator[@Type='1']");//Kriging type
        }

        /// <summary>
        /// Set or get parameter file value
        /// </summary>
        public string ParameterFile
        {
            set
            {
                // Path strings are stored exactly as given, with no formatting.
                SetItem(value, "00221");
            }
            get
            {
                return GetItem("00221");
            }
        }
        /// <summary>
        /// Set or get debugging file value
        /// </summary>
        public string DebuggingFile
        {
            set
            {
                SetItem(value, "0023");
            }
            get
            {
                return GetItem("0023");
            }
        }

        /// <summary>
        /// Set or get output file value
        /// </summary>
        public string OutputFile
        {
            set
            {
                // This property hides the base OutputFile, so item 0024 is written only through a
                // KrigingInterpolatorConfigurer reference, while a call through the base type
                // reaches the base member instead.
                SetItem(value, "0024");
            }
            get
            {
                return GetItem("0024");
            }
        }

        /// <summary>
        /// Set or get points per block along X value
        /// </summary>
        public int PointsPerBlockAlongX
        {
            set
            {
                // Uses the current culture's integer format, which Convert.ToInt32 reads back the
                // same way; non-numeric text in the item throws FormatException on get.
                SetItem(value.ToString(), "0028");
            }
            get
            {
                return Convert.ToInt32(GetItem("0028"));
            }
        }

        /// <summary>
        /// Set or get points per block along Y value
        /// </summary>
        public int PointsPerBlockAlongY
        {
            set
            {
                SetItem(value.ToString(), "0029");
            }
            get
            {
                return Convert.ToInt32(GetItem("0029"));
            }
        }

        /// <summary>
        /// Set or get minimum of points for block kriging value
        /// </summary>
        public int MinPointsForBlockKriging
        {
            set
            {
                SetItem(value.ToString(), "0031");
            }
            get
            {
                return Convert.ToInt32(GetItem("0031"));
            }
        }

        /// <summary>
        /// Set or get maximum of points for block kriging value
        /// </summary>
        public int MaxPointsForBlockKriging
        {
            set
            {
                SetItem(value.ToString(), "0032");
            }
            get
            {
                return Convert.ToInt32(GetItem("0032"));
            }
        }

        /// <summary>
        /// Set or get maximum search radius value
        /// </summary>
        public double MaxRadius
        {
            set
            {
                // Written with the invariant format so that a value such as 1500.5 is stored as
                // 1500.5 and parses back the same on any machine.
                SetItem(value.ToString(format), "0034");
            }
            get
            {
                return Convert.ToDouble(GetItem("0034"), format);
            }
        }

        /// <summary>
        /// Set or get minimum search radius value
        /// </summary>
        public double MinRadius
        {
            set
            {
                SetItem(value.ToString(format), "0035");
            }
            get
            {
                return Convert.ToDouble(GetItem("0035"), format);
            }
        }

        /// <summary>
        /// Set or get ellispe major axes value
        /// </summary>
        public float AngleOne
        {
            set
            {
                SetItem(value.ToString(format), "0037");
            }
            get
            {
                // The text is parsed as a double and then narrowed to float.
                return (float)Convert.ToDouble(GetItem("0037"), format);
            }
        }

        /// <summary>
        /// Set or get ellispe minor axes value
        /// </summary>
        public float AngleTwo
        {
            set
            {
                SetItem(value.ToString(format), "0038");
            }
            get
            {
                return (float)Convert.ToDouble(GetItem("0038"), format);
            }
        }

        /// <summary>
        /// Set or get kriging type value
        /// </summary>
        public KrigingTypes KrigingType
        {
            set
            {
                // Each kriging type maps to one digit in item 0040: Stationary 0, Ordinary 1,
                // Nonstationary 2, ExternalDrift 3; a value outside these four writes nothing and
                // leaves the item as it was.
                switch(value)
                {
                    case KrigingTypes.Stationary:
                        SetItem("0", "0040");
                        break;
                    case KrigingTypes.Ordinary:
                        SetItem("1", "0040");
                        break;
                    case KrigingTypes.Nonstationary:
                        SetItem("2", "0040");
                        break;
                    case KrigingTypes.ExternalDrift:
                        SetItem("3", "0040");
                        break;
                }
            }
            get
            {
                // The reverse mapping; any other text, including an empty item, throws
                // ArgumentOutOfRangeException.
                switch(GetItem("0040"))
                {
                    case "0":
                        return KrigingTypes.Stationary;
                    case "1":
                        return KrigingTypes.Ordinary;
                    case "2":
                        return KrigingTypes.Nonstationary;
                    case "3":
                        return KrigingTypes.ExternalDrift;
                    default:
                        throw new ArgumentOutOfRangeException("kriging type","Invalid kriging type on paramenter file!");
                }
            }
        }

        /// <summary>
        /// Set or get SK mean value
        /// </summary>
        public float SKMean
        {
            set
            {
                SetItem(value.ToString(format), "00401");
            }
            get
            {
                return (float)Convert.ToDouble(GetItem("00401"), format);
            }
        }

        /// <summary>
        /// Set or get linear drift along X value
        /// </summary>
        public bool LDriftX
        {
            set 
            { 
                if (value)
                    SetItem("true", "000411");
                else
                    SetItem("false", "000411");
            }
            get
            {
                // Drift flags are written as lowercase true or false, but only the exact text
                // false reads as false, so False, an empty item or any other text reads as true.
                if (GetItem("000411") == "false")
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Set or get linear drift along Y value
        /// </summary>
        public bool LDriftY
        {
            set
            {
                if (value)
                    SetItem("true", "000412");
                else
                    SetItem("false", "000412");
            }
            get
            {
                // Same reading rule as LDriftX: only the exact text false is false.
                if (GetItem("000412") == "false")
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Set or get quadratic drift along X value
        /// </summary>
        public bool QDriftX
        {
            set
            {
                if (value)
                    SetItem("true", "000415");
                else
                    SetItem("false", "000415");
            }
            get
            {
                // Same reading rule as LDriftX, applied to item 000415.
                if (GetItem("000415") == "false")
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Set or get quadratic drift along Y value
        /// </summary>
        public bool QDriftY
        {
            set
            {
                if (value)
                    SetItem("true", "000416");
                else
                    SetItem("false", "000416");
            }
            get
            {
                // Same reading rule as LDriftX, applied to item 000416.
                if (GetItem("000416") == "false")
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Set or get bilinear drift along XY value
        /// </summary>
        public bool BilinearDriftXY
        {
            set
            {
                if (value)
                    SetItem("true", "000417");
                else
                    SetItem("false", "000417");
            }
            get
            {
                // Same reading rule as LDriftX, applied to item 000417.
                if (GetItem("000417") == "false")
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Set or get kriging estimate type value
        /// </summary>
        public KrigingEstimateTypes EstimateType
        {
            set
            {
                // variable is stored as 0 and trend as 1 in item 0042; any other value writes
                // nothing.
                switch (value)
                {
                    case KrigingEstimateTypes.variable:
                        SetItem("0", "0042");
                        break;
                    case KrigingEstimateTypes.trend:
                        SetItem("1", "0042");
                        break;
                }
            }
            get
            {
                // Any text other than 0 or 1 throws ArgumentOutOfRangeException.
                switch (GetItem("0042"))
                {
                    case "0":
                        return KrigingEstimateTypes.variable;
                    case "1":
                        return KrigingEstimateTypes.trend;
                    default:
                        throw new ArgumentOutOfRangeException("krigingEstimeteType","Invalid kriging estimate type read from paramenter file!");
                }
            }
        }

        /// <summary>
        /// Set or get number of variogram value
        /// </summary>
        public int NumberOfVariogram
        {
            set
            {
                // The controller's ConfigureKriging does not assign this item; it is written with
                // the invariant format and read with Convert.ToInt32.
                SetItem(value.ToString(format), "0045");
            }
            get { return Convert.ToInt32(GetItem("0045")); }
        }

        /// <summary>
        /// Set or get nugget cte value
        /// </summary>
        public double NuggetCte
        {
            set
            {
                // Item 0046 is also the prefix of the variogram slot keys, such as 004611, but
                // those are different whole keys.
                SetItem(value.ToString(format), "0046");
            }
            get { return Convert.ToDouble(GetItem("0046"), format); }
        }

        /// <summary>
        /// Set or get minimum trimming value
        /// </summary>
        public float MinTrimmingLimit
        {
            set
            {
                // The minimum limit uses item 0013 and the maximum limit, below, item 0014.
                SetItem(value.ToString(format), "0013");
            }
            get
            {
                return (float)Convert.ToDouble(GetItem("0013"), format);
            }
        }

        /// <summary>
        /// Set or get maximum trimming value
        /// </summary>
        public float MaxTrimmingLimit
        {
            set
            {
                SetItem(value.ToString(format), "0014");
            }
            get
            {
                return (float)Convert.ToDouble(GetItem("0014"), format);
            }
        }

        /// <summary>
        /// Spherical 1, Exponential 2, Gaussian 3, Power 4, HoleEffect 5; any other model throws
        /// rather than writing an unknown code.
        /// </summary>
        private string convertFromVariogramModelToString (Variogram.VariogramModels model)
        {
            switch (model)
            {
                case Variogram.VariogramModels.Spherical:
                    return "1";

                case Variogram.VariogramModels.Exponential:
                    return "2";

                case Variogram.VariogramModels.Gaussian:
                    return "3";

                case Variogram.VariogramModels.Power:
                    return "4";

                case Variogram.VariogramModels.HoleEffect:
                    return "5";

                default:
                    throw new ArgumentOutOfRangeException("VariogramModel", 
                        "Invalid semi variogram model to be written to parameter file!");
            }
        }

        /// <summary>
        /// The inverse of the mapping above, used by the VariogramModel getter; a missing or
        /// unknown code throws.
        /// </summary>
        private Variogram.VariogramModels convertFromStringToVariogramModel(string model)
        {
            switch (model)
            {
                case "1":
                    return GALMETRA.Interpolation.Business.Model.Variogram.VariogramModels.Spherical;

                case "2":
                    return GALMETRA.Interpolation.Business.Model.Variogram.VariogramModels.Exponential;

                case "3":
                    return GALMETRA.Interpolation.Business.Model.Variogram.VariogramModels.Gaussian;

                case "4":
                    return GALMETRA.Interpolation.Business.Model.Variogram.VariogramModels.Power;

                case "5":
                    return GALMETRA.Interpolation.Business.Model.Variogram.VariogramModels.HoleEffect;

                default:
                    throw new ArgumentOutOfRangeException("VariogramModel",
                        "Invalid semi variogram model numbger to be converted");
                
            }
        }

        /// <summary>
        /// Set or get semi variogram value
        /// </summary>
        public ArrayList VariogramModel
        {
            set
            {
                // Slots are numbered from 1, and i is always the next slot to write.
                int i = 1;
                string pos;

                // Each element must be a Variogram, otherwise the foreach cast throws
                // InvalidCastException.
                foreach(GALMETRA.Interpolation.Business.Model.Variogram variogram in value)
                {

                    // For slots 1 to 9 the key is 0046, then the slot digit, then 1, so slot 3
                    // gives 004631; slot 10 uses 004701.
                    if (i < 10)
                    {
                        pos = "0046" + i.ToString() + "1";
                    }
                    else if (i == 10)
                    {
                        pos = "004701";
                    }
                    else
                    {
                        // An eleventh element ends the setter here, after all ten slots have
                        // already been written, so the filling loop below would have nothing left
                        // to do.
                        return;
                    }

                    //active
                    if (variogram.UseVariogram)
                    {
                        // The bare slot key holds the active flag; the values below use the key
                        // plus one suffix digit: 1 for the model, 2 for the C parameter, 3 and 4
                        // for the angles, and 6 to 8 for the three ranges. So slot 3's model is
                        // 0046311, and suffix 5 is never written.
                        SetItem("true", pos);
                    }
                    else
                    {
                        SetItem("false", pos);
                    }

                    //model
                    SetItem(convertFromVariogramModelToString(variogram.VariogramModel), pos + 1.ToString());

                    //c parameter
                    SetItem(variogram.CParameter.ToString(format), pos + 2.ToString());

                    //angle 1
                    SetItem(variogram.AngleOne.ToString(format), pos + 3.ToString());

                    //angle 2
                    SetItem(variogram.AngleTwo.ToString(format), pos + 4.ToString());

                    //major semi axes
                    SetItem(variogram.MaxHorizontalRange.ToString(format), pos + 6.ToString());

                    //small semi axes
                    SetItem(variogram.MinHorizontalRange.ToString(format), pos + 7.ToString());

                    //height semi axes
                    SetItem(variogram.VerticalRange.ToString(format), pos + 8.ToString());

                    // Moves on to the next slot key.
                    i++;
                }

                // Slots the list did not reach are only marked inactive and their other items keep
                // earlier values; a two-element list writes slots 1 and 2 and sets slots 3 to 10
                // to false.
                for (; i <= 10; i++)
                {
                    if (i < 10)
                    {
                        pos = "0046" + i.ToString() + "1";
                    }
                    else
                    {
                        pos = "004701";
                    }

                    //active
                    SetItem("false", pos);
                }

            }
            get
            {
                // Always reads all ten slots, so the list holds ten entries in slot order,
                // inactive ones included.
                ArrayList list = new ArrayList();

                GALMETRA.Interpolation.Business.Model.Variogram temp;

                for (int i = 1; i <= 10; i++)
                {
                    string pos;

                    if (i < 10)
                    {
                        pos = "0046" + i.ToString()+"1";
                    }
                    else if (i == 10)
                    {
                        pos = "004701";
                    }
                    else
                    {
                        return list;
                    }

                   
                    // A fresh Variogram for each slot keeps the list entries independent.
                    temp = new Variogram();

                    //active
                    if (GetItem(pos).Equals("true"))
                    {                       
                        // Only the exact text true marks a slot active, the reverse of the drift
                        // flags, where only false reads as false.
                        temp.UseVariogram = true;
                    }
                    else
                    {
                        temp.UseVariogram = false;
                    }

                    //model
                    temp.VariogramModel = convertFromStringToVariogramModel(GetItem(pos+1.ToString()));

                    //c parameter
                    temp.CParameter = Convert.ToSingle(GetItem(pos + 2.ToString()), format);

                    //angle 1
                    temp.AngleOne = Convert.ToSingle(GetItem(pos + 3.ToString()), format);

                    //angle 2
                    temp.AngleTwo = Convert.ToSingle(GetItem(pos + 4.ToString()), format);

                    //major semi axes
                    temp.MaxHorizontalRange = Convert.ToSingle(GetItem(pos + 6.ToString()), format);

                    //small semi axes
                    temp.MinHorizontalRange = Convert.ToSingle(GetItem(pos + 7.ToString()), format);

                    //height semi axes
                    temp.VerticalRange = Convert.ToSingle(GetItem(pos + 8.ToString()), format);

                    // A parse failure in any slot, including an unknown model code, throws, so no
                    // partial list is returned.
                    list.Add(temp);
                }

                return list;
            }
        }
    }
}
