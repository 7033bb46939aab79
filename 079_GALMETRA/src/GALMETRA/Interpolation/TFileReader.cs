/*
 * Abstract base for readers that, after Open, yield x, y and value samples one at a time through
 * GetFirst and GetNext. Readers also report extents, grid sizes and sample counts. Create picks
 * the concrete reader from a TFileType: ftASCII and its aliases bna and WH3D give TReaderXyz,
 * ftSurfer and its alias SurferGrid give TReaderSurfer, and every other type throws. Besides the
 * file name and the active flag, the base carries the same LogInt, value limit and restrict
 * settings as TBiLintImp, plus X and Y lists and list-of-list matrices.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.Interpolation
{
    public abstract partial class TFileReader
    {
        protected Boolean _active;
        protected String _file_name;

        protected List<double> _x_vec;
        protected List<double> _y_vec;

        protected List<List<double>> _x_mat;
        protected List<List<double>> _y_mat;

        protected Boolean _log_int;
        protected Boolean _restrict_value_min;
        protected Boolean _restrict_value_max;
        protected  double _value_min;
        protected  double _value_max;
    
        public abstract bool Open();
        public abstract void Close();

        public abstract bool GetFirst(out double x, out double y, out double value);
        public abstract bool GetNext(out double x, out double y, out double value);

        public abstract double GetMinx();
        public abstract double GetMiny();
        public abstract double GetMaxx();
        public abstract double GetMaxy();

        public abstract Int32 GetNx();
        public abstract Int32 GetNy();

        public abstract Int32 GetNumSamples();

        protected virtual String GetFileName() {  return _file_name; }
        protected virtual void SetFileName(String new_file_name) { _file_name = new_file_name; }

        protected Boolean GetActive() { return _active; }
        protected void SetActive(Boolean new_active) { _active = new_active; }

        /// <summary>
        /// Assigns references, so the lists and matrices are shared with rhs rather than
        /// duplicated, and changing the contents of one reader's lists changes the other's. Returns
        /// this.
        /// </summary>
        protected virtual TFileReader Copy(TFileReader rhs)
        {
            _file_name = rhs._file_name;
            _x_vec = rhs._x_vec;
            _y_vec = rhs._y_vec;
            _x_mat = rhs._x_mat;
            _y_mat = rhs._y_mat;
            Active = rhs._active;
            _log_int = rhs._log_int;
            _restrict_value_min = rhs._restrict_value_min;
            _restrict_value_max = rhs._restrict_value_max;
            _value_min = rhs._value_min;
            _value_max = rhs._value_max;
            return this;
        }

        protected List<Double> GetXVec() { return _x_vec; }
        protected void SetXVec(List<Double> new_x_vec) { _x_vec = new_x_vec; }

        protected List<Double> GetYVec() { return _y_vec; }
        protected void SetYVec(List<Double> new_y_vec) { _y_vec = new_y_vec; }

        protected List<List<Double>> GetXMat() { return _x_mat; }
        protected void SetXMat(List<List<Double>> new_x_mat) { _x_mat = new_x_mat; }

        protected List<List<Double>> GetYMat() { return _y_mat; }
        protected void SetYMat(List<List<Double>> new_y_mat) { _y_mat = new_y_mat; }

        /// <summary>
        /// Copy is virtual and runs from the base constructor, so an override executes before the
        /// derived constructor body has run.
        /// </summary>
        public TFileReader(TFileReader org)
        {
            Copy(org);
        }

        public TFileReader()
        {
        }

        public static TFileReader Create(TFileType ftype)
        {
            switch (ftype)
            {
                case TFileType.ftASCII: return new TReaderXyz();
                case TFileType.ftSurfer: return new TReaderSurfer();
                // Types such as ftSurf6Asc, also named data and UNF, reach this branch, and the
                // exception message names the type.
                default: throw new NotImplementedException(String.Format("Unsupported file type {0}", ftype));
            }
        }

        public bool LogInt { get => _log_int; set => _log_int = value; }
        public double ValueMin { get => _value_min; set => _value_min = value; }
        public double ValueMax { get => _value_max; set => _value_max = value; }
        public bool RestrictMinValue { get => _restrict_value_min; set => _restrict_value_min = value; }
        public bool RestrictMaxValue { get => _restrict_value_max; set => _restrict_value_max = value; }

        public String FileName { get => GetFileName(); set => SetFileName(value); }
        public Boolean Active { get => GetActive(); set => SetActive(value); }

        public List<double> XVec { get => GetXVec(); set => SetXVec(value); }
        public List<double> YVec { get => GetYVec(); set => SetYVec(value); }

        public List<List<double>> XMat { get => GetXMat(); set => SetXMat(value); }
        public List<List<double>> YMat { get => GetYMat(); set => SetYMat(value); }
    }
}
