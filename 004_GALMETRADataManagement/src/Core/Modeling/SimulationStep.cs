/*
 * Builds one step of a PHREEQC input file and writes it as text. AddSolution turns a sample's
 * analyses into a Solution, mapping each parameter id to a master species through the map the
 * parent simulation passes in. WriteFile then emits the step in a fixed order: title, USE lines,
 * solutions, the assemblages, reaction, mix, temperature and pressure series, SAVE and END. Each
 * helper class writes its own block, and numbers are formatted with the invariant culture so the
 * decimal point stays a dot in any locale. Solution ranges keep EndId at or above StartId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.Core.Modeling
{
	public class SimulationStep
	{
		/// <summary>
		/// Set only by the internal constructor; GetSolutionReferences passes this step to it.
		/// </summary>
		PHREEQCSimulation m_parentSimulation = null;
		/// <summary>
		/// Maps analysis parameter ids to master species. Only parameters found here become
		/// solution concentrations. With the parameterless constructor it stays empty, so no
		/// concentrations are mapped.
		/// </summary>
		Dictionary<int, ThermodynamicDatabase.MasterSpecies> m_speciesMap = new Dictionary<int, ThermodynamicDatabase.MasterSpecies>();
		public int Id { get; set; }
		/// <summary>
		/// Derived: any PhaseAssemblage id above zero makes WriteFile emit a USE equilibrium_phases
		/// line.
		/// </summary>
		public bool UsePhaseAssemblage { get { return this.PhaseAssemblage > 0; } }
		public int PhaseAssemblage { get; set; }
		public bool UseSolution { get; set; }
		public int SolutionToUse { get; set; }
		public string UserPunch { get; set; }
		public bool SaveSurfaceAssemblage { get; set; }
		public bool SavePhaseAssemblage { get; set; }
		public bool SaveSolution { get; set; }
		public int SaveSolutionAs { get; set; }
		public string Description { get; set; }
		public string NodeName { get; set; }
		public EquilibriumPhaseAssemblage EquilibriumPhases
		{
			get;
			private set;
		}
		public ExchangeAssemblage ExchangeAssemblage
		{
			get;
			private set;
		}
		public GasAssemblage GasAssemblage
		{
			get;
			private set;
		}
		public Reaction Reaction
		{
			get;
			private set;
		}
		public SurfaceAssemblage SurfaceAssemblage
		{
			get;
			private set;
		}
		public Mix Mix
		{
			get;
			private set;
		}
		public ReactionProperty ReactionTemperature
		{
			get;
			private set;
		}
		public ReactionProperty ReactionPressure
		{
			get;
			private set;
		}

		public BindingList<Solution> Solutions = new BindingList<Solution>();

		public SimulationStep(){}
		/// <summary>
		/// Every sub-node is created disabled, with both ends of its range set to the step id. For
		/// id 4, each would write number 4 once enabled. The parameterless constructor leaves these
		/// properties null, and WriteFile checks for null before writing each one.
		/// </summary>
		internal SimulationStep(PHREEQCSimulation simulation, Dictionary<int, ThermodynamicDatabase.MasterSpecies> speciesMap, int id)
		{
			m_parentSimulation = simulation;
			m_speciesMap = speciesMap;
			this.Id = id;

			this.EquilibriumPhases = new EquilibriumPhaseAssemblage(this) { Enabled = false, StartId = id, EndId = id };
			this.ExchangeAssemblage = new ExchangeAssemblage(this) { Enabled = false, StartId= id, EndId = id };
			this.GasAssemblage = new GasAssemblage(this) { Enabled = false, StartId = id, EndId = id };
			
			this.Reaction = new Reaction(this) { Enabled = false, StartId = id, EndId= id };
			this.SurfaceAssemblage  = new SurfaceAssemblage(this) { Enabled = false, StartId = id, EndId= id };
			// Mix is the only node created without a reference to this step.
			this.Mix = new Mix{ Enabled = false, StartId = id, EndId = id };

			// Both series start disabled, so neither writes anything until it is enabled and given
			// a method.
			this.ReactionPressure = new ReactionProperty(ReactionPropertyType.Pressure) { Enabled = false };
			this.ReactionTemperature = new ReactionProperty(ReactionPropertyType.Temperature) { Enabled = false };
		}
		/// <summary>
		/// Stands in as a sample with Id 0 and a fixed name. Anything that reads its Date or
		/// SymbolId throws NotImplementedException.
		/// </summary>
		private class WaterSample : ISample
		{
			public int Id
			{
				get { return 0; }
			}
			public string Name
			{
				get { return "Pure Water"; }
			}
			public DateTime Date
			{
				get { throw new NotImplementedException(); }
			}
			public int SymbolId
			{
				get { throw new NotImplementedException(); }
			}
		}
		public Solution AddPureWaterSolution()
		{
			return AddSolution(new WaterSample());
		}
		/// <summary>
		/// Always adds a new Solution to Solutions and returns it. If the sample name is blank,
		/// only StartId and NodeName are set and every other value keeps its default. Otherwise pH,
		/// temperature, pe, density, the mapped concentrations and an alkalinity entry are filled
		/// in from the sample's analyses.
		/// </summary>
		public Solution AddSolution(ISample sample)
		{
			var item = new Solution();
			double HCO3 = 0;
			double HCO3_Initial = 0;
			double CO3 = 0;
			// Id 0 marks pure water, which gets pH 7 whatever the analyses hold.
			bool pureWater = (sample.Id == 0);
			int numSol = 1;
			item.StartId = sample.Id;
			// The node name joins the step id and a counter that is always 1 here; step 3 gives
			// "SOL|3|1".
			item.NodeName = String.Format("SOL|{0}|{1}", this.Id, numSol);

			string sampleDescription = sample.Name;
			double mgL_HCO3 = 0;
			var chemData = ChemicalServices.Samples.GetAnalyses(sample);
			if(!String.IsNullOrWhiteSpace(sampleDescription))
			{
				item.Description = sampleDescription;
				// pH precedence: pure water first, then field pH, then lab pH. If none applies,
				// 7.0 is used and flagged, and the pH line then carries a "No measured value"
				// note.
				if(pureWater)
					item.PH.Value = 7.0;
				else if(chemData.ContainsParameter(KnownParameters.pH_Field))
					item.PH.Value = chemData[KnownParameters.pH_Field].Value;
				else if(chemData.ContainsParameter(KnownParameters.pH_Lab))
					item.PH.Value = chemData[KnownParameters.pH_Lab].Value;
				else
				{
					item.PH.Value = 7.0;
					item.PH.NoMeasuredValue = true;
				}

				if (chemData.ContainsParameter(KnownParameters.Temperature))
					item.Temperature = chemData[KnownParameters.Temperature].Value;

				// Eh is converted to volts first, and pe is then computed from it together with
				// the solution temperature. Temperature is read just above, so its default of 20
				// applies when none is measured.
				if (chemData.ContainsParameter(KnownParameters.Eh))
				{
					double pe_v = UnitManager.Convert(chemData[KnownParameters.Eh].Unit, RedoxPotentialUnits.V, chemData[KnownParameters.Eh].Value);
					// Unit id 1 is marked millivolt; the value is already converted to volts
					// before pe is computed.
					if (chemData[KnownParameters.Eh].Parameter.Unit.UnitId == 1) // MiliVolt
					{
						item.PE.Value = Calculations.CalcPE(pe_v, item.Temperature);
					}
					else
					{
						item.PE.Value = Calculations.CalcPE(pe_v, item.Temperature);
					}
				}
				if (chemData.ContainsParameter(KnownParameters.Density))
					item.Density = chemData[KnownParameters.Density].Value;

				// With this left false, every non-negative mapped value passes the filter, and
				// values qualified with "<" are multiplied by the factor below. A "<0.2" reading
				// is stored as 0.1.
				var removeNonNumbers = false;
				var belowDetectionMultiplier = 0.5;

				foreach (var analysisValue in chemData)
				{
					// Measured alkalinity is skipped here on purpose; it is read later when the
					// alkalinity entry is built.
					if (KnownParameters.MeasuredAlkalinity!=null && analysisValue.Parameter.Id == KnownParameters.MeasuredAlkalinity.Id)
					{
						// we do nothing, but want to save this value
					}
					else if (this.m_speciesMap.ContainsKey(analysisValue.Parameter.Id))
					{
						bool addToSolution = true;
						var cmp = this.m_speciesMap[analysisValue.Parameter.Id];
						// Once an "FE" total is present, any later FE(...) redox species is not
						// added, so the total and its redox states are not both written.
						if(cmp.Element.StartsWith("FE(", StringComparison.InvariantCultureIgnoreCase) && item.Concentrations.ContainsKey("FE"))
						{
							addToSolution = !item.Concentrations.ContainsKey("FE");
						}
						addToSolution = addToSolution && analysisValue.Value >= 0 && (removeNonNumbers == false || analysisValue.Qualifier == "<" || analysisValue.Qualifier == ">");
						if (addToSolution)
						{
							var val = new SolutionConcentration();
							// Parameters named temp, pe or density get no element filled in here.
							// An entry with no element is skipped when the solution is written.
							if(!"<temp><pe><density>".Contains("<" + analysisValue.Parameter.Name + ">"))
							{
								// A C(4) value also records bicarbonate, and that stops the
								// separate alkalinity entry below from being added.
								if (cmp.Element.Equals("C(4)"))
									mgL_HCO3 = analysisValue.Value;
								val.Element = cmp.Element;
								val.AsFormula = analysisValue.Parameter.Formula;
								val.Value = analysisValue.Value;
								if (removeNonNumbers == false && analysisValue.Qualifier.Equals("<"))
									val.Value = val.Value * belowDetectionMultiplier;
								if(analysisValue.Parameter.Unit != null)
									val.Unit = analysisValue.Parameter.Unit.ShortName;
								val.GFW = analysisValue.Parameter.FormulaWeight.HasValue ? analysisValue.Parameter.FormulaWeight.ToString() : "";
								val.Id = cmp.Id;
							}
							else if(analysisValue.Parameter.Id == KnownParameters.Temperature.Id)
							{
								// A temperature parameter that maps to a species is stored in
								// mol/L, as its value divided by 1000.
								val.Element = cmp.Element;
								val.Unit = "mol/L";
								val.Value = analysisValue.Value / 1000d;
							}
							// Keys are upper-case element names. Dictionary.Add throws if two
							// parameters map to the same element.
							item.Concentrations.Add(cmp.Element.ToUpper(), val);
						}
					}
				}

				// An alkalinity entry is added only when no C(4) value was found and no ALKALINITY
				// key exists yet. Negative HCO3 and CO3 readings are treated as zero.
				if (mgL_HCO3 <= 0 && !item.Concentrations.ContainsKey("Alkalinity".ToUpper()))
				{
					var val = new SolutionConcentration();
					val.Element = "Alkalinity";

					if (chemData.ContainsParameter( KnownParameters.MeasuredAlkalinity))
						HCO3_Initial = chemData[KnownParameters.MeasuredAlkalinity].Value;
					if (chemData.ContainsParameter(KnownParameters.HCO3))
					{
						HCO3 = chemData[KnownParameters.HCO3].Value;
					}
					if (HCO3 < 0) HCO3 = 0;
					if (chemData.ContainsParameter(KnownParameters.CO3))
					{
						CO3 = chemData[KnownParameters.CO3].Value;
					}
					if (CO3 < 0) CO3 = 0;

					// Without a positive measured alkalinity, and with HCO3 plus CO3 above zero,
					// alkalinity is calculated from the analyses in mg/L and written as HCO3.
					if (HCO3_Initial <= 0 && ((HCO3 + CO3) > 0))
					{
						string alkWarnings;
						val.Value = Calculations.Alkalinity(chemData, ConcentrationUnits.mgPerL, out alkWarnings) / 0.82015;
						val.AsFormula = "HCO3";
					}
					else
					{
						// Otherwise the measured value is written as (CaCO3)0.5. It stays 0 when
						// none was measured.
						val.Value = HCO3_Initial;
						val.AsFormula = "(CaCO3)0.5";
					}

					item.Concentrations.Add(val.Element.ToUpper(), val);
				}
			}
			// Even a blank-named sample gets a solution added, holding the defaults from Solution.
			this.Solutions.Add(item);
			return item;
		}
		/// <summary>
		/// The order of the blocks is fixed, and the step always ends with "END #STEP" and its id.
		/// A disabled or empty sub-node writes nothing, so only the title, solutions and END are
		/// certain to appear.
		/// </summary>
		public void WriteFile(StreamWriter writer)
		{
			writer.WriteLine(String.Format("TITLE STEP {0} {1}", this.Id, this.Description));

			// write all PHREEQC nodes with a key
			if (this.UsePhaseAssemblage) { writer.WriteLine(String.Format("USE equilibrium_phases\t{0}", this.PhaseAssemblage)); }
			// USE SOLUTION is left out while an enabled mix exists.
			if (this.UseSolution) { if (this.Mix == null || !this.Mix.Enabled) writer.WriteLine(String.Format("USE SOLUTION\t{0}", this.SolutionToUse)); }
			// Each solution writes its own SOLUTION block; a blank line follows the group.
			if (this.Solutions.Count > 0)
			{
				writer.WriteLine(string.Format("#SOLUTIONS:"));
				foreach (var item in this.Solutions)
				{
					item.WriteFile(writer);
				}
				writer.WriteLine();
			}

			// write individual nodes
			if (this.EquilibriumPhases != null)
				this.EquilibriumPhases.WriteFile(writer);
			if (this.ExchangeAssemblage != null)
				this.ExchangeAssemblage.WriteFile(writer);
			if (this.SurfaceAssemblage != null)
				this.SurfaceAssemblage.WriteFile(writer);
			if (this.GasAssemblage != null)
				this.GasAssemblage.WriteFile(writer);

			// write the reactions and mixes
			if (this.Reaction != null)
				this.Reaction.WriteFile(writer);
			if (this.Mix != null)
				this.Mix.WriteFile(writer);

			// write the reaction temperatures and pressures
			if (this.ReactionTemperature != null)
				this.ReactionTemperature.WriteFile(writer, "REACTION_TEMPERATURE");
			if (this.ReactionPressure != null)
				this.ReactionPressure.WriteFile(writer, "REACTION_PRESSURE");

			// finsh the step
			if (this.SaveSolution) writer.WriteLine(String.Format("SAVE SOLUTION\t{0}", this.SaveSolutionAs));
			// Closes the step; the id in the trailing comment matches the id in the TITLE line.
			writer.WriteLine(string.Format("END #STEP {0}", this.Id));
		}
		/// <summary>
		/// Needs the parent simulation, which only the internal constructor sets.
		/// </summary>
		public SolutionReference[] GetSolutionReferences()
		{
			return m_parentSimulation.GetSolutionReferences(this);
		}
		/// <summary>
		/// Returns "Step 2" with a blank description and "Step 2 - Leach" otherwise.
		/// </summary>
		public override string ToString()
		{
			if (String.IsNullOrWhiteSpace(this.Description))
				return String.Format("Step {0}", this.Id);

			return String.Format("Step {0} - {1}", this.Id, this.Description);
		}
	}
	/// <summary>
	/// A temperature or pressure series written under a header that the caller supplies. Its
	/// defaults give a linear range of 25 to 100 in 10 steps.
	/// </summary>
	public class ReactionProperty
	{
		public ReactionPropertyType PropertyType { get; private set; }
		public ReactionMethod Method { get; set; }
		public bool Enabled { get; set; } = true;
		public double LinearFrom { get; set; } = 25;
		public double LinearTo { get; set; } = 100;
		public int LinearStepCount { get; set; } = 10;

		public BindingList<double> ValueList { get; private set; } = new BindingList<double>();

		public ReactionProperty(ReactionPropertyType propertyType)
		{
			this.PropertyType = propertyType;
		}
		/// <summary>
		/// Writes nothing when the series is disabled, has method None, or is a List with no
		/// values.
		/// </summary>
		public void WriteFile(StreamWriter writer, string header)
		{
			if (!this.Enabled || this.Method == ReactionMethod.None)
				return;

			if (this.Method == ReactionMethod.List && this.ValueList.Count == 0)
				return;

			writer.WriteLine(header);
			if (this.Method == ReactionMethod.Linear)
			{
				// With the defaults this writes "25 100 in 10 steps". A step count of zero or
				// below drops the "in ... steps" part.
				string str = this.LinearFrom.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + this.LinearTo.ToString(System.Globalization.CultureInfo.InvariantCulture);
				if (this.LinearStepCount > 0)
				{
					str += String.Format(" in {0} steps", this.LinearStepCount);
				}
				writer.WriteLine(str);
			}
			else
			{
				// Any method other than Linear writes the value list separated by spaces, for
				// example "10 20.5 30".
				writer.WriteLine(String.Join(" ", this.ValueList.Select(x => x.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray()));
			}

			writer.WriteLine();
		}
	}
	/// <summary>
	/// Sorts concentration unit strings into three groups: per volume, per kilogram of solution and
	/// per kilogram of water.
	/// </summary>
	public class SolutionUnitGroups
	{
		public static List<string> Volume = new List<string>() { "g/L", "mg/L", "ug/L", "mol/L", "mmol/L", "umol/L" };
		public static List<string> kgOfSolution = new List<string>() { "ppt", "ppb", "ppm", "g/kgs", "mg/kgs", "ug/kgs", "umol/kgs", "mmol/kgs", "mol/kgs" };
		public static List<string> kgOfWater = new List<string>() { "ug/kgw", "mg/kgw", "g/kgw", "mol/kgw", "mmol/kgw", "umol/kgw" };

		/// <summary>
		/// Matching is exact and case-sensitive; an unknown unit returns null.
		/// </summary>
		public static string GetGroupName(string unit)
		{
			if (Volume.Contains(unit))
				return "Volume";
			if (kgOfSolution.Contains(unit))
				return "kgOfSolution";
			if (kgOfWater.Contains(unit))
				return "kgOfWater";

			return null;
		}
		public static List<string> GetGroupItemsFromItem(string unit)
		{
			return GetGroupItems(GetGroupName(unit));
		}
		/// <summary>
		/// Returns the shared static list itself, so changes made by a caller alter the group. Null
		/// or unknown names get a new empty list.
		/// </summary>
		public static List<string> GetGroupItems(string groupName)
		{
			switch (groupName)
			{
				case "Volume":
					return Volume;
				case "kgOfSolution":
					return kgOfSolution;
				case "kgOfWater":
					return kgOfWater;
			}
			return new List<string>();
		}
	}
	/// <summary>
	/// One SOLUTION block of the input file. Its range, units, pH, pe, density, temperature and
	/// concentrations are written by WriteFile.
	/// </summary>
	public class Solution
	{
		private int m_endId;
		private int m_startId;

		public bool AutoPE { get; set; }
		public string Description { get; set; } = "Pure water";
		public int StartId
		{
			get { return m_startId; }
			// Raising StartId above EndId pulls EndId up with it. Start 5 with end 3 gives 5-5.
			set { m_startId = value; if (m_endId < m_startId) m_endId = m_startId; }
		}
		public int EndId
		{
			get { return m_endId; }
			// EndId is clamped to StartId or more, so start 3 with end set to 1 stays at 3.
			set { m_endId = Math.Max(m_startId, value); }
		}
		public string NodeName { get; set; }
		public Dictionary<string, SolutionConcentration> Concentrations { get; private set; } = new Dictionary<string, SolutionConcentration>();
		public double Density { get; set; } = 1.0;
		public string RedoxCouple { get; set; }
		public string Units { get; set; } = "mg/L";
		public Solution_pH PH { get; set; } = new Solution_pH();
		public Solution_pe PE { get; set; } = new Solution_pe();
		public double Temperature { get; set; } = 20.0;
		/// <summary>
		/// Writes the header, then units, pH, pe, density only when it differs from 1.0, temp, and
		/// the redox couple only when the pe method is RedoxCouple, followed by one line per
		/// concentration.
		/// </summary>
		public void WriteFile(StreamWriter streamWriter)
		{
			var rangeString = String.Format("{0}", StartId);
			// A single id is written as "3" and a range as "3-5".
			if (StartId < EndId) rangeString = String.Format("{0}-{1}", StartId, EndId);
			streamWriter.WriteLine("SOLUTION " + rangeString + " " + this.Description);
			streamWriter.WriteLine("\tunits\t" + this.Units);
			streamWriter.WriteLine(this.PH.ToString());
			streamWriter.WriteLine(this.PE.ToString());
			if (this.Density != 1.0)
			{
				streamWriter.WriteLine("\tdensity\t" + this.Density.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			streamWriter.WriteLine("\ttemp\t" + this.Temperature.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (this.PE.Method == PEMethod.RedoxCouple)
			{
				streamWriter.WriteLine("\tredox\t" + this.RedoxCouple);
			}

			// Each concentration is written against the solution units, so a concentration whose
			// unit differs from them carries its own unit.
			foreach (var val in this.Concentrations.Values)
			{
				val.WriteFile(streamWriter, this.Units);
			}
		}
		/// <summary>
		/// Builds "Solution 3", adding the range end and the description when present, as in
		/// "Solution 3-5 - Pure water".
		/// </summary>
		public override string ToString()
		{
			string name = String.Format("Solution {0}", this.StartId);
			if (EndId > StartId)
				name += String.Format("-{0}", this.EndId);
			if (!String.IsNullOrWhiteSpace(this.Description))
				name += " - " + this.Description;

			return name;
		}
	}
	/// <summary>
	/// Formats the pH line of a solution, based on the chosen method.
	/// </summary>
	public class Solution_pH
	{
		public PHMethod Method { get; set; }
		public double SaturationIndex { get; set; }
		public string PhaseName { get; set; }
		public bool NoMeasuredValue { get; set; }
		public double Value { get; set; } = 7;
		public override string ToString()
		{
			string res;

			// Equilibration appends a phase name and saturation index, and Charge appends
			// "charge". Any other method writes only the value, plus a comment note when no pH was
			// measured.
			switch (this.Method)
			{
				case PHMethod.Equilibration:
					res = "\tpH\t" + this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\t" + this.PhaseName + " " + this.SaturationIndex.ToString(System.Globalization.CultureInfo.InvariantCulture);
					break;
				case PHMethod.Charge:
					res = "\tpH\t" + this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\tcharge";
					break;
				default:
					if (NoMeasuredValue)
						res = "\tpH\t" + this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + " #No measured value";
					else
						res = "\tpH\t" + this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
					break;
			}

			return res;
		}
	}
	/// <summary>
	/// Formats the pe line the same way as pH, but without the no-measurement note; the default
	/// value is 4.
	/// </summary>
	public class Solution_pe
	{
		public PEMethod Method { get; set; }
		public double SaturationIndex { get; set; }
		public string PhaseName { get; set; }
		public double Value { get; set; } = 4;
		public override string ToString()
		{
			string res;

			switch (this.Method)
			{
				case PEMethod.Equilibration:
					res = "\tpe\t" + this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\t" + this.PhaseName + " " + this.SaturationIndex.ToString(System.Globalization.CultureInfo.InvariantCulture);
					break;
				case PEMethod.Charge:
					res = "\tpe\t" + this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\tcharge";
					break;
				default:
					res = "\tpe\t" + this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
					break;
			}

			return res;
		}
	}
	/// <summary>
	/// One concentration line of a solution. It can carry its own unit, an "as" formula, an
	/// adjusting phase with a saturation index, and a charge flag.
	/// </summary>
	public class SolutionConcentration
	{
		public string Element { get; set; }
		public double Value { get; set; }
		public string Unit { get; set; }
		public string AsFormula { get; set; }
		public string GFW { get; set; }
		public string RedoxCouple { get; set; }
		public string Redox2 { get; set; }
		public bool Charge { get; set; }
		public string AdjustPhase { get; set; }
		public double SaturationIndex { get; set; }
		public int Id { get; set; }

		/// <summary>
		/// The unit argument is the solution's unit. A line mentions a unit only when its own unit
		/// differs from that one, compared without regard to case.
		/// </summary>
		public void WriteFile(StreamWriter streamWriter, string unit)
		{
			var unitLower = unit.ToLower();
			// Negative values and entries with no element write no line at all.
			if (this.Value < 0 || String.IsNullOrWhiteSpace(this.Element))
				return;

			string str = string.Empty;

			// An "as" formula is written only when it differs from the element name. Alkalinity
			// 120 with formula HCO3 in mg/L under mg/L units gives "Alkalinity 120 as HCO3".
			if (!string.IsNullOrWhiteSpace(this.AsFormula) && !Element.ToLower().Equals(AsFormula.ToLower()))
			{
				if (!string.IsNullOrEmpty(this.Unit) && !unitLower.Equals(this.Unit.ToLower()))
				{
					str = "\t" + this.Element + "\t" + this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + this.Unit + " as " + this.AsFormula;
				}
				else
				{
					str = "\t" + this.Element + "\t" + this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + " as " + this.AsFormula;
				}
			}
			else
			{
				// On this path only, the unit passes through GetSafeUnit.
				str = "\t" + this.Element + "\t" + this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				if (!string.IsNullOrWhiteSpace(this.Unit) && !unitLower.Equals(this.Unit.ToLower()))
				{
					str += " " + this.GetSafeUnit();
				}
			}

			// The adjusting phase and charge flag are appended after the value in either case.
			if (!string.IsNullOrWhiteSpace(this.AdjustPhase))
			{
				str += "\t" + this.AdjustPhase + "\t" + this.SaturationIndex.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			if (this.Charge)
			{
				str += "\tcharge";
			}
			streamWriter.WriteLine(str);
		}
		/// <summary>
		/// Rewrites a unit starting with "µg/l" to "ug/l"; any other unit is returned unchanged.
		/// </summary>
		private string GetSafeUnit()
		{
			if (this.Unit.ToLower().StartsWith("µg/l"))
				return "ug/l";
			else
				return this.Unit;
		}
	}
	/// <summary>
	/// A SURFACE block, written only when it is enabled and holds at least one surface.
	/// </summary>
	public class SurfaceAssemblage : ReferenceableSettings
	{
		public bool Enabled { get; set; } = true;
		public string Description { get; set; }
		public LayerDiffusion DiffusionMode { get; set; }
		public double LayerThickness { get; set; }
		public bool OnlyCounterIons { get; set; }
		public BindingList<Surface> Surfaces { get; private set; } = new BindingList<Surface>();
		public bool EquilibrateWithSolution { get; set; }
		public int EquilibrationSolutionId { get; set; } = 1;

		public SurfaceAssemblage(SimulationStep step) : base(step) { }
		public void WriteFile(StreamWriter writer)
		{
			if (!this.Enabled || this.Surfaces.Count == 0)
				return;

			// An EndId below StartId writes the start id alone; otherwise the range is written as
			// "Start=End".
			if (this.EndId < this.StartId)
				writer.WriteLine(String.Format("SURFACE {0} {1}", this.StartId, this.Description));
			else
				writer.WriteLine(String.Format("SURFACE {0}={1} {2}", this.StartId, this.EndId, this.Description));

			// When set, adds an equilibrate line that names the solution id.
			if (EquilibrateWithSolution)
			{
				writer.WriteLine(String.Format("\t-equilibrate with {0}", EquilibrationSolutionId));
			}

			foreach (var item in this.Surfaces)
			{
				writer.WriteLine(item);
			}
			// NoEDL writes -no_edl. Include writes -diffuse_layer with the thickness, and can add
			// the counter-ion option. Any other mode writes neither.
			if (this.DiffusionMode == LayerDiffusion.NoEDL)
			{
				writer.WriteLine("\t-no_edl");
			}
			else if (this.DiffusionMode == LayerDiffusion.Include)
			{
				writer.WriteLine("\t-diffuse_layer\t" + this.LayerThickness.ToString(System.Globalization.CultureInfo.InvariantCulture));
				if (this.OnlyCounterIons)
				{
					writer.Write("\t-only_counter_ions");
				}
			}

			writer.WriteLine();
		}
	}
	/// <summary>
	/// One surface site line inside a SURFACE block, built by ToString.
	/// </summary>
	public class Surface
	{
		public string SiteName { get; set; }
		public double Sites { get; set; }
		public double Mass { get; set; }
		public string PurePhase { get; set; }
		public string KineticMode { get; set; }
		public double KineticSites { get; set; }
		public double SpecSurface { get; set; }
		public double KinSpecSurface { get; set; }
		public override string ToString()
		{
			var res = "\t" + this.SiteName;
			// With no pure phase, the line holds the site count, then the specific surface and the
			// mass, each written only when above zero.
			if (String.IsNullOrWhiteSpace(this.PurePhase))
			{
				// write the site name and the number of sites
				res += String.Format(System.Globalization.CultureInfo.InvariantCulture, "\t{0}", this.Sites);
				// write sites in m2/mol
				if (this.SpecSurface > 0)
				{
					res += "\t" + this.SpecSurface.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
				// write the sites in grams of the site
				if (this.Mass > 0)
				{
					res += "\t" + this.Mass.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else
			{
				// With a pure phase, positive kinetic sites write the kinetic mode and site count.
				// Otherwise the sites are tied to the phase as equilibrium_phase, with the
				// specific surface added when above zero.
				if (this.KineticSites > 0)
				{
					res += "\t" + this.PurePhase + "\t" + this.KineticMode + "\t" + this.KineticSites.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					res += "\t" + this.PurePhase + "\tequilibrium_phase\t" + this.Sites.ToString(System.Globalization.CultureInfo.InvariantCulture);
					if (this.SpecSurface > 0)
					{
						res += "\t" + this.SpecSurface.ToString(System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}

			return res;
		}
	}
}
