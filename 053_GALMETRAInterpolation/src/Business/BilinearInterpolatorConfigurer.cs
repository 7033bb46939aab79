using System;
using GALMETRA.Interpolation.Business.Model;
using System.Xml;
using IntFrm;

namespace GALMETRA.Interpolation.Business
{
    /// <summary>
    /// Configuration settings for the bilinear interpolator.
    /// </summary>
    internal class BilinearInterpolatorConfigurer : InterpolatorConfigurer
    {
        public BilinearInterpolatorConfigurer()
            : base()
        {

        }

        /// <summary>
        /// Load the configuration based on a XML document
        /// </summary>
        /// <param name="xmlDoc">XML document</param>
        public override void Load(string xmlDoc)
        {
            // The base class fills doc. The settings node is taken from the first Interpolators
            // element, which must exist or the indexing fails.
            base.Load(xmlDoc);
            XmlNodeList root = doc.GetElementsByTagName("Interpolators");
            // Only the interpolator whose Type attribute is 3 is selected. If none matches,
            // Settings stays null and every later item lookup fails.
            Settings = root[0].SelectSingleNode("descendant::Interpolator[@Type='3']");
        }

        /// <summary>
        /// Load the configuration based on the settings of an interpolator
        /// </summary>
        /// <param name="interpol">Interpolator holding the XML document</param>

        public override void Load(IInterpol interpol)
        {
            base.Load(interpol);
            XmlNodeList root = doc.GetElementsByTagName("Interpolators");
            Settings = root[0].SelectSingleNode("descendant::Interpolator[@Type='3']");
        }

    }
}
