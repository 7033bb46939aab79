/*
 * Holds chemistry settings for one study area, including numeric coefficient pairs named _A and
 * _B, and converts them to and from JSON with Newtonsoft.Json.
 */
namespace GALMETRA.DataManagement.Chemistry.Data {
    using Newtonsoft.Json;

    public class RegionalChemistrySettings {
        public string AreaOfStudy { get; set; }
        public string AreaDescription { get; set; }
        public string AreaReference { get; set; }

        /// <summary>
        /// Newtonsoft creates the object with its default constructor before it sets values, so
        /// each initializer stays in effect for any property the JSON omits.
        /// </summary>
        public double Isotope_2H_A { get; set; } = 8.2;

        public double Isotope_2H_B { get; set; } = 10.8;

        public double IsotopeZ_18O_A { get; set; } = -526.32;

        public double IsotopeZ_18O_B { get; set; } = -4526;

        public double IsotopeZ_2H_A { get; set; } = 2.63;

        public double IsotopeZ_2H_B { get; set; } = 33.16;

        public double IsotopeT_18O_A { get; set; } = -93.9;

        public double IsotopeT_18O_B { get; set; } = -5924.9;

        public double IsotopeT_2H_A { get; set; } = 20;

        public double IsotopeT_2H_B { get; set; } = 40.23;

        public double GeothermalGradient_A { get; set; } = 10;

        public double GeothermalGradient_B { get; set; } = 33.3;

        public string Serialize() {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// A JSON text of null yields a null result instead of an object.
        /// </summary>
        public static RegionalChemistrySettings Deserialize(string json) {
            return JsonConvert.DeserializeObject<RegionalChemistrySettings>(json);
        }
    }
}
