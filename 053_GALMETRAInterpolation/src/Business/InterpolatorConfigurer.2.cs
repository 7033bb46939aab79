/*
 * Gives typed, read-write access to the XML settings of two interpolation methods, one using
 * inverse distance and one using kriging. Each configurer first loads through the base class, then
 * sets Settings to the Interpolator element whose Type attribute matches it. Its properties then
 * read and write string items through the inherited GetItem and SetItem, keyed by short numeric
 * codes. Floating-point values go through the invariant culture, enum values are stored as digit
 * strings, and the kriging variogram list is spread across ten fixed key slots.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

using IntFrm;
using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Business.Helpers;
using GALMETRA.Interpolation.Business.Model;
using VariogramModels = GALMETRA.Interpolation.Business.Model.Variogram.VariogramModels;

namespace GALMETRA.Interpolation.Business
{
	#region Inv Distance Interpolator Configurer 
	
	/// <summary>
	/// Configurer for the inverse-distance method, tied to the Interpolator element with Type '0'.
	/// </summary>
	internal class InverseDistanceInterpolatorConfigurer : InterpolatorConfigurer
	{
		public InverseDistanceInterpolatorConfigurer() : base()
		{
		}

		/// <summary>
		/// base.Load runs first because the lookup below searches doc. If no Interpolators element
		/// exists, list[0] is null and the call throws NullReferenceException. If no Interpolator
		/// element matches, Settings becomes null.
		/// </summary>
		public override void Load(string xmlDoc)
		{
			base.Load (xmlDoc);
			
			XmlNodeList list = doc.GetElementsByTagName("Interpolators"); 
			Settings = list[0].SelectSingleNode("descendant::Interpolator[@Type='0']");
		}
		/// <summary>
		/// Same element lookup as the string overload, after the base class loads from an
		/// IInterpol.
		/// </summary>
		public override void Load (IInterpol interpol)
		{
			base.Load (interpol);
			
			XmlNodeList list = doc.GetElementsByTagName("Interpolators"); 
			Settings = list[0].SelectSingleNode("descendant::Interpolator[@Type='0']");
		}

		/// <summary>
		/// Int32.Parse throws on a missing or non-integer item rather than defaulting.
		/// </summary>
		public int Num_Neighbors
		{
			get { return Int32.Parse(GetItem("Num_Neighbors")); }
			set { SetItem((value).ToString(),"Num_Neighbors" ); }
		}
	}

	#endregion 

	#region Kriging Settings Class
	
	/// <summary>
	/// Configurer for the kriging method, tied to the Interpolator element with Type '1'. Scalar
	/// options are stored as strings under fixed keys, and the variogram list is spread over
	/// per-slot keys.
	/// </summary>
	internal class KrigingInterpolatorConfigurer : InterpolatorConfigurer
	{
		/// <summary>
		/// Invariant number format, so a stored "12.5" parses as 12.5 even where the machine's
		/// culture uses a decimal comma, and writes never emit a comma.
		/// </summary>
		private NumberFormatInfo format = NumberFormatInfo.InvariantInfo;

		public KrigingInterpolatorConfigurer() : base()
		{
		}
		public override void Load(string xmlDoc)
		{
			base.Load (xmlDoc);
			XmlNodeList list = doc.GetElementsByTagName("Interpolators");
			Settings = list[0].SelectSingleNode("descendant::Interpolator[@Type='1']");
		}
		public override void Load (IInterpol interpol)
		{
			base.Load (interpol);
			
			XmlNodeList list = doc.GetElementsByTagName("Interpolators"); 
			Settings = list[0].SelectSingleNode("descendant::Interpolator[@Type='1']");
		}

        /// <summary>
        /// File path in which kriging parameters are described!
        /// </summary>
		public string ParameterFile
		{
			get{ return GetItem("00221");}
			set{SetItem(value,"00221");}
		}

        /// <summary>
        /// File path where debuggin information will be printed!
        /// </summary>
        public string DebuggingFile
		{
			get{ return GetItem("0023");}
			set{SetItem(value,"0023");}
		}

        /// <summary>
        /// File path to which interpolated data will be saved!
        /// </summary>
        public string OutputFile
		{
			get{ return GetItem("0024");}
			set{SetItem(value,"0024");}
		}
		public int PointsPerBlockAlongX
		{
			// Convert.ToInt32 on a string uses the current culture and returns 0 for a null item.
			get {return Convert.ToInt32(GetItem("0028"));}
			set { SetItem(value.ToString(),"0028"); }
		}
		public int PointsPerBlockAlongY
		{
			get {return Convert.ToInt32(GetItem("0029"));}
			set { SetItem(value.ToString(),"0029"); }
		}
		public int MinPointsForBlockKriging
		{
			get {return Convert.ToInt32(GetItem("0031"));}
			set { SetItem(value.ToString(),"0031"); }
		}
		public int MaxPointsForBlockKriging
		{
			get {return Convert.ToInt32(GetItem("0032"));}
			set { SetItem(value.ToString(),"0032"); }
		}

		public double MaxRadius
		{
			get 
			{
                    // Parsed with the invariant format, matching how the setter writes it.
                    return Convert.ToDouble(GetItem("0034"), format);
			}
			set { SetItem(value.ToString(format),"0034"); }
		}
		public double MinRadius
		{
			get {
                    return Convert.ToDouble(GetItem("0035"), format);
			}
			set { SetItem(value.ToString(format),"0035"); }
		}
		public float AngleOne
		{
			get {
					// Parsed as double and then narrowed to float, so very precise stored values
					// lose digits.
					return (float) Convert.ToDouble(GetItem("0037"), format);
				}
			set { SetItem(value.ToString(format),"0037"); }
		}
		public float AngleTwo
		{
			get { 
					return (float) Convert.ToDouble(GetItem("0038"), format);
				}
			set { SetItem(value.ToString(format),"0038"); }
		}
		public KrigingTypes KrigingType
		{
			get { 
					// Maps the stored digit "0" to "3" onto the four kriging types. Any other
					// string, including an empty one, throws ArgumentOutOfRangeException.
					string ktype = GetItem("0040");
					switch (ktype)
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
                            throw new ArgumentOutOfRangeException("kriging type", "Invalid kriging type on paramenter file!");
					}
				}
			set 
				{
					// A value outside the four listed cases leaves the stored item unchanged.
					switch(value)
					{
						case  KrigingTypes.Stationary:
							SetItem("0","0040");break;
						case  KrigingTypes.Ordinary:
							SetItem("1","0040");break;
						case  KrigingTypes.Nonstationary:
							SetItem("2","0040");break;
						case  KrigingTypes.ExternalDrift:
							SetItem("3","0040");break;
					}
				}			
		}
		public float SKMean
		{
			// Read as double and narrowed to float, using the invariant format.
			get {return (float)Convert.ToDouble(GetItem("00401"), format);}
			set {SetItem(value.ToString(format),"00401");}
		}
		public bool LDriftX
		{
			get { 
					// Only the exact string "false" yields false. "False", an empty string or any
					// other text reads as true. The four drift flags below follow the same rule.
					if(GetItem("000411") == "false")
						return false;
					return true;
				}
			set {
					if(value)
						SetItem("true", "000411");
					else
						SetItem("false", "000411");
				}	
		}
		public bool LDriftY
		{
			get { 
					if(GetItem("000412") == "false")
						return false;
					return true;
				}
			set {
					if(value)
						SetItem("true", "000412");
					else
						SetItem("false", "000412");
				}
		}
		public bool QDriftX
		{
			get { 
					if(GetItem("000415") == "false")
						return false;
					return true;
				}
			set {
					if(value)
						SetItem("true", "000415");
					else
						SetItem("false", "000415");
				}
		}
		public bool QDriftY
		{
			get { 
					if(GetItem("000416") == "false")
						return false;
					return true;
				}
			set {
					if(value)
						SetItem("true", "000416");
					else
						SetItem("false", "000416");
				}
		}
		public bool BilinearDriftXY
		{
			get { 
					if(GetItem("000417") == "false")
						return false;
					return true;
				}
			set {
					if(value)
						SetItem("true", "000417");
					else
						SetItem("false", "000417");
				}
			
		}
		public KrigingEstimateTypes EstimateType
		{
			get { 
					// Only "0" and "1" are accepted; any other stored value throws.
					string estimateType = GetItem("0042");
					switch(estimateType)
					{
						case "0":
							return KrigingEstimateTypes.variable;
						case "1":
							return KrigingEstimateTypes.trend;
                        default:
                            throw new ArgumentOutOfRangeException("krigingEstimeteType", "Invalid kriging estimate type read from paramenter file!");
					}
				}
			set { 
					switch(value)
					{
						case KrigingEstimateTypes.variable:
							SetItem("0","0042");break;
						case KrigingEstimateTypes.trend:
							SetItem("1","0042");break;
					}
				}			
		}
        /// <summary>
        /// Number of variograms to be used in the semi-variogram
        /// </summary>
		public int NumberOfVariogram
		{
			// Written with the invariant format but read with Convert.ToInt32's default culture.
			get {return Convert.ToInt32(GetItem("0045"));}
			set {SetItem(value.ToString(format),"0045");}
		}

        /// <summary>
        /// nugget_cte parameter of the parameter file
        /// </summary>
		public double NuggetCte
		{
			get {return Convert.ToDouble(GetItem("0046"), format);}
			set {SetItem(value.ToString(format),"0046");}
		}

        /// <summary>
        /// If specified kriging will consider a trimming limit, that is,
        /// will avoid points between this range when performing kriging estimation.
        /// This is used to avoid the interpolation of points between lithologies,
        /// which doesn't have a physical sense.
        /// </summary>
		public float MinTrimmingLimit
		{
			// Read and written with the invariant format. The trimming range is the span from this
			// value to MaxTrimmingLimit.
			get {return (float)Convert.ToDouble(GetItem("0013"), format);}
			set {SetItem(value.ToString(format),"0013");}
		}

        /// <summary>
        /// see description for MinTrimmingLimit
        /// </summary>
		public float MaxTrimmingLimit
		{
			get {return (float)Convert.ToDouble(GetItem("0014"), format);}
			set {SetItem(value.ToString(format),"0014");}
		}

		/// <summary>
		/// Encodes the five variogram models as "1" to "5" for storage. Any other enum value throws
		/// instead of writing.
		/// </summary>
		private string convertFromVariogramModelToString(VariogramModels model)
		{
			switch(model)
			{
				case VariogramModels.Spherical:
					return "1";
				case VariogramModels.Exponential:
					return "2";
				case VariogramModels.Gaussian:
					return "3";
				case VariogramModels.Power:
					return "4";
				case VariogramModels.HoleEffect:
					return "5";
                default:
                    throw new ArgumentOutOfRangeException("VariogramModel", "Invalid semi variogram model to be written to parameter file!");
			}
		}
		/// <summary>
		/// Inverse of convertFromVariogramModelToString. Codes outside "1" to "5", including an
		/// empty item, throw.
		/// </summary>
		private VariogramModels convertFromStringToVariogramModel(string model)
		{
			switch(model)
			{
				case "1":
					return VariogramModels.Spherical;
				case "2":
					return VariogramModels.Exponential;
				case "3":
					return VariogramModels.Gaussian;
				case "4":
					return VariogramModels.Power;
				case "5":
					return VariogramModels.HoleEffect;
                default:
                    throw new ArgumentOutOfRangeException("VariogramModel", "Invalid semi variogram model numbger to be converted");

			}
		}

		/// <summary>
		/// Each of ten slots has a prefix key that holds the use flag, plus suffixed keys for the
		/// other fields. For slot 3 the prefix is "004631", the model is at "0046311" and the C
		/// parameter at "0046312". Slot 10 uses the prefix "004701" instead.
		/// </summary>
		public ArrayList VariogramModel
		{
			get
			{
				ArrayList vars = new ArrayList();
				// The getter always builds all ten Variogram objects, whether or not each is in
				// use.
				for(int i = 1 ; i<= 10; i++)
				{
					string position_prefix;
					if(i<10) 
						position_prefix = "0046" + i.ToString() + "1";
					else if(i==10)
						position_prefix = "004701";
					else 
						return vars;

					Variogram var = new Variogram();
					// Only the exact string "true" enables a slot.
					if(GetItem(position_prefix).Equals("true"))
						var.UseVariogram=true;
					else
						var.UseVariogram=false;                   
																							   
					// Appending 1.ToString() adds the character "1", so each suffix is a single
					// trailing digit.
					var.VariogramModel = convertFromStringToVariogramModel(GetItem(position_prefix + 1.ToString()));
					var.CParameter = Convert.ToSingle(GetItem(position_prefix + 2.ToString()), format);
					var.AngleOne = Convert.ToSingle(GetItem(position_prefix + 3.ToString()), format);
					var.AngleTwo = Convert.ToSingle(GetItem(position_prefix + 4.ToString()), format);
					// The ranges use suffixes 6, 7 and 8. Suffix 5 is neither read nor written
					// here.
					var.MaxHorizontalRange = Convert.ToSingle(GetItem(position_prefix + 6.ToString()), format);
					var.MinHorizontalRange = Convert.ToSingle(GetItem(position_prefix + 7.ToString()), format);
					var.VerticalRange = Convert.ToSingle(GetItem(position_prefix + 8.ToString()), format);
					
					vars.Add(var);
				}
				return vars;
			}
			set
			{
				// Fills slots in list order starting from slot 1, using the same key layout as the
				// getter.
				int i=1;
				String position_prefix;
				foreach(Variogram v in value)
				{
					// When the list holds more than ten entries, the setter stops at the eleventh
					// and ignores the rest.
					if(i<10) 
						position_prefix ="0046" + i.ToString() + "1";
					else if(i==10)
						position_prefix = "004701";
					else 
						return;
					
					if(v.UseVariogram)
						SetItem("true",position_prefix);
					else
						SetItem("false",position_prefix);
					
					SetItem(convertFromVariogramModelToString(v.VariogramModel),position_prefix + 1.ToString());
					SetItem(v.CParameter.ToString(format),position_prefix + 2.ToString());
					SetItem(v.AngleOne.ToString(format),position_prefix + 3.ToString());
					SetItem(v.AngleTwo.ToString(format),position_prefix + 4.ToString());
					SetItem(v.MaxHorizontalRange.ToString(format),position_prefix + 6.ToString());
					SetItem(v.MinHorizontalRange.ToString(format),position_prefix + 7.ToString());
					SetItem(v.VerticalRange.ToString(format),position_prefix + 8.ToString());

					i++;
				}

				// Disables the slots after the last supplied variogram. With three entries, slots
				// 4 to 10 get "false", but their other items keep their previous values.
				for(;i<=10;i++)
				{
				   if(i<10) 
					   position_prefix = "0046" + i.ToString() + "1";
				   else
					   position_prefix = "004701";
                    
				   SetItem("false", position_prefix);
				}
			}
		}
	}
	#endregion

}
