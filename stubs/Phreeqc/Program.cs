// Stand-in for PHREEQC, the outside geochemical program (phreeqc.exe) that no registry here serves.
// Run as the modeling code runs it: phreeqc <input> <output> <database>. It reads the SOLUTION
// blocks and the SELECTED_OUTPUT settings of the input and the master species, solution species and
// phases (log_k) of the database, and writes the output file and the selected-output file (-file).
// What it computes, per solution: molalities from the given concentrations (1 L of water taken as
// 1 kg; mass units through the gram formula weight of the "as" formula or of the master species);
// the species made from one master species and H+ (HCO3-, CO2, HSO4-) by their log_k at the given
// pH; activity coefficients by the Davies equation (A = 0.509) over the ionic strength, iterated;
// the saturation index of a phase as log IAP - log K. What it does not do: ion pairs and other
// complexes, temperature corrections (log K at 25 C), redox, charge balance adjustment, and any
// reaction, mixing, equilibrium phase, exchange, surface, gas or transport block (named in the
// output as not done). An input it cannot read ends with "Stopping." as the program does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Phreeqc
{
    internal static class Program
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private const double Missing = -999.999;

        private class Master { public string Element, Species, GfwFormula; public double Alkalinity, Weight; }
        private class Reaction { public string Name; public List<KeyValuePair<string, double>> Left = new List<KeyValuePair<string, double>>(), Right = new List<KeyValuePair<string, double>>(); public double LogK; }
        private class SolutionInput { public string Id, Description, Units = "mg/l"; public double PH = 7, PE = 4, Temp = 25; public List<string[]> Elements = new List<string[]>(); }

        private static readonly List<Master> s_masters = new List<Master>();
        private static readonly List<Reaction> s_species = new List<Reaction>(), s_phases = new List<Reaction>();
        private static readonly Dictionary<string, double> s_weights = new Dictionary<string, double>();
        private static readonly Dictionary<string, string[]> s_select = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        private static bool s_reset = true;

        private static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: phreeqc input output database");
                return 1;
            }
            var output = new StringBuilder();
            var rows = new List<string[]>();
            string[] header = null;
            try
            {
                ReadDatabase(File.ReadAllLines(args[2]));
                output.AppendLine("Input file: " + args[0]).AppendLine("Output file: " + args[1]).AppendLine("Database file: " + args[2]).AppendLine();
                foreach (SolutionInput solution in ReadInput(File.ReadAllLines(args[0]), output))
                {
                    var columns = new List<KeyValuePair<string, string>>();
                    Solve(solution, output, columns);
                    header = columns.Select(c => c.Key).ToArray();
                    rows.Add(columns.Select(c => c.Value).ToArray());
                }
                output.AppendLine("End of simulation.");
            }
            catch (Exception ex)
            {
                output.AppendLine("ERROR: " + ex.Message).AppendLine("Stopping.");
            }
            File.WriteAllText(args[1], output.ToString());
            if (s_select.TryGetValue("-file", out string[] file) && header != null)
            {
                // The -file name is taken relative to the input's folder here, while PHREEQC opens
                // the name as given, from the working directory.
                File.WriteAllLines(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[0])), string.Join(" ", file)),
                    new[] { string.Join("\t", header) }.Concat(rows.Select(r => string.Join("\t", r))));
            }
            return 0;
        }

        private static string[] Split(string line)
        {
            // A semicolon does not end a line here, while PHREEQC reads it as a line break; only #
            // starts a comment.
            int comment = line.IndexOf('#');
            return (comment >= 0 ? line.Substring(0, comment) : line).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static double Number(string text)
        {
            if (!double.TryParse(text, NumberStyles.Float, Inv, out double value))
            {
                throw new FormatException("Expected a number, found \"" + text + "\".");
            }
            return value;
        }

        /// <summary>Blocks of lines, each under a keyword line (a line that is not indented).</summary>
        private static IEnumerable<KeyValuePair<string[], List<string[]>>> Blocks(string[] lines)
        {
            KeyValuePair<string[], List<string[]>>? block = null;
            foreach (string line in lines)
            {
                string[] split = Split(line);
                if (split.Length == 0)
                {
                    continue;
                }
                // Only an unindented line whose first word is upper case starts a block here,
                // unlike PHREEQC, which reads keywords in any case.
                if (!char.IsWhiteSpace(line[0]) && Regex.IsMatch(split[0], "^[A-Z][A-Z_]{2,}$"))
                {
                    if (block.HasValue) yield return block.Value;
                    block = new KeyValuePair<string[], List<string[]>>(split, new List<string[]>());
                }
                else
                {
                    block?.Value.Add(split);
                }
            }
            if (block.HasValue) yield return block.Value;
        }

        private static void ReadDatabase(string[] lines)
        {
            foreach (var block in Blocks(lines))
            {
                switch (block.Key[0])
                {
                    case "SOLUTION_MASTER_SPECIES":
                        foreach (string[] s in block.Value.Where(s => s.Length >= 4))
                        {
                            var master = new Master { Element = s[0], Species = s[1], Alkalinity = Number(s[2]), GfwFormula = s[3] };
                            master.Weight = s.Length > 4 ? Number(s[4]) : 0;
                            string symbol = Regex.Replace(s[0], @"\(.*\)", "");
                            if (master.Weight > 0 && !s_weights.ContainsKey(symbol)) s_weights[symbol] = master.Weight;
                            s_masters.Add(master);
                        }
                        break;
                    case "SOLUTION_SPECIES":
                        ReadReactions(block.Value, s_species, false);
                        break;
                    case "PHASES":
                        ReadReactions(block.Value, s_phases, true);
                        break;
                }
            }
        }

        /// <summary>A reaction line, then its log_k line; a phase's reaction follows its name line.</summary>
        private static void ReadReactions(List<string[]> lines, List<Reaction> into, bool named)
        {
            string name = null;
            foreach (string[] s in lines)
            {
                if (s.Contains("="))
                {
                    var reaction = new Reaction { Name = named ? name : null };
                    int eq = Array.IndexOf(s, "=");
                    Parse(s.Take(eq), reaction.Left);
                    Parse(s.Skip(eq + 1), reaction.Right);
                    reaction.Name = reaction.Name ?? reaction.Right[0].Key;
                    into.Add(reaction);
                }
                else if ((s[0] == "log_k" || s[0] == "-log_k") && into.Count > 0)
                {
                    into[into.Count - 1].LogK = Number(s[1]);
                }
                else if (!s[0].StartsWith("-"))
                {
                    name = s[0];
                }
            }
        }

        private static void Parse(IEnumerable<string> tokens, List<KeyValuePair<string, double>> into)
        {
            double coefficient = 1;
            foreach (string token in tokens.Where(t => t != "+"))
            {
                Match m = Regex.Match(token, @"^(\d+(?:\.\d+)?)?(.*)$");
                if (m.Groups[2].Value.Length == 0)
                {
                    coefficient = Number(token);
                    continue;
                }
                into.Add(new KeyValuePair<string, double>(m.Groups[2].Value, coefficient * (m.Groups[1].Success ? Number(m.Groups[1].Value) : 1)));
                coefficient = 1;
            }
        }

        private static int Charge(string species)
        {
            Match m = Regex.Match(species, @"([+-])(\d*)$");
            return !m.Success ? 0 : (m.Groups[1].Value == "+" ? 1 : -1) * (m.Groups[2].Value.Length > 0 ? int.Parse(m.Groups[2].Value, Inv) : 1);
        }

        /// <summary>Gram formula weight of a formula such as HCO3, SO4 or Ca0.5(CO3)0.5.</summary>
        private static double Weight(string formula)
        {
            int i = 0;
            double weight = Weight(formula, ref i);
            if (i < formula.Length) throw new FormatException("Can not read the formula \"" + formula + "\".");
            return weight;
        }

        private static double Weight(string f, ref int i)
        {
            double total = 0;
            while (i < f.Length && f[i] != ')')
            {
                double part;
                if (f[i] == '(')
                {
                    i++;
                    part = Weight(f, ref i);
                    i++;
                }
                else
                {
                    Match m = Regex.Match(f.Substring(i), "^[A-Z][a-z]*");
                    if (!m.Success || !s_weights.TryGetValue(m.Value, out part)) throw new KeyNotFoundException("Element of \"" + f + "\" not in the database.");
                    i += m.Length;
                }
                Match c = Regex.Match(f.Substring(i), @"^\d+(\.\d+)?");
                total += part * (c.Success ? Number(c.Value) : 1);
                i += c.Length;
            }
            return total;
        }

        private static IEnumerable<SolutionInput> ReadInput(string[] lines, StringBuilder output)
        {
            foreach (var block in Blocks(lines))
            {
                string keyword = block.Key[0];
                if (keyword == "SELECTED_OUTPUT")
                {
                    foreach (string[] s in block.Value)
                    {
                        s_select[s[0]] = s.Skip(1).ToArray();
                        if (s[0] == "-reset") s_reset = s.Length < 2 || s[1] != "false";
                    }
                }
                else if (keyword == "SOLUTION")
                {
                    var solution = new SolutionInput { Id = block.Key.Length > 1 ? block.Key[1] : "1", Description = string.Join(" ", block.Key.Skip(2)) };
                    foreach (string[] s in block.Value)
                    {
                        // Options are matched here only without a leading hyphen, and any other
                        // option, such as -units or -water, is kept as an element line and then
                        // stops the run in Solve. PHREEQC takes options with or without the
                        // hyphen.
                        switch (s[0].ToLowerInvariant())
                        {
                            case "units": solution.Units = s[1].ToLowerInvariant(); break;
                            case "ph": solution.PH = Number(s[1]); break;
                            case "pe": solution.PE = Number(s[1]); break;
                            case "temp": solution.Temp = Number(s[1]); break;
                            case "density": case "redox": break;
                            default: solution.Elements.Add(s); break;
                        }
                    }
                    yield return solution;
                }
                else if (keyword != "TITLE" && keyword != "END")
                {
                    output.AppendLine("WARNING: " + keyword + " is not done by this stand-in; the block is left out.");
                }
            }
        }

        /// <summary>Moles (or equivalents for alkalinity) per kg of water of one element line.</summary>
        private static double Molality(string[] line, Master master, string defaultUnit)
        {
            double value = Number(line[1]);
            int asIndex = Array.IndexOf(line, "as");
            string unit = line.Length > 2 && line[2] != "as" ? line[2].ToLowerInvariant() : defaultUnit;
            string prefix = unit.Split('/')[0];
            if (prefix.EndsWith("mol"))
            {
                return value * (prefix == "mol" ? 1 : prefix == "mmol" ? 1e-3 : 1e-6);
            }
            double grams = value * (prefix == "g" || prefix == "ppt" ? 1 : prefix == "mg" || prefix == "ppm" ? 1e-3 : 1e-6);
            string formula = asIndex > 0 ? line[asIndex + 1] : master.GfwFormula;
            return grams / (double.TryParse(formula, NumberStyles.Float, Inv, out double gfw) ? gfw : Weight(formula));
        }

        private static void Solve(SolutionInput solution, StringBuilder output, List<KeyValuePair<string, string>> columns)
        {
            double logH = -solution.PH;
            // Per master species: its total (mol/kgw) or, for alkalinity, its equivalents.
            var totals = new Dictionary<string, double>();
            var alkalinity = new Dictionary<string, double>();
            var elementTotals = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            foreach (string[] line in solution.Elements)
            {
                Master master = s_masters.FirstOrDefault(m => m.Element.Equals(line[0], StringComparison.OrdinalIgnoreCase));
                if (master == null) throw new KeyNotFoundException("Element " + line[0] + " of solution " + solution.Id + " is not in the database.");
                double molality = Molality(line, master, solution.Units);
                elementTotals[master.Element] = molality;
                var into = master.Element.Equals("Alkalinity", StringComparison.OrdinalIgnoreCase) ? alkalinity : totals;
                into[master.Species] = (into.TryGetValue(master.Species, out double sum) ? sum : 0) + molality;
            }

            // Species of one master species and H+: m(S) = K a(M) a(H+)^n / gamma(S).
            var molalities = new Dictionary<string, double>();
            Func<string, double> logGamma = null;
            double mu = 0;
            for (int iteration = 0; iteration < 30; iteration++)
            {
                double sqrt = Math.Sqrt(mu), muNow = mu;
                logGamma = s => -0.509 * Charge(s) * Charge(s) * (sqrt / (1 + sqrt) - 0.3 * muNow);
                molalities.Clear();
                foreach (string master in totals.Keys.Union(alkalinity.Keys))
                {
                    var formed = new Dictionary<string, KeyValuePair<double, double>> { [master] = new KeyValuePair<double, double>(1, 0) };
                    foreach (Reaction r in s_species)
                    {
                        var others = r.Left.Where(p => p.Key != "H+" && p.Key != "H2O").ToList();
                        var products = r.Right.Where(p => p.Key != "H+" && p.Key != "H2O").ToList();
                        if (others.Count != 1 || others[0].Key != master || others[0].Value != 1 || products.Count != 1 || products[0].Key == master) continue;
                        double n = r.Left.Where(p => p.Key == "H+").Sum(p => p.Value) - r.Right.Where(p => p.Key == "H+").Sum(p => p.Value);
                        double ratio = Math.Pow(10, r.LogK + logGamma(master) + n * logH - logGamma(products[0].Key));
                        formed[products[0].Key] = new KeyValuePair<double, double>(ratio, n);
                    }
                    double masterAlk = s_masters.Where(m => m.Species == master && !m.Element.Equals("Alkalinity", StringComparison.OrdinalIgnoreCase)).Select(m => m.Alkalinity).FirstOrDefault();
                    double m0 = totals.TryGetValue(master, out double total)
                        ? total / formed.Values.Sum(p => p.Key)
                        : alkalinity[master] / formed.Values.Sum(p => p.Key * (masterAlk - p.Value));
                    foreach (var f in formed)
                    {
                        molalities[f.Key] = (molalities.TryGetValue(f.Key, out double m) ? m : 0) + m0 * f.Value.Key;
                    }
                }
                mu = 0.5 * molalities.Sum(p => p.Value * Charge(p.Key) * Charge(p.Key));
            }

            // The log activity of water is taken as 0 here, while PHREEQC derives the activity of
            // water from the molalities of the solutes.
            Func<string, double> logActivity = s => s == "H+" ? logH : s == "e-" ? -solution.PE : s == "H2O" ? 0
                : molalities.TryGetValue(s, out double m) && m > 0 ? Math.Log10(m) + logGamma(s) : double.NaN;
            double cations = molalities.Where(p => Charge(p.Key) > 0).Sum(p => p.Value * Charge(p.Key));
            double anions = -molalities.Where(p => Charge(p.Key) < 0).Sum(p => p.Value * Charge(p.Key));
            double alk = molalities.Sum(p => p.Value * s_masters.Where(m => m.Species == p.Key).Select(m => m.Alkalinity).DefaultIfEmpty(0).Max())
                + molalities.Where(p => !s_masters.Any(m => m.Species == p.Key)).Sum(p => p.Value * AlkalinityOf(p.Key));
            double pctErr = cations + anions > 0 ? 100 * (cations - anions) / (cations + anions) : 0;

            output.AppendLine("Initial solution " + solution.Id + ".\t" + solution.Description).AppendLine();
            output.AppendLine(string.Format(Inv, "\tpH  = {0:0.000}\n\tpe  = {1:0.000}\n\tTemperature (oC)  = {2:0.00}\n\tIonic strength (mol/kgw)  = {3:0.000e+00}\n\tTotal alkalinity (eq/kg)  = {4:0.000e+00}\n\tPercent error, 100*(Cat-|An|)/(Cat+|An|)  = {5:0.00}\n",
                solution.PH, solution.PE, solution.Temp, mu, alk, pctErr));
            output.AppendLine("\tSpecies\tMolality\tActivity\tLog gamma");
            foreach (var p in molalities.OrderByDescending(p => p.Value))
            {
                output.AppendLine(string.Format(Inv, "\t{0}\t{1:0.000e+00}\t{2:0.000e+00}\t{3:0.000}", p.Key, p.Value, Math.Pow(10, logActivity(p.Key)), logGamma(p.Key)));
            }
            output.AppendLine().AppendLine("\tPhase\tSI\tlog IAP\tlog K");
            var saturation = new Dictionary<string, double>();
            foreach (Reaction phase in s_phases)
            {
                double iap = phase.Right.Sum(p => p.Value * logActivity(p.Key)) - phase.Left.Skip(1).Sum(p => p.Value * logActivity(p.Key));
                if (double.IsNaN(iap)) continue;
                saturation[phase.Name] = iap - phase.LogK;
                output.AppendLine(string.Format(Inv, "\t{0}\t{1:0.00}\t{2:0.00}\t{3:0.00}", phase.Name, iap - phase.LogK, iap, phase.LogK));
            }
            output.AppendLine();

            Action<string, double> add = (name, value) => columns.Add(new KeyValuePair<string, string>(name, value.ToString("0.##########e+00", Inv)));
            if (s_reset)
            {
                // The sim column is always 1 here, while PHREEQC numbers each simulation that an
                // END closes.
                columns.Add(new KeyValuePair<string, string>("sim", "1"));
                columns.Add(new KeyValuePair<string, string>("state", "i_soln"));
                columns.Add(new KeyValuePair<string, string>("soln", solution.Id));
                foreach (string name in new[] { "dist_x", "time", "step" }) add(name, -99);
                add("pH", solution.PH);
                add("pe", solution.PE);
                add("reaction", -99);
                add("temp", solution.Temp);
                add("Alk", alk);
                add("mu", mu);
                add("mass_H2O", 1);
                add("charge", cations - anions);
                add("pct_err", pctErr);
            }
            foreach (string name in Selected("-totals")) add(name, elementTotals.TryGetValue(name, out double t) ? t : 0);
            foreach (string name in Selected("-molalities")) add("m_" + name, molalities.TryGetValue(name, out double m) ? m : 0);
            foreach (string name in Selected("-activities"))
            {
                double la = logActivity(name);
                add("la_" + name, double.IsNaN(la) ? Missing : la);
            }
            foreach (string name in Selected("-saturation_indices")) add("si_" + name, saturation.TryGetValue(name, out double si) ? si : Missing);
        }

        private static IEnumerable<string> Selected(string option)
        {
            return s_select.TryGetValue(option, out string[] names) ? names : new string[0];
        }

        /// <summary>Alkalinity of a formed species: its master's alkalinity less the H+ taken up.</summary>
        private static double AlkalinityOf(string species)
        {
            foreach (Reaction r in s_species.Where(r => r.Right.Any(p => p.Key == species)))
            {
                Master master = s_masters.FirstOrDefault(m => r.Left.Any(p => p.Key == m.Species) && m.Species != "H+" && m.Species != "H2O" && m.Element != "Alkalinity");
                if (master != null)
                {
                    return master.Alkalinity - r.Left.Where(p => p.Key == "H+").Sum(p => p.Value) + r.Right.Where(p => p.Key == "H+").Sum(p => p.Value);
                }
            }
            return 0;
        }
    }
}
