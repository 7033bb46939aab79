/*
 * Grids scattered samples by nearest neighbour. It writes either into a 2D grid held by _bilint
 * or, when the settings give more than one Z node, straight into a 3D text grid file.
 * TranslateSettings must run first: it loads the reader, the node counts and the extents, and
 * builds the regular 2D grid with evenly spaced node coordinates. Interpolate then reads the
 * samples into sp through the reader and sets every node to its closest sample's value;
 * MakeGridFile writes the 2D grid afterwards.
 */
namespace GALMETRA.Interpolation.Interpolators {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GALMETRA.Interpolation.Settings;

    /// <summary>
    /// Nearest-neighbour gridding: each node takes the value of the closest sample. Of samples at
    /// the same distance, the first read wins.
    /// </summary>
    class InterpolatorNearestNeighbour : Interpolator {

        struct TRIPLE {
            public double x;
            public double y;
            public double z;
        }

        /// <summary>
        /// The grid and extent items only; nearest neighbour has no settings of its own.
        /// </summary>
        class NearestNeighbourSettings : InterpolatorSettings {
            public NearestNeighbourSettings(TSettings sourceSettings) : base(sourceSettings) {
            }
        }

        protected string Grd_File;
        protected int Grid_Type;
        protected int X_Nodes;
        protected int Y_Nodes;
        protected double X_Start;
        protected double Y_Start;
        protected double X_End;
        protected double Y_End;
        protected int Z_Nodes;
        protected double Z_Start;
        protected double Z_End;

        /// <summary>
        /// Samples shared by AddSample, ReadData and GetValueAt; ReadData clears it before each
        /// read.
        /// </summary>
        List<TRIPLE> sp = new List<TRIPLE>();

        public InterpolatorNearestNeighbour(SettingsType sett_type = SettingsType.stXml) {
            _settings = TSettings.Create(sett_type);
            Initialize();
        }

        public override void Initialize() {
        }

        public override void AddSample(double x, double y, double value) {
            sp.Add(new TRIPLE { x = x, y = y, z = value });
        }

        /// <summary>
        /// NaN when there are no samples.
        /// </summary>
        public override double GetValueAt(double x, double y) {
            // Squared distances keep the same order as true distances without a square root, and
            // strict less-than keeps the earlier sample on a tie. From (0,0), samples (3,4) with
            // 10 and (4,3) with 20 are both at 25, so 10 is returned.
            double best = double.MaxValue;
            double value = double.NaN;
            foreach (TRIPLE t in sp) {
                double d = (x - t.x) * (x - t.x) + (y - t.y) * (y - t.y);
                if (d < best) {
                    best = d;
                    value = t.z;
                }
            }
            return value;
        }

        public override bool LoadSettings(string path) {
            return _settings.Load(path);
        }

        public override bool SaveSettings(string path) {
            return _settings.Save(path);
        }

        public override InterpolatorSettings GetSettings(bool use3D) {
            return new NearestNeighbourSettings(_settings);
        }

        /// <summary>
        /// Reads every sample of the open reader; a file without a first sample fails.
        /// </summary>
        public override bool ReadData() {
            sp.Clear();
            if (_reader == null) {
                return false;
            }
            double x, y, z;
            // GetFirst both positions the reader and returns the first sample, so the loop below
            // is a do-while that adds that sample before asking for the next.
            if (!_reader.GetFirst(out x, out y, out z)) {
                return false;
            }
            do {
                AddSample(x, y, z);
            } while (_reader.GetNext(out x, out y, out z));
            return true;
        }

        public override bool Interpolate() {
            // More than one Z node means a 3D grid, which takes its own path without touching the
            // reader.
            if (Z_Nodes > 1) {
                return Interpolate3D();
            }
            // The reader is open only for the read. A failed read still runs the gridding below
            // over whatever sp holds, and its false result is returned at the end.
            _reader.Open();
            bool rd = ReadData();
            _reader.Close();

            try {
                for (int i = 0; i < X_Nodes; i++) {
                    for (int j = 0; j < Y_Nodes; j++) {
                        _bilint.Implementation[i, j] = GetValueAt(_bilint.Implementation.GetX(i), _bilint.Implementation.GetY(j));
                    }
                }
                _bilint.Implementation.CalcMinMax();
            }
            catch {
                return false;
            }
            return rd;
        }

        public override void MakeGridFile(string file_name, TFileReader.TFileType grid_file_type = TFileReader.TFileType.ftSurf6Asc, int ncol = 0, int nrow = 0) {
            // Zero for either count means the grid's own node count in that direction.
            if (ncol == 0) {
                ncol = X_Nodes;
            }
            if (nrow == 0) {
                nrow = Y_Nodes;
            }
            // A blank or whitespace name falls back to the Grd_File path from the settings.
            _bilint.MakeGridFile(string.IsNullOrWhiteSpace(file_name) ? Grd_File : file_name, grid_file_type, ncol, nrow);
        }

