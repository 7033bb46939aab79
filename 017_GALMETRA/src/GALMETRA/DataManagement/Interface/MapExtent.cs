/*
 * Rectangle in map coordinates, held in four protected fields that subclasses may write directly.
 * The edge properties are virtual, so a subclass can normalize values as they are set, and the
 * base centers are plain averages of opposite edges.
 */
using System;

namespace GALMETRA.DataManagement.Interface
{
    public class MapExtent : ICloneable
    {
        public MapExtent()
        {
        }

        public MapExtent(double left, double top, double right, double bottom)
        {
            this._left = left;
            this._top = top;
            this._right = right;
            this._bottom = bottom;
        }

        protected double _left;
        protected double _top;
        protected double _right;
        protected double _bottom;

        public virtual double Left
        {
            get
            {
                return _left;
            }
            set
            {
                _left = value;
            }
        }

        public virtual double Top
        {
            get
            {
                return _top;
            }
            set
            {
                _top = value;
            }
        }

        public virtual double Right
        {
            get
            {
                return _right;
            }
            set
            {
                _right = value;
            }
        }

        public virtual double Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                _bottom = value;
            }
        }

        public virtual double XCenter
        {
            get
            {
                return (_left + _right) / 2.0;
            }
        }

        public virtual double YCenter
        {
            get
            {
                return (_top + _bottom) / 2.0;
            }
        }

        /// <summary>
        /// Containment is inclusive on every edge, with Top as the larger Y. An extent spanning 0
        /// to 10 both ways contains itself and one spanning 2 to 8 by 3 to 7.
        /// </summary>
        public bool Contains(MapExtent extent)
        {
            bool result = false;

            //y increment upward
            if (_left <= extent.Left && _right >= extent.Right &&
                _top >= extent.Top && _bottom <= extent.Bottom)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Every field is a double, so the memberwise copy is independent of its source. It also
        /// keeps the runtime type, so cloning a GeoMapExtent yields a GeoMapExtent.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }


}
