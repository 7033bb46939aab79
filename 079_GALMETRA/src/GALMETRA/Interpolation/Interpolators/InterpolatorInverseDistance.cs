/*
 * Estimates values on a regular grid by inverse-distance weighting of scattered (x, y, z) samples.
 * TranslateSettings must run first: it creates the reader, sizes the neighbour queue and lays out
 * the grid nodes. Interpolate then reads every sample through ReadInputFile, which stores each one
 * both in the list sp and in the closest-point finder, and Divide_Samples2Sectors picks how
 * neighbours will be found. For each node, Interp gathers the nearest samples into a sorted,
 * size-capped queue and averages their z values with weights of one over squared distance.
 */
namespace GALMETRA.Interpolation.Interpolators {
    using System;
    using System.Drawing.Design;
    using System.Linq;
    using System.Windows.Forms;
    using GALMETRA.Interpolation.Settings;

    using global::Interpolator;

    class InterpolatorInverseDistance : Interpolator {

        /// <summary>
        /// One sample point as read from the input; z is the value being interpolated.
        /// </summary>
        struct TRIPLE {
            public double x;
            public double y;
            public double z;
        }

        // **********
        // Parameters
        // **********
        protected string Dat_File;
        protected string Grd_File;
        protected int n_neighbors;
        protected int Z_Only;
        protected int Grid_Type;
        protected int X_Nodes;
        protected int Y_Nodes;
        protected double X_Start;
        protected double Y_Start;
        protected double X_End;
        protected double Y_End;

        // ***************
        // +** Samples **+
        // ***************
        System.Collections.Generic.List<TRIPLE> sp = new System.Collections.Generic.List<TRIPLE>();
        /// <summary>
        /// Bounding box of the samples. Add_Sample widens it point by point from the extreme
        /// starting values set in the constructor, and ReadInputFile then replaces it with the
        /// reader's own bounds.
        /// </summary>
        double sample_maxx;
        double sample_maxy;
        double sample_minx;
        double sample_miny;
        /// <summary>
        /// 1 means Interp scans every entry of sp; 0 means it asks m_cpf for neighbours instead.
        /// </summary>
        int old_way;
        TClosestPointFinder m_cpf;

        // *********************
        // +* Queue Management *+
        // *********************
        class D_AND_Z {
            /// <summary>
            /// One queued neighbour: d is its squared distance to the query point and z its value.
            /// </summary>
            public double d;
            public double z;
        }

        /// <summary>
        /// Keeps at most _how_many entries sorted by ascending d, in an array with one spare slot.
        /// When full, a new entry goes into the spare slot and sinks to its place, and whatever
        /// ends in the spare slot (the largest) is overwritten by the next insert. Example with
        /// capacity 2 holding d 1 and 4: queueing d 2 gives 1, 2 and leaves 4 in the spare slot,
        /// outside in_queue.
        /// </summary>
        class PRIORITY_QUEUE {

            /// <summary>
            /// Capacity; in_queue never exceeds it. index is the read cursor shared by First and
            /// Next.
            /// </summary>
            int _how_many;
            int in_queue;
            D_AND_Z[] queue;
            int index;

            /// <summary>
            /// Moves the entry at index1 in front of index2 when its d is smaller; returns 1 on a
            /// swap so Queue keeps sinking, and 0 at the front (index2 below 0) or once order
            /// holds. Equal distances do not swap, so a new entry stays behind an equal earlier
            /// one.
            /// </summary>
            int swap(int index1, int index2) {

                if (index2 < 0)
                    return 0;

                if (queue[index1].d < queue[index2].d) {
                    D_AND_Z temp;
                    temp = queue[index1];
                    queue[index1] = queue[index2];
                    queue[index2] = temp;
                    return 1;
                }

                return 0;
            }

            // ************************
            // Constructor +/-
            // ************************
            public PRIORITY_QUEUE() {
                in_queue = 0;
                // Default capacity of 10 until Create_Queue is called again.
                Create_Queue(10);
            }

            public PRIORITY_QUEUE(int num_objects) {
                in_queue = 0;
                Create_Queue(num_objects);
            }

            // ************************
            // Finding results
            // ************************
            public D_AND_Z First() {
                // Resets the cursor and returns the closest entry, or null when nothing is queued.
                if (in_queue > 0) {
                    index = 0;
                    return queue[index];
                } else
                    return null;

            }  // end of member function First


