/*
 * Reads a MON text file into named sections of fields and values and exposes them as tables.
 * MONFileReader builds a new CMONReader and CMONData on each load. The reader splits the
 * ISO-8859-1 lines at '[' headers. It turns each settings block into a one-row CMONSection of name
 * = value fields, and turns the Data block into a Data_DateTime column plus one float column per
 * channel. CMONData keeps the sections in load order and answers lookups by name, and CMONSection
 * stores its values flat, row after row, with the column count taken from its fields. A path
 * starting with '*' loads every section except the Data block.
 */
using Velroren.MONDTS;
using System;
using System.Collections.Generic;
using System.IO;

namespace GALMETRA.DataManagement.Import
{
    /// <summary>
    /// Every call after LoadData reads from the CMONData built by the last load, so LoadData must
    /// run first, and a second load replaces the first file's sections.
    /// </summary>
    public class MONFileReader
    {
        public void LoadData(String filePath)
        {
            m_reader = new CMONReader();
            m_data = new CMONData();
            m_reader.LoadData(filePath, m_data);
        }

        /// <summary>
        /// Section names come back in the order the sections were added, and two headers with the
        /// same text give the same name twice.
        /// </summary>
        public string[] GetTableList()
        {
            return m_data.GetSectionNames().ToArray();
        }

        /// <summary>
        /// The table is looked up by name, ignoring case. An unknown name gives an empty array, and
        /// with duplicate names only the first section is used.
        /// </summary>
        public FileFieldDef[] GetFields(string tableName)
        {
            return m_data.GetDefinition(tableName).ToArray();
        }

        public string[] GetData(string tableName)
        {
            return m_data.GetData(tableName).ToArray();
        }

        private CMONReader m_reader;
        private CMONData m_data;
    }

    /// <summary>
    /// Header facts that ParseData hands to the section parsers. strDefinition is passed on to
    /// CMONData.AddData as the name of a section whose fields the Data section borrows.
    /// </summary>
    class CSectionInfo
    {
        public SectionType typeSection;
        public SubSectionType typeSubSection;
        public string strName;
        public string strDefinition;

        public CSectionInfo()
        {
        }
    };

    class CMONReader
    {
        private CMONData m_pData;
        /// <summary>
        /// True when the path began with '*'; the Data block is then skipped and only the header
        /// sections load.
        /// </summary>
        private bool m_head;
        private bool m_comment;

        public void LoadData(string lpFileName, CMONData pData)
        {
            m_pData = pData;

            // This has to be read before the '*' prefix is stripped below, and the path must not
            // be empty because its first character is read.
            m_head = IsReadHeadInfo(lpFileName);

            // Every leading '*' is removed before the file is opened. ISO-8859-1 maps each byte to
            // one character, so '°' and 'º' stay intact for the unit search in ParseMONSection.
            string[] content = File.ReadAllLines(lpFileName.TrimStart('*'), System.Text.Encoding.GetEncoding("iso-8859-1"));

            ParseData(content);
        }

        /// <summary>
        /// Sets a section's name and type from its header line. The keyword tests are
        /// case-sensitive and run in sequence, each match overwriting the type, so the last match
        /// wins: a header containing "Data" is always Section_Data. Example: "[Logger settings]"
        /// gives the name "Logger settings" and Section_Loggersettings, while a header matching no
        /// test keeps the enum's default value.
        /// </summary>
        private CSectionInfo GetMONSectionInfo(string strLine)
        {
            CSectionInfo stInfo = new CSectionInfo();

            if (!m_comment)
            {
                stInfo.strName = strLine.Trim(new char[] { '[', ']' });
                if (strLine.Contains("Logger") && strLine.Contains("settings"))
                {
                    stInfo.typeSection = SectionType.Section_Loggersettings;
                }
                if (strLine.Contains("Series") && strLine.Contains("settings"))
                {
                    stInfo.typeSection = SectionType.Section_Seriessettings;
                }
                if (strLine.Contains("Channel") && strLine.Contains("from"))
                {
                    stInfo.typeSection = SectionType.Section_ChannelConfigure;
                }
                if (strLine.Contains("Data"))
                {
                    stInfo.typeSection = SectionType.Section_Data;
                }
            }
            else
            {
                stInfo.typeSection = SectionType.Section_comment;
                stInfo.strName = "Comment";
            }

            return stInfo;
        }

