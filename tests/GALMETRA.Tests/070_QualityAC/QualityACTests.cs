/*
 * Tests the lab quality checks on small single-batch data sets built by Data, each test first
 * giving the controller an empty flag document through NewFlagDocument so that the first
 * root/Data/Item it reads back was written by that test. EngineSettings redirects the engine's
 * configuration to a temporary file for the span of a using block and restores the previous file
 * name and section cache on dispose. The strategies are run by hand (SetTemplate, SetDataSet,
 * Validate) or through the validation engine. The last two tests check that a highlight colour
 * loaded into the spike settings panel survives showing it, and that a mapping collection survives
 * being written to XML and read back.
 */
using System.Collections;
using System.Data;
using System.Xml;
using Altova.Types;
using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Business.Validation;
using GALMETRA.DataManagement.QualityAC.Persistence;
using Xunit;

namespace GALMETRA.Tests.QualityAC
{
    public class QualityACTests
    {
        /// <summary>
        /// The engine's settings read afresh from the given file until disposed, when the file and
        /// the sections read before are put back.
        /// </summary>
        internal sealed class EngineSettings : System.IDisposable
        {
            /// <summary>
            /// Both private fields are looked up once for the type, so the constructor and Dispose
            /// only read and write their values.
            /// </summary>
            private static readonly System.Reflection.FieldInfo s_file = typeof(TConfigurationSettings).GetField("configurationSettingsFileName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            private static readonly System.Reflection.FieldInfo s_cache = typeof(TConfigurationSettings).GetField("cachedConfigSettingsTable", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            /// <summary>
            /// Every change made here acts on the object GetInstance returns, so it reaches any
            /// other reader of the settings until Dispose.
            /// </summary>
            private readonly TConfigurationSettings m_settings = TConfigurationSettings.GetInstance();
            private readonly object m_savedFile, m_savedCache;

            public EngineSettings(string file)
            {
                // Saved before anything is changed, so that Dispose can write back exactly these
                // values.
                m_savedFile = s_file.GetValue(m_settings);
                m_savedCache = s_cache.GetValue(m_settings);
                m_settings.ConfigurationSettingsFileName = file;
                // An empty cache makes sections already read from the previous file invisible, so
                // they are read afresh from the new one.
                s_cache.SetValue(m_settings, new Hashtable());
            }

            public void Dispose()
            {
                // Restores the raw field values directly rather than going through the property
                // used in the constructor.
                s_file.SetValue(m_settings, m_savedFile);
                s_cache.SetValue(m_settings, m_savedCache);
            }
        }

        /// <summary>
        /// Name and caption are both the given name; the type text is what Data passes, DOUBLE or
        /// STRING.
        /// </summary>
        private static TDataSchemaField Field(string name, string type)
        {
            var field = new TDataSchemaField();
            field.AddName(new SchemaString(name));
            field.AddCaption(new SchemaString(name));
            field.AddDataType(new SchemaString(type));
            return field;
        }

        /// <summary>A lab data set of one batch, its columns named as the entities; each row is
        /// sample, chemical, quality code, value, detection limit and, optionally, station (else MW-1).</summary>
        internal static TLabQualityDataSet Data(params object[][] rows)
        {
            // The order matters: from index 2 on, column c takes item c-2 of each row, so
            // SampleIDs, ParameterNames, QualityCodeIDs, ParameterValues and DetectionLimits take
            // row items 0 to 4.
            string[] names = { "StationIDs", "BatchIDs", "SampleIDs", "ParameterNames", "QualityCodeIDs", "ParameterValues", "DetectionLimits" };
            var schema = new Hashtable();
            // Only the value and limit columns are numeric; every other column is typed as text.
            foreach (string n in names)
                schema[n] = Field(n, n == "ParameterValues" || n == "DetectionLimits" ? "DOUBLE" : "STRING");
            object[] cols = new object[names.Length];
            for (int c = 0; c < names.Length; c++)
            {
                var col = new object[rows.Length];
                // Column 0 takes row item 5 when the row has one, else MW-1; column 1 is B1 for
                // every row; columns 5 and 6 convert to decimal, so 0.6 becomes 0.6m, while a
                // DBNull passes through as it is.
                for (int r = 0; r < rows.Length; r++)
                    col[r] = c == 0 ? (rows[r].Length > 5 ? rows[r][5] : "MW-1") : c == 1 ? "B1" : c >= 5 && !(rows[r][c - 2] is System.DBNull) ? (object)System.Convert.ToDecimal(rows[r][c - 2]) : rows[r][c - 2];
                cols[c] = col;
            }
            // The constructor takes the headers and columns by ref as object arrays.
            object[] headers = names;
            return new TLabQualityDataSet(ref headers, ref cols, schema, new TMappingCollection());
        }