            /// <summary>
            /// Advances the shared cursor; returns null past the last counted entry, so the spare
            /// slot is never read.
            /// </summary>
            public D_AND_Z Next() {

                index++;

                if (index < in_queue)
                    return queue[index];
                else
                    return null;

            }  // end of member function Next

            // ***********************
            // Creating a queue...
            // ***********************
            public void Set_How_Many(int sample_num) {
                _how_many = sample_num;
            }

            /// <summary>
            /// Replaces the array with _how_many + 1 fresh entries; in_queue is left as it is, so
            /// callers clear the queue before reuse, as Interp does.
            /// </summary>
            public void Create_Queue(int sample_num) {
                Set_How_Many(sample_num);
                queue = new D_AND_Z[_how_many + 1];

                for (int i = 0; i < _how_many + 1; i++) {
                    queue[i] = new D_AND_Z() { d = 0.0, z = 0.0 };
                }
            }

            /// <summary>
            /// Writes at position in_queue and bubbles toward the front. When the queue is already
            /// full, that position is the spare slot, so the count stays put.
            /// </summary>
            public void Queue(D_AND_Z new_val) {
                int i = in_queue;
                queue[in_queue] = new_val;

                for (; swap(i, i - 1) > 0; i--) {
                    ;
                }

                // make sure the queue is on the size defined
                // by the calling procedure
                if (in_queue < _how_many)
                    in_queue++;

            }
            /// <summary>
            /// Only resets the count; the array entries stay allocated and get overwritten by later
            /// inserts.
            /// </summary>
            public void Clear() {
                in_queue = 0;
            }

            // *************************
            // Getting/Clearing parameters
            // *************************
            public int How_Many() {
                return _how_many;
            }

            public int In_Queue() {
                return in_queue;
            }
        };

        PRIORITY_QUEUE pq = new PRIORITY_QUEUE();

        /// <summary>
        /// Below 400 samples the plain scan of sp is kept. Otherwise m_cpf.Initialize is called
        /// once all points have been added to it, and sp is emptied, so from then on only the
        /// finder holds the samples.
        /// </summary>
        void Divide_Samples2Sectors(double minx, double maxx, double miny, double maxy) {

            int ns;
            ns = sp.Count();

            if (ns < 400) {
                // **************************************************************
                // +** Decide which kind of processing to try after this point **+
                // **************************************************************
                // Time estinate for next process method is n (number of samples)
                // Time estimate for the divide process method is (n/16 * 16 * log(16))
                // When 400 samples the fastest method is the second, when 1000
                // samples the fastest is the first.
                old_way = 1;
                return;
            } else {
                old_way = 0;
            }

            m_cpf.Initialize();
            Clear_Samples();
        }

        /// <summary>
        /// Returns the weighted mean sum(z/d) / sum(1/d), where d is the squared distance. Example:
        /// neighbours at distances 1 and 2 (d = 1 and 4) with z 10 and 20 give (10 + 5) / (1 +
        /// 0.25) = 12.
        /// </summary>
        double Interp(double x, double y) {

            // The queue is reused between calls, so the previous node's neighbours must go before
            // new ones come in.
            pq.Clear();

            double d;

            D_AND_Z p;

            if (old_way == 0) {
                int numfound = 0;
                double dclp = 0;
                double xclp = 0;
                double yclp = 0;
                double zclp = 0;

                int found;
                found = m_cpf.FindFirst(x, y, ref xclp, ref yclp, ref zclp, ref dclp);

                // Stops when the finder runs out (-1) or n_neighbors points are taken; the queue
                // also caps the count at its capacity.
                while (found != -1 && numfound < n_neighbors) {
                    D_AND_Z td = new D_AND_Z();
                    td.z = zclp;
                    // The finder gives the distance itself; squared, as on the full-scan path.
                    td.d = dclp * dclp;
                    pq.Queue(td);
                    numfound++;
                    found = m_cpf.FindNext(x, y, ref xclp, ref yclp, ref zclp, ref dclp);
                }
            } else {
                // Every sample is queued; the queue keeps only the closest capacity-many.
                foreach (TRIPLE t in sp) {

                    d = (x - t.x) * (x - t.x) + (y - t.y) * (y - t.y);

                    D_AND_Z td = new D_AND_Z();

                    td.z = t.z;
                    td.d = d;

                    pq.Queue(td);
                }
            }

            p = pq.First();

            double temp = 0;
            double sum = 0;

            while (p != null) {

                // The queue is sorted, so a zero distance can only be the first entry; the node
                // then sits on a sample and takes its value exactly, which avoids a division by
                // zero.
                if (p.d == 0.0) {
                    temp = p.z;
                    sum = 1.0;
                    break;
                }


                d = p.d;
                temp += p.z / d;
                sum += 1 / d;

                p = pq.Next();
            }
            // With an empty queue the loop does not run and this is 0 / 0.
            return temp / sum;
        }