        /// <summary>
        /// Pass one records each line whose trimmed text starts with '[' as a header, and the first
        /// line starting with '=' as the comment start. The header indices then serve as
        /// boundaries: each section runs from the line after its header up to, but not including,
        /// the next boundary.
        /// </summary>
        private void ParseData(string[] content)
        {
            List<int> pos = new List<int>();

            int commentLine = -1;
            for (int i = 0; i < content.Length; i++)
            {
                if (content[i].Trim().StartsWith("["))
                {
                    pos.Add(i);
                }

                // Only the first '=' line counts, so any text above it that is also above the
                // first header is never parsed.
                if (content[i].Trim().StartsWith("=") && commentLine < 0)
                {
                    commentLine = i;
                }
            }

            // The last one will be the end of file.
            pos.Add(content.Length - 1);

            // Lines from the first '=' line to the first header become a pseudo-section named
            // "Comment" of "name: value" pairs. Its end is pos[0] - 1, and if the '=' line lies
            // after the first header the range is empty.
            if (commentLine > -1)
            {
                CSectionInfo info = new CSectionInfo();
                info.typeSection = SectionType.Section_comment;
                info.strName = "Comment";

                ParseSectionContent(content, commentLine, pos[0] - 1, info);
            }

            for (int i = 1; i < pos.Count; i++)
            {
                int begin = pos[i - 1];
                int end = pos[i];

                CSectionInfo info = GetMONSectionInfo(content[begin]);

                ParseSectionContent(content, begin + 1, end, info);
            }
        }

        /// <summary>
        /// Data blocks go through ParseMONData unless header-only loading is on, and every other
        /// type goes through ParseMONSection. Each result is appended to the shared CMONData.
        /// </summary>
        private void ParseSectionContent(string[] content, int startLine, int endLine, CSectionInfo sectInfo)
        {
            if (sectInfo.typeSection == SectionType.Section_Data)
            {
                if (!m_head)
                {
                    List<string> vData = new List<string>();
                    CSectVersion version = m_pData.GetVersion();
                    // vData receives the flat row values, while sect carries only the generated
                    // column definitions.
                    CMONSection sect = ParseMONData(content, startLine, endLine, sectInfo, ' ', vData);

                    CMONSection sectUnit = GetDataSectUnit(sect);

                    // The section has to be added before AddData, which finds it by type and name
                    // to attach vData. ParseMONData always names it "Data", so the rows land on it
                    // when the header name equals "Data", ignoring case.
                    m_pData.AddSection(sectUnit);
                    m_pData.AddData(sectInfo.typeSection, sectInfo.strName, sectInfo.strDefinition, vData);
                }
            }
            else
            {
                CMONSection sect = ParseMONSection(content, startLine, endLine, sectInfo);
                m_pData.AddSection(sect);
            }
        }

        /// <summary>
        /// Copies the Data section's field definitions into a new section, so unit changes leave
        /// the originals untouched. For each field whose name contains "Channel", it takes the unit
        /// from the section with exactly that name, ignoring case. For example, Channel1 gets the
        /// first non-blank unit found in a section named "Channel1"; a blank or missing unit keeps
        /// the copied one.
        /// </summary>
        private CMONSection GetDataSectUnit(CMONSection sect)
        {
            CMONSection sectUnit = new CMONSection();
            sectUnit.SetName(sect.GetName());
            sectUnit.SetSectionType(sect.GetSectionType());
            List<FileFieldDef> vField = new List<FileFieldDef>();
            List<FileFieldDef> srcFields = sect.GetFields();
            int n = srcFields.Count;
            for (int i = 0; i < n; i++)
            {
                FileFieldDef stField = new FileFieldDef();
                stField.m_strName = srcFields[i].m_strName;
                stField.m_strUnit = srcFields[i].m_strUnit;
                stField.m_nType = srcFields[i].m_nType;
                stField.m_strDesc = srcFields[i].m_strDesc;
                stField.m_strFormat = srcFields[i].m_strFormat;

                if (stField.m_strName.Contains("Channel"))
                {
                    string sUnit = m_pData.GetUnitFromSect(srcFields[i].m_strName);
                    if (!string.IsNullOrWhiteSpace(sUnit))
                    {
                        stField.m_strUnit = sUnit;
                    }
                }

                vField.Add(stField);
            }

            sectUnit.SetFields(vField);
            return sectUnit;
        }

