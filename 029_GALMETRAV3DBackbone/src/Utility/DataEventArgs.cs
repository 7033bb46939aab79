/*
 * Event arguments carrying one value of any type, exposed read-only through Data; ToString
 * delegates to that value.
 */
using System;

namespace GALMETRA.V3D.Backbone.Utility
{
    public class DataEventArgs<TData> : EventArgs
    {
        private TData data;

        public DataEventArgs(TData data)
        {
            
            this.data = data;
        }

        public TData Data
        {
            get { return data; }
        }


        public override string ToString()
        {
            return data.ToString();
        }

    }
}