        /// <summary>
        /// Stores one sample in sp and grows the bounding box; AddSample also passes it to the
        /// finder.
        /// </summary>
        void Add_Sample(double x, double y, double z) {

            TRIPLE sa;

            sa = new TRIPLE();

            sa.x = x;
            sa.y = y;
            sa.z = z;

            if (sample_maxx < x) sample_maxx = x;
            if (sample_maxy < y) sample_maxy = y;
            if (sample_minx > x) sample_minx = x;
            if (sample_miny > y) sample_miny = y;

            sp.Add(sa);
        }
        /// <summary>
        /// The queue capacity is the most neighbours Interp will weigh.
        /// </summary>
        void Nearest(int sample_num) {
            // Set the priority queue..
            pq.Create_Queue(sample_num);
        }

        /// <summary>
        /// Bounds start at opposite extremes so the first sample sets all four; old_way starts at 1
        /// so Interp scans sp until Divide_Samples2Sectors decides otherwise.
        /// </summary>
        public InterpolatorInverseDistance(SettingsType sett_type = SettingsType.stXml) {

            sample_maxx = -1.7e+308;
            sample_maxy = -1.7e+308;
            sample_minx = 1.7e+308;
            sample_miny = 1.7e+308;

            old_way = 1;

            _settings = TSettings.Create(sett_type);

            m_cpf = new TClosestPointFinder();

            Initialize();
        }

        /// <summary>
        /// Zero for ncol or nrow means the configured node counts; a blank name means Grd_File.
        /// </summary>
        public override void MakeGridFile(string file_name, TFileReader.TFileType grid_file_type = TFileReader.TFileType.ftSurf6Asc, int ncol = 0, int nrow = 0) {
            if (ncol == 0) {
                ncol = X_Nodes;
            }
            if (nrow == 0) {
                nrow = Y_Nodes;
            }

            if (string.IsNullOrWhiteSpace(file_name)) {
                _bilint.MakeGridFile(Grd_File, grid_file_type, ncol, nrow);
            } else {
                _bilint.MakeGridFile(file_name, grid_file_type, ncol, nrow);
            }

        }

        public override InterpolatorSettings GetSettings(bool use3D) {
            if (use3D) {
                return new InverseDistanceSettings3D(_settings);
            }
            else {
                return new InverseDistanceSettings(_settings);
            }
        }

        /// <summary>
        /// Clears the queue and the sample list; the finder's points are left in place.
        /// </summary>
        public void Clear_Samples() {
            pq.Clear();
            sp.Clear();
        }
        /// <summary>
        /// Every sample goes to both stores so that either search path can still be chosen after
        /// reading.
        /// </summary>
        public override void AddSample(double x, double y, double z) {
            Add_Sample(x, y, z);
            m_cpf.AddPoint(x, y, z);
        }


        public override bool LoadSettings(string path) {
            return _settings.Load(path);
        }

        public override bool SaveSettings(string path) {
            return _settings.Save(path);
        }

        public override double GetValueAt(double x, double y) {
            return Interp(x, y);
        }

        /// <summary>
        /// Returns false when no sample could be read or when choosing the search path throws.
        /// </summary>
        public override bool ReadData() {

            if (!ReadInputFile()) {
                return false;
            }
            try {
                Divide_Samples2Sectors(sample_minx, sample_maxx, sample_miny, sample_maxy);
            }
            catch {
                return false;
            }
            return true;
        }


        /// <summary>
        /// The reader is open only while samples are read. Every node is then filled from its own
        /// coordinates through Interp; an exception there returns false, otherwise the read result
        /// is returned.
        /// </summary>
        public override bool Interpolate() {

            _reader.Open();
            bool rd = ReadData();
            _reader.Close();

            try {
                for (int i = 0; i < X_Nodes; i++) {
                    for (int j = 0; j < Y_Nodes; j++) {
                        _bilint.Implementation[i, j] = Interp(_bilint.Implementation.GetX(i), _bilint.Implementation.GetY(j));
                    }
                }

                // Refreshes the grid's value range after all nodes are set.
                _bilint.Implementation.CalcMinMax();
            }
            catch {
                return false;
            }
            return rd;
        }