        private bool IsReadHeadInfo(string lpFileName)
        {
            return lpFileName[0] == '*';
        }

        /// <summary>
        /// Turns a settings block into a single row: each usable line adds a field definition and,
        /// at the same position, its value, so fields and values line up one to one. Comment
        /// sections split at the first ':' and all others at the first '='. Lines without the
        /// separator are skipped, and every field is typed as a string.
        /// </summary>
        private CMONSection ParseMONSection(string[] content, int startLine, int endLine, CSectionInfo sectionInfo)
        {
            CMONSection sect = new CMONSection();
            List<FileFieldDef> vField = new List<FileFieldDef>();
            List<String> vData = new List<string>();
            int unitStart = -1;

            for (int i = startLine; i < endLine; i++)
            {
                string trimmedLine = content[i].Trim();
                // skip comment
                if (IsCommentLine(trimmedLine))
                {
                    continue;
                }

                string value = string.Empty;
                FileFieldDef fileField = new FileFieldDef();
                fileField.m_nType = FieldType.FieldString;
                if (sectionInfo.typeSection == SectionType.Section_comment)
                {
                    int ret = trimmedLine.IndexOf(':');
                    if (trimmedLine.Length <= 0 || ret < 0)
                    {
                        continue;
                    }
                    fileField.m_strName = trimmedLine.Substring(0, ret).Trim();
                    value = trimmedLine.Substring(ret + 1).Trim();
                }
                else
                {
                    int ret = trimmedLine.IndexOf('=');
                    if (trimmedLine.Length <= 0 || ret < 0)
                    {
                        continue;
                    }
                    // This drops the character just before '=' as well as trimming, so "Range =
                    // 10" gives "Range". ret is at least 1 here, because trimmed lines starting
                    // with '=' were already skipped as comments.
                    fileField.m_strName = trimmedLine.Substring(0, ret - 1).Trim();
                    var strTemp = trimmedLine.Substring(ret + 1);
                    unitStart = -1;
                    // Units are searched only in sections whose name contains "Channel", and every
                    // match is case-sensitive. The tokens are tried in list order and the first
                    // one present anywhere wins, not the leftmost, so the order settles overlaps.
                    // "CMH2O" and "mS/cm" come before "cm", and " m" is tried before "bar", so " 5
                    // mbar" yields the unit "mbar".
                    if (sectionInfo.strName.Contains("Channel"))
                    {
                        if (unitStart == -1 && strTemp.IndexOf("DEGREE") >= 0)
                        {
                            unitStart = strTemp.IndexOf("DEGREE");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("CMH2O") >= 0)
                        {
                            unitStart = strTemp.IndexOf("CMH2O");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("mS/cm") >= 0)
                        {
                            unitStart = strTemp.IndexOf("mS/cm");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("cm") >= 0)
                        {
                            unitStart = strTemp.IndexOf("cm");
                        }
                        if (unitStart == -1 && strTemp.IndexOf(" m") >= 0)
                        {
                            // The + 1 skips the space so the unit starts at the 'm'.
                            unitStart = strTemp.IndexOf(" m") + 1;
                        }
                        if (unitStart == -1 && strTemp.IndexOf("ºC") >= 0)
                        {
                            unitStart = strTemp.IndexOf("ºC");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("°C") >= 0)
                        {
                            unitStart = strTemp.IndexOf("°C");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("^oC") >= 0)
                        {
                            unitStart = strTemp.IndexOf("^oC");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("ºF") >= 0)
                        {
                            unitStart = strTemp.IndexOf("ºF");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("°F") >= 0)
                        {
                            unitStart = strTemp.IndexOf("°F");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("^oF") >= 0)
                        {
                            unitStart = strTemp.IndexOf("^oF");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("ºK") >= 0)
                        {
                            unitStart = strTemp.IndexOf("ºK");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("°K") >= 0)
                        {
                            unitStart = strTemp.IndexOf("°K");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("^oK") >= 0)
                        {
                            unitStart = strTemp.IndexOf("^oK");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("deg c") >= 0)
                        {
                            unitStart = strTemp.IndexOf("deg c");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("bar") >= 0)
                        {
                            unitStart = strTemp.IndexOf("bar");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("mbar") >= 0)
                        {
                            unitStart = strTemp.IndexOf("mbar");
                        }

                        if (unitStart == -1 && strTemp.IndexOf("inch") >= 0)
                        {
                            unitStart = strTemp.IndexOf("inch");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("ft") >= 0)
                        {
                            unitStart = strTemp.IndexOf("ft");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("mg/l") >= 0)
                        {
                            unitStart = strTemp.IndexOf("mg/l");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("m3") >= 0)
                        {
                            unitStart = strTemp.IndexOf("m3");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("K") >= 0)
                        {
                            unitStart = strTemp.IndexOf("K");
                        }
                        if (unitStart == -1 && strTemp.IndexOf("CM WC") >= 0)
                        {
                            unitStart = strTemp.IndexOf("CM WC");
                        }

                        if (unitStart == -1 && strTemp.IndexOf("M SL") >= 0)
                        {
                            unitStart = strTemp.IndexOf("M SL");
                        }
                    }

                    // The value is the text before the unit minus one more character, the
                    // separator. Example: " 1000.0 cm" finds "cm" at 8, giving the unit "cm" and
                    // the value "1000.0".
                    if (unitStart >= 0)
                    {
                        fileField.m_strUnit = strTemp.Substring(unitStart).Trim();
                        value = strTemp.Substring(0, unitStart - 1).Trim();
                    }
                    else
                    {
                        // Only fields without a unit whose names contain both lower-case "date"
                        // and "time" are reordered. The six parts of the sample become "2017/08/15
                        // 16:47:10", and any other part count leaves the text unchanged.
                        if (fileField.m_strName.Contains("date") && fileField.m_strName.Contains("time"))
                        {
                            // the format is something like "16 : 47 : 10  15/08/2017"
                            var values = strTemp.Split(new[] { ' ', ':', '/' }, StringSplitOptions.RemoveEmptyEntries);
                            if (values.Length == 6)
                            {
                                strTemp = values[5] + "/" + values[4] + "/" + values[3] + " " + values[0] + ":" + values[1] + ":" + values[2];
                            }
                        }
                        // Values without a unit keep their surrounding spaces, because strTemp is
                        // not trimmed.
                        value = strTemp;
                    }
                }
                vField.Add(fileField);
                vData.Add(value);
            }

            // A block with no usable line throws, and the reported line is the 0-based index of
            // the block's first line.
            if (vField.Count < 1)
            {
                throw new InvalidDataException(string.Format("Error: Invalid well at line {0}. No fields found.", startLine));
            }
            sect.SetName(sectionInfo.strName);
            sect.SetFields(vField);
            sect.SetData(vData);

            return sect;
        }