        /// <summary>
        /// Replaces the controller's static flag document, so items left by an earlier test cannot
        /// be read as this test's.
        /// </summary>
        private static void NewFlagDocument()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<?xml version='1.0'?><root><Data/></root>");
            TLabQualityController.m_qaqc_flag_doc = doc;
        }

        [Fact]
        public void BlankAboveDetectionLimitIsFlagged()
        {
            NewFlagDocument();
            // Against a limit of 0.5: S0 at 0.6 is above it, S1 at 0.5 is equal, and S2 at 0.1 is
            // below.
            TLabQualityDataSet data = Data(new object[] { "S0", "Lead", "B", 0.6, 0.5 }, new object[] { "S1", "Lead", "B", 0.5, 0.5 }, new object[] { "S2", "Lead", "B", 0.1, 0.5 });
            var strategy = new TLabQualityBlanksValidationStrategy("B");
            strategy.SetDataSet(data);
            int violations = 0;
            strategy.ViolationFound += (s, e) => violations++;
            strategy.Validate();

            // Sorting on SampleIDs puts S0, S1 and S2 at indexes 0, 1 and 2.
            DataRow[] rows = data.LabQualityDataTable.Select("", "SampleIDs");
            Assert.True((bool)rows[0][TLabQualityDataSet.BLANK_MEASUREMENT_VIOLATION_COLUMN]);
            // The default comparison is strict: a blank equal to the limit passes.
            Assert.False((bool)rows[1][TLabQualityDataSet.BLANK_MEASUREMENT_VIOLATION_COLUMN]);
            Assert.False((bool)rows[2][TLabQualityDataSet.BLANK_MEASUREMENT_VIOLATION_COLUMN]);
            // Only S0 raises the event, so it fires exactly once.
            Assert.Equal(1, violations);
            // The first flag item must belong to the one blank that failed.
            var item = (XmlElement)TLabQualityController.m_qaqc_flag_doc.SelectSingleNode("root/Data/Item");
            Assert.Equal("S0", item.GetAttribute("Sample"));
            Assert.Equal("Blank", item.GetAttribute("Report"));
        }