        public override void Initialize() {


        }

        /// <summary>
        /// Must run before Interpolate and MakeGridFile: it creates the reader, sizes the queue and
        /// lays out the grid nodes.
        /// </summary>
        public override void TranslateSettings() {

            _Log_Int = _settings.Settings["Log_Int"].TranslateToBool();

            // If either restriction setting is missing or unreadable, both restrictions are turned
            // off.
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

            Dat_File = _settings.Settings["Dat_File"].TranslateToString();
            // The reader type comes from the FileType attribute parsed as an integer, and the
            // reader's file name from the Value attribute of the same setting.
            int fileType = int.Parse(_settings.Settings["Dat_File"].Attributes["FileType"]);
            _reader = TFileReader.Create((TFileReader.TFileType)fileType);
            _reader.FileName = _settings.Settings["Dat_File"].Attributes["Value"];
            _reader.LogInt = LogInt;

            Grd_File = _settings.Settings["Grd_File"].TranslateToString();

            Grid_Type = _settings.Settings["Grid_Type"].TranslateToInt();
            X_Nodes = _settings.Settings["X_Nodes"].TranslateToInt();
            Y_Nodes = _settings.Settings["Y_Nodes"].TranslateToInt();

            Z_Only = _settings.Settings["Z_Only"].TranslateToInt();
            n_neighbors = _settings.Settings["Num_Neighbors"].TranslateToInt();
            // Sizes the queue now; Interp relies on its capacity to cap the neighbour count.
            Nearest(n_neighbors);

            X_Start = _settings.Settings["X_Start"].TranslateToDouble();
            Y_Start = _settings.Settings["Y_Start"].TranslateToDouble();
            X_End = _settings.Settings["X_End"].TranslateToDouble();
            Y_End = _settings.Settings["Y_End"].TranslateToDouble();

            if (Grid_Type == (int)TGrid.TGridType.Regular)
            {
                try {
                    _bilint.Implementation = new TBiLintImpRect();
                    _bilint.Implementation.Reset(X_Nodes, Y_Nodes);
                    _bilint.Implementation.LogInt = LogInt;

                    _bilint.Implementation.ValueMin = ValueMin;
                    _bilint.Implementation.ValueMax = ValueMax;
                    _bilint.Implementation.RestrictMinValue = RestrictMinValue;
                    _bilint.Implementation.RestrictMaxValue = RestrictMaxValue;

                    for (int i = 0; i < X_Nodes; i++) {
                        // Nodes are evenly spaced from start to end inclusive; for X_Start 0,
                        // X_End 100 and 5 nodes, x is 0, 25, 50, 75, 100.
                        _bilint.Implementation.SetX(i, (X_Start + ((X_End - X_Start) / (X_Nodes - 1)) * i));
                    }
                    for (int j = 0; j < Y_Nodes; j++) {
                        _bilint.Implementation.SetY(j, (Y_Start + ((Y_End - Y_Start) / (Y_Nodes - 1)) * j));
                    }
                }
                catch (Exception ex) {
                    // Setup errors are shown to the user and not rethrown, so the grid may be left
                    // partly configured.
                    MessageBox.Show(ex.Message);
                }
            } else {
                // Only regular grids are supported.
                throw new InvalidOperationException("INTERPOLIMPID_CPP_NON_RECTANGULAR_G");
            }
        }
        /// <summary>
        /// The finder is cleared before the null check, so a missing reader also leaves it empty.
        /// </summary>
        public bool ReadInputFile() {
            m_cpf.Clear();

            if (_reader == null) {
                return false;
            }

            Clear_Samples();
            double x, y, z;

            // At least one record is needed; an empty input returns false.
            if (_reader.GetFirst(out x, out y, out z)) {
                AddSample(x, y, z);
            }
            else {
                return false;
            }

            while (_reader.GetNext(out x, out y, out z)) {
                AddSample(x, y, z);
            }

            // The reader's bounds replace the ones gathered by Add_Sample.
            sample_minx = _reader.GetMinx();
            sample_maxx = _reader.GetMaxx();
            sample_miny = _reader.GetMiny();
            sample_maxy = _reader.GetMaxy();

            return true;
        }
	}
}
