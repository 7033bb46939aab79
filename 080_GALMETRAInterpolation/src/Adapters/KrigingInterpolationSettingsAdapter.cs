/*
 * Presents kriging settings to the property grid as a flat set of properties that read and write
 * one KrigingInterpolationSettings object directly. The top-level interpolation adapters wrap it
 * in a PropertyGridAdapter when their settings are kriging settings. Its values go into that
 * shared object without any range checks. Drift flags travel as strings so a converter can offer
 * choices, and the variogram list is edited through a custom editor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Adapters{
    internal class KrigingInterpolationSettingsAdapter{
        /// <summary>
        /// Holds a reference to the caller's settings object, so every setter here changes that
        /// object.
        /// </summary>
        private KrigingInterpolationSettings krigingSettings;

        public KrigingInterpolationSettingsAdapter(KrigingInterpolationSettings krigingSettings){
            this.krigingSettings = krigingSettings;
        }
        /// <summary>
        /// Browsable(false) hides this from the grid, but code can still read it to reach the
        /// underlying settings object.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public KrigingInterpolationSettings KrigingInterpolationSettings
        {
            get { return  krigingSettings;}
        }

        /// <summary>
        /// The numeric pass-throughs below store whatever the grid supplies. No limit or ordering
        /// is checked here, for example MinRadius against MaxRadius or the min and max point
        /// counts.
        /// </summary>
        [ComponentPropertyAttribute(false)]       
        public int PointsPerBlockX{
            get { return krigingSettings.PointsPerBlockX; }
            set { krigingSettings.PointsPerBlockX=value;}
        }
        [ComponentPropertyAttribute(false)]
        public int PointsPerBlockY{
            get { return krigingSettings.PointsPerBlockY; }
            set { krigingSettings.PointsPerBlockY=value; }
        }
        [ComponentPropertyAttribute(false)]
        public int MinPointsForBlockingKrig{
            get { return krigingSettings.MinPointsForBlockingKrig; }
            set { krigingSettings.MinPointsForBlockingKrig = value; }
        }
        [ComponentPropertyAttribute(false)]
        public int MaxPointsForBlockingKrig{
            get { return krigingSettings.MaxPointsForBlockingKrig; }
            set { krigingSettings.MaxPointsForBlockingKrig = value; }
        }
        [ComponentPropertyAttribute(false)]
        public double MinRadius{
            get { return krigingSettings.MinRadius; }
            set { krigingSettings.MinRadius = value; }
        }
        [ComponentPropertyAttribute(false)]
        public double MaxRadius{
            get { return krigingSettings.MaxRadius; }
            set { krigingSettings.MaxRadius = value; }
        }  
        [ComponentPropertyAttribute(false)]
        public float AngleOne{
            get { return krigingSettings.AngleOne; }
            set { krigingSettings.AngleOne = value; }
        }
        [ComponentPropertyAttribute(false)]
        public float AngleTwo{
            get { return krigingSettings.AngleTwo; }
            set { krigingSettings.AngleTwo = value; }
        }
        [ComponentPropertyAttribute(false)]
        public KrigingTypes KrigingType{
            get { return krigingSettings.KrigingType; }
            set { krigingSettings.KrigingType = value; }
        }
        [ComponentPropertyAttribute(false)]
        public float SKMean{
            get { return krigingSettings.SKMean;}
            set { krigingSettings.SKMean=value; }
        }
        [System.ComponentModel.TypeConverter(typeof(BoolRelationConverter))]
        [Category("Details")]
        public string XDrift{ 
            // Drift flags are strings. The getter gives bool.ToString(), which is "True" or
            // "False". The setter parses with Convert.ToBoolean, which accepts those words in any
            // letter case with surrounding spaces, maps null to false and throws FormatException
            // for other text.
            get { return krigingSettings.XDrift.ToString();}
            set { krigingSettings.XDrift = Convert.ToBoolean(value); }
        }
        [System.ComponentModel.TypeConverter(typeof(BoolRelationConverter))]
        [Category("Details")]
        public string YDrift{
            get { return krigingSettings.YDrift.ToString(); }
            // Same string round trip as XDrift. Text that doesn't parse throws and leaves YDrift
            // unchanged.
            set { krigingSettings.YDrift = Convert.ToBoolean(value); }
        }
        [System.ComponentModel.TypeConverter(typeof(BoolRelationConverter))]
        [Category("Details")]
        public string XQDrift{
            get { return krigingSettings.XQDrift.ToString(); }
            set { krigingSettings.XQDrift = Convert.ToBoolean(value); }
        }
        [System.ComponentModel.TypeConverter(typeof(BoolRelationConverter))]
        [Category("Details")]
        public string YQDrift{
            get { return krigingSettings.YQDrift.ToString(); }
            set { krigingSettings.YQDrift = Convert.ToBoolean(value); }
        }
        [System.ComponentModel.TypeConverter(typeof(BoolRelationConverter))]
        [Category("Details")]
        public string XYDrift{
            get { return krigingSettings.XYDrift.ToString(); }
            set { krigingSettings.XYDrift = Convert.ToBoolean(value); }
        }

        [ComponentPropertyAttribute(false)]
        public KrigingEstimateTypes Estimate
        {
            get { return krigingSettings.Estimate; }
            set { krigingSettings.Estimate=value; }
        }
        [ComponentPropertyAttribute(false)]
        public double NuggetCte
        {
            get { return krigingSettings.NuggetCte; }
            set { krigingSettings.NuggetCte = value; }
        }
        /// <summary>
        /// The getter returns the list the settings hold, so editing its items changes the settings
        /// directly; the setter replaces the whole list. The grid opens UIEditvariogram to edit it.
        /// </summary>
        [Editor( typeof(UIEditvariogram),typeof(UITypeEditor))]
        public ArrayList Variograms
        {
            get { return  krigingSettings.Variograms; }
            set { krigingSettings.Variograms = value; }
        }
        [ComponentPropertyAttribute(false)]
        public float MinTrimmingLimit
        {
            get { return krigingSettings.MinTrimmingLimit; }
            set { krigingSettings.MinTrimmingLimit = value; }
        }
        [ComponentPropertyAttribute(false)]
        public float MaxTrimmingLimit
        {
            get { return krigingSettings.MaxTrimmingLimit; }
            set { krigingSettings.MaxTrimmingLimit = value; }
        }

    }
}
