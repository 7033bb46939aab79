/*
 * Gathers layers and entities from a DXF reader's events and gives each entity a Z provider chosen
 * by its layer name. Layers are expected before entities, because the name-to-provider map is
 * built from the layer list at the first lookup and kept until Clear. When reading completes, any
 * layer named by an entity but never reported is added with default settings, and every entity is
 * switched to its layer's provider. The handle from Attach unsubscribes the entity and layer
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Tools;
using GALMETRA.IO;
using static Tools.DxfReader;

namespace Tools.Readers
{
    public class DxfReaderObserver : IDetachableObserver<IDxfReaderEvents>
    {
        private List<DXF_BASE> m_layers = new List<DXF_BASE>();
        private List<DXF_BASE> m_entities = new List<DXF_BASE>();
        /// <summary>
        /// Built lazily from m_layers on the first lookup, and null means not built yet. Clear
        /// resets it to null so the next lookup rebuilds it.
        /// </summary>
        private Dictionary<string, DxfZProvider> m_zProviders;

        public IDisposable Attach(IDxfReaderEvents processor)
        {
            processor.OnEntityParsed += EntityParsed;
            processor.OnLayersParsed += LayersParsed;
            processor.OnCompleted += OnCompletedEvent;

            return new DisposableAction(() =>
            {
                processor.OnEntityParsed -= EntityParsed;
                processor.OnLayersParsed -= LayersParsed;
            });
        }
        
        /// <summary>
        /// Replaces the layer list rather than appending to it. A map that GetZProvider has already
        /// built is not refreshed here.
        /// </summary>
        private void LayersParsed(object sender, DxfReaderCollectionEventArgs eventArgs)
        {
            m_layers.Clear();
            m_layers.AddRange(eventArgs.Entities);
        }

        private void EntityParsed(object sender, DxfReaderEventArgs eventArgs)
        {
            var d = eventArgs.Entity;

            switch (d.m_tag)
            {
                // Entities with an unknown tag are neither stored nor given a provider.
                case DXF_TAG.DXF_TAG_UNKNOWN:
                    break;
                // A layer-tagged entity is handled as a block: each child gets the provider of its
                // own layer, then the children are stored through Copy.
                case DXF_TAG.DXF_TAG_LAYER:
                    var block = d as DXF_BLOCK;
                    foreach (var e in block.m_entities)
                    {
                        var entityLayerName = e.LayerName;
                        var entityZProvider = GetZProvider(entityLayerName);
                        e.ZProvider = entityZProvider;
                    }
                    // Keeps a child when it is not a line, or when it is a line with a nonzero 2D
                    // length, so zero-length lines are dropped.
                    m_entities.AddRange((from e in block.m_entities.Select(e => new { e, line = e as DXF_LINE }) where !(e.line == null || e.line.Length2D() == 0.0) || e.line == null select e.e.Copy()).ToArray());
                    break;
                default:
                    var layerName = d.LayerName;
                    var zProvider = GetZProvider(layerName);

                    d.ZProvider = zProvider;

                    // A line of zero 2D length is not stored, though it has already been given its
                    // provider.
                    var line = d as DXF_LINE;
                    if (line != null)
                    {
                        if (line.Length2D() == 0.0)
                        {
                            return;
                        }
                        m_entities.Add(d.Copy());
                    }
                    else
                    {
                        m_entities.Add(d.Copy());
                    }
                    break;
            }
        }

        /// <summary>
        /// Looks up the provider for a layer name. The map is built with Add, so two layers with
        /// the same name throw ArgumentException. A name missing from the map gets a fresh fallback
        /// provider that is not cached, with custom Z off and 200 for 2D entities.
        /// </summary>
        private DxfZProvider GetZProvider(string layerName)
        {
            DxfZProvider result;

            if (m_zProviders == null)
            {
                m_zProviders = new Dictionary<string, DxfZProvider>();
                foreach(var layer in m_layers)
                {
                    m_zProviders.Add(layer.LayerName, layer.ZProvider);
                }
            }

            if (!m_zProviders.TryGetValue(layerName, out result))
            {
                result = new DxfZProvider
                {
                    UseCustomZ = () => false,
                    CustomZ = null,
                    ZFor2DEntities = (x, y) => 200,
                };
            }

            return result;
        }

        public List<DXF_BASE> GetLayers()
        {
            return m_layers;
        }

        /// <summary>
        /// The query is evaluated on each enumeration, so it also reflects entities added later.
        /// </summary>
        public IEnumerable<DXF_BASE> GetLayerEntities(string layerName)
        {
            return from e in m_entities where e.LayerName == layerName select e;
        }

        /// <summary>
        /// For each stored entity whose layer was never reported, adds one layer entry with flags
        /// 1, the default DXF colour, a continuous line type and a provider whose Z functions
        /// return 0. Example: an entity on an unreported layer A got the fallback with Z 200 while
        /// parsing. Here layer A is created and the entity is moved to its provider with Z 0. The
        /// lookup by First cannot fail, because a layer of that name has just been ensured.
        /// </summary>
        public void OnCompleted()
        {
            var layerNames = new HashSet<string>(m_layers.Select(l => l.LayerName));

            foreach (var entity in m_entities)
            {
                if (!layerNames.Contains(entity.LayerName))
                {
                    layerNames.Add(entity.LayerName);

                    m_layers.Add(new DXF_LAYER_ENTRY
                    {
                        LayerName = entity.LayerName,
                        m_layer_flags = 1,
                        DxfColor = DXF_LAYER_ENTRY.DxfDefaultColor,
                        WinColor = DxfReader.GetWinColor(DXF_LAYER_ENTRY.DxfDefaultColor),
                        LineType = "CONTINUOUS",
                        ZProvider = new DxfZProvider
                        {
                            CustomZ = (x, y) => 0,
                            UseCustomZ = () => false,
                            ZFor2DEntities = (x, y) => 0,
                        }
                    });
                }

                // Every entity, whether its layer was just added or already known, receives the
                // provider of its own layer.
                entity.ZProvider = m_layers.First(l => l.LayerName == entity.LayerName).ZProvider;
            }
        }

        private void OnCompletedEvent(object sender, EventArgs eventArgs)
        {
            OnCompleted();
        }

        public void OnError(Exception error)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Resetting the map makes the next lookup rebuild it from whatever layers arrive next.
        /// </summary>
        public void Clear()
        {
            m_layers.Clear();
            m_entities.Clear();
            m_zProviders = null;
        }
    }
}