        /// <summary>
        /// Reads the Data block as whitespace-separated columns into the caller's list and returns
        /// only the column definitions. The line right after startLine is skipped. The first
        /// non-comment line fixes the column count, and any later line with a different count
        /// throws. The first two tokens of each line join into one date-time value, so n tokens
        /// yield n - 1 values: the Data_DateTime field plus n - 2 channels.
        /// </summary>
        private CMONSection ParseMONData(string[] content, int startLine, int endLine, CSectionInfo sectionInfo, char delimiter, List<String> data)
        {
            CMONSection sect = new CMONSection();

            int nCols = -1;

            for (int i = startLine + 1; i < endLine; i++)
            {
                string line = content[i].Trim();

                if (IsCommentLine(line))
                {
                    continue;
                }

                string[] fields = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (nCols == -1)
                {
                    nCols = fields.Length;
                }
                else if (fields.Length != nCols)
                {
                    throw new InvalidDataException(string.Format("Error reading MON file: Line {0} does not have enough columns.", i));
                }

                // Example: "15/08/2017 16:47:10 1.25 7.80" adds "15/08/2017 16:47:10", "1.25" and
                // "7.80", and with nCols at 4 the fields are Data_DateTime, Channel1 and Channel2.
                if (fields.Length > 1)
                {
                    data.Add(fields[0] + " " + fields[1]);
                    for (int j = 2; j < fields.Length; j++)
                    {
                        data.Add(fields[j]);
                    }
                }
                else if (fields.Length != 0)
                {
                    data.Add(fields[0]);
                }
            }

            List<FileFieldDef> vFields = new List<FileFieldDef> {
                new FileFieldDef(){ m_strName = "Data_DateTime", m_nType = FieldType.FieldDateTime }
            };
            // With no data lines, nCols stays -1 and only the Data_DateTime field is defined.
            for (int i = 0; i < nCols - 2; i++)
            {
                vFields.Add(new FileFieldDef() { m_strName = string.Format("Channel{0}", i + 1), m_nType = FieldType.FieldFloat });
            }
            sect.SetName("Data");
            sect.SetSectionType(SectionType.Section_Data);
            sect.SetFields(vFields);
            return sect;
        }

