/*
 * Map extent in geographic degrees. The setters and the four-value constructor pass each longitude
 * through RegulateLongitude and each latitude through RegulateLatitude before storing it in the
 * inherited fields. XCenter is overridden for extents that cross the ±180° meridian, where Right
 * is less than Left.
 */
namespace GALMETRA.DataManagement.Interface
{
    public class GeoMapExtent : MapExtent
    {
        public GeoMapExtent()
            : base()
        {
        }

        public GeoMapExtent(double left, double top, double right, double bottom)
        {
            _left = RegulateLongitude(left);
            _top = RegulateLatitude(top);
            _right = RegulateLongitude(right);
            _bottom = RegulateLatitude(bottom);
        }

        public override double Left
        {
            get
            {
                return _left;
            }
            set
            {
                _left = RegulateLongitude(value);
            }
        }
        public override double Top
        {
            get
            {
                return _top;
            }
            set
            {
                _top = RegulateLatitude(value);
            }
        }
        public override double Right
        {
            get
            {
                return _right;
            }
            set
            {
                _right = RegulateLongitude(value);
            }
        }
        public override double Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                _bottom = RegulateLatitude(value);
            }
        }
        public override double XCenter
        {
            get
            {
                double xcenter;
                // Right below Left means the extent wraps across the ±180° meridian, and adding
                // 360 takes the midpoint across it. For example, Left 160 and Right -170 give (160
                // - 170 + 360) / 2 = 175.
                if (_right < _left)
                {
                    xcenter = (_left + _right + 360.0) / 2.0;
                }
                else
                {
                    xcenter = (_left + _right) / 2.0;
                }

                return RegulateLongitude(xcenter);
            }
        }
        public override double YCenter
        {
            get
            {
                return (_top + _bottom) / 2.0;
            }
        }


        private double RegulateLongitude(double x)
        {
            // The C# remainder keeps the sign of x, so the result lies in [-180, 180]. For
            // example, 190 becomes -170, -190 becomes 170, and 540 becomes 180 and stays there.
            x %= 360.0;

            if (x > 180.0)
            {
                x -= 360.0;
            }
            else if (x < -180.0)
            {
                x += 360.0;
            }

            return x;
        }

        private double RegulateLatitude(double y)
        {
            y %= 180.0;

            if (y > 90.0)
            {
                y -= 90.0;
            }
            else if (y < -90.0)
            {
                y += 90.0;
            }
            return y;
        }
    }
}
