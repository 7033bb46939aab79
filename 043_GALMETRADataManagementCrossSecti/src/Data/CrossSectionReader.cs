/*
 * Loads one cross section by reading its polyline from an XML .vcp file next to the section's
 * file. It then fills a CrossSectionData object from database queries with the wells on the
 * section and three interpretations: model, geology and hydrogeology. LoadCrossSection drives
 * everything, and the private helpers rely on it having created m_data first, because they add
 * stations, textures, nodes, edges and polygons to it. For each interpretation, textures are
 * registered before the geometry is built, since polygons look up their texture either by layer id
 * or, for soil-based interpretations, by soil name in the shared m_textures map. Failures to
 * decode texture images are collected during the load and reported once at its end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using GALMETRA.Common;
using GALMETRA.DataManagement.CrossSectionViewer.Properties;
using GALMETRA.DataManagement.CrossSectionViewer.Services;
using GALMETRA.DataManagement.CrossSectionViewer.Views;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.SceneViewerModule.Geometries.Converters.CrossSection;

namespace GALMETRA.DataManagement.CrossSectionViewer.Data
{
    using Resources = GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources;

    /// <summary>
    /// Class to read and parse the Cross Section information to be loaded
    /// </summary>
    public class CrossSectionReader
    {
        /// <summary>
        /// Replaced with a fresh instance on every LoadCrossSection call, so a later load never
        /// merges into the results of an earlier one.
        /// </summary>
        private CrossSectionData m_data;
        /// <summary>
        /// Gets the Cross Section data (Wells,Nodes,Polygons,Edges and Texts)
        /// </summary>
        public CrossSectionData Data => m_data;
        
        /// <summary>
        /// Holds the last deserialized .vcp document; only the vertices of its first line are read.
        /// </summary>
        private VcpFile m_vcp;
        /// <summary>
        /// Soil textures keyed by soil name, filled while the geology and hydrogeology
        /// interpretations are built and read back when their polygons choose a texture from a
        /// layer's Pattern value. For a repeated name the first texture is kept, and the map is not
        /// cleared between loads.
        /// </summary>
        private readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

        private ICrossSectionFile m_crossSectionFile;
        /// <summary>
        /// Directory of the cross section file, computed once in the constructor; the .vcp file is
        /// expected here under the section's Name.
        /// </summary>
        private readonly string m_crossSectionFolder;
        /// <summary>
        /// Names of soils whose image bytes could not be turned into a bitmap during the current
        /// load; cleared at the start of each load.
        /// </summary>
        private readonly List<string> m_errorTextureList = new List<string>();

        // MESSAGES
        /// <summary>
        /// List Field to identify Errors while reading data file
        /// </summary>
        public List<string> DataErrorList { get; private set; }

        /// <summary>
        /// Creates a new instance of the Cross Section Reader for the given cross section file.
        /// </summary>
        /// <param name="crossSection">ICrossSectionFile to be loaded</param>
        public CrossSectionReader(ICrossSectionFile crossSection)
        {
            if (crossSection == null)
            {
                throw new ArgumentNullException( "ICrossSectionFile cannot be null");
            }

            m_crossSectionFile = crossSection;
            m_crossSectionFolder = Path.GetDirectoryName(crossSection.FullPath);
        }

        /// <summary>
        /// Load the CrossSection Data
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public bool LoadCrossSection(out string error)
        {
            // The checks run in a fixed order: an Id of -1 reports a missing section, then a
            // missing folder is reported, then a missing .vcp file, and only the first failing
            // check sets error. If the file deserializes to something other than a VcpFile, the
            // method returns false with an empty error string, while malformed XML surfaces as an
            // exception thrown from Deserialize.
            m_data = new CrossSectionData(m_crossSectionFile);
            
            bool bRetVal = false;
            error = String.Empty;
            // The error list is created once and then kept, so messages accumulate across repeated
            // loads with the same reader.
            if (DataErrorList == null)
            {
                DataErrorList = new List<string>();
            }
            m_errorTextureList.Clear();

            if (this.m_crossSectionFile.Id != -1)
            {
                string crossSectionFolder = this.m_crossSectionFolder;
                if (Directory.Exists(crossSectionFolder))
                {
                    // For example, a section named A1 is read from A1.vcp inside the section's
                    // folder.
                    string vcpFilePath = Path.Combine(crossSectionFolder, this.m_crossSectionFile.Name + ".vcp");
                    if (File.Exists(vcpFilePath))
                    {
                        object crossSectionVcpFile = Deserialize(File.ReadAllText(vcpFilePath), typeof(VcpFile));

                        if (crossSectionVcpFile is VcpFile)
                        {
                            VcpFile vcp = crossSectionVcpFile as VcpFile;

                            this.m_vcp = vcp;

                            // Assumes the .vcp has at least one Line; its vertices become the
                            // section trace in stored order, and any further lines are ignored.
                            foreach (GALMETRA.DataManagement.SceneViewerModule.Geometries.Converters.CrossSection.Vertex vertex in this.m_vcp.Line[0].Vertex)
                            {
                                m_data.CrossSectionLine.Add(new PointF(vertex.X, vertex.Y));
                            }

                            // add the wells to the cross section data
                            PopulateWellsFromDatabase();

                            //Add InterpretationTypes from Database
                            PopulateInterpretationTypeFromDatabase();
                            // Success means the trace, wells and interpretations were all built; a
                            // texture decoding failure does not turn the result false.
                            bRetVal = true;
                        }
                    }
                    else
                    {
                        error = string.Format(Resources.msgErrorCantLoadXSForMissingFile, vcpFilePath);
                    }
                }
                else
                {
                    error = string.Format(Resources.msgErrorCantLoadXSForMissingFiles, crossSectionFolder);
                }
            }
            else
            {
                error = string.Format(Resources.msgErrorCrossSectionNotExist, this.m_crossSectionFile.Name);
            }

            // Each failed texture gets its own warning in the log, but DataErrorList receives a
            // single summary entry per load.
            foreach (string texture in m_errorTextureList)
            {
                Logger.LogWarning(string.Format(Resources.msgErrorConvertBitmap, texture));
            }

            if (m_errorTextureList.Count> 0)
            {
                DataErrorList.Add(m_crossSectionFile.Name + ": " + Resources.ErrorReadingTextures);
            }

            return bRetVal;
        }

        /// <summary>
        /// Deserialize a object for a given object type.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="objType"></param>
        /// <returns></returns>
        public static object Deserialize(string obj, Type objType)
        {
            // Parses the whole string with XmlSerializer for the requested type and returns it as
            // object, so callers must check the type themselves.
            object result = null;
            using (XmlTextReader reader = new XmlTextReader(new StringReader(obj)))
            {
                // With no resolver, external resources referenced by the document, such as DTDs or
                // entities, are not fetched while reading.
                reader.XmlResolver = null;
                XmlSerializer serializer = new XmlSerializer(objType);
                result = serializer.Deserialize(reader);
            }
            return result;
        }

        /// <summary>
        /// Gets the id contour
        /// </summary>
        /// <param name="xsectionId"></param>
        /// <param name="layerId"></param>
        /// <returns></returns>
        private List<int> GetXSectionContourId(int xsectionId, int layerId)
        {
            // Joins the section's layer rows to their contours, where a contour's Shape equals the
            // layer row's Id, and filters by section id and layer number.
            Query query = Query.Select(new Field[]
            {
                KnownFields.XSectionContour.Id,
                KnownFields.XSectionLayer.Id,
            }).Where(new Condition[] {
                Condition.Equal(KnownFields.XSectionLayer.XSection_Id, xsectionId),
                Condition.Equal(KnownFields.XSectionLayer.Layer, layerId),
                Condition.Equal(KnownFields.XSectionLayer.Id, KnownFields.XSectionContour.Shape),
            });

            DataTable xsectionContour = CoreServices.QueryExecuter.ExecuteDataTable(query);

            List<int> idList = new List<int>();
            // Returns an empty list when the result has no "id" column or no rows; rows whose id
            // does not parse as an integer are skipped.
            if (xsectionContour.Columns.Contains("id") && xsectionContour.Rows.Count > 0)
            {
                foreach (DataRow row in xsectionContour.Rows)
                {
                    int idVal;
                    if (Int32.TryParse(row["id"].ToString(), out idVal))
                    {
                        idList.Add(idVal);
                    }
                }
            }

            return idList;

        }

        /// <summary>
        /// Adding InterpretationType from database
        /// </summary>
        private void PopulateInterpretationTypeFromDatabase()
        {
            // Each type is built on its own, but geology and hydrogeology share soil textures
            // through m_textures, so hydrogeology reuses any soil names geology already
            // registered.
            CreateInterpretationTypeFromDatabase(XSectionInterpretationType.ModelInterpretation);
            CreateInterpretationTypeFromDatabase(XSectionInterpretationType.GeologyInterpretation);
            CreateInterpretationTypeFromDatabase(XSectionInterpretationType.HydrogeologyInterpretation);
        }

        /// <summary>
        /// Creates the InterpretationType
        /// </summary>
        /// <param name="interpretationType"></param>
        private void CreateInterpretationTypeFromDatabase(XSectionInterpretationType interpretationType)
        {
            // A type outside the switch yields an empty name, and nothing is created for it.
            string name = GetInterpretationName(interpretationType);

            if (name.Equals(string.Empty))
            {
                return;
            }

            IInterpretation interpretation = null;

            // The model uses the section's layers, giving one solid-colour texture to each layer
            // without a pattern; the other types use every soil item of the project together with
            // its image.
            if (interpretationType == XSectionInterpretationType.ModelInterpretation)
            {
                // A null result skips the model interpretation entirely, including its geometry.
                DataTable layerTable = GetCrossSectionLayer(m_crossSectionFile.Id, (int)interpretationType);
                if (layerTable == null)
                {
                    return;
                }

                interpretation = m_data.AddInterpretation(name);
                foreach (DataRow row in layerTable.Rows)
                {
                    if (!int.TryParse(row["Layer"].ToString(), out int layerId))
                    {
                        continue;
                    }

                    string pattern = row["Pattern"] == DBNull.Value ? null : row["Pattern"].ToString();
                    string layerName = row["Name"] == DBNull.Value ? null : row["Name"].ToString();
                    // Only layers without a pattern get a texture here. It is keyed by layer id so
                    // that CreateInterpretation can find it with GetTextureById(layerId).
                    if (pattern == null || pattern.Equals(string.Empty))
                    {
                        Color color = Color.FromArgb(GetLayerColor(layerId));
                        // Swaps the red and blue bytes and forces full opacity. For example, a
                        // stored 255 (0x0000FF) gives B=255, so the result is opaque red; a
                        // missing colour (0) becomes opaque black.
                        color = Color.FromArgb(255, color.B, color.G, color.R);
                        interpretation.AddTexture(new Texture(layerId, color)
                        {
                            Name = layerName
                        });
                    }
                }
            }
            else
            {
                // Passes the active soil list id; CreateInterpretation checks ListId to choose
                // lookup by soil name over lookup by layer id.
                interpretation = m_data.AddInterpretation(name, CoreServices.Soil.GetActiveSoilListId());
                foreach (DataRow row in CoreServices.Soil.GetProjectSoilItems().Rows)
                {
                    // The id and name are read outside the try block, so only failures in image
                    // conversion fall back to the transparent texture below.
                    int soilId = int.Parse(row["Id"].ToString());
                    string soilName = row["Value"].ToString();
                    Texture texture;
                    try
                    {
                        // Any failure converting the image, including a DBNull value that cannot
                        // be cast to byte[], falls back to a transparent texture and records the
                        // soil name for the end-of-load warning.
                        Bitmap tempBitmap = ImageHelper.BytesToBitmap((byte[])row["Image"]);
                        texture = new Texture(soilId)
                        {
                            Bitmap = tempBitmap,
                            Name = soilName
                        };
                    }
                    catch
                    {
                        texture = new Texture(soilId, Color.Transparent)
                        {
                            Name = soilName
                        };
                        m_errorTextureList.Add(soilName);
                    }

                    interpretation.AddTexture(texture);
                    if (!m_textures.ContainsKey(soilName))
                    {
                        m_textures.Add(soilName, texture);
                    }
                }
            }

            // Geometry is built only after the textures exist, because polygons look their
            // textures up while they are being created.
            CreateInterpretation(interpretationType);
        }

        /// <summary>
        /// Gets the InterpretationType name
        /// </summary>
        /// <param name="interpretationType"></param>
        /// <returns></returns>
        private string GetInterpretationName(XSectionInterpretationType interpretationType)
        {
            string name = string.Empty;
            // Returns an empty string for any value not listed, which makes the caller skip that
            // type.
            switch (interpretationType)
            {
                case XSectionInterpretationType.GeologyInterpretation:
                    name = "Geology";
                    break;
                case XSectionInterpretationType.HydrogeologyInterpretation:
                    name = "Hydrogeology";
                    break;
                case XSectionInterpretationType.ModelInterpretation:
                    name = "Model";
                    break;
            }
            return name;
        }

        /// <summary>
        /// Gets the layer Color
        /// </summary>
        /// <param name="layerId"></param>
        /// <returns></returns>
        private int GetLayerColor(int layerId)
        {
            // Returns 0 unless exactly one layer row of the current project has this id and a
            // non-null Color.
            int color = 0;
            Table table = BaseServices.TemplateService.GetTableByName("layer");
            Query query = Query.SelectAllFrom(table).Where(new Condition[]
            {
                Condition.Equal(table["ID"], layerId),
                Condition.Equal(table["Project"], CoreServices.Project.CurrentProject.Id),
            });
            DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(query);

            if (dt != null && dt.Rows.Count == 1 && dt.Rows[0]["Color"] != DBNull.Value)
            {
                color = int.Parse(dt.Rows[0]["Color"].ToString());
            }

            return color;
        }

        /// <summary>
        /// Gets the layer table
        /// </summary>
        /// <returns></returns>
        private DataTable GetLayerTable()
        {
            // Returns null when no "layer" table template is known; otherwise returns every layer
            // row of the current project.
            Table table = BaseServices.TemplateService.GetTableByName("layer");
            if (table == null)
            {
                return null;
            }

            Query query = Query.SelectAllFrom(table).Where(new Condition[]
            {
                Condition.Equal(table["Project"], CoreServices.Project.CurrentProject.Id),
            });

            return CoreServices.QueryExecuter.ExecuteDataTable(query);
        }

        /// <summary>
        /// Gets the cross section layer
        /// </summary>
        /// <param name="crossSectionId"></param>
        /// <param name="interpretationType"></param>
        /// <returns></returns>
        private DataTable GetCrossSectionLayer(int crossSectionId, int interpretationType)
        {
            // Each row pairs one of the section's layers with its layer definition of the given
            // interpretation type; CreateInterpretation removes repeated layer numbers from these
            // rows.
            Query query = Query.Select(new Field[]
            {
                KnownFields.Layer.Interpretation,
                KnownFields.Layer.Name,
                KnownFields.Layer.Pattern,
                KnownFields.Layer.Color,
                KnownFields.XSectionLayer.Layer,
                KnownFields.Layer.Description
            }).Where(new Condition[]
            {
                Condition.Equal(KnownFields.XSectionLayer.Layer, KnownFields.Layer.Id),
                Condition.Equal(KnownFields.XSectionLayer.XSection_Id, crossSectionId),
                Condition.Equal(KnownFields.Layer.Interpretation, interpretationType)
            });
            return CoreServices.QueryExecuter.ExecuteDataTable(query);
        }
        /// <summary>
        /// Create the Interpretation
        /// </summary>
        /// <param name="interpretationType"></param>
        /// <returns></returns>
        private IInterpretation CreateInterpretation(XSectionInterpretationType interpretationType)
        {
            // For each distinct layer, fetches the layer's contours and then each contour's
            // vertices in ordinal order. It turns them into shared nodes, edges between
            // consecutive nodes and one polygon that carries the layer's texture.
            DataTable dtBaseLayer = GetCrossSectionLayer(m_crossSectionFile.Id, (int)interpretationType);

            string name = GetInterpretationName(interpretationType);

            IInterpretation interpretationData = m_data.AddInterpretation(name);

            if (dtBaseLayer == null)
            {
                return interpretationData;
            }

            // Records layers already processed so that a layer listed in several rows builds its
            // contours only once; the first row's Pattern decides the texture.
            SortedSet<int> layers = new SortedSet<int>();

            foreach(DataRow row in dtBaseLayer.Rows)
            {
                if (!int.TryParse(row["Layer"].ToString(), out var layerId))
                {
                    continue;
                }

                if (layers.Contains(layerId))
                {
                    continue;
                }

                layers.Add(layerId);

                var layerContourList = GetXSectionContourId(m_crossSectionFile.Id, layerId);

                foreach (var contourId in layerContourList)
                {
                    if (contourId == -1)
                    {
                        continue;
                    }

                    DataTable contourVertexTable = GetXSectionContourVertex(contourId);

                    // Contours without vertices produce no polygon.
                    if (contourVertexTable.Rows.Count == 0)
                    {
                        continue;
                    }

                    ITexture texture = null;
                    // With a list id, the layer's Pattern text is looked up as a soil name, and
                    // unknown names fall back to GetTextureById(-1). Without one, the layer id
                    // selects the texture registered in the model branch.
                    if (interpretationData.ListId.HasValue)
                    {
                        if (m_textures.ContainsKey(row["Pattern"].ToString()))
                        {
                            texture = m_textures[row["Pattern"].ToString()];
                        }
                        else
                        {
                            texture = interpretationData.GetTextureById(-1);
                        }
                    }
                    else
                    {
                        texture = interpretationData.GetTextureById(layerId);
                    }

                    // Add node first
                    List<INode> polygonNodes = new List<INode>();

                    foreach (DataRow vertex in contourVertexTable.Rows)
                    {
                        // X is the distance along the section and Y is the elevation Z; a vertex
                        // where either value fails to parse is dropped from the polygon.
                        if (!float.TryParse(vertex["distance"].ToString(), out float nx) ||
                            !float.TryParse(vertex["Z"].ToString(), out float ny))
                        {
                            continue;
                        }

                        INode node = null;

                        // A linear search for an existing node within 1e-05 in both coordinates,
                        // so contours sharing a boundary share node objects; the cost grows with
                        // the number of nodes already present.
                        foreach (INode n in interpretationData.Nodes)
                        {
                            if (Math.Abs(n.X - nx) < 1e-05 && Math.Abs(n.Y - ny) < 1e-05)
                            {
                                node = n;
                                break;
                            }
                        }

                        if (node == null)
                        {
                            node = new Node { X = nx, Y = ny };
                            interpretationData.AddNode(node);
                        }

                        // A reference check drops consecutive repeats. For example, vertices
                        // (0,0), (0,0), (5,1) give nodes A, A, B, which produce one edge A–B
                        // rather than a zero-length edge A–A.
                        if (polygonNodes.Count <= 0 || polygonNodes.Last() != node)
                        {
                            polygonNodes.Add(node);

                            if (polygonNodes.Count > 1)
                            {
                                // Add edges
                                interpretationData.AddEdge(polygonNodes[polygonNodes.Count - 2], polygonNodes[polygonNodes.Count - 1]);
                            }

                        }
                    }

                    // The polygon is added with whatever nodes survived parsing, even if there are
                    // fewer than two.
                    interpretationData.AddPolygon(polygonNodes, texture);
                }
            }

            return interpretationData;
        }

        /// <summary>
        /// Gets the vertices of a cross section contour ordered by ordinal
        /// </summary>
        /// <param name="contourId"></param>
        /// <returns></returns>
        private DataTable GetXSectionContourVertex(int contourId)
        {
            // Ordering by Ordinal keeps polygon nodes in the stored ring order, which the
            // consecutive edges depend on.
            Query query = Query
                .SelectAllFrom(KnownTables.XSectionContourVertex)
                .Where(Condition.Equal(KnownFields.XSectionContourVertex.XSectionContour_Id, contourId))
                .OrderByAscending(KnownFields.XSectionContourVertex.Ordinal);

            return CoreServices.QueryExecuter.ExecuteDataTable(query);
        }

        /// <summary>
        /// Creates the default lithology bitmap
        /// </summary>
        /// <returns></returns>
        private Bitmap CreateDefaultLithologyBitmap()
        {
            // Builds a 32 by 32 bitmap filled with one pale grey-green colour.
            SolidBrush brush = new SolidBrush(Color.FromArgb(0xC0, 0xD0, 0xC0));
            Bitmap bitmapPattern = new Bitmap(32, 32);
            System.Drawing.Graphics graphic = System.Drawing.Graphics.FromImage(bitmapPattern);
            graphic.FillRectangle(brush, 0, 0, 32, 32);
            return bitmapPattern;
        }

        /// <summary>
        /// Populates the Wells from the database
        /// </summary>
        private void PopulateWellsFromDatabase()
        {
            DataTable wells = GetCrossSectionWells(m_crossSectionFile.Id);

            if (wells == null)
            {
                return;
            }

            foreach (DataRow row in wells.Rows)
            {
                // Rows without a "station" column or with a non-integer station are skipped, as
                // are ids for which no station is returned.
                if (row.Table.Columns.Contains("station") && int.TryParse(row["station"].ToString(), out var id))
                {
                    IStation station = BaseServices.Stations.GetStationById(id, true);
                    if (station != null)
                    {
                        m_data.AddStation(station);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Cross sectional wells
        /// </summary>
        /// <param name="crossSectionId"></param>
        /// <returns></returns>
        private DataTable GetCrossSectionWells(int crossSectionId)
        {
            Table t = BaseServices.TemplateService.GetTableByName("xsection_well");
            // Matches the "xsection" field to the section id and runs through
            // CoreServices.Data.General rather than QueryExecuter.
            Query q = Query.SelectAllFrom(t).Where(Condition.Equal(t.GetFieldByName("xsection"), crossSectionId));
            return CoreServices.Data.General.ExecuteDataTable(q);
        }

        /// <summary>
        /// This method converts base64 string to byte array
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private byte[] ConvertFromB64(string data)
        {
            // Decodes text in which each character carries six bits offset by 32: line feeds are
            // removed, and then every four characters become three bytes.
            string deletedLF = DeleteLF(data);

            // After removing '\n' (carriage returns are kept), the length must be a multiple of
            // four, otherwise an exception is thrown.
            if (deletedLF.Length % 4 != 0)
            {
                throw new Exception("Invalid length for b64 string");
            }

            byte[] convertedData = new byte[deletedLF.Length / 4 * 3];

            int j = 0;
            byte[] a2 = new byte[4];

            // Worked example: "!!!!" gives four values of 1 (33-32), which decode to the bytes 4
            // (1<<2), 16 (1<<4) and 65 ((1<<6)|1).
            for (int i = 0; i < deletedLF.Length; i += 4)
            {
                a2[0] = (byte)(Convert.ToByte((deletedLF[i])) - 32);
                a2[1] = (byte)(Convert.ToByte((deletedLF[i + 1])) - 32);
                a2[2] = (byte)(Convert.ToByte((deletedLF[i + 2])) - 32);
                a2[3] = (byte)(Convert.ToByte((deletedLF[i + 3])) - 32);

                // With six-bit values a, b, c, d: the first byte is a's six bits followed by b's
                // top two, the second is b's low four followed by c's top four, and the third is
                // c's low two followed by d. The byte casts drop anything above eight bits.
                int m = (Convert.ToByte(deletedLF[i]) - 32) << 2;
                int n = (Convert.ToByte(deletedLF[i + 1]) - 32) >> 4;
                convertedData[j] = (byte)(m | n);

                int x = (Convert.ToByte(deletedLF[i + 1]) - 32) << 4 & 0xf0;
                int y = (Convert.ToByte(deletedLF[i + 2]) - 32) >> 2;
                convertedData[j + 1] = (byte)(x | y);

                int z = (Convert.ToByte(deletedLF[i + 2]) - 32) << 6;
                int w = Convert.ToByte(deletedLF[i + 3]) - 32;
                convertedData[j + 2] = (byte)(z | w);

                j += 3;
            }

            return convertedData;
        }

        /// <summary>
        /// Copies every character except '\n' into a new string, keeping the original order.
        /// </summary>
        private string DeleteLF(string str)
        {
            StringBuilder strBuilder = new StringBuilder(str.Length);

            foreach (char c in str)
            {
                if (c != '\n')
                {
                    strBuilder.Append(c);
                }
            }
            return strBuilder.ToString();
        }
    }
}
