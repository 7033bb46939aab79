/*
 * Holds an angle in decimal degrees and converts it to and from a sign plus whole degrees, whole
 * minutes and seconds.
 */
namespace Welnenex.CoordUtil
{
    class Degree
    {
        private double m_degree;

        public Degree()
        {
            this.m_degree = 0.0;
        }

        public Degree(double value)
        {
            this.m_degree = value;
        }

        public void SetDegree(double value)
        {
            this.m_degree = value;
        }

        /// <summary>
        /// Negative parts are clamped to 0, and minutes or seconds of 60 or more simply add in. For
        /// 12°30'36": 12 + (30·60 + 36)/3600 = 12.51, negated when positive is false.
        /// </summary>
        public void SetDegree(bool positive, int dd, int mm, double ss)
        {
            if (dd < 0)
            {
                dd = 0;
            }
            if (mm < 0)
            {
                mm = 0;
            }
            if (ss < 0.0)
            {
                ss = 0.0;
            }

            double val = (double)dd + ((double)mm * 60.0 + ss) / 3600.0;

            if (positive)
            {
                this.m_degree = val;
            }
            else
            {
                this.m_degree = -val;
            }
        }

        /// <summary>
        /// Splits the absolute value: 12.51 gives dd 12, then 0.51·60 = 30.6 gives mm 30 and ss
        /// about 36. Seconds that reach 60 through rounding are capped at 59.9999.
        /// </summary>
        public void GetDegree(ref bool positive, ref int dd, ref int mm, ref double ss)
        {
            double val = this.m_degree;

            if (val >= 0.0)
            {
                positive = true;
            }
            else
            {
                val = -val;
                positive = false;
            }

            dd = (int)val;
            val = (val - dd) * 60.0;
            mm = (int)val;
            ss = (val - mm) * 60.0;

            if (ss >= 60.0)
            {
                ss = 59.9999;
            }
        }
    }
}
