using System;

namespace GALMETRA.V3D.Backbone
{
    /// <summary>
    /// Class containing identification information of a <see cref="IShape"/>.
    /// </summary>
    public class ShapeIdentifier
    {
        /// <summary>
        /// <see cref="IFeature"/> Identifier.
        /// </summary>
        private Guid m_featureId;
        
        /// <summary>
        /// <see cref="IFeaturePart"/> Identifier.
        /// </summary>
        private int m_partId;
        
        /// <summary>
        /// <see cref="IShape"/> Identifier.
        /// </summary>
        private int m_key;
        
        /// <summary>
        /// X
        /// </summary>
        private double m_x;

        /// <summary>
        /// Y
        /// </summary>
        private double m_y;

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="featureId"><see cref="IFeature"/> Identifier</param>
        /// <param name="partId"><see cref="IFeaturePart"/> Identifier</param>
        /// <param name="key"><see cref="IShape"/> Identifier</param>
        public ShapeIdentifier(Guid featureId, int partId, int key)
        {
            // Feature, part and key are fixed at construction; only X and Y can change. X and Y
            // start at 0, so a zero position can also mean it was never set.
            this.m_featureId = featureId;
            this.m_partId = partId;
            // Equals and GetHashCode are not overridden, so two identifiers with equal values are
            // distinct dictionary keys.
            this.m_key = key;
        }

        /// <summary>
        /// <see cref="IFeature"/> Identifier
        /// </summary>
        public Guid FeatureId { get { return m_featureId; } }

        /// <summary>
        /// <see cref="IFeaturePart"/> Identifier
        /// </summary>
        public int PartId { get { return m_partId; } }

        /// <summary>
        /// <see cref="IShape"/> Identifier
        /// </summary>
        public int Key { get { return m_key; } }

        /// <summary>
        /// X
        /// </summary>
        public double X { get { return m_x; } set { m_x = value; } }

        /// <summary>
        /// Y
        /// </summary>
        public double Y { get { return m_y; } set { m_y = value; } }
    }
}
