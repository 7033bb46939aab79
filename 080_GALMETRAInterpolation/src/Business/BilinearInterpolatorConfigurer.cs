/*
 * Narrows a loaded settings document to the Interpolator element with Type '3' under the first
 * Interpolators element, which the inherited item accessors and Set then use.
 */
using System;
using System.Xml;

namespace GALMETRA.Interpolation.Business
{
    class BilinearInterpolatorConfigurer : InterpolatorConfigurer
    {
        public BilinearInterpolatorConfigurer() { }
        public override void Load(string xmlDoc)
        {
            base.Load(xmlDoc);
            XmlNodeList interpList = doc.GetElementsByTagName("Interpolators");
            // No match leaves Settings null, and GetItem then throws InterpolationException.
            Settings = interpList[0].SelectSingleNode("descendant::Interpolator[@Type='3']");
        }

        public override void Load(IInterpolator interpol)
        {
            base.Load(interpol);
            XmlNodeList interpList = doc.GetElementsByTagName("Interpolators");
            Settings = interpList[0].SelectSingleNode("descendant::Interpolator[@Type='3']");
        }
    }
}