        public override void TranslateSettings() {
            _Log_Int = _settings.Settings["Log_Int"].TranslateToBool();
            // The two restriction flags are optional: if either is missing or unreadable, both are
            // turned off.
            try {
                _Restrict_Min_Value = _settings.Settings["Restrict_Min_Value"].TranslateToBool();
                _Restrict_Max_Value = _settings.Settings["Restrict_Max_Value"].TranslateToBool();
            }
            catch {
                _Restrict_Min_Value = false;
                _Restrict_Max_Value = false;
            }
            _Value_Min = _settings.Settings["Value_Min"].TranslateToDouble();
            _Value_Max = _settings.Settings["Value_Max"].TranslateToDouble();

            // The data file entry carries the reader type as a numeric FileType attribute and the
            // path in its Value attribute.
            int fileType = int.Parse(_settings.Settings["Dat_File"].Attributes["FileType"]);
            _reader = TFileReader.Create((TFileReader.TFileType)fileType);
            _reader.FileName = _settings.Settings["Dat_File"].Attributes["Value"];
            _reader.LogInt = _Log_Int;

            Grd_File = _settings.Settings["Grd_File"].TranslateToString();
            Grid_Type = _settings.Settings["Grid_Type"].TranslateToInt();
            X_Nodes = _settings.Settings["X_Nodes"].TranslateToInt();
            Y_Nodes = _settings.Settings["Y_Nodes"].TranslateToInt();
            X_Start = _settings.Settings["X_Start"].TranslateToDouble();
            Y_Start = _settings.Settings["Y_Start"].TranslateToDouble();
            X_End = _settings.Settings["X_End"].TranslateToDouble();
            Y_End = _settings.Settings["Y_End"].TranslateToDouble();
            // A grid with more than one Z node is a 3D grid (plumes); 2D settings have none or one.
            Z_Nodes = _settings.Settings.ContainsKey("Z_Nodes") ? _settings.Settings["Z_Nodes"].TranslateToInt() : 0;
            // Z_Start and Z_End are read only when Z nodes are given; otherwise they keep their
            // current values.
            if (Z_Nodes > 0) {
                Z_Start = _settings.Settings["Z_Start"].TranslateToDouble();
                Z_End = _settings.Settings["Z_End"].TranslateToDouble();
            }

            // Only regular rectangular grids are supported; any other grid type stops here, before
            // the grid is built.
            if (Grid_Type != (int)TGrid.TGridType.Regular) {
                throw new InvalidOperationException("INTERPOLIMPID_CPP_NON_RECTANGULAR_G");
            }
            var imp = new TBiLintImpRect();
            imp.Reset(X_Nodes, Y_Nodes);
            imp.LogInt = _Log_Int;
            imp.ValueMin = _Value_Min;
            imp.ValueMax = _Value_Max;
            imp.RestrictMinValue = _Restrict_Min_Value;
            imp.RestrictMaxValue = _Restrict_Max_Value;
            for (int i = 0; i < X_Nodes; i++) {
                // Nodes are evenly spaced from start to end inclusive: X_Start 0, X_End 100 and 5
                // nodes give a step of 25. A single node sits at the start, which also avoids
                // dividing by zero.
                imp.SetX(i, X_Nodes == 1 ? X_Start : X_Start + (X_End - X_Start) / (X_Nodes - 1) * i);
            }
            for (int j = 0; j < Y_Nodes; j++) {
                imp.SetY(j, Y_Nodes == 1 ? Y_Start : Y_Start + (Y_End - Y_Start) / (Y_Nodes - 1) * j);
            }
            _bilint.Implementation = imp;
        }
    
        /// <summary>
        /// 3D grid: the data file holds X, Y, Z and the value on each line (further columns are
        /// ignored); each node takes the value of the nearest sample in space. The grid is written to Grd_File as a
        /// Surfer ASCII 3D grid: DSAA, columns rows layers, the X, Y, Z and value ranges, then the values
        /// layer by layer, column by column, row by row.
        /// </summary>
        private bool Interpolate3D() {
            var samples = new List<double[]>();
            // Fields are split on spaces, tabs or commas, and numbers are read with the invariant
            // culture, so 1.5 parses the same on any locale.
            foreach (string line in System.IO.File.ReadAllLines(_settings.Settings["Dat_File"].Attributes["Value"])) {
                string[] parts = line.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
                double x, y, z, v;
                // A line with fewer than four fields, or a non-numeric value among the first four,
                // is skipped rather than failing the run.
                if (parts.Length >= 4
                    && double.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x)
                    && double.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y)
                    && double.TryParse(parts[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out z)
                    && double.TryParse(parts[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v)) {
                    samples.Add(new[] { x, y, z, v });
                }
            }
            // With no usable samples nothing is written and false is returned.
            if (samples.Count == 0) {
                return false;
            }
            double[] xs = GetXLocations(), ys = GetYLocations(), zs = GetZLocations();
            var values = new List<double>();
            // Loop order fixes the output order: layer outermost, then x, with y innermost. Each
            // node scans every sample, so the cost grows with nodes times samples.
            foreach (double z in zs) {
                foreach (double x in xs) {
                    foreach (double y in ys) {
                        double best = double.MaxValue, value = double.NaN;
                        foreach (double[] sample in samples) {
                            // This is the same squared-distance search as GetValueAt with z added,
                            // and the first sample wins a tie.
                            double d = (x - sample[0]) * (x - sample[0]) + (y - sample[1]) * (y - sample[1]) + (z - sample[2]) * (z - sample[2]);
                            if (d < best) {
                                best = d;
                                value = sample[3];
                            }
                        }
                        values.Add(value);
                    }
                }
            }
            // Round-trip format with the invariant culture writes each double so that it parses
            // back to the same value.
            Func<double, string> f = d => d.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
            var text = new System.Text.StringBuilder();
            text.AppendLine("DSAA");
            text.AppendLine(xs.Length + " " + ys.Length + " " + zs.Length);
            text.AppendLine(f(X_Start) + " " + f(X_End));
            text.AppendLine(f(Y_Start) + " " + f(Y_End));
            text.AppendLine(f(Z_Start) + " " + f(Z_End));
            text.AppendLine(f(values.Min()) + " " + f(values.Max()));
            foreach (double value in values) {
                text.AppendLine(f(value));
            }
            System.IO.File.WriteAllText(Grd_File, text.ToString());
            return true;
        }
    }
}
