/*
 * Base for selection tools and home of the merge rules that apply a pickup mode to the current
 * selection. Activate stores the caller's selected and figure lists, which derived tools then
 * change in place. The Merge overloads share one rule set, for figure lists and for integer key
 * lists alike.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.V3D.Graphics3D
{
    public class SelectManipulator
    {
        /// <summary>
        /// Sets how a new pick combines with the existing selection. Figures such as
        /// PickupPolylines handle Clear themselves, and Merge leaves the selection unchanged for
        /// Clear and None.
        /// </summary>
        public enum PickupMode
        {
            None,
            Normal,
            Additive,
            Exclusive,
            Clear
        };
        protected List<Generic3D> m_selected;
        protected List<Generic3D> m_figures;

        private List<Generic3D> Selected
        {
            get { return m_selected; }
        }
        
        /// <summary>
        /// Stores references rather than copies, so selection changes show up in the caller's list.
        /// </summary>
        public virtual void Activate(List<Generic3D> selected, List<Generic3D> figures) 
        {
            m_selected = selected;
            m_figures = figures; 
        }
        public virtual void Deactivate() 
        { 
        }
        
        /// <summary>
        /// Same rules as the static figure overload, applied to m_selected.
        /// </summary>
        private void Merge(List<Generic3D> found, PickupMode mode)
        {
            if (found.Count == 0 && mode == PickupMode.Exclusive)
            {
                m_selected.Clear();
                return;
            }
            else if (mode == PickupMode.Normal)
            {
                m_selected.Clear();
                m_selected.AddRange(found);
                return;
            }

            foreach (Generic3D fig in found)
            {

                switch (mode)
                {
                    case PickupMode.Additive:
                        if (!Selected.Contains(fig)) 
                            m_selected.Add(fig);
                        break;

                    case PickupMode.Exclusive:
                        if (Selected.Contains(fig))
                            m_selected.Remove(fig);
                        else
                            m_selected.Add(fig);
                        break;
                }
            }
        }
        /// <summary>
        /// Normal replaces the selection, Additive adds missing items, and Exclusive toggles each
        /// found item, clearing everything when nothing was found. Example: selected {1,2} with
        /// found {2,3} gives {1,3} under Exclusive and {1,2,3} under Additive.
        /// </summary>
        public static void Merge(List<Generic3D> selected,List<Generic3D> found,PickupMode mode)
        {
            if (found.Count == 0 && mode == PickupMode.Exclusive)
            {
                selected.Clear();
                return;
            }
            else if (mode == PickupMode.Normal)
            {
                selected.Clear();
                selected.AddRange(found);
                return;
            }

            foreach (Generic3D fig in found)
            {

                switch (mode)
                {
                    case PickupMode.Additive:
                        if (!selected.Contains(fig))
                            selected.Add(fig);
                        break;

                    case PickupMode.Exclusive:
                        if (selected.Contains(fig))
                            selected.Remove(fig);
                        else
                            selected.Add(fig);
                        break;
                }
            }
        }
        /// <summary>
        /// Integer overload used by figures that select by key; SetList arguments pass through as
        /// plain lists.
        /// </summary>
        public static void Merge(List<int> selected, List<int> found, PickupMode mode)
        {
            if (found.Count == 0 && mode == PickupMode.Exclusive)
            {
                selected.Clear();
                return;
            }
            else if (mode == PickupMode.Normal)
            {
                selected.Clear();
                selected.AddRange(found);
                return;
            }

            foreach (int fig in found)
            {

                switch (mode)
                {
                    case PickupMode.Additive:
                        if (!selected.Contains(fig))
                            selected.Add(fig);
                        break;

                    case PickupMode.Exclusive:
                        if (selected.Contains(fig))
                            selected.Remove(fig);
                        else
                            selected.Add(fig);
                        break;
                }
            }
        }
    }
}
