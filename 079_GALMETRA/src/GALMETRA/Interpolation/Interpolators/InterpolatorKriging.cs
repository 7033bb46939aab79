/*
 * Runs kriging through an external KT3D program rather than computing it in process.
 * TranslateSettings reads the settings, writes them as a parameter file at the path in PARFL and
 * lays out the rectangular grid. Interpolate later starts the program named by the Program setting
 * with that file, waits for it to exit, and loads the first column of its output into the grid row
 * by row. Samples never pass through this class: AddSample and ReadData do nothing, and point
 * values are read from the filled grid by GetValueAt.
 */
namespace GALMETRA.Interpolation.Interpolators {
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using GALMETRA.Interpolation.Settings;


    using global::Interpolator;
    class InterpolatorKriging : Interpolator {


        /// <summary>
        /// Filled by TranslateSettings from the settings of the same names; apart from X_Nodes,
        /// which Interpolate uses to wrap rows, they are used only while the parameter file and
        /// grid are built.
        /// </summary>
        protected string Dat_File;
        protected string Grd_File;
        protected int X_Nodes;
        protected int Y_Nodes;
        protected int Z_Nodes;
        protected int Grid_Type;
        protected double X_Start;
        protected double Y_Start;
        protected double Z_Start;
        protected double X_End;
        protected double Y_End;
        protected double Z_End;
        protected int ICOLX;
        protected int ICOLY;
        protected int ICOLZ;
        protected int ICOLVR;
        protected int ICOLSEC;
        protected double TMIN;
        protected double TMAX;
        protected int Option;
        protected string JACKFL;
        protected int ICOLJX;
        protected int ICOLJY;
        protected int ICOLJZ;
        protected int ICOLJVR;
        protected int ICOLJSEC;
        protected int IDBG;
        protected string DBGFL;
        protected string OUTFL;
        protected int NXDIS;
        protected int NYDIS;
        protected int NZDIS;
        protected int NDMIN;
        protected int NDMAX;
        protected int NOCT;
        protected double Max_Radius;
        protected double Min_Radius;
        protected double Vert_Radius;
        protected double SANG1;
        protected double SANG2;
        protected double SANG3;
        protected int IKRIGE;
        protected double SKMEAN;
        protected bool Linear_X;
        protected bool Linear_Y;
        protected bool Linear_Z;
        protected bool Quadratic_X;
        protected bool Quadratic_Y;
        protected bool Quadratic_Z;
        protected bool Cross_Quadratic_XY;
        protected bool Cross_Quadratic_XZ;
        protected bool Cross_Quadratic_YZ;
        int ITREND;
        string SECFL;
        int ISECCOL;

        /// <summary>
        /// Number of enabled variogram structures and the nugget value, written together on one
        /// line.
        /// </summary>
        int NST;
        double C0;


        /// <summary>
        /// Only creates the settings store; the interpolator is not usable until TranslateSettings
        /// has run.
        /// </summary>
        public InterpolatorKriging(SettingsType sett_type = SettingsType.stXml) {

            _settings = TSettings.Create(sett_type);
            Initialize();
        }

        /// <summary>
        /// Samples are not taken one by one; the data file is named in the parameter file instead.
        /// </summary>
        public override void AddSample(double x, double y, double value) {
        }

