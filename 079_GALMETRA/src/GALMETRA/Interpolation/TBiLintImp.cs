/*
 * Abstract base for gridded values, declaring hooks for cell access by column and row, X and Y
 * axis coordinates, point evaluation, a BiLinear helper and grid file output. The base only stores
 * settings: the LogInt flag, lower and upper value limits with their on/off switches, and
 * _real_zmin and _real_zmax. Only subclasses can set the last two, and RealMin and RealMax expose
 * them read-only. No method shown here applies any of these settings.
 */
using System;

namespace GALMETRA.Interpolation
{
    public abstract class TBiLintImp
    {
        /// <summary>
        /// These settings fields sit behind protected Get/Set pairs that the public properties
        /// wrap, and subclasses can also read them directly.
        /// </summary>
        protected bool _Log_Int;
        protected bool _Restrict_Min_Value;
        protected bool _Restrict_Max_Value;
        protected double _Value_Min;
        protected double _Value_Max;

        protected double _real_zmin;
        protected double _real_zmax;
        
        public double RealMin { get => _real_zmin; }
        public double RealMax { get => _real_zmax; }

        public bool LogInt { get => GetLogInt(); set => SetLogInt(value); }

        public double ValueMin { get => GetValueMin(); set => SetValueMin(value); }
        public double ValueMax { get => GetValueMax(); set => SetValueMax(value); }
        
        public bool RestrictMinValue { get => GetRestrictMinValue(); set => SetRestrictMinValue(value); }
        public bool RestrictMaxValue { get => GetRestrictMaxValue(); set => SetRestrictMaxValue(value); }

        public abstract void SetValue(Int32 col, Int32 row, Double value);
        public abstract Double GetValue(Int32 col, Int32 row);

        /// <summary>
        /// Index order is [col, row], matching GetValue and SetValue, so column 2, row 5 is this[2,
        /// 5].
        /// </summary>
        public double this[Int32 col, Int32 row] { get { return GetValue(col, row); } set { SetValue(col, row, value); } }
        
        public abstract double GetX(Int32 ind);
        public abstract void SetX(Int32 ind, Double new_x);

        public abstract double GetY(Int32 ind);
        public abstract void SetY(Int32 ind, Double new_y);

        public abstract void CalcMinMax();

        /// <summary>
        /// Both sizes default to 0, the form that TBiLint.Clear uses.
        /// </summary>
        public abstract void Reset(Int32 cols = 0, Int32 rows = 0);

        public abstract Double GetValueAt(Double x, Double y);

        public abstract Double BiLinear( double[] rx, double[] ry, double[] rv, Double x, Double y);

        public abstract void MakeGridFile(String file_name = null, TFileReader.TFileType grid_file_type = TFileReader.TFileType.ftSurf6Asc, Int32 ncol = 0, Int32 nrow = 0);


        protected bool GetLogInt()
        {
            return _Log_Int;
        }

        protected void SetLogInt(bool value)
        {
            _Log_Int = value;
        }

        protected double GetValueMin()
        {
            return _Value_Min;
        }

        protected void SetValueMin(double value)
        {
            _Value_Min = value;
        }

        protected double GetValueMax()
        {
            return _Value_Max;
        }

        protected void SetValueMax(double value)
        {
            _Value_Max = value;
        }

        protected bool GetRestrictMinValue()
        {
            return _Restrict_Min_Value;
        }

        protected void SetRestrictMinValue(bool value)
        {
            _Restrict_Min_Value = value;
        }

        protected bool GetRestrictMaxValue()
        {
            return _Restrict_Max_Value;
        }

        protected void SetRestrictMaxValue(bool value)
        {
            _Restrict_Max_Value = value;
        }
    }
}
