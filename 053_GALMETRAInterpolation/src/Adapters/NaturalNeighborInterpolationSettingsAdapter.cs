/*
 * Exposes a natural neighbor settings object to a property grid by wrapping it and forwarding
 * every property get and set straight to the wrapped instance, so edits in the grid change that
 * settings object in place. Numeric settings pass through unchanged. The two boolean flags are
 * shown as localized Yes/No strings, converted through Util and grouped under the Details
 * category.
 */
using System.ComponentModel;
using GALMETRA.Interpolation.Business.Model;

namespace GALMETRA.Interpolation.Adapters
{
    internal class NaturalNeighborInterpolationSettingsAdapter
    {
        /// <summary>
        /// The caller's settings object; the adapter keeps no copy, and the constructor stores
        /// whatever reference it is given.
        /// </summary>
        private NaturalNeighborInterpolationSettings NaturalNeighborsettings;
        public NaturalNeighborInterpolationSettingsAdapter(NaturalNeighborInterpolationSettings NaturalNeighborsettings)
        {
            this.NaturalNeighborsettings = NaturalNeighborsettings;
        }

        /// <summary>
        /// Hidden from the grid so the wrapped model is not offered as an editable row; callers
        /// read it to get the edited settings back.
        /// </summary>
        [Browsable(false)]
        public GALMETRA.Interpolation.Business.Model.NaturalNeighborInterpolationSettings NaturalNeighborInterpolationSettings
        {
            get { return NaturalNeighborsettings; }
        }

        [ComponentProperty(false)]
        public float MagX
        {
            get { return NaturalNeighborsettings.MagX; }
            set 
            {
                NaturalNeighborsettings.MagX = value;
            }
        }

        [ComponentProperty(false)]
        public float MagY
        {
            get { return NaturalNeighborsettings.MagY; }
            set
            {
                NaturalNeighborsettings.MagY = value;
            }
        }

        [ComponentProperty(false)]
        public float MagZ
        {
            get { return NaturalNeighborsettings.MagZ; }
            set
            {
                NaturalNeighborsettings.MagZ = value;
            }
        }

        [ComponentProperty(false)]
        public float NoValue
        {
            get { return NaturalNeighborsettings.NoValue; }
            set
            {
                NaturalNeighborsettings.NoValue = value;
            }
        }

        /// <summary>
        /// Shown as a string so the grid can offer Yes/No. For example, true reads as the localized
        /// Yes text, and setting any string other than that exact text stores false.
        /// </summary>
        [TypeConverter(typeof(BoolRelationConverter))]
        [CategoryAttribute(("Details"))]
        public string AllowExtrapolation
        {
            get { return Util.GetStringValue(NaturalNeighborsettings.AllowExtrapolation); }
            set
            {
                NaturalNeighborsettings.AllowExtrapolation = Util.GetBoolValue(value);
            }
        }

        [TypeConverter(typeof(BoolRelationConverter))]
        [CategoryAttribute(("Details"))]
        public string UseGradient
        {
            get { return Util.GetStringValue(NaturalNeighborsettings.UseGradient); }
            set
            {
                NaturalNeighborsettings.UseGradient = Util.GetBoolValue(value);
            }
        }

        [ComponentProperty(false)]
        public float Tautness_1
        {
            get { return NaturalNeighborsettings.Tautness_1; }
            set
            {
                NaturalNeighborsettings.Tautness_1 = value;
            }
        }

        [ComponentProperty(false)]
        public float Tautness_2
        {
            get { return NaturalNeighborsettings.Tautness_2; }
            set
            {
                NaturalNeighborsettings.Tautness_2 = value;
            }
        }
    }
}