        /// <summary>
        /// Reads from the grid that Interpolate filled.
        /// </summary>
        public override double GetValueAt(double x, double y) {
            return _bilint.GetValueAt(x, y);
        }
        public override bool LoadSettings(string path) {
            return _settings.Load(path);
        }
        public override bool SaveSettings(string path) {
            return _settings.Save(path);
        }
        /// <summary>
        /// Nothing to load here; the data file name is passed on in the parameter file.
        /// </summary>
        public override bool ReadData() {
            return true;
        }
        /// <summary>
        /// Does nothing for this interpolator; the grid file name is only passed on in the
        /// parameter file.
        /// </summary>
        public override void MakeGridFile(string file_name, TFileReader.TFileType grid_file_type = TFileReader.TFileType.ftSurf6Asc, int ncol = 0, int nrow = 0) {
        }
        public override InterpolatorSettings GetSettings(bool use3D) {
            if (use3D) {
                return new KrigingSettings3D(_settings);
            }
            else {
                return new KrigingSettings(_settings);
            }
        }
        /// <summary>
        /// Needs TranslateSettings to have written the parameter file and built the grid; the
        /// program path and the parameter file path both come from settings.
        /// </summary>
        public override bool Interpolate() {

            string PARFL = _settings.Settings["PARFL"].TranslateToString();
            string kt3d_exe = _settings.Settings["Program"].TranslateToString();
            string OutFile = _settings.Settings["Grd_File"].TranslateToString();
            // The output read back is the one named by OUTFL, the same path written into the
            // parameter file.
            OutFile = _settings.Settings["OUTFL"].TranslateToString();
            // The parameter file path is quoted so a path with spaces arrives as one argument.
            ProcessStartInfo info = new ProcessStartInfo(kt3d_exe, $"\"{PARFL}\"");

            Process exe = new Process() { StartInfo = info };


            // With the old output removed, a run that writes nothing makes ReadAllLines throw
            // instead of loading previous results; that exception is not caught in this method.
            if (File.Exists(OutFile)) File.Delete(OutFile);
            exe.Start();
            // Blocks the calling thread until the program exits; the exit code is not checked.
            exe.WaitForExit();
            var lines = File.ReadAllLines(OutFile);

            int ind = 0;
            bool in_header = true;
            int col = 0;
            int row = 0;
            // Lines up to and including the one starting with "Estimation" are header; after it
            // each non-blank line is one grid value, and the first blank line ends the data.
            for (ind = 0; ind < lines.Length; ind++) {

                if (in_header) {
                    if (lines[ind].Trim().StartsWith("Estimation")) in_header = false;
                } else {
                    if (string.IsNullOrWhiteSpace(lines[ind])) break;

                    // Removing empty entries lets any run of spaces separate the columns.
                    var data = lines[ind].Split(new char[] { ' ' },
                        StringSplitOptions.RemoveEmptyEntries);
                    // Only the first column, the estimate, is used. Parsing uses the invariant
                    // culture.
                    double value = double.Parse(data[0], System.Globalization.CultureInfo.InvariantCulture);

                    _bilint.Implementation.SetValue(col, row, value);
                    col++;
                    if (col == X_Nodes) {
                        col = 0;
                        row++;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// After a fixed four-line banner, the parameters go out one group per line in a fixed
        /// order, each value line ending in a short note after a backslash, so a new parameter has
        /// to be inserted at its place in that order. Every value read is also kept in a field.
        /// </summary>
        public override void TranslateSettings() {
            string PARFL = _settings.Settings["PARFL"].TranslateToString();

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("                  Parameters for KT3D");
            sb.AppendLine("                  *******************");
            sb.AppendLine();
            sb.AppendLine("START OF PARAMETERS:");

            // Any exception below, including a missing setting or a non-rectangular grid, is shown
            // in a message box, and the text built so far is still written to PARFL.
            try {

                // File names (data, jackknife, debug, output, secondary and grid) are written as
                // bare lines with no trailing note.
                Dat_File = _settings.Settings["Dat_File"].TranslateToString();
                sb.AppendLine(Dat_File);


                ICOLX = _settings.Settings["ICOLX"].TranslateToInt();
                ICOLY = _settings.Settings["ICOLY"].TranslateToInt();
                ICOLZ = _settings.Settings["ICOLZ"].TranslateToInt();
                ICOLVR = _settings.Settings["ICOLVR"].TranslateToInt();
                ICOLSEC = _settings.Settings["ICOLSEC"].TranslateToInt();

                // Column numbers are written tab separated in the order X, Y, Z, variable,
                // secondary variable.
                sb.AppendLine(string.Format("{0} \t{1} \t{2} \t{3} \t{4} \t\\columns for X, Y, Z, var, sec var",
                    ICOLX, ICOLY, ICOLZ, ICOLVR, ICOLSEC));


                TMIN = _settings.Settings["TMIN"].TranslateToDouble();
                TMAX = _settings.Settings["TMAX"].TranslateToDouble();
                sb.AppendLine(string.Format("{0:g} \t{1:g} \t\\trimming limits",
                    TMIN, TMAX));

                Option = _settings.Settings["Option"].TranslateToInt();
                sb.AppendLine(string.Format("{0} \t\\option: 0=grid, 1=cross, 2=jackknife",
                    Option));


                // The jackknife file name and its columns are written whatever Option selects.
                JACKFL = _settings.Settings["JACKFL"].TranslateToString();
                sb.AppendLine(JACKFL);

                ICOLJX = _settings.Settings["ICOLJX"].TranslateToInt();
                ICOLJY = _settings.Settings["ICOLJY"].TranslateToInt();
                ICOLJZ = _settings.Settings["ICOLJZ"].TranslateToInt();
                ICOLJVR = _settings.Settings["ICOLJVR"].TranslateToInt();
                ICOLJSEC = _settings.Settings["ICOLJSEC"].TranslateToInt();

                sb.AppendLine(string.Format("{0} {1} {2} {3} {4} \t\\columns for X, Y, Z, var, sec var",
                    ICOLJX, ICOLJY, ICOLJZ, ICOLJVR, ICOLJSEC));


                IDBG = _settings.Settings["IDBG"].TranslateToInt();
                sb.AppendLine(string.Format("{0} \t\\debugging level: 0,1,2,3",
                    IDBG));

                DBGFL = _settings.Settings["DBGFL"].TranslateToString();
                sb.AppendLine(DBGFL);


                OUTFL = _settings.Settings["OUTFL"].TranslateToString();
                sb.AppendLine(OUTFL);


                X_Nodes = _settings.Settings["X_Nodes"].TranslateToInt();
                Y_Nodes = _settings.Settings["Y_Nodes"].TranslateToInt();
                Z_Nodes = _settings.Settings["Z_Nodes"].TranslateToInt();

                X_Start = _settings.Settings["X_Start"].TranslateToDouble();
                Y_Start = _settings.Settings["Y_Start"].TranslateToDouble();
                Z_Start = _settings.Settings["Z_Start"].TranslateToDouble();

                X_End = _settings.Settings["X_End"].TranslateToDouble();
                Y_End = _settings.Settings["Y_End"].TranslateToDouble();
                Z_End = _settings.Settings["Z_End"].TranslateToDouble();

                // One node or fewer becomes one node of size 1, avoiding a division by zero;
                // otherwise the size is the gap between neighbouring nodes. Example: X_Start 0,
                // X_End 100 and 11 nodes give xsiz 10.
                int NX = X_Nodes <= 1 ? 1 : X_Nodes;
                double XSIZ = X_Nodes <= 1 ? 1 : (X_End - X_Start) / (X_Nodes - 1);
                // Origin and size are written with ten significant digits.
                sb.AppendLine(string.Format("{0} \t{1,17:g10} \t{2,17:g10} \t\\nx,xmn,xsiz",
                        NX, X_Start, XSIZ));

                int NY = Y_Nodes <= 1 ? 1 : Y_Nodes;
                double YSIZ = Y_Nodes <= 1 ? 1 : (Y_End - Y_Start) / (Y_Nodes - 1);
                sb.AppendLine(string.Format("{0} \t{1,17:g10} \t{2,17:g10} \t\\ny,ymn,ysiz",
                    NY, Y_Start, YSIZ));

                int NZ = Z_Nodes <= 1 ? 1 : Z_Nodes;
                double ZSIZ = Z_Nodes <= 1 ? 1 : (Z_End - Z_Start) / (Z_Nodes - 1);
                sb.AppendLine(string.Format("{0} \t{1,17:g10} \t{2,7:g10} \t\\nz,zmn,zsiz",
                    NZ, Z_Start, ZSIZ));


                NXDIS = _settings.Settings["NXDIS"].TranslateToInt();
                NYDIS = _settings.Settings["NYDIS"].TranslateToInt();
                NZDIS = _settings.Settings["NZDIS"].TranslateToInt();
                sb.AppendLine(string.Format("{0} \t{1} \t{2} \t\\x,y and z block discretization",
                    NXDIS, NYDIS, NZDIS));

                NDMIN = _settings.Settings["NDMIN"].TranslateToInt();
                NDMAX = _settings.Settings["NDMAX"].TranslateToInt();
                sb.AppendLine(string.Format("{0} \t{1} \t\\min, max data for kriging",
                    NDMIN, NDMAX));

                NOCT = _settings.Settings["NOCT"].TranslateToInt();
                sb.AppendLine(string.Format("{0} \t\\max per octant (0-> not used)",
                    NOCT));


                Max_Radius = _settings.Settings["Max_Radius"].TranslateToDouble();
                Min_Radius = _settings.Settings["Min_Radius"].TranslateToDouble();
                Vert_Radius = _settings.Settings["Vert_Radius"].TranslateToDouble();
                sb.AppendLine(string.Format("{0:g} \t{1:g} \t{2:g} \t\\max horiz, min horiz vertical search radii",
                    Max_Radius, Min_Radius, Vert_Radius));


                SANG1 = _settings.Settings["SANG1"].TranslateToDouble();
                SANG2 = _settings.Settings["SANG2"].TranslateToDouble();
                SANG3 = _settings.Settings["SANG3"].TranslateToDouble();
                sb.AppendLine(string.Format("{0:g} \t{1:g} \t{2:g} \t\\angles for search ellipsoid",
                    SANG1, SANG2, SANG3));


                IKRIGE = _settings.Settings["IKRIGE"].TranslateToInt();
                SKMEAN = _settings.Settings["SKMEAN"].TranslateToDouble();
                sb.AppendLine(string.Format("{0} \t{1:g} \t\\0=SK,1=OK,2=non-st SK,3=exdrift",
                    IKRIGE, SKMEAN));


                // The Bilinear_* settings fill the Cross_Quadratic_* fields.
                Linear_X = _settings.Settings["IDRIFT"].Items["Linear_X"].TranslateToBool();
                Linear_Y = _settings.Settings["IDRIFT"].Items["Linear_Y"].TranslateToBool();
                Linear_Z = _settings.Settings["IDRIFT"].Items["Linear_Z"].TranslateToBool();
                Quadratic_X = _settings.Settings["IDRIFT"].Items["Quadratic_X"].TranslateToBool();
                Quadratic_Y = _settings.Settings["IDRIFT"].Items["Quadratic_Y"].TranslateToBool();
                Quadratic_Z = _settings.Settings["IDRIFT"].Items["Quadratic_Z"].TranslateToBool();
                Cross_Quadratic_XY = _settings.Settings["IDRIFT"].Items["Bilinear_XY"].TranslateToBool();
                Cross_Quadratic_XZ = _settings.Settings["IDRIFT"].Items["Bilinear_XZ"].TranslateToBool();
                Cross_Quadratic_YZ = _settings.Settings["IDRIFT"].Items["Bilinear_YZ"].TranslateToBool();

                // The nine drift flags go out as 0 or 1 in the order x, y, z, xx, yy, zz, xy, xz,
                // yz.
                int lx = Linear_X ? 1 : 0;
                int ly = Linear_Y ? 1 : 0;
                int lz = Linear_Z ? 1 : 0;
                int qx = Quadratic_X ? 1 : 0;
                int qy = Quadratic_Y ? 1 : 0;
                int qz = Quadratic_Z ? 1 : 0;
                int cqxy = Cross_Quadratic_XY ? 1 : 0;
                int cqxz = Cross_Quadratic_XZ ? 1 : 0;
                int cqyz = Cross_Quadratic_YZ ? 1 : 0;
                sb.AppendLine(string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} \t\\drift: x,y,z,xx,yy,zz,xy,xz,zy",
                    lx, ly, lz, qx, qy, qz, cqxy, cqxz, cqyz));

                ITREND = _settings.Settings["ITREND"].TranslateToInt();
                sb.AppendLine(string.Format("{0} \t\\0, variable; 1, estimate trend",
                    ITREND));

                SECFL = _settings.Settings["SECFL"].TranslateToString();
                sb.AppendLine(SECFL);

                ISECCOL = _settings.Settings["ISECCOL"].TranslateToInt();
                sb.AppendLine(string.Format("{0} \t\\column number in gridded file",
                    ISECCOL));


                // Each item of Variogram_Model is one structure with its own enable flag and its
                // IT, CC, angle and range values.
                var vm = _settings.Settings["Variogram_Model"];

                // NST counts the structures whose own flag is true. The loop below walks the same
                // items in the same order and writes two lines per enabled structure, so the count
                // matches the lines; for example, three structures with two enabled give nst 2 and
                // four lines.
                NST = 0;
                foreach (var v in vm.Items.Values) {
                    if (v.TranslateToBool()) NST++;
                }
                C0 = _settings.Settings["C0"].TranslateToDouble();
                sb.AppendLine(string.Format("{0} \t{1:g}\t\\nst, nugget effect",
                    NST, C0));

                foreach (var v in vm.Items.Values) {
                    if (v.TranslateToBool()) {
                        int IT = v.Items["IT"].TranslateToInt();
                        double CC = v.Items["CC"].TranslateToDouble();
                        double ANG1 = v.Items["ANG1"].TranslateToDouble();
                        double ANG2 = v.Items["ANG2"].TranslateToDouble();
                        double ANG3 = v.Items["ANG3"].TranslateToDouble();
                        double AA_HMAX = v.Items["AA_HMAX"].TranslateToDouble();
                        double AA_HMIN = v.Items["AA_HMIN"].TranslateToDouble();
                        double AA_VERT = v.Items["AA_VERT"].TranslateToDouble();
                        sb.AppendLine(string.Format("{0} \t{1:g} \t{2:g} \t{3:g} \t{4:g}\t\\it, cc, ang1, ang2, ang3",
                            IT, CC, ANG1, ANG2, ANG3));
                        sb.AppendLine(string.Format("{0:g} \t{1:g} \t{2:g} \t\\a_hmax, a_hmin, a_vert",
                            AA_HMAX, AA_HMIN, AA_VERT));
                    }
                }

                // GrdFileType is written as its integer value.
                sb.AppendLine(string.Format("{0} \t\\grid file type", (int)GrdFileType));

                Grd_File = _settings.Settings["Grd_File"].TranslateToString();
                sb.AppendLine(Grd_File);

                // The log flag is written as 0 or 1.
                _Log_Int = _settings.Settings["Log_Int"].TranslateToBool();
                int logInt = _Log_Int ? 1 : 0;
                sb.AppendLine(string.Format("{0} \tuse_log interpolation flag",
                    logInt));

                //max/min
                Grid_Type = _settings.Settings["Grid_Type"].TranslateToInt();
                // Missing or unreadable restriction settings turn both restrictions off.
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

                int rmv = _Restrict_Min_Value ? 1 : 0;
                int rmx = _Restrict_Max_Value ? 1 : 0;
                // The limits are written in exponent notation with five decimals, 13 characters
                // wide.
                sb.AppendLine(string.Format("{0} {1,13:e5} \t Restrict_Min_Value, Value_Min ",
                    rmv, _Value_Min));
                sb.AppendLine(string.Format("{0} {1,13:e5} \t Restrict_Max_Value, Value_Max ",
                    rmx, _Value_Max));
                // The grid that Interpolate fills is sized X_Nodes by Y_Nodes here, with node
                // coordinates evenly spaced from start to end.
                if (Grid_Type == (int)TGrid.TGridType.Regular) {
                    try {
                        _bilint.Implementation = new TBiLintImpRect();
                        _bilint.Implementation.Reset(X_Nodes, Y_Nodes);
                        _bilint.Implementation.LogInt = LogInt;

                        _bilint.Implementation.ValueMin = ValueMin;
                        _bilint.Implementation.ValueMax = ValueMax;
                        _bilint.Implementation.RestrictMinValue = RestrictMinValue;
                        _bilint.Implementation.RestrictMaxValue = RestrictMaxValue;

                        for (int i = 0; i < X_Nodes; i++) {
                            _bilint.Implementation.SetX(i, (X_Start + ((X_End - X_Start) / (X_Nodes - 1)) * i));
                        }
                        for (int j = 0; j < Y_Nodes; j++) {
                            _bilint.Implementation.SetY(j, (Y_Start + ((Y_End - Y_Start) / (Y_Nodes - 1)) * j));
                        }
                    }
                    catch (Exception ex) {
                        // Grid setup errors are shown and not rethrown, so the parameter file is
                        // still written.
                        MessageBox.Show(ex.Message);
                    }
                } else {
                    // A non-rectangular grid type ends translation through the outer handler, so
                    // the remaining lines are never appended.
                    throw new Exception("Grid not rectangular");
                }
            }
            catch (Exception ex) {
                MessageBox.Show("Error translating settings: " + ex.Message);
            }

            // Runs even after an error above; if writing fails, the exception leaves the method.
            File.WriteAllText(PARFL, sb.ToString());


        }


        public override void Initialize() {


        }

    }

}
