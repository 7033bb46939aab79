using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// Holds the master species, solution species, phases, exchange species and surface species
    /// parsed from one thermodynamic database file. The raw lines are kept as well, so writing the
    /// file back reproduces the input rather than the parsed lists.
    /// </summary>
    public class ThermodynamicDatabase
    {
        #region Properties
        /// <summary>
        /// Names of reserved keywords used in the database files.
        /// </summary>
        static string[] Keywords = {
            "ADVECTION",
            "CALCULATE_VALUES",
            "COPY",
            "DATABASE",
            "DELETE",
            "DUMP",
            "EQUILIBRIUM_PHASES",
            "EXCHANGE",
            "EXCHANGE_MASTER_SPECIES",
            "EXCHANGE_SPECIES",
            "GAS_PHASE",
            "INCLUDES",
            "INCREMENTAL_REACTIONS",
            "INVERSSE_MODELING",
            "ISOTOPES",
            "ISOTOPE_ALPHAS",
            "ISOTOPE_RATIOS",
            "KINETICS",
            "KNOBS",
            "LLNL_AQUEOUS_MODEL_PARAMETERS",
            "MIX",
            "NAMED_EXPRESSIONS",
            "PHASES",
            "PITZER",
            "PRINT",
            "RATES",
            "REACTION",
            "REACTION_PRESSURE",
            "REACTION_TEMPERATURE",
            "RUN_CELLS",
            "SAVE",
            "SELECTED_OUTPUT",
            "SIT",
            "SOLID_SOLUTIONS",
            "SOLUTION",
            "SOLUTION_MASTER_SPECIES",
            "SOLUTION_SPECIES",
            "SOLUTION_SPREAD",
            "SURFACE",
            "SURFACE_MASTER_SPECIES",
            "TITLE",
            "TRANSPORT",
            "USE",
            "USER_GRAPH",
            "USER_PRINT",
            "USER_PUNCH"
        };
        #endregion


        #region Members
        /// <summary>
        /// Cached result of GetSpeciesMapping. It is null until the first call and is never
        /// refreshed afterwards by this class.
        /// </summary>
        private DataTable m_speciesMapping;
        /// <summary>
        /// The lines exactly as read or loaded, including comment and blank lines. WriteThermoFile
        /// writes these unchanged.
        /// </summary>
        private string[] m_fileContents;
        /// <summary>
        /// Location of one keyword block within the filtered line array built in ParseData, not
        /// within m_fileContents.
        /// </summary>
        private struct BlockHeader
        {
            /// <summary>
            /// Upper-cased keyword as matched by GetNextHeader.
            /// </summary>
            public string Keyword;
            /// <summary>
            /// Index of the first line after the keyword line.
            /// </summary>
            public int StartIndex;
            /// <summary>
            /// Inclusive index of the last line of the block.
            /// </summary>
            public int EndIndex;
        }
        #endregion


        #region Constructors
        /// <summary>
        /// Constructs a ThermodynamicDatabase object from a set of arrays and identifier.
        /// </summary>
        /// <param name="fileContents">Array of strings that represent the contents of a thermodynamic database file.</param>
        /// <param name="id">Integer ID assigned to the ThermodynamicDatabase</param>
        private ThermodynamicDatabase(string[] fileContents, int id = -1)
        {
            // Id is set before parsing and mapping because the mapping lookup receives this
            // instance. FileName, Description and IsDefault come from the callers' object
            // initializers, which run only after the constructor returns, so they are still unset
            // during that lookup.
            Id = id;
            m_fileContents = fileContents;
            ParseData(fileContents);
            MapParameters();
        }
        #endregion


        #region Properties
        /// <summary>
        /// Filename (without path) of the database.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// User specified description of the database.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Identifier of the database in the database.
        /// </summary>
        public int Id { get; internal set; } = -1;

        /// <summary>
        /// Indicates if this is the default database.
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// A lstof MasterSpecies objects, one per species.
        /// </summary>
        public List<MasterSpecies> MasterSpeciesList = new List<MasterSpecies>();

        /// <summary>
        /// A lst of SolutionSpecies objects, one per species
        /// </summary>
        public List<SolutionSpecies> SolutionSpeciesList = new List<SolutionSpecies>();

        /// <summary>
        /// A lst of Phase objects where each item is a chemical phase
        /// </summary>
        public List<Phase> PhaseList = new List<Phase>();

        /// <summary>
        /// A list of ExchangeSpecies objects where each item is a specie which can be exchanged
        /// </summary>
        public List<ExchangeSpecies> ExchangeSpeciesList = new List<ExchangeSpecies>();

        /// <summary>
        /// A list of SurfaceSpecies objects where each item is a specie which can be adsorbed
        /// </summary>
        public List<SurfaceSpecies> SurfaceSpeciesList = new List<SurfaceSpecies>();
        #endregion


        #region MasterSpecies
        /// <summary>
        /// A master species is the minimum components to write aqueous reactions in the database.
        /// </summary>
        public class MasterSpecies
        {
            /// <summary>
            /// Parameter id to which this master species is mapped to.
            /// </summary>
            public int? Parameter { get; set; }

            /// <summary>
            /// Chemical formula.
            /// </summary>
            public string Formula { get; set; }

            /// <summary>
            /// Molecular weight of the formula
            /// </summary>
            public double GramFormulaWeight { get; set; }

            /// <summary>
            /// Atomic weight of the formula
            /// </summary>
            public double ElementWeight { get; set; }

            /// <summary>
            /// Alkalinity contribution of the master species. Reference species is CO3-2.
            /// </summary>
            public double Alkalinity { get; set; }

            /// <summary>
            /// The species in the master species.
            /// </summary>
            public string Species { get; set; }

            /// <summary>
            /// The element in the master species.
            /// </summary>
            public string Element { get; set; }

            /// <summary>
            /// Identifier of the master species in the database file.
            /// </summary>
            public int Id { get; set; }
        }
        #endregion

        #region SolutionSpecies

        /// <summary>
        /// Solution species are the possible aqueous species that can be form in reaction with the master species.
        /// </summary>
        public struct SolutionSpecies
        {
            /// <summary>
            /// ReadSpecies fills only Name. This and the other values keep their defaults. This is
            /// a struct, so an item taken from SolutionSpeciesList is a copy and must be stored
            /// back to change the list.
            /// </summary>
            public string Reaction { get; set; }

            public double LogK { get; set; }

            /// <summary>
            /// Enthalpy associated with the reaction to form this species.
            /// </summary>
            public double DeltaH { get; set; }

            public string DeltaHUnit { get; set; }

            public bool NoCheck { get; set; }

            public string MolBalance { get; set; }

            /// <summary>
            /// Temperature dependence coefficient.
            /// </summary>
            public double A1 { get; set; }

            /// <summary>
            /// Temperature dependence coefficient.
            /// </summary>
            public double A2 { get; set; }

            /// <summary>
            /// Temperature dependence coefficient.
            /// </summary>
            public double A3 { get; set; }

            /// <summary>
            /// Temperature dependence coefficient.
            /// </summary>
            public double A4 { get; set; }

            /// <summary>
            /// Temperature dependence coefficient.
            /// </summary>
            public double A5 { get; set; }

            /// <summary>
            /// Debye-Huckel parameters for activity coefficients using the Truesdell-Jones extended form of the Debye-Huckel equation.
            /// </summary>
            public double GammaA { get; set; }

            /// <summary>
            /// Debye-Huckel parameters for activity coefficients using the Truesdell-Jones extended form of the Debye-Huckel equation.
            /// </summary>
            public double GammaB { get; set; }

            public string Name { get; set; }
        }
        #endregion


        #region Phase

        /// <summary>
        /// Precipitated chemical species (or mineral phase). The thermodynamic database can contain one ore many phases.
        /// </summary>
        public struct Phase
        {
            /// <summary>
            /// ReadMinerals sets only Name and DissolutionReaction. LogK, DeltaH, the A
            /// coefficients, Id and NodeName keep their defaults.
            /// </summary>
            public string DissolutionReaction { get; set; }

            public double LogK { get; set; }

            /// <summary>
            /// Enthalpy of dissolution of the equilibrium reaction at 25 °C and 1 bar
            /// </summary>
            public double DeltaH { get; set; }

            /// <summary>
            /// Temperature dependence coefficient.
            /// </summary>
            public double A1 { get; set; }

            /// <summary>
            /// Temperature dependence coefficient.
            /// </summary>
            public double A2 { get; set; }

            /// <summary>
            /// Temperature dependence coefficient.
            /// </summary>
            public double A3 { get; set; }

            /// <summary>
            /// Temperature dependence coefficient.
            /// </summary>
            public double A4 { get; set; }

            /// <summary>
            /// Temperature dependence coefficient.
            /// </summary>
            public double A5 { get; set; }

            /// <summary>
            /// Identifier of the phase in the database.
            /// </summary>
            public int Id { get; set; }

            public string Name { get; set; }

            public string NodeName { get; set; }
        }

        #endregion

        #region ExchangeSpecies

        /// <summary>
        /// Species which can be exchanged.
        /// </summary>
        public struct ExchangeSpecies
        {
            /// <summary>
            /// Exchange reaction.
            /// </summary>
            public string AssociationReaction { get; set; }

            /// <summary>
            /// Log K of the exchange reaction
            /// </summary>
            public double LogK { get; set; }

            /// <summary>
            /// Whether to generate mole balance equation or not.
            /// </summary>
            public bool NoCheck { get; set; }

            /// <summary>
            /// Mole balance equations.
            /// </summary>
            public string MolBalance { get; set; }

            /// <summary>
            /// Only Name is set by ReadExchangeSpecies: the last token of the reaction line.
            /// </summary>
            public string Name { get; set; }
        }
        #endregion


        #region SurfaceSpecies

        /// <summary>
        /// Chemical species that can adsorb.
        /// </summary>
        public struct SurfaceSpecies
        {
            /// <summary>
            /// Surface reaction.
            /// </summary>
            public string Reaction { get; set; }

            /// <summary>
            /// Log K of ther surface species
            /// </summary>
            public double LogK { get; set; }

            /// <summary>
            /// ReadSurfaceSpecies fills only Name, from the second token of each line. The other
            /// members keep their defaults.
            /// </summary>
            public string MoleBalance { get; set; }

            /// <summary>
            /// Name of the surface species.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Whether to generate mole balance equation or not.
            /// </summary>
            public bool NoCheck { get; set; }
        }
        #endregion


        #region Methods


        /// <summary>
        /// Reads data from a thermodynamic file and returns the ThermodynamicDatabase object.
        /// </summary>
        /// <param name="databaseFilePath">Path to the thermodynamic file.</param>
        /// <returns>A ThermodynamicDataabse object loaded from the file.</returns>
        public static ThermodynamicDatabase Read(string databaseFilePath)
        {
            // Id -1 marks a database that has not been stored. FileName keeps no directory part.
            ThermodynamicDatabase db = new ThermodynamicDatabase(File.ReadAllLines(databaseFilePath), -1)
            {
                FileName = Path.GetFileName(databaseFilePath)
            };

            return db;
        }

        /// <summary>
        /// Load table from database into the ThermodynamicDatabase object.
        /// </summary>
        /// <param name="row">DataTable row with information from a thermodynamic database that was save in the database.</param>
        /// <returns>A ThermodynamicDatabase object constructed from the data table row.</returns>
        public static ThermodynamicDatabase Load(DataRow row)
        {
            // Data holds the whole file text. Id and Default must not be DBNull, because Convert
            // throws on it.
            string fileContents = row["Data"].ToString();
            int id = Convert.ToInt32(row["Id"]);

            // Splitting on '\n' alone leaves a trailing '\r' on each line of CRLF text. The
            // parsing steps trim or split that character away, but WriteThermoFile writes it back
            // as part of each line.
            string[] lines = fileContents.Split('\n');

            ThermodynamicDatabase tdb = new ThermodynamicDatabase(lines, id)
            {

                FileName = row["FileName"].ToString(),
                Description = row["Description"].ToString(),
                IsDefault = Convert.ToBoolean(row["Default"])
            };

            return tdb;
        }

        /// <summary>
        /// Retrieves the mapping between master species and chemical parameters. This mapping establishes a joint between parameters in the web application and the species availble in thermodynamic file.
        /// </summary>
        /// <returns>A DataTable with species mapping.</returns>
        public DataTable GetSpeciesMapping()
        {
            // Fetched once per instance. Later calls return the same table, so changes to the
            // stored mapping only show in a newly built instance.
            if (m_speciesMapping == null)
            {
                m_speciesMapping = ChemicalServices.Modeling.GetSpeciesMapping(this);
            }
            return m_speciesMapping;
        }

        /// <summary>
        /// Maps chemical parameters in the web application to master species by assigning the Id of the chemical parameter to the MasterSpecies.Parameter property.
        /// If a master species is not availble in the web db, there is no mapping and the MasterSpecies.Parameter property is null.
        /// </summary>
        public void MapParameters()
        {
            // Makes sure m_speciesMapping is loaded before its rows are read below.
            GetSpeciesMapping();

            // Cleared first, so a species with no row in the mapping ends up null instead of
            // keeping an earlier id. MasterSpecies is a class, so assigning through the loop
            // variable changes the listed item.
            foreach (MasterSpecies spc in MasterSpeciesList)
            {
                spc.Parameter = null;
            }

            foreach (DataRow row in m_speciesMapping.Rows)
            {
                string v = row["SpeciesName"].ToString();

                // The match is exact and case-sensitive against Element, which has had '+' removed
                // at parse time. Only the first species with that element gets the id. If several
                // rows name the same element, the last row wins.
                foreach (MasterSpecies species in MasterSpeciesList)
                {
                    if (v.Equals(species.Element))
                    {
                        species.Parameter = Convert.ToInt32(row["Parameter_Id"]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Validates the mapping of master species to parameters in the web app by verifying that no chemical parameter is assigned to two different master species.
        /// </summary>
        public bool ValidateSpeciesMapping()
        {
            // Null parameters count as unmapped and may repeat. Any non-null id seen twice fails.
            // Example: ids 3, null, 3 give false; 3, null, 5 give true.
            HashSet<int> parameterHash = new HashSet<int>();
            foreach (MasterSpecies item in MasterSpeciesList)
            {
                if (item.Parameter == null)
                {
                    continue;
                }

                if (parameterHash.Contains(item.Parameter.Value))
                {
                    return false;
                }
                parameterHash.Add(item.Parameter.Value);
            }

            return true;
        }

        /// <summary>
        /// Writes ThermodynamicDatabase objects to a thermodynamic file.
        /// </summary>
        /// <param name="filePath">Path to the thermonynamic file.</param>
        public void WriteThermoFile(string filePath)
        {
            // Writes the stored lines, not a rebuild from the parsed lists, so changes to those
            // lists are not written. A simulation writes it into its working folder before it
            // has made that folder, so the folder is made here.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllLines(filePath, m_fileContents);
        }

        /// <summary>
        /// Reads and parses the contents of the provided array of strings which are read from the thermodynamic file.
        /// </summary>
        /// <param name="lines">Array of strings of the contents of a thermodynamic file.</param>
        private void ParseData(string[] lines)
        {
            // Drops blank lines and lines with '#' in the first column, and all block indexes
            // refer to this filtered array. A '#' after leading spaces is not dropped here.
            string[] blocks = lines.Where(l => !l.StartsWith("#") && !string.IsNullOrWhiteSpace(l)).ToArray();

            int index = 0;
            List<BlockHeader> headers = new List<BlockHeader>();

            // On return, index points to the line just after the header.
            string line = GetNextHeader(blocks, ref index);

            while (!string.IsNullOrEmpty(line))
            {
                BlockHeader header = new BlockHeader
                {
                    Keyword = line,
                    StartIndex = index
                };
                line = GetNextHeader(blocks, ref index);

                if (string.IsNullOrWhiteSpace(line))
                {
                    // The last block runs to the end of the filtered array.
                    header.EndIndex = blocks.Length - 1;
                }
                else
                {
                    // index now points one past the next header, so index - 2 is the line before
                    // that header. Example: next header at 10, index 11, EndIndex 9.
                    header.EndIndex = index - 2;
                }

                headers.Add(header);
            }

            foreach (BlockHeader header in headers)
            {
                // Only these five blocks are parsed; other keywords just bound their neighbours. A
                // repeated block appends to its list again, except PHASES, which replaces
                // PhaseList.
                switch (header.Keyword)
                {
                    case "SOLUTION_MASTER_SPECIES":
                        ReadMasterSpecies(blocks, header.StartIndex, header.EndIndex);
                        break;
                    case "SOLUTION_SPECIES":
                        ReadSpecies(blocks, header.StartIndex, header.EndIndex);
                        break;
                    case "PHASES":
                        ReadMinerals(blocks, header.StartIndex, header.EndIndex);
                        break;
                    case "EXCHANGE_SPECIES":
                        ReadExchangeSpecies(blocks, header.StartIndex, header.EndIndex);
                        break;
                    case "SURFACE_MASTER_SPECIES":
                        ReadSurfaceSpecies(blocks, header.StartIndex, header.EndIndex);
                        break;
                }

            }


        }

        private string GetNextHeader(string[] lines, ref int index)
        {
            while (index < lines.Length)
            {
                // The whole trimmed line must equal a keyword, ignoring case. A keyword followed
                // by other text on the same line is not a header.
                string line = lines[index].Trim().ToUpper();

                // Advanced before the test, so the returned index is the line after the header.
                index++;

                if (Keywords.Contains(line))
                {
                    return line;
                }
            }

            // Null once no header remains, which ends the loop in ParseData.
            return null;
        }

        /// <summary>
        /// Reads the portion of the thermodynamic file that contains the master species information.
        /// </summary>
        /// <param name="lines">Array of string with the contents of the thermodynamic file.</param>
        /// <param name="startIndex">First index of the array that contains the master species information.</param>
        /// <param name="endIndex">Last index of the array that contains the master species information.</param>
        private void ReadMasterSpecies(string[] lines, int startIndex, int endIndex)
        {
            int index = startIndex;

            // Stops at endIndex or at any line containing keyword text, whichever comes first.
            while (index <= endIndex && !BreakCondition(lines, index))
            {
                string[] split = SplitLine(lines[index]);

                if (split.Length == 0)
                {
                    continue;
                }

                // Needs at least four tokens: element, species, alkalinity, then weight or
                // formula. '+' is stripped from the element, and MapParameters compares against
                // the stripped form. Id is the 1-based position among all master species read.
                MasterSpecies master = new MasterSpecies()
                {
                    Element = split[0].Replace("+", ""),
                    Species = split[1],
                    Alkalinity = double.Parse(split[2], NumberStyles.Any, CultureInfo.InvariantCulture),
                    Id = MasterSpeciesList.Count + 1
                };

                // A numeric fourth column is taken as the gram formula weight. Otherwise it is
                // kept as Formula and GramFormulaWeight stays 0. Example: "Ca Ca+2 0.0 40.08
                // 40.08" gives weight 40.08.
                if (double.TryParse(split[3], NumberStyles.Any, CultureInfo.InvariantCulture, out double weight))
                {
                    master.GramFormulaWeight = weight;
                }
                else
                {
                    master.Formula = split[3];
                }

                // The fifth column is optional. An inline comment or a non-number there leaves
                // ElementWeight at 0.
                if (split.Length > 4 && !split[4].StartsWith("#") &&
                    double.TryParse(split[4], NumberStyles.Any, CultureInfo.InvariantCulture, out weight))
                {
                    master.ElementWeight = weight;
                }
                MasterSpeciesList.Add(master);

                index++;
            }
        }

        /// <summary>
        /// Reads the portion of the thermodynamic file that contains the solution species information.
        /// </summary>
        /// <param name="lines">Array of string with the contents of the thermodynamic file.</param>
        /// <param name="startIndex">First index of the array that contains the solution species information.</param>
        /// <param name="endIndex">Last index of the array that contains the solution species information.</param>
        private void ReadSpecies(string[] lines, int startIndex, int endIndex)
        {
            int index = startIndex;

            while (index <= endIndex && !BreakCondition(lines, index))
            {
                // Only lines with '=' are read as reactions; lines without one are skipped.
                if (!lines[index].Contains("="))
                {
                    index++;
                    continue;
                }

                // Name is the first token after the first '='. Example: "Ca+2 + H2O = CaOH+ + H+"
                // gives "CaOH+".
                string reaction = lines[index].Substring(lines[index].IndexOf("=") + 1);
                string[] split = SplitLine(reaction);

                SolutionSpecies spc = new SolutionSpecies()
                {
                    Name = split[0].Trim()
                };

                SolutionSpeciesList.Add(spc);

                index++;
            }
        }

        /// <summary>
        /// Reads the portion of the thermodynamic file that contains the minerals or phases information.
        /// </summary>
        /// <param name="lines">Array of string with the contents of the thermodynamic file.</param>
        /// <param name="startIndex">First index of the array that contains the phases information.</param>
        /// <param name="endIndex">Last index of the array that contains the phases information.</param>
        private void ReadMinerals(string[] lines, int startIndex, int endIndex)
        {
            // Collected locally and assigned at the end, so the list comes out sorted and a later
            // PHASES block replaces it.
            List<Phase> phases = new List<Phase>();

            int index = startIndex;

            while (index <= endIndex && !BreakCondition(lines, index))
            {
                // Moves to the next reaction line. Lines starting with '-' are skipped even when
                // they contain '='.
                while (index <= endIndex && (!lines[index].Contains("=") || lines[index].TrimStart().StartsWith("-")))
                {
                    index++;
                }

                if (index > endIndex)
                {
                    break;
                }

                // The name is the first token of the line before the reaction, and
                // DissolutionReaction is only the reaction's first token. Example: "Calcite" then
                // "CaCO3 = CO3-2 + Ca+2" gives Name "Calcite", DissolutionReaction "CaCO3".
                string name = SplitLine(lines[index - 1])[0];
                string[] split = SplitLine(lines[index]);

                phases.Add(new Phase()
                {
                    Name = name,
                    DissolutionReaction = split[0]
                });

                index++;
            }

            // Sorted by name with the default string comparison.
            PhaseList = phases.OrderBy(p => p.Name).ToList();
        }

        /// <summary>
        /// Reads the portion of the thermodynamic file that contains the exchange species information.
        /// </summary>
        /// <param name="lines">Array of string with the contents of the thermodynamic file.</param>
        /// <param name="startIndex">First index of the array that contains the exchange species information.</param>
        /// <param name="endIndex">Last index of the array that contains the exchange species information.</param>
        private void ReadExchangeSpecies(string[] lines, int startIndex, int endIndex)
        {
            int index = startIndex;
            string[] split = SplitLine(lines[index]);
            while (index <= endIndex && !BreakCondition(lines, index))
            {
                while (index <= endIndex && !lines[index].Contains("="))
                {
                    index++;
                }

                if (index > endIndex)
                {
                    break;
                }

                // Name is the last token of the reaction line. Example: "X- + Na+ = NaX" gives
                // "NaX".
                split = SplitLine(lines[index]);
                ExchangeSpeciesList.Add(new ExchangeSpecies()
                {
                    Name = split.Last()
                });

                index++;
            }
        }

        /// <summary>
        /// Reads the portion of the thermodynamic file that contains the surface species information.
        /// </summary>
        /// <param name="lines">Array of string with the contents of the thermodynamic file.</param>
        /// <param name="startIndex">First index of the array that contains the surface species information.</param>
        /// <param name="endIndex">Last index of the array that contains the surface species information.</param>
        private void ReadSurfaceSpecies(string[] lines, int startIndex, int endIndex)
        {
            // Every line in the block is one entry and needs at least two tokens. Example: "Hfo_s
            // Hfo_sOH" gives Name "Hfo_sOH".
            for (int index = startIndex; index <= endIndex && !BreakCondition(lines, index); index++)
            {
                string[] split = SplitLine(lines[index]);
                SurfaceSpeciesList.Add(new SurfaceSpecies()
                {
                    Name = split[1]
                });
            }
        }

        /// <summary>
        /// A condition to verify when stop the parsing the section of the thermodynamic file.
        /// </summary>
        /// <param name="lines">Array of string with the contents of the thermodynamic file.</param>
        /// <param name="index">Index of the location to verify the break condition.</param>
        /// <returns>True if the break condition is true, false otherwise.</returns>
        private bool BreakCondition(string[] lines, int index)
        {
            // Guards the array access below when an index has stepped to one past the last line.
            if (index == lines.Length)
            {
                return true;
            }

            // This is a case-sensitive substring test. Keyword text anywhere in a line ends the
            // block, even before endIndex.
            foreach (string keyword in Keywords)
            {
                if (lines[index].Contains(keyword))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Splits a string into an array based on whitespace, tab, and whitespace.
        /// </summary>
        /// <param name="line">Name to split into com-pontents.</param>
        /// <returns>An array of string values.</returns>
        private string[] SplitLine(string line)
        {
            // Empty entries are removed, so runs of separators count as one and a blank line gives
            // an empty array. '\r' is listed so CRLF lines split on '\n' parse the same.
            return line.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
        #endregion

        /// <summary>
        /// Retrieves the display text for a ComboBox.
        /// </summary>
        /// <returns>String value of the name followed by description, if any.</returns>
        public override string ToString()
        {
            // A blank or whitespace-only description shows the file name alone.
            if (string.IsNullOrWhiteSpace(Description))
            {
                return FileName;
            }
            return FileName + " - " + Description;
        }
    }
}
