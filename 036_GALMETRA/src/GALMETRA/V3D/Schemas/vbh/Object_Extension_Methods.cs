/*
 * Gives five of the schema classes a MakeSchemaCompliant method through their partial
 * declarations. Every body here is empty, so calling it leaves the object unchanged.
 */
namespace GALMETRA.V3D.Schemas.vbh
{
    public partial class Layer : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Callers can invoke this uniformly on any of the five types. None of the bodies reads or
        /// changes a field.
        /// </summary>
        public void MakeSchemaCompliant()
        {
        }
    }

    public partial class Surfaces : System.ComponentModel.INotifyPropertyChanged
    {
        public void MakeSchemaCompliant()
        {
        }
    }

    public partial class Surface : System.ComponentModel.INotifyPropertyChanged
    {
        public void MakeSchemaCompliant()
        {
        }
    }

    public partial class Data_Sources : System.ComponentModel.INotifyPropertyChanged
    {
        public void MakeSchemaCompliant()
        {
        }
    }

    public partial class Data_Source : System.ComponentModel.INotifyPropertyChanged
    {
        public void MakeSchemaCompliant()
        {
        }
    }
}