        [Fact]
        public void SpikeRecoveryBelowTheTemplateMinimumIsFlagged()
        {
            NewFlagDocument();
            // The template as the spike settings control builds it: a percent recovery rule bounded at 80.
            var rule = new TRule();
            // The rule's ID marks it as the percent recovery rule the spike strategy applies.
            rule.AddRuleID(new SchemaString(TLabQualityController.LabQualityIDs.PercentRecovery));
            var bound = new TBound();
            bound.AddOperation(new TBoundOperation(new SchemaString(TBoundOperation.GetEnumerationValue((int)TBoundOperation.OperationSymbol.Range))));
            rule.AddBound(bound);
            // The value is set after the bound is added, through rule.Bound, giving a minimum
            // recovery of 80.
            rule.Bound.SetValue(new SchemaDecimal(80.0));
            var rules = new TRuleCollection();
            rules.AddRule(rule);
            var template = new TTemplate();
            template.AddRules(rules);

            // Each chemical has a spike target (ST) and a spiked measurement (SM); Lead recovers 7
            // of 10, or 70 %, and Zinc 9.5 of 10, or 95 %.
            TLabQualityDataSet data = Data(
                new object[] { "T1", "Lead", "ST", 10.0, 0.1 }, new object[] { "T1", "Zinc", "ST", 10.0, 0.1 },
                new object[] { "M1", "Lead", "SM", 7.0, 0.1 }, new object[] { "M1", "Zinc", "SM", 9.5, 0.1 });
            // The strategy reads its result precision from the lab quality configuration file.
            string config = System.IO.Path.GetTempFileName();
            // Declares a LabQuality/ResultPrecisions section that sets the percent recovery
            // precision to 1.
            System.IO.File.WriteAllText(config, "<configuration><configSections><sectionGroup name='LabQuality'>" +
                "<section name='ResultPrecisions' type='System.Configuration.NameValueSectionHandler, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089'/>" +
                "</sectionGroup></configSections><LabQuality><ResultPrecisions>" +
                "<add key='ResultPrecisions.Spikes.PercentRecovery' value='1'/></ResultPrecisions></LabQuality></configuration>");
            var strategy = new TLabQualitySpikesValidationStrategy("ST", "SM");
            // The temporary file is in force only while the template, data set and validation run,
            // and is put back before the asserts.
            using (new EngineSettings(config))
            {
                strategy.SetTemplate(template);
                strategy.SetDataSet(data);
                strategy.Validate();
            }

            DataRow lead = data.LabQualityDataTable.Select("QualityCodeIDs = 'SM' AND ParameterNames = 'Lead'")[0];
            DataRow zinc = data.LabQualityDataTable.Select("QualityCodeIDs = 'SM' AND ParameterNames = 'Zinc'")[0];
            // The two recoveries traced above: 70 and 95.
            Assert.Equal(70m, (decimal)lead[TLabQualityDataSet.SPIKE_PR_COLUMN]);
            Assert.Equal(95m, (decimal)zinc[TLabQualityDataSet.SPIKE_PR_COLUMN]);
            // 70 is under the bound of 80, so Lead is flagged; 95 is not, so Zinc is not.
            Assert.True((bool)lead[TLabQualityDataSet.SPIKE_PR_VIOLATION_COLUMN]);
            Assert.False((bool)zinc[TLabQualityDataSet.SPIKE_PR_VIOLATION_COLUMN]);
            // Lead is the only violation, so the first flag item names it and the spike report.
            var item = (XmlElement)TLabQualityController.m_qaqc_flag_doc.SelectSingleNode("root/Data/Item");
            Assert.Equal("Lead", item.GetAttribute("Chemical"));
            Assert.Equal("Spike", item.GetAttribute("Report"));
        }

        [Fact]
        public void SpikeRecoveryIsComputedPerStationWhenStationsShareABatch()
        {
            // Data gives every row batch B1, so only the station column tells the two pairs apart.
            NewFlagDocument();
            // Two stations whose spikes carry the same batch ID, as the engine runs them.
            TLabQualityDataSet data = Data(
                new object[] { "T1", "Lead", "ST", 10.0, 0.1, "MW-1" }, new object[] { "M1", "Lead", "SM", 9.0, 0.1, "MW-1" },
                new object[] { "T2", "Lead", "ST", 20.0, 0.1, "MW-2" }, new object[] { "M2", "Lead", "SM", 19.0, 0.1, "MW-2" });
            // The engine is run with the spike strategy alone and an empty template.
            var engine = new TLabQualityValidationEngine();
            engine.ValidationStrategies.Add(new TLabQualitySpikesValidationStrategy("ST", "SM"));
            TTemplate template = new TTemplate();
            engine.PerformLabQualityValidation(ref data, ref template);

            // Per station, M1 recovers 9 of 10, or 90 %, and M2 recovers 19 of 20, or 95 %.
            Assert.Equal(90m, (decimal)data.LabQualityDataTable.Select("SampleIDs = 'M1'")[0][TLabQualityDataSet.SPIKE_PR_COLUMN]);
            Assert.Equal(95m, (decimal)data.LabQualityDataTable.Select("SampleIDs = 'M2'")[0][TLabQualityDataSet.SPIKE_PR_COLUMN]);
        }

        [Fact]
        public void DuplicateWithoutAValueIsLeftOutOfTheCoefficientOfVariation()
        {
            NewFlagDocument();
            // S2's value is DBNull, which Data leaves unconverted, so that duplicate has no value.
            TLabQualityDataSet data = Data(new object[] { "S0", "Lead", "DO", 10.0, 0.1 },
                new object[] { "S1", "Lead", "DUP", 12.0, 0.1 }, new object[] { "S2", "Lead", "DUP", System.DBNull.Value, 0.1 }, new object[] { "S3", "Lead", "DUP", 14.0, 0.1 });
            var strategy = new TLabQualityDuplicatesValidationStrategy("DO", "DUP");
            strategy.SetDataSet(data);
            strategy.Validate();

            // 10, 12 and 14: mean 12, sample standard deviation 2, so 16.7 %.
            Assert.Equal(16.7m, (decimal)data.LabQualityDataTable.Select("SampleIDs = 'S1'")[0][TLabQualityDataSet.DUPLICATE_COV_COLUMN]);
        }

