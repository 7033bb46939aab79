/*
 * Builds a VBH_DATA cross-section model and lookup tables of texture bitmaps, either by
 * deserializing a VBH XML file or by reading a cross section's wells, layers, contours and
 * soil-list images from the project database. The XML path decodes each embedded texture from a
 * 6-bit character encoding into an RGB bitmap, then maps interpretation layers to texture or
 * colour bitmaps. The database path runs through LoadCrossSection. It needs the ICrossSectionFile
 * constructor, a .vcp file beside the cross section, and the service properties set first. It adds
 * wells with their intervals, then the outline and contour polygons, then interpretation types,
 * and last the layer textures, which read the per-layer maximum Z recorded while contours loaded.
 * Texture lookups match short names in the active soil list, with id -1 and a default lithology
 * bitmap for unmatched names; names whose images fail to decode are reported through
 * DataErrorList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using GALMETRA.V3D.Schemas.vbh;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core;
using System.Data.Common;
using GALMETRA.DataManagement.SceneViewerModule.Geometries.Converters.CrossSection;
using Layer = GALMETRA.V3D.Schemas.vbh.Layer;
using GALMETRA.DataManagement.SceneViewerModule.Properties;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries.Converters
{
    /// <summary>
    /// All state lives in the fields below and is filled in place. The VBH_DATA collections are
    /// never cleared, so calling LoadCrossSection again adds a second set of wells, cross-section
    /// data and interpretation types to the same model.
    /// </summary>
    [Obsolete( "Use CoreServices.CrossSection.GetCrossSectionData instead." )]
    public class CrossSectionReader
    {
        /// <summary>
        /// Key column name, used to read shape-file and layer-table rows and to filter the layer
        /// table in GetLayerColor.
        /// </summary>
        private const string ID = "ID";
        /// <summary>
        /// Column in the interpretation shape files that holds the layer id;
        /// CreateInterpretation(string, ...) reads it per row.
        /// </summary>
        private const string LAYER_ID = "LAYER_ID";
        /// <summary>
        /// Shape-file names; each is combined with m_crossSectionFolder before it is read.
        /// </summary>
        private const string MODELSHPFILE = "model.shp";
        private const string GEOLOGYSHPFILE = "geology.shp";
        private const string HYDROGEOLOGYSHPFILE = "hydrogeology.shp";
        private const string WELLSHPFILE = "well.shp";
        private const string INTEVALSHPFILE = "inteval.shp";
        /// <summary>
        /// Model being built. The ICrossSectionFile constructor starts it empty; the file-name
        /// constructor deserializes it, and it stays null if deserialization throws.
        /// </summary>
        private VBH_DATA m_vbh;
        /// <summary>
        /// Set by LoadCrossSection before the populate steps run. Only the vertices of its first
        /// Line are read, to form the cross-section outline.
        /// </summary>
        private VcpFile m_vcp;
        /// <summary>
        /// Set only by the ICrossSectionFile constructor. LoadCrossSection reads its Id, Name and
        /// folder, so the file-name constructor leaves nothing for that method to work with.
        /// </summary>
        private ICrossSectionFile m_crossSectionFile;

        /// <summary>
        /// Bitmaps keyed by soil-list texture id as a string, with "-1" for the default lithology.
        /// The XML path also keys them by VBH texture id, by interpretation layer id and by
        /// "$Unknown$". In each case the first entry for a key is kept.
        /// </summary>
        private Dictionary<string, System.Drawing.Bitmap> m_textures = new Dictionary<string, System.Drawing.Bitmap>();
        /// <summary>
        /// Bitmaps keyed by interval short name, with unmatched patterns sharing the
        /// "DEFAULTLITHOLOGY" entry; filled only from well intervals.
        /// </summary>
        private Dictionary<string, System.Drawing.Bitmap> m_stationTextures = new Dictionary<string, System.Drawing.Bitmap>();
        /// <summary>
        /// Elevation per key: the top of the first interval or the layer maximum Z for a texture
        /// id, or the negated ModelOrder for a layer that has no pattern. Texture ids and layer ids
        /// share this one dictionary.
        /// </summary>
        private Dictionary<string, double> m_texturesWithElevation = new Dictionary<string, double>();
        /// <summary>
        /// Top elevation of the first interval that introduced each station texture name.
        /// </summary>
        private Dictionary<string, double> m_stationTexturesFrom = new Dictionary<string, double>();
        /// <summary>
        /// Highest contour Z per layer id, filled by CreateInterpretation(InterpretationType, ...)
        /// and read later by PopulateTexturesFromLayerTable.
        /// </summary>
        private Dictionary<string, double> m_textureLayerIdToMaxZ = new Dictionary<string, double>();

        /// <summary>
        /// Directory part of the cross section's FullPath; the .vcp and shape files are looked up
        /// here.
        /// </summary>
        private readonly string m_crossSectionFolder;

        /// <summary>
        /// Created lazily by Explorer3DObjectConverter; do not read this field directly.
        /// </summary>
        private SceneObjectConverter m_explorer3DObjectConverter;
        private ITemplateService m_templateService;
        private IDataAccessService m_dataAccessService;
        private IShellService m_shellService;
        private IWellProfileService m_wellProfileService;
        private IProjectService m_projectService;
        private IStationService m_stationService;
        /// <summary>
        /// Fallback bitmap from GetTexture. It is assigned only at the end of MakeTextures, so on
        /// the database path it stays null.
        /// </summary>
        private System.Drawing.Bitmap m_unknownTexture;
        /// <summary>
        /// Distinct pattern names whose images failed to decode during the current load; cleared at
        /// the start of each LoadCrossSection.
        /// </summary>
        private List<string> m_errorTextureList = new List<string>();

        #region Constructor

        /// <summary>
        /// Stores the file and its folder and starts an empty model. No texture or database work
        /// happens until LoadCrossSection.
        /// </summary>
        public CrossSectionReader(ICrossSectionFile crossSection)
        {
            if (crossSection == null)
            {
                throw new ArgumentNullException("ICrossSectionFile cannot be null");
            }

            m_crossSectionFile = crossSection;
            // The .vcp and shape-file lookups depend on this folder, so FullPath must include a
            // directory.
            m_crossSectionFolder = Path.GetDirectoryName(crossSection.FullPath);
            m_vbh = new VBH_DATA();
        }

        /// <summary>
        /// Creates a new CrossSectionReader.
        /// </summary>
        /// <param name="fileName"></param>
        public CrossSectionReader(string fileName)
        {
            // The serializer is built before the try block, so only reading, deserializing and
            // MakeTextures failures are caught below.
            XmlSerializer xs = new XmlSerializer(typeof(VBH_DATA));
            try
            {
                
                using (StreamReader sr = new StreamReader(fileName))
                {
                    // The whole file is read into memory and deserialized from the string.
                    using (StringReader stringReader = new StringReader(sr.ReadToEnd()))
                    {
                        m_vbh = (VBH_DATA)xs.Deserialize(stringReader);
                    }
                    // Runs only after a successful deserialize. If it throws partway, m_vbh stays
                    // set but the texture dictionaries are only partly filled.
                    MakeTextures();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so construction always completes; callers
                // must check VBH for null after a failed deserialize.
                GALMETRA.Common.Logger.LogException(ex, string.Format("ERROR => Unable to Deserialize (CrossSectionReader) file '{0}'", fileName));
            }
        }
        #endregion
        #region general Implimenation

        /// <summary>
        /// Built on first access, copying four of the services at that moment. Services assigned
        /// after the first use are not seen by the converter, so set them before LoadCrossSection.
        /// </summary>
        private SceneObjectConverter Explorer3DObjectConverter
        {
            get
            {
                if (m_explorer3DObjectConverter == null)
                {
                    m_explorer3DObjectConverter = new SceneObjectConverter();
                    m_explorer3DObjectConverter.WellProfilesService = this.WellProfilesService;
                    m_explorer3DObjectConverter.DataAccessService = this.DataAccessService;
                    m_explorer3DObjectConverter.TemplateService = this.TemplateService;
                    m_explorer3DObjectConverter.ProjectService = this.ProjectService;
                }
                return m_explorer3DObjectConverter;
            }
        }

        /// <summary>
        /// gets and set the tommplate service object
        /// </summary>
        public ITemplateService TemplateService
        {
            get { return m_templateService; }
            set { m_templateService = value; }
        }

        /// <summary>
        /// gets and set the data access service object
        /// </summary>
        public IDataAccessService DataAccessService
        {
            get { return m_dataAccessService; }
            set { m_dataAccessService = value; }
        }

        /// <summary>
        /// gets and set the shell service object
        /// </summary>
        public IShellService ShellService
        {
            get { return m_shellService; }
            set { m_shellService = value; }
        }

        /// <summary>
        /// gets and set the well profile service object
        /// </summary>
        public IWellProfileService WellProfilesService
        {
            get { return m_wellProfileService; }
            set { m_wellProfileService = value; }
        }

        /// <summary>
        /// gets and set the project service object
        /// </summary>
        public IProjectService ProjectService
        {
            // Must be set before LoadCrossSection. GetLayerTable and GetLayerColor read
            // m_projectService.CurrentProject.Id directly.
            get { return m_projectService; }
            set { m_projectService = value; }
        }

        /// <summary>
        /// gets and set the station service object
        /// </summary>
        public IStationService StationService
        {
            get { return m_stationService; }
            set { m_stationService = value; }
        }

        #endregion
        #region Properties

        /// <summary>
        /// get the texture from the stratigraphy dose not need station
        /// </summary>
        public Dictionary<string, System.Drawing.Bitmap> Textures
        {
            get
            {
                // Returns the live dictionary, not a copy, so changes made by callers are seen by
                // later lookups such as GetTexture.
                return m_textures;
            }
        }

        /// <summary>
        /// gets the station texture dictionary
        /// </summary>
        public Dictionary<string, System.Drawing.Bitmap> StationTextures
        {
            get
            {
                return m_stationTextures;
            }
        }

        /// <summary>
        /// gets the elevation which back ground color of that part from
        /// </summary>
        public Dictionary<string, double> TexturesFrom
        {
            get
            {
                // Exposes m_texturesWithElevation, keyed as described on that field.
                return m_texturesWithElevation;
            }
        }

        /// <summary>
        /// gets the dictionary string and elevation for the station
        /// </summary>
        public Dictionary<string, double> StationTexturesFrom
        {
            get
            {
                return m_stationTexturesFrom;
            }
        }

        /// <summary>
        /// gets the vbh file
        /// </summary>
        public VBH_DATA VBH
        {
            get { return m_vbh; }
        }

        /// <summary>
        /// gets the error list which missing texture
        /// </summary>
        public List<string> DataErrorList
        {
            // Null until the first LoadCrossSection. Each load appends to it and never clears it,
            // so messages from earlier loads remain.
            get;
            private set;
        }

        #endregion
        /// <summary>
        /// Loads cross section from the database.
        /// </summary>
        /// <returns>True if cross section file is loaded.</returns>
        public bool LoadCrossSection( out string error )
        {
            // Stays false unless the .vcp deserializes to a VcpFile. If the file exists but does
            // not deserialize to that type, false is returned with error still empty.
            bool success = false;
            error = string.Empty;

            // Created here once; the same list collects messages across calls.
            if (DataErrorList == null)
            {
                DataErrorList = new List<string>();
            }

            // clean for new one
            m_errorTextureList.Clear();

            // An Id of -1 marks a cross section that does not exist in the database.
            if (m_crossSectionFile.Id != -1)
            {              
                string fileFolder = m_crossSectionFolder;
                if (Directory.Exists(fileFolder))
                {

                    // The .vcp file is expected beside the cross section, named after it.
                    string vcpFile = Path.Combine(fileFolder, m_crossSectionFile.Name + ".vcp");

                    if (File.Exists(vcpFile))
                    {
                        // The result is type-checked rather than cast, so a wrong document type
                        // ends the load quietly instead of throwing.
                        object vcpInstance = SceneViewerPresenter.Deserialize(File.ReadAllText(vcpFile), typeof(VcpFile));

                        if (vcpInstance is VcpFile)
                        {
                            VcpFile vcpFileInstance = vcpInstance as VcpFile;

                            // Must be assigned before PopulateCrossSectionDataFromDatabase, which
                            // reads its first line for the outline points.
                            m_vcp = vcpFileInstance;
                            // convert layers of the ea to vbh
                            PopulateWellsFromDatabase();
                            // Fills m_textureLayerIdToMaxZ while loading contours.
                            // PopulateTexturesFromLayerTable below reads that map, so this call
                            // must come first or every layer elevation falls back to 0.
                            PopulateCrossSectionDataFromDatabase();
                            PopulateInterpretationTypeFromDatabase();
                            // Runs last because it needs the per-layer maximum Z gathered above.
                            PopulateTexturesFromLayerTable();
                            success = true;
                        }
                    }
                    else
                    {
                        error = string.Format(Resources.msgErrorCantLoadXSForMissingFile, vcpFile);
                    }
                }
                else
                {
                    error = string.Format(Resources.msgErrorCantLoadXSForMissingFiles, fileFolder);
                }
            }
            else
            {
                error = string.Format(Resources.msgErrorCrossSectionNotExist, m_crossSectionFile.Name);
            }

            // Runs whether or not the load succeeded, adding one formatted message per distinct
            // failed pattern name.
            foreach (var item in m_errorTextureList)
            {
                DataErrorList.Add(string.Format(Resources.msgErrorConvertBitmap, item));
            }

            return success;
        }

        #region Contour methods

        private List<int> GetXSectionContourId(int xsectionId, int layerId)
        {
            // Finds the contour ids of one layer in one cross section through an outer join from
            // contour shape to cross-section layer.
            Query select = Query.Select(KnownFields.XSectionContour.Id)
                .OuterJoin(KnownFields.XSectionContour.Shape, KnownFields.XSectionLayer.Id)
                .Where(
                    Condition.Equal(KnownFields.XSectionLayer.XSection_Id, xsectionId),
                    Condition.Equal(KnownFields.XSectionLayer.Layer, layerId),
                    Condition.Equal(KnownFields.XSectionLayer.Id, KnownFields.XSectionLayer.Id)
                    );
            System.Data.DataTable dt = CoreServices.QueryExecuter.ExecuteDataTable(select);
            List<int> contourIds = new List<int>();
            // Returns an empty list when the result has no id column or no rows; ids that fail to
            // parse are skipped.
            if (dt.Columns.Contains("id") && dt.Rows.Count>0)
            {
                foreach (DataRow item in dt.Rows)
                {
                    int contourId;
                    if (int.TryParse(item["id"].ToString(), out contourId))
                    {
                        contourIds.Add(contourId);
                    }
                }
            }
            return contourIds;
        }
        #endregion

        #region Texture Methods

        /// <summary>
        /// Get texture from the layer table
        /// </summary>
        private void PopulateTexturesFromLayerTable()
        {
            // Null when the template has no layer table; in that case no layer textures are added.
            DataTable dt = GetLayerTable();
            if (dt == null)
            {
                return;
            }

            foreach (DataRow dr in dt.Rows)
            {
                // A row with a pattern becomes a texture keyed by its soil-list id; a row without
                // one only records an elevation keyed by its own layer id.
                if (dr["Pattern"] != DBNull.Value)
                {
                    // get the texture(image) name
                    string textLit = dr["Pattern"].ToString();

                    Tuple<int, byte[]> texture = FindTextureByName(textLit);
                    string layerId = dr[ID].ToString();
                    // Stays 0 when the layer had no contours loaded. It becomes double.MinValue
                    // when the layer was loaded but no contour vertex parsed.
                    double maxZValue = 0.0;

                    // texture layer id max value from the contour vertex
                    if (m_textureLayerIdToMaxZ.Keys.Contains(layerId))
                    {
                        maxZValue = m_textureLayerIdToMaxZ[layerId];
                    }


                    // check the texture is in the list
                    if (!AddTexture(texture, maxZValue))
                    {
                        // Each failing pattern is recorded once by name and turned into a
                        // DataErrorList message at the end of LoadCrossSection.
                        if (!m_errorTextureList.Contains(textLit))
                        {
                            m_errorTextureList.Add(textLit);
                        }
                    }
                }
                else
                {
                    // ModelOrder must hold a number, or double.Parse throws. Its value is negated,
                    // so ModelOrder 3 is stored as -3 under the layer id, and the first row for a
                    // layer wins.
                    double elevation = double.Parse(dr["ModelOrder"].ToString());
                    string layerId = dr[ID].ToString();

                    if (!m_texturesWithElevation.Keys.Contains(layerId.ToString()))
                    {
                        m_texturesWithElevation.Add(layerId.ToString(), elevation * -1);
                    }
                }
            }
        }

        /// <summary>
        /// Registers a soil-list texture in two places: as a Texture record in the VBH model and as
        /// a bitmap in m_textures. Returns false if either decode attempt fell back to the default
        /// bitmap.
        /// </summary>
        private bool AddTexture(Tuple<int, byte[]> texture, double elevation)
        {
            bool lithologyImageConverted = true;

            //check image bytes in not null and the texture is not in the vbh texture file
            if (texture.Item2 != null && !DoesTextureExists(texture.Item1))
            {
                // This block runs only when bytes exist and the model has no texture with this id.
                // For id -1, FindTextureByName supplies default-bitmap bytes, so the record is
                // built here but not added below.
                System.Drawing.Bitmap bitmap = null;
                try
                {
                    bitmap = System.Drawing.ImageHelper.BytesToBitmap( texture.Item2 );
                }
                catch (Exception ex)
                {
                    Common.Logger.LogException(ex, "Failed to convert image when retrieving texture from database for item '" + texture.Item1.ToString() + "'");
                    bitmap = SceneObjectConverter.CreateDefaultLithologyBitmap();
                    lithologyImageConverted = false;
                }

                Texture texture2 = new Texture();
                texture2.Id = texture.Item1.ToString();
                // Size takes the bitmap height; width and height are also kept as strings in
                // Texture_Data.
                texture2.Size = bitmap.Height;
                texture2.Texture_Data = new Texture_Data();
                texture2.Texture_Data.Height = bitmap.Height.ToString();
                texture2.Texture_Data.Width = bitmap.Width.ToString();

                if (texture.Item2 != null)
                {
                    // Raw image bytes are stored as lowercase hex, two characters per byte.
                    texture2.Texture_Data.MixedValue = ByteArrayToString(texture.Item2);
                }

                // is the default one
                if (texture.Item1 != -1)
                {
                    // Id -1 is never written to the model, so DoesTextureExists never finds it and
                    // this block runs again for every unmatched name.
                    m_vbh.Textures.Add(texture2);
                }
                
            }

            // the the layer is in dictionary 
            if (!m_textures.Keys.Contains(texture.Item1.ToString()))
            {
                // The default entry gets the elevation of the first caller; later calls for -1
                // skip this block because the key is already present.
                if (texture.Item1 == -1)// favor fault the the stratigraphy is empty
                { 
                    // Add empty for the default 
                    m_textures.Add(texture.Item1.ToString(), SceneObjectConverter.CreateDefaultLithologyBitmap());
                    m_texturesWithElevation.Add(texture.Item1.ToString(), elevation);
                }
                else
                {
                    // The bytes are decoded again for the dictionary. The bitmap built above is
                    // used only for the record's dimensions.
                    System.Drawing.Bitmap bitmap = null;
                    try
                    {
                        bitmap = System.Drawing.ImageHelper.BytesToBitmap( texture.Item2 );
                    }
                    catch (Exception ex)
                    {
                        Common.Logger.LogException(ex, "Failed to convert image when retrieving texture from database for item '" + texture.Item1.ToString() + "'");
                        bitmap = SceneObjectConverter.CreateDefaultLithologyBitmap();
                        lithologyImageConverted = false;
                    }

                    m_textures.Add(texture.Item1.ToString(), bitmap);

                    // The elevation is added only if the key is absent, so an earlier value under
                    // the same key, such as one from a layer-table row, is kept.
                    if (!m_texturesWithElevation.ContainsKey(texture.Item1.ToString()))
                    {
                        m_texturesWithElevation.Add(texture.Item1.ToString(), elevation);
                    }
                }
            }

            return lithologyImageConverted;
        }

        /// <summary>
        /// Adds a station texture based on the name.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="texture"></param>
        private bool AddStationTexture(string name, byte[] texture, double from)
        {
            // Keyed by interval short name. A name already present returns true without decoding,
            // so the first bytes and elevation for a name win.
            bool lithologyImageConverted = true;

            // texture for that station  is in dictionary 
            if (m_stationTextures.Keys.Contains(name))
            {
                return lithologyImageConverted; 
            }
            // Blank names and the default name use the default bitmap without decoding the bytes.
            if (string.IsNullOrWhiteSpace(name) || name.Equals("DEFAULTLITHOLOGY", StringComparison.InvariantCultureIgnoreCase))
            {
                    // Add empty for the default 
                    m_stationTextures.Add(name, SceneObjectConverter.CreateDefaultLithologyBitmap());
                    m_stationTexturesFrom.Add(name, from);
            }
            else
            {
                System.Drawing.Bitmap bitmap = null;
                try
                {
                    bitmap = System.Drawing.ImageHelper.BytesToBitmap(texture);
                }
                catch
                {
                    // Any decode failure is swallowed without logging and replaced by the default
                    // bitmap.
                    bitmap = SceneObjectConverter.CreateDefaultLithologyBitmap();
                    lithologyImageConverted = false;
                }
                m_stationTextures.Add(name, bitmap);
                m_stationTexturesFrom.Add(name, from);
            }
            return lithologyImageConverted;
        }

        /// <summary>
        /// Checks to see if the texture id has already been added.
        /// </summary>
        /// <param name="textureId"></param>
        /// <returns></returns>
        private bool DoesTextureExists(int textureId)
        {
            // Every texture id in the model must parse as an int, or int.Parse throws. The scan
            // continues past a match.
            bool exists = false;

            foreach (Texture texture in m_vbh.Textures.Texture)
            {
                if (int.Parse(texture.Id) == textureId)
                {
                    exists = true;
                }
            }

            return exists;
        }

        /// <summary>
        /// Returns a string which represents a hexidecimal value of the byte array in a string.
        /// </summary>
        /// <param name="ba"></param>
        /// <returns></returns>
        private string ByteArrayToString(byte[] ba)
        {
            // For example, bytes 0x0A and 0xFF produce "0aff".
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        #endregion
        #region InterpretationType Methods

        private void PopulateInterpretationTypeFromDatabase()
        {
            // Adds one Interpretation_Type per kind, in the order Geology, Hydrogeology, Model,
            // even when a kind has no layers.
            Interpretation_Type geologyInterpretationType = CreateInterpretationTypeFromDatabase(InterpretationType.Geology);
            m_vbh.Interpretation_Types.Add(geologyInterpretationType);

            Interpretation_Type hydrogeologyInterpretationType = CreateInterpretationTypeFromDatabase(InterpretationType.Hydrogeology);
            m_vbh.Interpretation_Types.Add(hydrogeologyInterpretationType);

            Interpretation_Type modelInterpretationType = CreateInterpretationTypeFromDatabase(InterpretationType.Model);
            m_vbh.Interpretation_Types.Add(modelInterpretationType);
        }

        private Interpretation_Type CreateInterpretationTypeFromDatabase(InterpretationType interpretationType)
        {
            Interpretation_Type interpretationTypeVbh = new Interpretation_Type();

            // An enum value with no name yields an empty Interpretation_Type with no Id and no
            // layers.
            string interpretationName = GetInterpretationName(interpretationType);
            if (!interpretationName.Equals(string.Empty))
            {
                interpretationTypeVbh.Id = interpretationName;
                interpretationTypeVbh.Name = interpretationName;

                // The join can return a layer more than once, so rows are de-duplicated below.
                DataTable dt = GetCrossSectionLayer(m_crossSectionFile.Id, (int)interpretationType);

                if (dt == null)
                {
                    return interpretationTypeVbh;
                }

                foreach (DataRow dataRow in dt.Rows)
                {
                    int layerId;

                    // first time open crossSectionFile
                    if (int.TryParse(dataRow["Layer"].ToString(), out layerId) && !DoesInterpretationLayerExist(interpretationTypeVbh, layerId))
                    {
                        // Rows whose Layer value fails to parse, and layers already added to this
                        // type, are skipped, so each layer id appears once per interpretation
                        // type.
                        Interpretation_Layer interpretationLayer = new Interpretation_Layer();
                        interpretationLayer.Id = layerId.ToString();

                        string pattern = dataRow["Pattern"] == DBNull.Value ? null : dataRow["Pattern"].ToString();

                        interpretationLayer.Short_Name = dataRow["Name"].ToString();
                        // "0" stays when a pattern is present; otherwise it is replaced by the
                        // layer-table colour below.
                        interpretationLayer.Color = "0";

                        if (pattern == null || pattern.Equals(string.Empty))
                        {
                            // The colour comes from the layer table only when the row has no
                            // pattern; it is 0 unless exactly one matching layer row has a colour.
                            int layerColor = GetLayerColor(layerId);
                            interpretationLayer.Color = layerColor.ToString();

                            interpretationLayer.Description = dataRow["Description"] != DBNull.Value ? dataRow["Description"].ToString() : string.Empty;
                        }
                        else
                        {
                            interpretationLayer.Description = pattern;

                            // Each lookup re-reads the active soil list. An unmatched pattern
                            // yields "-1" as Texture_Id, which is the id of the default texture.
                            int textureId = FindTextureByName(pattern).Item1;
                            if (textureId != -1)
                            {
                                interpretationLayer.Texture_Id = textureId.ToString();
                            }
                            else
                            {
                                interpretationLayer.Texture_Id = "-1";
                            }
                        }
                        interpretationTypeVbh.Interpretation_Layer.Add(interpretationLayer);
                    }
                }
            }

            return interpretationTypeVbh;
        }

        /// <summary>
        /// help to avoid duplicate triangles
        /// </summary>
        /// <param name="interpretationType"></param>
        /// <param name="layerId"></param>
        /// <returns></returns>
        private bool DoesInterpretationLayerExist(Interpretation_Type interpretationType, int layerId)
        {
            // A linear scan; existing layer ids that are not numeric are ignored rather than
            // raising an error.
            bool exists = false;
            foreach (var item in interpretationType.Interpretation_Layer)
            {
                int id;
                if (int.TryParse(item.Id, out id))
                {
                    if (id == layerId)
                    {
                        exists = true;
                    }
                }
            }

            return exists;
        }

        private string GetInterpretationName(GALMETRA.DataManagement.Core.CrossSections.InterpretationType interpretationType)
        {
            // These names are also used as the Interpretation_Type values on the shape-file path.
            string type = string.Empty;

            switch (interpretationType)
            {
                case GALMETRA.DataManagement.Core.CrossSections.InterpretationType.Geology:
                    type = "Geology";
                    break;
                case GALMETRA.DataManagement.Core.CrossSections.InterpretationType.Hydrogeology:
                    type = "Hydrogeology";
                    break;
                case GALMETRA.DataManagement.Core.CrossSections.InterpretationType.Model:
                    type = "Model";
                    break;
            }

            return type;
        }

        private void PopulateCrossSectionData()
        {
            // Builds a cross section from the shape files in the cross-section folder rather than
            // from the database.
            string wellShapeFile = Path.Combine(m_crossSectionFolder, WELLSHPFILE);
            DataTable dtWell = ReadShapeFile(wellShapeFile);
            Cross_Section crossSection = new GALMETRA.V3D.Schemas.vbh.Cross_Section();

            if (dtWell.Columns.Contains(ID))
            {
                foreach (DataRow item in dtWell.Rows)
                {
                    int id;
                    if (int.TryParse(item[ID].ToString(), out id))
                    {
                        // The name is set only when at least one well row has a numeric ID, so a
                        // section with no wells keeps a default name.
                        crossSection.Name = m_crossSectionFile.Name;
                        Cross_Section_Well well = new Cross_Section_Well();
                        well.Well_Id = id.ToString();
                        crossSection.Cross_Section_Wells.Add(well);
                    }
                }
            }

            //it should have only one multi polygon in the VWC
            if (m_vcp.Line.Count >= 1)
            {
                // Only the first line's vertices are used for the outline; any further lines are
                // ignored.
                foreach (var item in m_vcp.Line[0].Vertex)
                {
                    Point p = new Point();
                    p.X = item.X;
                    p.Y = item.Y;
                    crossSection.Points.Add(p);
                }
            }


            // On this path interpretations are added in the order Model, Geology, Hydrogeology.
            Interpretation model = CreateInterpretation(MODELSHPFILE, "Model", crossSection.Points);
            crossSection.Interpretations.Add(model);
            Interpretation geology = CreateInterpretation(GEOLOGYSHPFILE, "Geology", crossSection.Points);
            crossSection.Interpretations.Add(geology);
            Interpretation hydrogeology = CreateInterpretation(HYDROGEOLOGYSHPFILE, "Hydrogeology", crossSection.Points);
            crossSection.Interpretations.Add(hydrogeology);

            m_vbh.Cross_Section_Data.Add(crossSection);
        }

        private void PopulateCrossSectionDataFromDatabase()
        {
            // Wells come from the cross-section well table, where the station column holds the
            // well id.
            DataTable crossSectionWells = GetCrossSectionWells(m_crossSectionFile.Id);

            Cross_Section crossSection = new GALMETRA.V3D.Schemas.vbh.Cross_Section();

            // A null result or a result without a station column leaves the section with no wells
            // and no name.
            if (crossSectionWells != null && crossSectionWells.Columns.Contains("station"))
            {
                foreach (DataRow item in crossSectionWells.Rows)
                {
                    int id;
                    if (int.TryParse(item["station"].ToString(), out id))
                    {
                        crossSection.Name = m_crossSectionFile.Name;
                        Cross_Section_Well well = new Cross_Section_Well();
                        well.Well_Id = id.ToString();
                        crossSection.Cross_Section_Wells.Add(well);
                    }
                }
            }

            //it should have only one multi polygon in the VWC
            if (m_vcp.Line.Count >= 1)
            {
                // Copies the X and Y of each vertex of the first line as the outline, as on the
                // shape-file path.
                foreach (var item in m_vcp.Line[0].Vertex)
                {
                    Point p = new Point();
                    p.X = item.X;
                    p.Y = item.Y;
                    crossSection.Points.Add(p);
                }
            }

            // Added in the order Geology, Hydrogeology, Model. These calls also record each
            // layer's maximum Z, and the first interpretation to load a layer id keeps its value.
            Interpretation geology = CreateInterpretation(InterpretationType.Geology, crossSection.Points);
            crossSection.Interpretations.Add(geology);
            Interpretation hydrogeology = CreateInterpretation(InterpretationType.Hydrogeology, crossSection.Points);
            crossSection.Interpretations.Add(hydrogeology);
            Interpretation model = CreateInterpretation(InterpretationType.Model, crossSection.Points);
            crossSection.Interpretations.Add(model);

            m_vbh.Cross_Section_Data.Add(crossSection);
        }

        /// <summary>
        /// the method to search the texture by the sort name
        /// </summary>
        /// <param name="shortName">Short Name in Soil/Well List</param>
        /// <returns>the key in texture list</returns>
        private Tuple<int, byte[]> FindTextureByName(string shortName)
        {
            // Scans the whole active soil list. The tuple holds the matching item's Id and image
            // bytes, or -1 with default-bitmap bytes when nothing matches.
            int key = -1;
            DataTable dt = BaseServices.Lists.GetActiveSoilListItems();
            byte[] image = null;

            //  get the key of the key in the texture list
            foreach (DataRow dr in dt.Rows)
            {
                // The comparison trims the list value and ignores case under the current culture.
                // There is no break, so when several items match, the last one wins.
                if (dr["Value"].ToString().Trim().Equals(shortName, StringComparison.CurrentCultureIgnoreCase))
                {
                    key =int.Parse(dr["Id"].ToString());
                    // A matched item whose Image is DBNull gives null bytes.
                    image = dr["Image"] as byte[]; 
                }
            }

            if (key == -1)
            {
                // Unmatched names get bytes of the default lithology bitmap. This creates the lazy
                // converter if it does not exist yet.
                image = Explorer3DObjectConverter.ConvertBitMapToByteArray(SceneObjectConverter.CreateDefaultLithologyBitmap());
            }

            return new Tuple<int, byte[]>(key,image);
        }

        /// <summary>
        /// Gets the layer color to be used in the texture bitmap.
        /// </summary>
        /// <param name="layerId"></param>
        /// <returns></returns>
        private int GetLayerColor(int layerId)
        {
            // Returns 0 unless exactly one layer row matches both the id and the current project.
            int color = 0;

            Table layerTable = BaseServices.TemplateService.GetTableByName("layer");
            Query query = Query.SelectAllFrom(layerTable).
                Where(Condition.Equal(layerTable[ID], layerId),
                Condition.Equal(layerTable["Project"], m_projectService.CurrentProject.Id));

            DataTable layer = CoreServices.QueryExecuter.ExecuteDataTable(query);

            if (layer != null && layer.Rows.Count == 1)
            {
                if (layer.Rows[0]["Color"] != DBNull.Value)
                {
                    // The stored colour must be an integer string, or int.Parse throws.
                    color = int.Parse(layer.Rows[0]["Color"].ToString());
                }
            }

            return color;
        }

        #endregion

        #region database methods

        private DataTable GetLayerTable()
        {
            // Returns null when the template has no layer table; otherwise returns every layer of
            // the current project.
            Table layerTable = BaseServices.TemplateService.GetTableByName("layer");
            if (layerTable == null)
            {
                return null;
            }
            Query query = Query.SelectAllFrom(layerTable).
                Where(Condition.Equal(layerTable["Project"], m_projectService.CurrentProject.Id));

            return CoreServices.QueryExecuter.ExecuteDataTable(query);
        }

        private DataTable GetCrossSectionLayer(int crossSectionId, int interpretationType)
        {
            // Layer rows joined to cross-section layers, filtered by cross section and by
            // interpretation type as its integer value.
            var query =
              Query.SelectAllFrom(KnownTables.Layer)
                     .Select(KnownFields.XSectionLayer.Layer)
                 .OuterJoin(KnownFields.Layer.Id, KnownFields.XSectionLayer.Layer)
                 .Where(
                 Condition.Equal(KnownFields.XSectionLayer.XSection_Id, crossSectionId),
                 Condition.Equal(KnownFields.Layer.Interpretation, interpretationType)
                 );

            return CoreServices.QueryExecuter.ExecuteDataTable(query);
        }

        private Interpretation CreateInterpretation(string shapeFile,string interpretationType,Points refPoints)
        {
            // Shape-file variant. The shape file supplies only layer ids and names; contours and
            // vertices still come from the database.
            string interpretationClass = Path.Combine(m_crossSectionFolder, shapeFile);

            // GetShapeFileInstance returns null for a non-.shp path. The constants used with this
            // method all end in .shp.
            DataTable layerTable = GetShapeFileInstance(interpretationClass).ReadAllData();
            Interpretation interpretation = new Interpretation();
            interpretation.Interpretation_Type = interpretationType;

            foreach (DataRow drLayer in layerTable.Rows)
            {
                // creates the layer table of Vbh from the shape file
                int layerId;
                if (int.TryParse(drLayer[LAYER_ID].ToString(), out layerId))
                {
                    // Every contour of the layer in this cross section is fetched; an id of -1 is
                    // skipped below.
                    List<int> contourIds =  GetXSectionContourId(this.m_crossSectionFile.Id, layerId);

                    foreach (int contourId in contourIds)
                    {
                        if (contourId != -1)
                        { 
                            // reads the contour vertices from the database
                            DataTable contourVertexTable = GetXSectionContourVertex(contourId);

                            // Check that contour vertex table is not empty
                            if (contourVertexTable.Rows.Count != 0)
                            {
                                // A new Layer is built per contour, so a layer with three contours
                                // gives three Layer entries that share a Layer_Id.
                                Layer layerVbh = new Layer();
                                layerVbh.Layer_Id = layerId.ToString();
                                layerVbh.Short_Name = drLayer["name"].ToString();

                                //deal with the contour vertex which returns distancd and Z
                                Polygon newPolygon = new Polygon();
                                foreach(DataRow drContourVertex in contourVertexTable.Rows)
                                {
                                    double x, y;
                                    // Distance becomes the horizontal coordinate and Z the
                                    // vertical one. A row where either value fails to parse is
                                    // dropped, and the others are kept.
                                    if (double.TryParse(drContourVertex["distance"].ToString(), out x) && double.TryParse(drContourVertex["Z"].ToString(), out y))
                                    {
                                        GALMETRA.V3D.Schemas.vbh.Vertex newVertex = new GALMETRA.V3D.Schemas.vbh.Vertex();
                                        newVertex.Distance = (float)x;
                                        newVertex.Z = (float)y;
                                        newPolygon.Vertex.Add(newVertex);
                                    }
                                }

                                // add the polygon to the layer
                                layerVbh.Polygon.Add(newPolygon);
                                // add the layer to the interpretation
                                interpretation.Layer.Add(layerVbh);
                            }

                        }
                        
                    }
                    }
            }

            return interpretation;
        }

        private Interpretation CreateInterpretation(InterpretationType interpretationType, Points refPoints)
        {
            // Database variant. Unlike the shape-file variant, it merges all contours of a layer
            // into one Layer and records the layer's highest Z.
            DataTable layerTable = GetCrossSectionLayer(m_crossSectionFile.Id, (int)interpretationType);
            string interpretationClass = GetInterpretationName(interpretationType);
            Interpretation interpretation = new Interpretation();
            interpretation.Interpretation_Type = interpretationClass;

            if (layerTable==null)
            {
                return interpretation;
            }

            // Rows from the join can repeat a layer; this set ensures each layer id is processed
            // once per interpretation.
            SortedSet<int> layersLoaded = new SortedSet<int>();

            foreach (DataRow drLayers in layerTable.Rows)
            {
                int layerId;
                if (int.TryParse(drLayers["Layer"].ToString(), out layerId) && !layersLoaded.Contains(layerId))
                {
                    // Starts at double.MinValue, so a layer whose contours give no parsed vertices
                    // records double.MinValue.
                    double maxZ = double.MinValue;
                    layersLoaded.Add(layerId);
                    List<int> contourIds = GetXSectionContourId(this.m_crossSectionFile.Id, layerId);

                    foreach (int contourId in contourIds)
                    {
                        if (contourId != -1)
                        {
                            DataTable contourVertexTable = GetXSectionContourVertex(contourId);

                            // Check that contour vertex table is not empty
                            if (contourVertexTable.Rows.Count != 0)
                            {
                                // Reuses the Layer already created for this id, so each contour
                                // adds a polygon to one Layer instead of creating a new one.
                                Layer layerVbh = GetInterpretationLayer(interpretation, layerId);                                
                                layerVbh.Layer_Id = layerId.ToString();
                                layerVbh.Short_Name = drLayers["name"].ToString();

                                //deal with the contour vertex which returns distancd and Z
                                Polygon newPolygon = new Polygon();

                                foreach (DataRow drContourVertex in contourVertexTable.Rows)
                                {
                                    double x, y;
                                    if (double.TryParse(drContourVertex["distance"].ToString(), out x) && double.TryParse(drContourVertex["Z"].ToString(), out y))
                                    {
                                        GALMETRA.V3D.Schemas.vbh.Vertex newVertex = new GALMETRA.V3D.Schemas.vbh.Vertex();
                                        newVertex.Distance = (float)x;
                                        newVertex.Z = (float)y;
                                        newPolygon.Vertex.Add(newVertex);

                                        // For example, contour vertices with Z 10, 25 and 17 leave
                                        // maxZ at 25. The value compared is the float-rounded Z.
                                        if (newVertex.Z>maxZ)
                                        {
                                            maxZ = newVertex.Z;
                                        }
                                    }
                                }

                                // add the polygon to the layer
                                layerVbh.Polygon.Add(newPolygon);

                              }
                        }
                    }

                    // deal the maxZ for texturing the wall and floor
                    if (!m_textureLayerIdToMaxZ.Keys.Contains(layerId.ToString()))
                    {
                        // The map is shared across all three interpretations, so only the first
                        // interpretation to load a layer id sets its value.
                        m_textureLayerIdToMaxZ.Add(layerId.ToString(), maxZ);
                    }
                }
            }

            return interpretation;
        }

        private Layer GetInterpretationLayer(Interpretation interpretation, int layerId)
        {
            // The scan has no break, so the last matching layer wins. A new Layer is added to the
            // interpretation with an empty Layer_Id, which the caller then sets.
            Layer layer = null;
            foreach (var item in interpretation.Layer)
            {
                int lid;
                if (int.TryParse(item.Layer_Id, out lid))
                {
                    if (lid == layerId)
                    {
                        layer = item;
                    }
                }
            }
            if (layer == null)
            {
                layer = new Layer();
                interpretation.Add(layer);
            }

            return layer;
        }
        private DataTable GetXSectionContourVertex(int contourId)
        {
            // Vertices are ordered by Ordinal, which fixes the order of the polygon's points.
            var query =
            Query.SelectAllFrom(KnownTables.XSectionContourVertex)
            .Where(
            Condition.Equal(KnownFields.XSectionContourVertex.XSectionContour_Id, contourId))
            .OrderByAscending(KnownFields.XSectionContourVertex.Ordinal);

            return CoreServices.QueryExecuter.ExecuteDataTable(query);
        }

        private void PopulateWellsFromDatabase()
        {
            // A null result from the query leaves the model without wells.
            DataTable wellsTable = GetCrossSectionWells(m_crossSectionFile.Id);

            if (wellsTable==null)
            {
                return;
            }

            foreach (DataRow drWell in wellsTable.Rows)
            {
                // get th ecross section poperty form the dataRow
                Well wellVbh = CreateWEll(drWell);

                int stationID ;
                // Rows with no station column or an unknown station give a null well and are
                // skipped.
                if (wellVbh != null && int.TryParse(wellVbh.Id, out stationID ))
                {
                    // Each tuple holds two depths and a pattern name that the interval builder
                    // uses.
                    List<Tuple<double,double,double, double,double,string,double>> stationIntervals = Explorer3DObjectConverter.GetStationIntervals(stationID);

                    // get the intervals methods
                    IList<Interval> intervals = GetWellIntervalsFromDatabase(stationID, stationIntervals, wellVbh.Z);

                    // remove the intervals
                    wellVbh.Interval.Clear();
                    // Any intervals already on the well are replaced by those built from the
                    // database.
                    wellVbh.Interval.AddRange(intervals); 

                    m_vbh.Wells.Add(wellVbh);
                }
            }
        }

        private DataTable GetCrossSectionWells(int crossSectionId)
        {
            // Returns every cross-section well row, including the station column used for well
            // ids.
            var query =
              Query.SelectAllFrom(KnownTables.XSectionWell)
                .Where(
                 Condition.Equal(KnownFields.XSectionWell.XSection_Id, crossSectionId));

            return CoreServices.QueryExecuter.ExecuteDataTable(query);
        }

        private DataTable ReadShapeFile(string file)
        {
            DataTable dt = null;

            // The extension check ignores case under the current culture; any other extension
            // returns null without reading.
            if (Path.GetExtension(file).Equals(".shp", StringComparison.CurrentCultureIgnoreCase))
            {
                ShapeFileReader shapefileReader = new ShapeFileReader(file);
                dt = shapefileReader.ReadAllData();
            }

            return dt;
        }

        private ShapeFileReader GetShapeFileInstance(string file)
        {
            if (Path.GetExtension(file).Equals(".shp", StringComparison.CurrentCultureIgnoreCase))
            {
                return new ShapeFileReader(file);
            }

            return null;
        }

        private Well CreateWellFromWellShape(DataRow dr)
        {
            // Always returns a Well. The fields are filled only when an ID column exists and its
            // value is numeric.
            Well well = new Well();
            int Id;
            if (dr.Table.Columns.Contains(ID))
            {
                if (int.TryParse(dr[ID].ToString(), out Id))
                {
                    well.Name = dr["name"].ToString();
                    // XMap, YMap and top must hold numbers, or float.Parse throws.
                    well.X = float.Parse(dr["XMap"].ToString());
                    well.Y = float.Parse(dr["YMap"].ToString());
                    well.Z = float.Parse(dr["top"].ToString());
                    well.Id = dr[ID].ToString();
                }
            } 

            return well;
        }

        private Well CreateWEll(DataRow dr)
        { 
            Well well = null;

            int stationId;
            // The well id is the station id, and Z is the station elevation; interval tops and
            // bottoms are later measured from that Z.
            if (dr.Table.Columns.Contains("station") && int.TryParse(dr["station"].ToString(), out stationId))
            {
                // Uses BaseServices.Stations rather than the StationService property.
                IStation station = BaseServices.Stations.GetStationById(stationId,true);
                if (station !=null)
                {
                    well = new Well();
                    well.Name = station.Name;
                    well.X = (float)station.X;
                    well.Y = (float)station.Y;
                    well.Z = (float)station.Elevation;
                    well.Id = stationId.ToString();
                }
            }

            return well;
        }

       
        #endregion

        /// <summary>
        /// Gets the backbone interval for the well and creates the ISV intervals from them.
        /// </summary>
        /// <param name="wellId"></param>
        /// <param name="intervals"></param>
        /// <param name="elevation"></param>
        /// <returns></returns>
        private IList<Interval> GetWellIntervalsFromDatabase(int wellId, List<Tuple<double, double , double, double, double, string, double>> intervals, double elevation)
        {
            // all the intervals
            IList<Interval> interval = new List<Interval>();

            // Converts depths to elevations against the well top. For example, with elevation 100,
            // Item1 2.5 and Item2 7, the interval runs from Top 97.5 down to Bottom 93.
            for (int i = 0; i < intervals.Count; i++)
            {
                string pattern = intervals[i].Item6;

                GALMETRA.V3D.Schemas.vbh.Interval vbhInterval = new Interval();
                // top and the bottom of the layer which uses for window of station
                vbhInterval.Top = (float)(elevation - intervals[i].Item1);
                // Also registers each pattern's soil-list texture, with the interval top as its
                // elevation.
                vbhInterval.Bottom = (float)(elevation - intervals[i].Item2);

                // get the texture information 
                Tuple<int, byte[]> texture = FindTextureByName(pattern);

                //check the texture is in the list
                if (!AddTexture(texture, vbhInterval.Top))
                {
                    if (!m_errorTextureList.Contains(pattern))
                    {
                        m_errorTextureList.Add(pattern);
                    }
                }
                
                // Unmatched patterns are renamed to the default name, so they all share one
                // station texture.
                if (texture.Item1 != -1)
                {
                    vbhInterval.Short_Name = pattern;
                }
                else
                {
                    vbhInterval.Short_Name = "DEFAULTLITHOLOGY";
                }

                // Adds the station texture under the short name, keeping the first interval's top
                // as its elevation.
                AddStationTexture(vbhInterval.Short_Name, texture.Item2, vbhInterval.Top);
                // Layer_Id is the soil-list texture id, or "-1" for an unmatched pattern.
                vbhInterval.Layer_Id = texture.Item1.ToString();

                // add the interval to the list
                interval.Add(vbhInterval);
            }

            return interval;
        }

        private IList<Interval> GetWellIntervalsFromDatabase(int wellId, DataTable intervalsTable)
        {
            // all the intervals
            IList<Interval> interval = new List<Interval>();

            // DataTable variant. top_elevation and thickness must hold numbers, or float.Parse
            // throws.
            foreach (DataRow item in intervalsTable.Rows)
            {
                GALMETRA.V3D.Schemas.vbh.Interval vbhInterval = new Interval();
                string pattern = item["Pattern"].ToString();

                // top and the bottom of the layer which uses for window of station
                vbhInterval.Top = float.Parse(item["top_elevation"].ToString());
                float thickness = float.Parse(item["thickness"].ToString());
                // Bottom lies one thickness below the top; for example, top 50 and thickness 4
                // give bottom 46.
                vbhInterval.Bottom = vbhInterval.Top - thickness;

                // get the texture information 
                Tuple<int, byte[]> texture = FindTextureByName(pattern);
                //check the texture is in the list
                if (!AddTexture(texture, vbhInterval.Top))
                {
                    if (!m_errorTextureList.Contains(pattern))
                    {
                        m_errorTextureList.Add(pattern);
                    }
                }
                
                if (texture.Item1 != -1)
                {
                    vbhInterval.Short_Name = pattern;
                }
                else
                {
                    vbhInterval.Short_Name = "DEFAULTLITHOLOGY";
                }
                // Unlike the tuple variant, this variant adds no station textures.
                vbhInterval.Layer_Id = texture.Item1.ToString();

                // add the interval to the list
                interval.Add(vbhInterval);
            }

            return interval;
        }

        #region Functions for creating textures

        private void MakeTextures()
        {
            // Decodes every VBH texture into an RGB bitmap keyed by its VBH texture id.
            for (int i = 0; i < m_vbh.Textures.Count; i++)
            {
                string id = m_vbh.Textures.Texture[i].Id;

                Texture_Data td = m_vbh.Textures.Texture[i].Texture_Data;
                // This is the string that is being used.
                string unconvertedData = td.MixedValue;
                // This is unconvered byte array.
                byte[] unconvertedDataByte = ConvertFromB64(unconvertedData);
                // The data must hold at least width × height × 3 bytes; otherwise the pixel loop
                // throws and the constructor logs the failure.
                int width = Convert.ToInt32(td.Width);
                int height = Convert.ToInt32(td.Height);
                // Create the bitmap with the same width and height as the data.
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);

                // Three bytes per pixel in red, green, blue order, written row by row. For
                // example, width 2 and height 1 read 6 bytes for 2 pixels.
                int count = 0;
                //We need to set each pixel.
                for (int x = 0; x < height; x++)
                {
                    for (int y = 0; y < width; y++)
                    {
                        // The outer loop runs over rows and the inner loop over columns, which is
                        // why SetPixel takes (y, x).
                        System.Drawing.Color col = System.Drawing.Color.FromArgb(unconvertedDataByte[count],unconvertedDataByte[count + 1],unconvertedDataByte[count + 2]);
                        bitmap.SetPixel(y, x, col);
                        count += 3;
                    }
                }
                // Add a value in the Textures dictionary if it is not there yet.
                if (!m_textures.ContainsKey(id))
                {
                    // When two textures share an id, the first bitmap is kept.
                    m_textures.Add(id, bitmap);
                }
            }

            // Must follow the texture loop, because layers with a Texture_Id look their bitmaps up
            // in m_textures.
            MakeLayerDictionary();

            // Create the unknown texture for use with undefined textacts.
            m_unknownTexture = GenerateColorBitmap(System.Drawing.Color.FromArgb(192, 208, 192));
            // Added with Add, so a texture or layer already keyed "$Unknown$" would make this
            // throw.
            m_textures.Add("$Unknown$", m_unknownTexture);
        }

        /// <summary>
        /// Converts the b64 of a texture to a byte[] so it can be used to generate a Bitmap
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private byte[] ConvertFromB64(string data)
        {
            //
            // Algorithm: 1 char maps to 6 bits. 8 bits = 3 bytes. 
            // Not we multiplied the result by 3/4, to account for 4 chars
            // representing 3 bytes.
            // This is deleting unwanted spaces from the string. (This is done because
            // something seems to be wrong with the string sent from EA.
            string cleanString = DeleteLF(data); 
            // This is a guard to check that we are not going to read out of range.
            if ((cleanString.Length) % 4 != 0)
            {
                // Each group of four characters holds 3 bytes, so the output length is length / 4
                // × 3 after line feeds are removed.
                throw new Exception("Invalid length for b64 string");
            }
            // Array which is going to hold the converted data.
            byte[] arr = new byte[(cleanString.Length / 4) * 3];  
            // the count is used to keep track of the current point in the data.
            int count = 0;
            // Temporary array used for the converting of the 4 letter EA B64
            // encoding to 3. Its a pain, and is not efficient but does the job. ((could be changed to an int value)).        
            byte[] temp = new byte[4];
            // For all the chars in cleanString
            for (int i = 0; i < cleanString.Length; i += 4)
            {
                // Convert it to the correct values.
                temp[0] = (byte)(Convert.ToByte(cleanString[i]) - 32);
                temp[1] = (byte)(Convert.ToByte(cleanString[i + 1]) - 32);
                temp[2] = (byte)(Convert.ToByte(cleanString[i + 2]) - 32);
                temp[3] = (byte)(Convert.ToByte(cleanString[i + 3]) - 32);
                // Convert the 4 chars to 3 bytes.
                int part1 = ((Convert.ToByte(cleanString[i    ]) - 32) << 2);
                // Each character minus 32 is a 6-bit value. For characters with code 33, each
                // value is 1, and the first byte is 1 << 2 | 1 >> 4 = 4.
                int part2 = ((Convert.ToByte(cleanString[i + 1]) - 32) >> 4);
                arr[count] = (byte)(part1 | part2);

                // The mask 240 keeps the top nibble. With values of 1 this gives 16, and the
                // second byte is 16 | 1 >> 2 = 16.
                part1 = ((Convert.ToByte(cleanString[i + 1]) - 32) << 4) & 240;
                part2 = ((Convert.ToByte(cleanString[i + 2]) - 32) >> 2);
                arr[count + 1] = (byte)(part1 | part2);

                // Casting to byte keeps only the low 8 bits. For example, 63 << 6 = 4032 becomes
                // 192; with values of 1 the third byte is 64 | 1 = 65.
                part1 = ((Convert.ToByte(cleanString[i + 2]) - 32) << 6);
                part2 = (Convert.ToByte(cleanString[i + 3]) - 32);
                arr[count + 2] = (byte)(part1 | part2);

                count += 3;
            }

            return arr;
        }

        /// <summary>
        /// Returns the inputted string without and new line characters.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string DeleteLF(string str)
        {
            // Removes only '\n'. A '\r' is kept and counts toward the length that must be a
            // multiple of four.
            StringBuilder sb = new StringBuilder(str.Length);
            foreach (char c in str)
            {
                if (c != '\n')
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Makes all the Layers into bitmaps.
        /// </summary>
        private void MakeLayerDictionary()
        {
            // Gives every interpretation layer a bitmap keyed by its layer id, taken from its
            // texture or built from its colour. Layers with neither are left out.
            Interpretation_Types layers = m_vbh.Interpretation_Types;
            for (int i = 0; i < layers.Count; i++)
            {
                foreach (Interpretation_Layer item in layers.Interpretation_Type[i].Interpretation_Layer)
                {
                    string id = item.Id;
                    // This is the new bitmap.
                    System.Drawing.Bitmap bitmap;
                    // Check to see if the current layer contains a TextureID. If 
                    // it does, it means there is a texture attached to the texture.
                    if (!String.IsNullOrEmpty(item.Texture_Id))
                    {
                        // Reuses the bitmap instance stored under the texture id, so layers that
                        // share a texture share one bitmap.
                        bitmap = GetTexture(item.Texture_Id);
                        // Check to see if the Textures dictionary contains a copy of this item already
                        // if it doesn't, then add it. This is used for two layers with the same TextureID.
                        // They both use the same bitmap.
                        if (!m_textures.Keys.Contains(id))
                        {
                            m_textures.Add(id, bitmap);
                        }
                    }
                    // If there is not TextureID check to see if there is a 
                    // colors element
                    else if (!String.IsNullOrEmpty(item.Color))
                    {
                        // The colour must be an integer string, or Convert.ToInt32 throws.
                        bitmap = GenerateColorBitmap(item.Color);
                        // Same as above. Check that the textures dictionary does not already contain
                        // a copy of the bitmap and then add it in.
                        if (!m_textures.Keys.Contains(id))
                        {
                            m_textures.Add(id, bitmap);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the bitmap associated with the textureKey. If the texture 
        /// does not exist, or is not recognized, then it returns an unkown texture.
        /// </summary>
        /// <param name="textureKey"></param>
        /// <returns></returns>
        public System.Drawing.Bitmap GetTexture(string textureKey)
        {
            // Empty or unknown keys return m_unknownTexture, which is null until MakeTextures has
            // finished.
            if (string.IsNullOrEmpty(textureKey))
                return m_unknownTexture;

            if (m_textures.ContainsKey(textureKey))
                return m_textures[textureKey];

            return m_unknownTexture;
        }

        /// <summary>
        /// Generates a simple manual coloured bitmap.
        /// </summary>
        /// <param name="colour"></param>
        /// <returns></returns>
        private System.Drawing.Bitmap GenerateColorBitmap(string colour)
        {
            // This is an RGB string in a weird order.
            var clr = System.Drawing.Color.FromArgb(Convert.ToInt32(colour));
            // This sets it to the correct order.
            clr = System.Drawing.Color.FromArgb(255, clr.B, clr.G, clr.R);
            // Swaps red and blue and forces full alpha. For example, "255" first reads as blue
            // 255, then becomes red 255, so the stored integer keeps red in its low byte.
            return GenerateColorBitmap(clr);
        }

        /// <summary>
        /// Generates a simple manual coloured bitmap.
        /// </summary>
        /// <param name="clr"></param>
        /// <returns></returns>
        private System.Drawing.Bitmap GenerateColorBitmap(System.Drawing.Color clr)
        {
            // Every colour bitmap is 32 × 32 pixels of one solid colour.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(32, 32);
            for (int x = 0; x < 32; x++)
            {
                for (int y = 0; y < 32; y++)
                {
                    bitmap.SetPixel(x, y, clr);
                }
            }
            return bitmap;
        }
        #endregion
    }
}
