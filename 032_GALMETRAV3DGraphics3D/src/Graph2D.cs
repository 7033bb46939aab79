/*
 * Keeps an ordered list of 2D layers and the rectangle that encloses them, and passes drawing and
 * point size on to every layer. Draw walks the list from first to last, so MoveFront, which moves
 * a layer to the end, makes it the last one drawn. Add and ComputeRegion pass the shared min and
 * max corners by reference to each layer's GetMinMax. Add then resets the point size from the
 * resulting width.
 */
using System;
using System.Collections.Generic;
using GALMETRA.OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    public class Graph2D
    {
        private System.Collections.ArrayList layers = new System.Collections.ArrayList();
        /// <summary>
        /// Set far out of range (1E+20 for min, -1E+20 for max), as ComputeRegion also does, so the
        /// rectangle starts empty; the constructor overwrites them with the given bounds.
        /// </summary>
        private Point2D m_pmin = new Point2D(1E+20, 1E+20);
        private Point2D m_pmax = new Point2D(-1E+20, -1E+20);
        private Double pointSize = 1;

        public Graph2D(Double xmin, Double ymin, Double xmax, Double ymax)
        {
            m_pmin.x = xmin;
            m_pmin.y = ymin;
            m_pmax.x = xmax;
            m_pmax.y = ymax;
        }

        /// <summary>
        /// Setting it pushes the same value to every layer now in the list; layers added later get
        /// a new value from Add.
        /// </summary>
        public Double RectSize
        {
            get
            {
                return pointSize;
            }
            set
            {
                pointSize = value;
                foreach (Layer2D layer in layers)
                {
                    layer.RectSize = pointSize;
                }
            }
        }

        public Layer2D GetLayerByIndex(Int32 index)
        {
            return (Layer2D)(layers[index]);
        }

        public Layer2D GetLayerById(System.Guid id)
        {
            foreach (Layer2D layer in layers)
            {
                if (layer.Id == id)
                    return layer;
            }
            return null;
        }

        public Boolean MoveFront(Layer2D layer)
        {
            for (Int32 i = 0; i < layers.Count; i++)
            {
                if (layers[i] == layer)
                {
                    Layer2D _layer = (Layer2D)layers[i];
                    // Takes the layer out and appends it as the last one, so the other layers
                    // keep their order.
                    layers.RemoveAt(i);
                    layers.Add(_layer);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the index that ArrayList.Add gave the layer. After ResizeWorld updates the
        /// extent, the point size becomes 1% of the width, so X from 0 to 500 gives 5. This
        /// replaces any size set earlier.
        /// </summary>
        public Int32 Add(Layer2D layer)
        {
            Int32 res = layers.Add(layer);
            ResizeWorld(layer);
            RectSize = 0.01 * (m_pmax.X - m_pmin.X);
            return res;
        }

        private void ResizeWorld(Layer2D layer)
        {
            layer.GetMinMax(ref m_pmin, ref m_pmax);
        }

        public void Remove(Layer2D layer)
        {
            layers.Remove(layer);
        }

        public void RemoveLayerByPlugin(Object plugin)
        {
            // Walks backwards so that removing an entry does not shift the next unvisited one into
            // the current index. Layers are matched by reference to their data object.
            for (Int32 i = layers.Count - 1; i >= 0; i--)
            {
                Layer2D layer = (Layer2D)layers[i];
                if (layer.GetData() == plugin)
                    layers.Remove(layer);
            }
        }

        public void Clear()
        {
            layers.Clear();
        }

        public void Draw()
        {
            foreach (Layer2D layer in layers)
            {
                layer.Draw();
            }
        }

        public void VerifyUpdate()
        {
            foreach (Layer2D layer in layers)
            {
            }
        }

        /// <summary>
        /// Drops the constructor's bounds and rebuilds the rectangle from the layers alone; with no
        /// layers, min stays at 1E+20 and max at -1E+20.
        /// </summary>
        public void ComputeRegion()
        {
            m_pmin.x = 1E+20;
            m_pmin.y = 1E+20;
            m_pmax.x = -1E+20;
            m_pmax.y = -1E+20;

            foreach (Layer2D layer in layers)
            {
                layer.GetMinMax(ref m_pmin, ref m_pmax);
            }
        }

        public Point2D MaxPoint
        {
            get
            {
                return m_pmax;
            }
        }
        public Point2D MinPoint
        {
            get
            {
                return m_pmin;
            }
        }
    }
}
