/*
 * Base for scene objects: it gives each instance a new Guid and its own error and warning lists,
 * and hides these bookkeeping properties from the property grid. Its data getters return empty
 * arrays or null until a subclass overrides them. SetPropertyReadOnly switches a property's
 * read-only flag at run time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Interface;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public abstract class SceneObject : ISceneObject
    {
        #region ISceneObject properties


        [Browsable(false)]
        public abstract GeometryType GeometryType { get; }

        [Browsable(false)]
        public List<string> Errors { get; private set; }

        [Browsable(false)]
        public List<string> Warnings { get; private set; }

        /// <summary>
        /// A fresh Guid per construction means two objects built from the same source still get
        /// different Ids unless Id is set afterwards.
        /// </summary>
        public SceneObject()
        {
            Id = Guid.NewGuid();
            Errors = new List<string>();
            Warnings = new List<string>();
        }

        public virtual void SetDateTime(DateTime dateTime)
        { }

        /// <summary>
        /// The flag is changed on the attribute object that TypeDescriptor returns for the runtime
        /// type, looked up by GetType(), so the change is per type, not per instance.
        /// </summary>
        public void SetPropertyReadOnly(string propertyName, bool readOnly)
        {
            ReadOnlyAttribute attribute = (ReadOnlyAttribute)TypeDescriptor.GetProperties(GetType())[propertyName].Attributes[typeof(ReadOnlyAttribute)];
            // AttributeCollection's indexer returns ReadOnlyAttribute.Default when the property
            // declares no such attribute; writing to that shared instance would change it for
            // every such property, so the call fails instead.
            if (ReferenceEquals(attribute, ReadOnlyAttribute.Default)) throw new InvalidOperationException("Property '" + propertyName + "' carries no ReadOnlyAttribute.");
            // ReadOnlyAttribute has no public setter, so its private instance field is set through
            // reflection.
            FieldInfo field = attribute.GetType().GetField("isReadOnly", BindingFlags.NonPublic | BindingFlags.Instance);
            field.SetValue(attribute, readOnly);
        }

        public abstract void RefreshGeometry();

        public virtual List<DateTime> GetTimeStamps()
        {
            return new List<DateTime>();
        }

        /// <summary>
        /// Value getters default to empty arrays (GetGeometries and GetObject return null instead);
        /// subclasses override only the keys they serve.
        /// </summary>
        public virtual double[] GetDouble(string key)
        {
            return new double[0];
        }

        public virtual IEnumerable<IGeometry> GetGeometries(string key)
        {
            return null;
        }

        public virtual int[] GetInteger(string key)
        {
            return new int[0];
        }

        public virtual object[] GetObject(string key)
        {
            return null;
        }

        public abstract string GetSchema();

        public virtual string GetSchemaFor2DView()
        {
            return string.Empty;
        }

        public virtual string[] GetString(string key)
        {
            return new string[0];
        }
        [Browsable(false)]
        public virtual string Caption { get; set; }

        [Browsable(false)]
        public virtual string Description { get; set; }
        [Browsable(false)]
        public Guid Id { get; set; }

        [Browsable(false)]
        public virtual bool Visible { get; set; }

        #endregion
    }
}
