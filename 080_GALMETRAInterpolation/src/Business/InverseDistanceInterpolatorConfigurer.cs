/*
 * Binds the inverse-distance node, the Interpolator with Type '0' in the XML template, and maps
 * the neighbour count to its Num_Neighbors item.
 */
using System;
using GALMETRA.Interpolation.Business;
using System.Xml;
using GALMETRA.Interpolation.Business.Model;
using System.Globalization;

namespace GALMETRA.Interpolation.Business
{
    class InverseDistanceInterpolatorConfigurer: InterpolatorConfigurer
    {
        public InverseDistanceInterpolatorConfigurer()
            : base()
        {
           
        }

        public override void Load(string xmlDoc)
        {
            base.Load(xmlDoc);

            // Both Load overloads let the base fill doc first, then select the Type '0' node
            // inside the first Interpolators element, and Settings must be set this way before
            // Num_Neighbors is used.
            XmlNodeList nodeList = doc.GetElementsByTagName("Interpolators");
            Settings = nodeList[0].SelectSingleNode("descendant::Interpolator[@Type='0']");
        }

        public override void Load(IInterpolator interpol)
        {
            base.Load(interpol);

            XmlNodeList interpList = doc.GetElementsByTagName("Interpolators");
            Settings = interpList[0].SelectSingleNode("descendant::Interpolator[@Type='0']");
        }

        /// <summary>
        /// Set or get number of neighbors value
        /// </summary>
        public int Num_Neighbors
        {
            set
            {
                // Invariant culture on both sides keeps the stored text and its parsing
                // independent of the machine's locale.
                SetItem(value.ToString(CultureInfo.InvariantCulture), "Num_Neighbors");
            }
            get
            {
                return int.Parse(GetItem("Num_Neighbors"), CultureInfo.InvariantCulture);
            }
        }
    }
}
