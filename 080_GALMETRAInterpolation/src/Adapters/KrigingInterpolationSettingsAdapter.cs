using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Adapters{
    /// <summary>
    /// Exposes kriging options to the property grid and writes straight through to the wrapped
    /// settings. Apart from the boolean conversions, no values are range-checked here.
    /// </summary>
    internal class KrigingInterpolationSettingsAdapter{
        private KrigingInterpolationSettings Kriggingsettings;

        public KrigingInterpolationSettingsAdapter(KrigingInterpolationSettings Kriggingsettings){
            this.Kriggingsettings = Kriggingsettings;
        }
        /// <summary>
        /// Hidden from the grid, but it gives editors access to the underlying settings object.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public KrigingInterpolationSettings KrigingInterpolationSettings
        {
            get { return  Kriggingsettings;}
        }

        [ComponentPropertyAttribute(false)]       
        public int PointsPerBlockX{
            get { return Kriggingsettings.PointsPerBlockX; }
            set { Kriggingsettings.PointsPerBlockX=value;}
        }
        [ComponentPropertyAttribute(false)]
        public int PointsPerBlockY{
            get { return Kriggingsettings.PointsPerBlockY; }
            set { Kriggingsettings.PointsPerBlockY=value; }
        }
        [ComponentPropertyAttribute(false)]
        public int MinPointsForBlockingKrig{
            get { return Kriggingsettings.MinPointsForBlockingKrig; }
            set { Kriggingsettings.MinPointsForBlockingKrig = value; }
        }
        [ComponentPropertyAttribute(false)]
        public int MaxPointsForBlockingKrig{
            get { return Kriggingsettings.MaxPointsForBlockingKrig; }
            set { Kriggingsettings.MaxPointsForBlockingKrig = value; }
        }
        [ComponentPropertyAttribute(false)]
        public double MinRadius{
            get { return Kriggingsettings.MinRadius; }
            set { Kriggingsettings.MinRadius = value; }
        }
        [ComponentPropertyAttribute(false)]
        public double MaxRadius{
            get { return Kriggingsettings.MaxRadius; }
            set { Kriggingsettings.MaxRadius = value; }
        }  
        [ComponentPropertyAttribute(false)]
        public float AngleOne{
            get { return Kriggingsettings.AngleOne; }
            set { Kriggingsettings.AngleOne = value; }
        }
        [ComponentPropertyAttribute(false)]
        public float AngleTwo{
            get { return Kriggingsettings.AngleTwo; }
            set { Kriggingsettings.AngleTwo = value; }
        }
        [ComponentPropertyAttribute(false)]
        public KrigingTypes KrigingType{
            get { return Kriggingsettings.KrigingType; }
            set { Kriggingsettings.KrigingType = value; }
        }
        [ComponentPropertyAttribute(false)]
        public float SKMean{
            get { return Kriggingsettings.SKMean;}
            set { Kriggingsettings.SKMean=value; }
        }
        [System.ComponentModel.TypeConverter(typeof(BoolRelationConverter))]
        [Category("Details")]
        public string XDrift{ 
            // The drift flags show as bool.ToString() text. The setter uses Convert.ToBoolean,
            // which accepts only "True" or "False" (case-insensitive, surrounding whitespace
            // allowed). Any other text, such as a localized label, throws FormatException, and
            // null becomes false.
            get { return Kriggingsettings.XDrift.ToString();}
            set { Kriggingsettings.XDrift = Convert.ToBoolean(value); }
        }
        [System.ComponentModel.TypeConverter(typeof(BoolRelationConverter))]
        [Category("Details")]
        public string YDrift{
            get { return Kriggingsettings.YDrift.ToString(); }
            set { Kriggingsettings.YDrift = Convert.ToBoolean(value); }
        }
        [System.ComponentModel.TypeConverter(typeof(BoolRelationConverter))]
        [Category("Details")]
        public string XQDrift{
            get { return Kriggingsettings.XQDrift.ToString(); }
            set { Kriggingsettings.XQDrift = Convert.ToBoolean(value); }
        }
        [System.ComponentModel.TypeConverter(typeof(BoolRelationConverter))]
        [Category("Details")]
        public string YQDrift{
            get { return Kriggingsettings.YQDrift.ToString(); }
            set { Kriggingsettings.YQDrift = Convert.ToBoolean(value); }
        }
        [System.ComponentModel.TypeConverter(typeof(BoolRelationConverter))]
        [Category("Details")]
        public string XYDrift{
            get { return Kriggingsettings.XYDrift.ToString(); }
            set { Kriggingsettings.XYDrift = Convert.ToBoolean(value); }
        }

        [ComponentPropertyAttribute(false)]
        public KrigingEstimateTypes Estimate
        {
            get { return Kriggingsettings.Estimate; }
            set { Kriggingsettings.Estimate=value; }
        }
        [ComponentPropertyAttribute(false)]
        public double NuggetCte
        {
            get { return Kriggingsettings.NuggetCte; }
            set { Kriggingsettings.NuggetCte = value; }
        }
        /// <summary>
        /// The variogram list is edited with a custom dialog editor. The getter returns the live
        /// ArrayList, so changes made in place reach the settings without calling the setter.
        /// </summary>
        [Editor( typeof(UIEditvariogram),typeof(UITypeEditor))]
        public ArrayList Variograms
        {
            get { return  Kriggingsettings.Variograms; }
            set { Kriggingsettings.Variograms = value; }
        }
        [ComponentPropertyAttribute(false)]
        public float MinTrimmingLimit
        {
            get { return Kriggingsettings.MinTrimmingLimit; }
            set { Kriggingsettings.MinTrimmingLimit = value; }
        }
        [ComponentPropertyAttribute(false)]
        public float MaxTrimmingLimit
        {
            get { return Kriggingsettings.MaxTrimmingLimit; }
            set { Kriggingsettings.MaxTrimmingLimit = value; }
        }

    }
}
