/*
 * A list that ignores additions of items it already holds.
 */
using System.Collections.Generic;

namespace GALMETRA.V3D.Graphics3D
{
    class SetList<T> : List<T>
    {
        public void AddNew(T t)
        {
            if (IndexOf(t) < 0)
                base.Add(t);
        }

        /// <summary>
        /// Hides List.Add rather than overriding it, so calls made through a List&lt;T&gt;
        /// reference still allow duplicates.
        /// </summary>
        public new void Add(T t) {AddNew(t);}
    }

}