        // 10, 12 and 11: mean 11, sample standard deviation 1, so 9.1 %, under the minimum of 10 %.
        [Fact]
        public void CoefficientOfVariationUnderTheMinimumIsNoViolation()
        {
            // Fresh flag document, since any violation would be written to it.
            NewFlagDocument();
            TLabQualityDataSet data = Data(new object[] { "S0", "Lead", "DO", 10.0, 0.1 },
                new object[] { "S1", "Lead", "DUP", 12.0, 0.1 }, new object[] { "S2", "Lead", "DUP", 11.0, 0.1 });
            var strategy = new TLabQualityDuplicatesValidationStrategy("DO", "DUP");
            strategy.SetDataSet(data);
            strategy.Validate();

            DataRow row = data.LabQualityDataTable.Select("SampleIDs = 'S1'")[0];
            // 9.1 rounds 1 / 11 × 100 to one decimal place.
            Assert.Equal(9.1m, (decimal)row[TLabQualityDataSet.DUPLICATE_COV_COLUMN]);
            Assert.False((bool)row[TLabQualityDataSet.DUPLICATE_COV_VIOLATION_COLUMN]);
        }

        [Fact]
        public void SpikePanelKeepsTheTemplatesHighlightWhenFirstShown()
        {
            // A saved template's spike rule and highlight colour, loaded into the panel before it is shown.
            var rule = new TRule();
            rule.AddRuleID(new SchemaString(TLabQualityController.LabQualityIDs.PercentRecovery));
            var rules = new TRuleCollection();
            rules.AddRule(rule);
            var setting = new THighlightSettings();
            setting.AddCategoryID(new SchemaString(TLabQualityController.LabQualityIDs.Spike));
            // The colour is stored as its ARGB integer in a decimal, which is how IntValue later
            // reads it back.
            setting.AddBackgroundColor(new SchemaDecimal(System.Drawing.Color.Yellow.ToArgb()));
            var settings = new THighlightSettingsCollection();
            settings.AddHighlightSetting(setting);
            string config = System.IO.Path.GetTempFileName();
            // A configuration with no sections, in force while the panel is built, shown and read.
            System.IO.File.WriteAllText(config, "<configuration/>");
            using (new EngineSettings(config))
            using (var form = new System.Windows.Forms.Form())
            {
                var panel = new GALMETRA.DataManagement.QualityAC.Gui.TLabQualitySpikeSettingsControl();
                // Loaded before the panel is on a shown form, so the load that Show triggers runs
                // after the template values are set.
                panel.UpdateFromCollections(ref rules, ref settings);
                form.Controls.Add(panel);
                form.Show();

                var savedRules = new TRuleCollection();
                var saved = new THighlightSettingsCollection();
                // Reads the panel's state into empty collections, as saving a template would.
                panel.UpdateCollections(ref savedRules, ref saved);
                // The loaded highlight must still be yellow after the panel has been shown.
                Assert.Equal(System.Drawing.Color.Yellow.ToArgb(), saved.GetHighlightSettingAt(0).BackgroundColor.IntValue());
            }
        }

        [Fact]
        public void MappingCollectionRoundTripsThroughXml()
        {
            var collection = new TMappingCollection();
            var mapping = new TMapping();
            mapping.AddEntity(new SchemaString("SampleIDs"));
            mapping.AddEntitySource(new SchemaString("sample_id"));
            collection.AddMapping(mapping);

            // The collection is written out as XML text and parsed back through TQualityACDoc into
            // a new collection.
            string xml = collection.getDOMNode().OuterXml;
            var back = new TMappingCollection(new TQualityACDoc().LoadFromString(xml));

            // The round trip keeps one mapping, with its entity and source unchanged.
            Assert.Equal(1, back.GetMappingCount());
            Assert.Equal("SampleIDs", back.GetMappingAt(0).Entity.ToString());
            Assert.Equal("sample_id", back.GetMappingAt(0).EntitySource.ToString());
        }
    }
}