        /// <summary>
        /// Callers pass trimmed text here, and both blank lines and lines starting with '=' count
        /// as comments.
        /// </summary>
        private bool IsCommentLine(string line)
        {
            return string.IsNullOrWhiteSpace(line) || line.StartsWith("=");
        }
    }

    /// <summary>
    /// Format settings held by CMONData. New instances start at major version 2 with a space
    /// delimiter, and IsVersionValid accepts majors 2 and 3 only.
    /// </summary>
    class CSectVersion
    {
        public int m_nVersionMajor = 2;
        public int m_nVersionMinor;
        public char m_cDelimit = ' ';
        public bool m_bWrap;

        public bool IsVersionValid()
        {
            return m_nVersionMajor == 2 || m_nVersionMajor == 3;
        }

        public void Clear()
        {
        }
    };

    /// <summary>
    /// One named section: a list of field definitions plus a flat list of values stored row after
    /// row, one value per field. The counts are recomputed whenever either list is replaced, so the
    /// setters can be called in either order.
    /// </summary>
    class CMONSection
    {
        public void SetFields(List<FileFieldDef> vFields)
        {
            // The section keeps the caller's list itself, so sections given the same list share
            // it.
            m_vFields = vFields;
            UpdateRowCol();
        }

        public List<FileFieldDef> GetFields()
        {
            return m_vFields;
        }

