using System;
using System.Xml;
using GALMETRA.Interpolation;

namespace GALMETRA.Interpolation.Business
{
	/// <summary>
	/// utility class used to configure the interpolators for natural neighbor.
	/// </summary>
	internal class NaturalNeighborInterpolatorConfigurer : InterpolatorConfigurer
	{
		public NaturalNeighborInterpolatorConfigurer() : base(){}

		/// <summary>
		/// Loads from an xml doc
		/// </summary>
		/// <param name="xmlDoc">the path were the xml doc is stored.</param>
		public override void Load(string xmlDoc)
		{
			base.Load(xmlDoc);
			// Only the first "Interpolators" element is searched; if none exists list[0] throws,
			// and if no Interpolator with Type 2 exists Settings becomes null.
			XmlNodeList list = doc.GetElementsByTagName("Interpolators");
			Settings = list[0].SelectSingleNode("descendant::Interpolator[@Type='2']");
		}

		/// <summary>
		/// Loads from an IInterpol object
		/// </summary>
		/// <param name="interpol">the shared memory IInterpol object</param>
		public override void Load(IInterpolator interpol)
		{
			base.Load(interpol);
			// Same lookup as the path overload, applied to the document the base class built from
			// the IInterpol object.
			XmlNodeList list = doc.GetElementsByTagName("Interpolators");
			Settings = list[0].SelectSingleNode("descendant::Interpolator[@Type='2']");
		}
	
		//the following are the access method to each of the parameters specific to this interpolator		

		public float MagX
		{
			// The value is parsed with the current culture and narrowed from double to float, so a
			// stored value written under another decimal separator fails to parse.
			get {return (float) Double.Parse(GetItem("0008"));}
			set {SetItem(value.ToString(),"0008");}
		}
		public float MagY
		{
			get {return (float) Double.Parse(GetItem("0009"));}
			set {SetItem(value.ToString(), "0009");}
		}
		public float MagZ
		{
			get {return (float) Double.Parse(GetItem("0010"));}
			set {SetItem(value.ToString(), "0010");}
		}
		/// <summary>
		/// Stored under the numeric key "0011" like the three Mag values, unlike the named keys
		/// below.
		/// </summary>
		public float NoValue
		{
			get {return (float) Double.Parse(GetItem("0011"));}
			set {SetItem(value.ToString(), "0011");}
		}
		public bool AllowExtrapolation
		{
			get 
			{	string value = GetItem("Allow_Extrapolation");
				// Only the exact lowercase string "false" reads as false; a missing, empty or
				// differently cased value reads as true.
				if (value == "false") {return false;}
				else {return true;}
			}
			set	{	if (value){	SetItem("true", "Allow_Extrapolation");	}
						else		{	SetItem("false", "Allow_Extrapolation");	}
			}
		}
		public bool UseGradient
		{
			get 
			{	string value = GetItem("Use_Gradient");
				// Same rule as AllowExtrapolation: anything but exactly "false" counts as true.
				if (value == "false") {return false;}
				else {return true;}
			}
			set	{	if (value){	SetItem("true", "Use_Gradient");	}
						else		{	SetItem("false", "Use_Gradient");	}
			}
		}
		public float Tautness_1
		{
			get {return (float) Double.Parse(GetItem("Tautness_1"));}
			set {SetItem(value.ToString(), "Tautness_1");}
		}
		public float Tautness_2
		{
			get {return (float) Double.Parse(GetItem("Tautness_2"));}
			set {SetItem(value.ToString(), "Tautness_2");}
		}
		
		//end of access methods
	}
}
