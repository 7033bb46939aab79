/*
 * Holds an EDD template in memory and reads it from or writes it to XML. The template is made of
 * sheets, whose columns carry aliases and validation rules, plus named value lists, parameters and
 * units. All LoadTemplate overloads end in the XDocument overload. It clears the state, reads the
 * root attributes, and then reads lists, units and parameters before sheets, because column rules
 * take list values and share the parameter and unit collections. Any read failure empties the
 * template and is rethrown as InvalidTemplateException. SaveTemplate writes the same shape back,
 * with a verification attribute that CheckSum builds from the ToString or LEGACY_ToString text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace GALMETRA.DataManagement.EDDTemplate {
	public class DataTemplate {
		private const string DATA_HEADER_START_CELL = "A1";
		private const string DATA_UNIT_TYPE_START_CELL = "A2";
		private const string DATA_TYPE_START_CELL = "A3";
		private const string LIST_HEADER_START_CELL = "A1";
		private const int LIST_HEADER_ROW = 1;
		public const int DATA_HEADER_ROW = 1;
		public const int DATA_UNIT_ROW = 2;
		public const int DATA_TYPE_ROW = 3;
		private const int MINIMUM_COLUMN_WIDTH = 10;
		private const int NUMBER_OF_ALPHABET_LETTERS = 26;
		private enum CellStyleIndex {
			Default = 0,
			Bold,
			Italic,
			BoldedItalic,
		};

		#region Class Properties
		private string m_filePath = string.Empty;
		private int m_templateVersion = 1;
		/// <summary>
		/// Selects the layout: version 1 uses the legacy attribute names in loading and saving and
		/// the legacy text for the checksum, and any other value uses the newer ones.
		/// </summary>
		private int m_targetedEDDMajorVersion = Constants.CURRENT_EDD_MAJOR_VERSION;
		private string m_submissionURL = string.Empty;
		private string m_quickCheckerURL = string.Empty;
		private string m_templateVersionURL = string.Empty;
		private string m_connectionString = string.Empty;
		private int m_projectID = 1;
		public List<TemplateSheet> Sheets { get; } = new List<TemplateSheet>();
		public List<TemplateList> Lists { get; } = new List<TemplateList>();
		/// <summary>
		/// Rules of type Parameters or Units keep a reference to this exact list instance, so
		/// replacing it through the setter leaves rules that are already loaded pointing at the old
		/// list.
		/// </summary>
		public List<ParameterItem> ParameterItems { get; set; } = new List<ParameterItem>();
		public List<UnitItem> UnitList { get; } = new List<UnitItem>();

		public string SubmissionURL {
			get {
				return m_submissionURL;
			}

			set {
				m_submissionURL = value;
			}
		}

		public string TemplateVersionURL {
			get {
				return m_templateVersionURL;
			}

			set {
				m_templateVersionURL = value;
			}
		}

		public int Version {
			get {
				return m_templateVersion;
			}

			set {
				m_templateVersion = value;
			}
		}

		public string DataCulture { get; set; }

		public string ConnectionString {
			get {
				return m_connectionString;
			}

			set {
				m_connectionString = value;
			}
		}

		public int ProjectID {
			get {
				return m_projectID;
			}

			set {
				m_projectID = value;
			}
		}
		/// <summary>
		/// Empty after a stream load or ClearTemplate; set again only by the path overload of
		/// LoadTemplate or by SaveTemplate.
		/// </summary>
		public string Name => Path.GetFileName(m_filePath);
		#endregion

		#region Class Methods
		/// <summary>
		/// Restores the same defaults as the field initializers. The collections are cleared in
		/// place rather than replaced, so rules holding ParameterItems or UnitList see them empty
		/// too.
		/// </summary>
		public void ClearTemplate() {
			m_filePath = string.Empty;
			m_templateVersion = 1;
			m_targetedEDDMajorVersion = Constants.CURRENT_EDD_MAJOR_VERSION;
			m_submissionURL = string.Empty;
			m_quickCheckerURL = string.Empty;
			m_templateVersionURL = string.Empty;
			m_connectionString = string.Empty;
			m_projectID = 1;
			Sheets.Clear();
			Lists.Clear();
			UnitList.Clear();
			ParameterItems.Clear();
		}

		/// <summary>
		/// The stream is neither closed nor disposed here, so the caller keeps ownership of it.
		/// </summary>
		public void LoadTemplate(Stream filestream) {
			m_filePath = string.Empty;
			var templateFile = XDocument.Load(XmlReader.Create(filestream));
			LoadTemplate(templateFile);
		}

		public void LoadTemplate(string path) {
			var templateFile = XDocument.Load(path);
			LoadTemplate(templateFile);
			// Assigned only after a successful load, because the XDocument overload clears
			// m_filePath; if loading throws, Name stays empty.
			m_filePath = path;
		}

		public void LoadTemplate(XDocument templateFile) {
			ClearTemplate();
			var sheetName = string.Empty;
			try {
				// A missing attribute makes Value throw a NullReferenceException and a non-numeric
				// one makes int.Parse throw; both end in the catch below and become
				// InvalidTemplateException, so every root attribute read here is required.
				m_templateVersion = int.Parse(templateFile.Root.Attribute(Constants.ATTRIBUTE_TEMPLATE_VERSION).Value);
				// SaveTemplate writes this attribute only for version 1, so it is checked first;
				// when it is absent, the EDD major version attribute must be present instead.
				if (templateFile.Root.Attribute(Constants.ATTRIBUTE_TEMPLATE_QUICKCHECKER_VERSION) != null) {
					m_targetedEDDMajorVersion = int.Parse(templateFile.Root.Attribute(Constants.ATTRIBUTE_TEMPLATE_QUICKCHECKER_VERSION).Value);
				} else {
					m_targetedEDDMajorVersion = int.Parse(templateFile.Root.Attribute(Constants.ATTRIBUTE_TEMPLATE_EDD_MAJOR_VERSION).Value);
				}
				m_submissionURL = templateFile.Root.Attribute(Constants.ATTRIBUTE_TEMPLATE_SUBMISSION_URL).Value;
				m_templateVersionURL = templateFile.Root.Attribute(Constants.ATTRIBUTE_TEMPLATE_VERSION_URL).Value;
				m_projectID = int.Parse(templateFile.Root.Attribute(Constants.ATTRIBUTE_TEMPLATE_PROJECTID).Value);
				m_connectionString = templateFile.Root.Attribute(Constants.ATTRIBUTE_TEMPLATE_CONNECTION_STRING).Value;
				var connectionString = templateFile.Root.Attribute(Constants.ATTRIBUTE_TEMPLATE_VERIFICATION).Value;
				var sheets = templateFile.Root.Elements(Constants.ELEMENT_SHEET);
				var lists = templateFile.Root.Elements(Constants.ELEMENT_LIST);
				// Every Units element is read and their units are merged into one UnitList,
				// whereas only the first Parameters element is used, and a missing one is allowed.
				var UnitIDList = templateFile.Root.Elements(Constants.ELEMENT_UNITS);
				var parameterIDList = templateFile.Root.Elements(Constants.ELEMENT_PARAMETERS).FirstOrDefault();
				// Lists must be loaded before sheets, since GetListValues below searches Lists
				// while the column rules are being built.
				foreach (XElement list in lists) {
					TemplateList newList = new TemplateList(list.Attribute(Constants.ATTRIBUTE_LIST_NAME).Value);
					foreach (XElement item in list.Elements(Constants.ELEMENT_LIST_ITEM)) {
						newList.Values.Add(item.Attribute(Constants.ATTRIBUTE_LIST_ITEM_VALUE).Value);
					}

					Lists.Add(newList);
				}

				foreach (XElement unitElement in UnitIDList) {
					foreach (XElement unit in unitElement.Elements(Constants.ELEMENT_UNIT)) {
						UnitItem newUnit = new UnitItem();
						newUnit.Id = Convert.ToInt32(unit.Attribute(Constants.ATTRIBUTE_ID).Value);
						newUnit.ShortName = unit.Attribute(Constants.ATTRIBUTE_UNIT_NAME).Value;
						newUnit.CategoryId = Convert.ToInt32(unit.Attribute(Constants.ATTRIBUTE_PARAMETER_UNIT_CATEGORY_ID).Value);
						UnitList.Add(newUnit);
					}
				}

				if (parameterIDList != null) {
					foreach (XElement parameterElement in parameterIDList.Elements(Constants.ELEMENT_PARAMETER)) {
						ParameterItem newParameter = new ParameterItem();
						newParameter.Id = Convert.ToInt32(parameterElement.Attribute(Constants.ATTRIBUTE_ID).Value);
						// An empty or whitespace category leaves UnitCategoryId unset. This lets a
						// parameter saved with a null category round-trip: null is written as an
						// empty attribute, and that value is skipped here.
						if (!string.IsNullOrWhiteSpace(parameterElement.Attribute(Constants.ATTRIBUTE_PARAMETER_UNIT_CATEGORY_ID).Value)) {
							newParameter.UnitCategoryId = Convert.ToInt32(parameterElement.Attribute(Constants.ATTRIBUTE_PARAMETER_UNIT_CATEGORY_ID).Value);
						}
						foreach (XElement alias in parameterElement.Elements(Constants.ELEMENT_ALIAS)) {
							string aliasName = alias.Attribute(Constants.ATTRIBUTE_LIST_ITEM_VALUE).Value;
							newParameter.Aliases.Add(aliasName);
						}
						ParameterItems.Add(newParameter);
					}
				}

				foreach (XElement sheet in sheets) {
					sheetName = sheet.Attribute(Constants.ATTRIBUTE_SHEET_NAME).Value;
					TemplateSheet newSheet = new TemplateSheet(sheet.Attribute(Constants.ATTRIBUTE_SHEET_NAME).Value);
					var sheetAliases = sheet.Elements(Constants.ELEMENT_ALIAS);
					foreach (XElement alias in sheetAliases) {
						newSheet.AddAlias(alias.Attribute(Constants.ATTRIBUTE_ALIAS_NAME).Value);
					}
					// The sheet is added before its columns are parsed; if a column fails, the
					// catch clears all sheets anyway.
					Sheets.Add(newSheet);
					var columns = sheet.Elements(Constants.ELEMENT_COLUMN);
					foreach (XElement column in columns) {
						TemplateColumn newColumn = new TemplateColumn(column.Attribute(Constants.ATTRIBUTE_COLUMN_NAME).Value, column.Attribute(Constants.ATTRIBUTE_COLUMN_TABLE).Value);
						newColumn.DataType = column.Attribute(Constants.ATTRIBUTE_COLUMN_DATA_TYPE).Value;
						// Size is optional: if it is missing or not an integer, it keeps its
						// default of 0.
						if (column.Attribute("Size") != null && Int32.TryParse(column.Attribute("Size").Value, out int size)) {
							newColumn.Size = size;
						}
						newColumn.UnitType = column.Attribute(Constants.ATTRIBUTE_COLUMN_UNIT).Value;
						newColumn.FieldID = int.Parse(column.Attribute(Constants.ATTRIBUTE_COLUMN_FIELD).Value);
						// Version 1 stores the key flag under the Required attribute, and later
						// versions store it under Primary. The comparison is exact, so only
						// "True", which is what bool.ToString writes, counts; "true" gives false.
						if (m_targetedEDDMajorVersion == 1) {
							newColumn.PrimaryKey = column.Attribute(Constants.ATTRIBUTE_COLUMN_REQUIRED).Value == "True";
						} else {
							newColumn.PrimaryKey = column.Attribute(Constants.ATTRIBUTE_COLUMN_PRIMARY).Value == "True";
						}
						var columnAliases = column.Elements(Constants.ELEMENT_ALIAS);
						foreach (XElement alias in columnAliases) {
							newColumn.AddAlias(alias.Attribute(Constants.ATTRIBUTE_ALIAS_NAME).Value);
						}
						newSheet.AddColumn(newColumn);
						var rules = column.Elements(Constants.ELEMENT_RULE);
						foreach (XElement rule in rules) {
							ValidationRule newRule = new ValidationRule();
							// The numeric type is cast straight to the enum, so a number with no
							// named member is kept as is rather than rejected.
							newRule.Type = (ValidationRule.ValidationRuleType)Convert.ToInt32(rule.Attribute(Constants.ATTRIBUTE_RULE_TYPE).Value);
							newRule.Data = rule.Attribute(Constants.ATTRIBUTE_RULE_DATA).Value;
							// Every rule, whatever its type, looks up a list named by its Data;
							// when no list name matches, ListValues is an empty list.
							newRule.ListValues = GetListValues(newRule.Data);
							if (newRule.Type == ValidationRule.ValidationRuleType.Parameters) {
								// The rule shares the template's list instead of copying it, so it
								// sees later changes made to ParameterItems.
								newRule.ParameterItems = ParameterItems;
							}
							if (newRule.Type == ValidationRule.ValidationRuleType.Units) {
								newRule.ParameterItems = ParameterItems;
								newRule.UnitItems = UnitList;
							}
							newColumn.AddValidationRule(newRule);
						}
					}
				}
			} catch (Exception ex) {
				ClearTemplate();
				throw new InvalidTemplateException(Properties.Resources.MissingElementsMessage, ex);
			}
			// Placed outside the try so that OutOfDateException reaches the caller as it is and is
			// not wrapped as InvalidTemplateException.
			if (m_targetedEDDMajorVersion > Constants.CURRENT_EDD_VERSION) {
				string message = string.Format(Properties.Resources.OutOfDateMessage, m_targetedEDDMajorVersion, Constants.CURRENT_EDD_VERSION);
				ClearTemplate();
				throw new OutOfDateException(message);
			}
		}

		/// <summary>
		/// Always returns true; writer or IO errors propagate as exceptions. The path is recorded
		/// before writing, so Name changes even if the write fails.
		/// </summary>
		public bool SaveTemplate(string path) {
			m_filePath = path;
			using (XmlTextWriter writer = new XmlTextWriter(path, Encoding.UTF8)) {
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument();
				writer.WriteStartElement(Constants.ELEMENT_TEMPLATE);
				writer.WriteAttributeString(Constants.ATTRIBUTE_TEMPLATE_VERSION, m_templateVersion.ToString());
				// This mirrors LoadTemplate: version 1 goes under the attribute that loading
				// checks first, so a saved version 1 template reloads as version 1.
				if (m_targetedEDDMajorVersion == 1) {
					writer.WriteAttributeString(Constants.ATTRIBUTE_TEMPLATE_QUICKCHECKER_VERSION, m_targetedEDDMajorVersion.ToString());
				} else {
					writer.WriteAttributeString(Constants.ATTRIBUTE_TEMPLATE_EDD_MAJOR_VERSION, m_targetedEDDMajorVersion.ToString());
				}
				writer.WriteAttributeString(Constants.ATTRIBUTE_TEMPLATE_SUBMISSION_URL, m_submissionURL);
				writer.WriteAttributeString(Constants.ATTRIBUTE_TEMPLATE_VERSION_URL, m_templateVersionURL);
				writer.WriteAttributeString(Constants.ATTRIBUTE_TEMPLATE_PROJECTID, m_projectID.ToString());
				writer.WriteAttributeString(Constants.ATTRIBUTE_TEMPLATE_CONNECTION_STRING, m_connectionString);
				// Computed from the current in-memory state, so it must run after every field
				// above is final; adding sheets between here and saving is impossible because
				// writing is sequential.
				writer.WriteAttributeString(Constants.ATTRIBUTE_TEMPLATE_VERIFICATION, CheckSum());
				foreach (TemplateSheet sheet in Sheets) {
					writer.WriteStartElement(Constants.ELEMENT_SHEET);
					writer.WriteAttributeString(Constants.ATTRIBUTE_SHEET_NAME, sheet.TableName);
					foreach (string alias in sheet.Aliases) {
						writer.WriteStartElement(Constants.ELEMENT_ALIAS);
						writer.WriteAttributeString(Constants.ATTRIBUTE_ALIAS_NAME, alias);
						writer.WriteEndElement();
					}
					foreach (TemplateColumn column in sheet.Columns) {
						writer.WriteStartElement(Constants.ELEMENT_COLUMN);
						// Column names are saved in lower case and loading does not change case,
						// so a reloaded column named "SampleID" comes back as "sampleid".
						writer.WriteAttributeString(Constants.ATTRIBUTE_COLUMN_NAME, column.ColumnName.ToLower());
						writer.WriteAttributeString(Constants.ATTRIBUTE_COLUMN_TABLE, column.TableName);
						writer.WriteAttributeString(Constants.ATTRIBUTE_COLUMN_UNIT, column.UnitType);
						writer.WriteAttributeString(Constants.ATTRIBUTE_COLUMN_DATA_TYPE, column.DataType);
						// Always written, so a column with no size is saved as 0; loading then
						// parses it back to 0.
						writer.WriteAttributeString("Size", column.Size.ToString());
						writer.WriteAttributeString(Constants.ATTRIBUTE_COLUMN_FIELD, column.FieldID.ToString());
						// Version 1 writes PrimaryKey under the Required attribute. Later versions
						// write both Primary and the derived IsRequired, but loading reads back
						// only Primary for them.
						if (m_targetedEDDMajorVersion == 1) {
							writer.WriteAttributeString(Constants.ATTRIBUTE_COLUMN_REQUIRED, column.PrimaryKey.ToString());
						} else {
							writer.WriteAttributeString(Constants.ATTRIBUTE_COLUMN_PRIMARY, column.PrimaryKey.ToString());
							writer.WriteAttributeString(Constants.ATTRIBUTE_COLUMN_REQUIRED, column.IsRequired.ToString());
						}
						foreach (string alias in column.Aliases) {
							writer.WriteStartElement(Constants.ELEMENT_ALIAS);
							writer.WriteAttributeString(Constants.ATTRIBUTE_ALIAS_NAME, alias);
							writer.WriteEndElement();
						}
						foreach (ValidationRule rule in column.Rules) {
							writer.WriteStartElement(Constants.ELEMENT_RULE);
							writer.WriteAttributeString(Constants.ATTRIBUTE_RULE_TYPE, ((int)rule.Type).ToString());
							writer.WriteAttributeString(Constants.ATTRIBUTE_RULE_DATA, rule.Data);
							writer.WriteEndElement();
						}
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
				}
				foreach (TemplateList list in Lists) {
					writer.WriteStartElement(Constants.ELEMENT_LIST);
					writer.WriteAttributeString(Constants.ATTRIBUTE_LIST_NAME, list.Name);
					foreach (string item in list.Values) {
						writer.WriteStartElement(Constants.ELEMENT_LIST_ITEM);
						writer.WriteAttributeString(Constants.ATTRIBUTE_LIST_ITEM_VALUE, item);
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
				}
				//Parameters
				if (ParameterItems != null) {
					writer.WriteStartElement(Constants.ELEMENT_PARAMETERS);
					foreach (ParameterItem parameter in ParameterItems) {
						writer.WriteStartElement(Constants.ELEMENT_PARAMETER);
						writer.WriteAttributeString(Constants.ATTRIBUTE_ID, parameter.Id.ToString());
						// A null category passes null as the value, which XmlWriter writes as an
						// empty attribute.
						writer.WriteAttributeString(Constants.ATTRIBUTE_PARAMETER_UNIT_CATEGORY_ID, parameter.UnitCategoryId?.ToString());
						foreach (string alias in parameter.Aliases) {
							writer.WriteStartElement(Constants.ELEMENT_ALIAS);
							// Parameter aliases use the list-item value attribute, not the
							// alias-name attribute that sheets and columns use, matching how
							// LoadTemplate reads them.
							writer.WriteAttributeString(Constants.ATTRIBUTE_LIST_ITEM_VALUE, alias);
							writer.WriteEndElement();
						}
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
				}
				//Unit Lists
				writer.WriteStartElement(Constants.ELEMENT_UNITS);
				foreach (UnitItem unit in UnitList) {
					writer.WriteStartElement(Constants.ELEMENT_UNIT);
					writer.WriteAttributeString(Constants.ATTRIBUTE_ID, unit.Id.ToString());
					writer.WriteAttributeString(Constants.ATTRIBUTE_UNIT_NAME, unit.ShortName);
					writer.WriteAttributeString(Constants.ATTRIBUTE_PARAMETER_UNIT_CATEGORY_ID, unit.CategoryId.ToString());
					writer.WriteEndElement();
				}
				writer.WriteEndElement();

				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Flush();
				writer.Close();
			}
			return true;
		}

		/// <summary>
		/// Returns the first sheet in Sheets order whose table name or any alias matches ignoring
		/// case, checking each sheet's name before its aliases; returns null when nothing matches.
		/// name must not be null.
		/// </summary>
		public TemplateSheet GetSheet(string name) {
			foreach (TemplateSheet sheet in Sheets) {
				if (sheet.TableName.ToUpper().Equals(name.ToUpper())) {
					return sheet;
				}
				foreach (string alias in sheet.Aliases) {
					if (alias.ToUpper().Equals(name.ToUpper())) {
						return sheet;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the stored Values instance itself, so changes made through the result change the
		/// template; when no name matches, a new empty list is returned.
		/// </summary>
		public List<string> GetListValues(string name) {
			foreach (TemplateList list in Lists) {
				if (list.Name.ToUpper().Equals(name.ToUpper())) {
					return list.Values;
				}
			}
			return new List<string>();
		}

		/// <summary>
		/// Creates a checksum of the xml tree
		/// </summary>
		/// <returns></returns>
		private string CheckSum() {
			// Version 1 templates hash the legacy text, which leaves out the EDD major version and
			// the Required flags. Any change to either ToString format therefore changes the
			// checksum of the same template.
			var toHash = this.ToString();
			if (this.m_targetedEDDMajorVersion == 1)
				toHash = this.LEGACY_ToString();

			// The string is serialized with BinaryFormatter, and those bytes, not the raw UTF-8
			// text, are what the HMAC covers.
			IFormatter form = new BinaryFormatter();
			MemoryStream followBuffer = new MemoryStream();
			form.Serialize(followBuffer, toHash);

			HMACMD5 hasher = new HMACMD5(Encoding.UTF8.GetBytes(Constants.HMAC_KEY));
			// The 16-byte HMACMD5 digest is formatted as upper-case hex pairs joined by hyphens,
			// giving a 47-character string such as "0A-1B-…".
			return BitConverter.ToString(hasher.ComputeHash(followBuffer.ToArray()));
		}

		/// <summary>
		/// This text is what CheckSum hashes for templates newer than version 1. Parameters and
		/// units are not included, so they do not affect the checksum.
		/// </summary>
		public override string ToString() {
			string output = "Template Version: " + m_templateVersion.ToString();
			output += "\nEDD Major Version: " + m_targetedEDDMajorVersion.ToString();
			output += "\nSubmission URL: " + m_submissionURL;
			output += "\nTemplate URL: " + m_templateVersionURL;
			output += "\nTarget ZALNEVEX Project: " + m_projectID.ToString() + ", Connection String: " + m_connectionString;
			output += "\n\nSheets:";
			foreach (TemplateSheet sheet in Sheets) {
				output += "\n- " + sheet.TableName + " Aliases:";
				foreach (string alias in sheet.Aliases) {
					output += " " + alias;
				}
				output += "\nColumns:";
				foreach (TemplateColumn column in sheet.Columns) {
					output += "\n" + column.FullColumnName + " Aliases:";
					foreach (string colAlias in column.Aliases) {
						output += " " + colAlias;
					}
					output += "\nDataType " + column.DataType + " (" + column.UnitType + ") " + column.FieldID.ToString() + " PK: " + column.PrimaryKey.ToString() + " Required: " + column.IsRequired.ToString();
					output += "\nRules:";
					foreach (ValidationRule rule in column.Rules) {
						output += "\n" + rule.Type.ToString() + ", " + rule.Data;
					}
				}
			}
			output += "\n\nLists:";
			foreach (TemplateList list in Lists) {
				output += "\n" + list.ToString();
			}
			return output;
		}

		/// <summary>
		/// Differs from ToString in four ways: it uses the "Version " prefix, has no EDD major
		/// version line, puts a trailing space after each sheet alias, and has no Required value,
		/// so the two are not interchangeable for checksums.
		/// </summary>
		public string LEGACY_ToString() {
			string output = "Version " + m_templateVersion.ToString();
			output += "\nSubmission URL: " + m_submissionURL;
			output += "\nTemplate URL: " + m_templateVersionURL;
			output += "\nTarget ZALNEVEX Project: " + m_projectID.ToString() + ", Connection String: " + m_connectionString;
			output += "\n\nSheets:";
			foreach (TemplateSheet sheet in Sheets) {
				output += "\n- " + sheet.TableName + " Aliases: ";
				foreach (string alias in sheet.Aliases) {
					output += alias + " ";
				}
				output += "\nColumns:";
				foreach (TemplateColumn column in sheet.Columns) {
					output += "\n" + column.FullColumnName + " Aliases:";
					foreach (string colAlias in column.Aliases) {
						output += " " + colAlias;
					}
					output += "\nDataType " + column.DataType + " (" + column.UnitType + ") " + column.FieldID.ToString() + " PK: " + column.PrimaryKey.ToString();
					output += "\nRules:";
					foreach (ValidationRule rule in column.Rules) {
						output += "\n" + rule.Type.ToString() + ", " + rule.Data;
					}
				}
			}
			output += "\n\nLists:";
			foreach (TemplateList list in Lists) {
				output += "\n" + list.ToString();
			}
			return output;
		}
		#endregion
	}
}
