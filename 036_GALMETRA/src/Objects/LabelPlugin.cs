/*
 * Carries only an identity and a schema. GetSchema describes a Label element with a "Points"
 * sub-element and a standalone label style page at "/Style/StandaloneLabel/General". GetObject
 * returns null for every key, so no point data is served from this class.
 */
using System;
using System.Collections.Generic;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Settings;
using Schemas = GALMETRA.V3D.Schemas;
using GALMETRA.V3D.GeoCalc;

namespace Objects
{
    public class LabelPlugin : IGeometry, IStyleSettings
    {
        #region Construction
        /// <summary>
        /// Only the identity is stored; nothing is read at construction.
        /// </summary>
        public LabelPlugin(System.Guid id, string caption, string description)
        {
            m_idObject = new GALMETRA.V3D.Backbone.IdentifiableObject() { Id = id, Caption = caption, Description = description };
        }

        #endregion //Construction
        
        #region IGeometry Members

        public string GetSchema()
        {
            return Schemas.Geometry.Geometry.CreateFirstElement("Label", Schemas.Constants.ElementType.Label)
                        .AddSub(Schemas.Constants.SubElementType.Points, "Points")
                        .AddStyleSettings("/Style/StandaloneLabel/General", "/Style/StandaloneLabel/General", Schemas.Constants.PageType.StandaloneLabel).Result.ToString();
        }
        public string GetSchemaFor2DView()
        {
            throw new NotImplementedException();
        }

        public double[] GetDouble(string key)
        {
            throw new NotImplementedException();
        }

        public int[] GetInteger(string key)
        {
            throw new NotImplementedException();
        }
        public string[] GetString(string key)
        {
            throw new NotImplementedException();
        }

        public object[] GetObject(string key)
        {
            return null;
        }

        public IEnumerable<IGeometry> GetGeometries(string key)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Identity from the constructor; the Id, Caption and Description getters read from it.
        /// </summary>
        private GALMETRA.V3D.Backbone.IdentifiableObject m_idObject;
        public Guid Id
        {
            get { return m_idObject.Id; }
            set { throw new NotImplementedException(); }
        }
        public string Caption
        {
            get { return m_idObject.Caption; }
            set { throw new NotImplementedException(); }
        }

        public string Description
        {
            get { return m_idObject.Description; }
            set { throw new NotImplementedException(); }
        }

        #endregion
    }
}