        /// <summary>
        /// Returns the first field whose name matches, ignoring case under the current culture, or
        /// -1 when none does.
        /// </summary>
        public int FindFieldIndex(string strField)
        {
            for (int i = 0; i < m_vFields.Count; i++)
            {
                if (m_vFields[i].m_strName.Equals(strField, StringComparison.CurrentCultureIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        public void SetData(List<string> vData)
        {
            m_vData = vData;
            UpdateRowCol();
        }

        public List<string> GetData()
        {
            return m_vData;
        }

        /// <summary>
        /// Picks one column by striding through the flat values: with 3 fields and 6 values, field
        /// index 1 returns values 1 and 4. An unknown field, or no full row, gives an empty list.
        /// </summary>
        public List<string> GetData(string strFieldName)
        {
            List<string> vData = new List<string>();
            int idx = FindFieldIndex(strFieldName);
            if (idx < 0 || m_nCols == 0 || m_nRows == 0)
            {
                return vData;
            }

            for (int i = idx; i < m_vData.Count; i += m_nCols)
            {
                vData.Add(m_vData[i]);
            }
            return vData;
        }

        public void SetSectionType(SectionType type)
        {
            m_sectType = type;
        }

        public SectionType GetSectionType()
        {
            return m_sectType;
        }

        public void SetName(String name)
        {
            m_sectName = name;
        }

        public string GetName()
        {
            return m_sectName;
        }

        /// <summary>
        /// Rows use integer division, so 7 values over 3 fields count as 2 rows.
        /// </summary>
        private void UpdateRowCol()
        {
            m_nCols = m_vFields.Count;
            m_nRows = 0;
            if (m_nCols > 0)
            {
                m_nRows = m_vData.Count / m_nCols;
            }
        }

        private int m_nCols;
        private int m_nRows;
        private List<FileFieldDef> m_vFields = new List<FileFieldDef>();
        private List<string> m_vData = new List<string>();
        private SectionType m_sectType;
        private String m_sectName;
    };

    /// <summary>
    /// All sections of one file, in load order. Names may repeat, and lookups by name compare
    /// ignoring case and return the first match.
    /// </summary>
    class CMONData
    {
        public void AddSection(CMONSection sect)
        {
            m_vSections.Add(sect);
        }

        public string GetOtherInfo()
        {
            return m_strOther;
        }

        public void SetOtherInfo(string strOther)
        {
            m_strOther = strOther;
        }

        public CSectVersion GetVersion()
        {
            return m_version;
        }

        public void SetVersion(CSectVersion version)
        {
            m_version = version;
            m_bVersionSet = true;
        }

        /// <summary>
        /// Attaches the values to the first section with this type and name. When a different
        /// section of the same type is named sectDef, its field list is shared with the target, so
        /// the two sections then hold one list.
        /// </summary>
        public void AddData(SectionType sectType, String sectName, String sectDef, List<string> vData)
        {
            CMONSection sect = GetSection(sectType, sectName);
            CMONSection sectDefinition = GetSection(sectType, sectDef);

            if (sect != null)
            {
                sect.SetData(vData);
            }
            else
            {
                sect = new CMONSection();
                sect.SetSectionType(sectType);
                sect.SetName(sectName);
                sect.SetData(vData);
            }

            if (sectDefinition != null && sect != sectDefinition)
            {
                List<FileFieldDef> vField = sectDefinition.GetFields();
                sect.SetFields(vField);
            }
        }

        public List<string> GetSectionNames()
        {
            List<string> names = new List<string>();
            foreach (CMONSection sect in m_vSections)
            {
                names.Add(sect.GetName());
            }
            return names;
        }

        /// <summary>
        /// A missing name gives a new empty list rather than null, and GetData below does the same.
        /// </summary>
        public List<FileFieldDef> GetDefinition(String sectName)
        {
            if (GetSection(sectName) != null)
            {
                return GetSection(sectName).GetFields();
            }
            return new List<FileFieldDef>();
        }

        public List<string> GetData(String sectName)
        {
            if (GetSection(sectName) != null)
            {
                return GetSection(sectName).GetData();
            }
            return new List<string>();
        }

        public CMONSection GetSection(SectionType sectType, String sectName)
        {
            foreach (CMONSection sect in m_vSections)
            {
                if (sect.GetSectionType() == sectType && sect.GetName().Equals(sectName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return sect;
                }
            }
            return null;
        }

        public CMONSection GetSection(String sectName)
        {
            foreach (CMONSection sect in m_vSections)
            {
                if (sect.GetName().Equals(sectName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return sect;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first non-blank unit among the named section's fields. It gives null when no
        /// section has that name or none of its fields has a unit, and it throws for a matching
        /// section with no fields.
        /// </summary>
        public string GetUnitFromSect(string sSectName)
        {
            CMONSection sect = GetSection(sSectName);
            if (sect != null)
            {
                List<FileFieldDef> vField = sect.GetFields();
                if (vField.Count == 0)
                {
                    throw new InvalidDataException("Error: section " + sect.GetName() + " has no fields.");
                }
                else
                {
                    foreach (var field in vField)
                    {
                        if (!string.IsNullOrWhiteSpace(field.m_strUnit))
                        {
                            return field.m_strUnit;
                        }
                    }
                }
            }
            return null;
        }

        private string m_strOther;
        private CSectVersion m_version = new CSectVersion();
        private List<CMONSection> m_vSections = new List<CMONSection>();
        private bool m_bVersionSet;
    }

}
