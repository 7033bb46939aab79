/*
 * Reads an LAS well-log text file into memory and serves its sections as named tables, each with a
 * list of field definitions and one flat list of string values. LASFileReader.LoadData creates a
 * CLASReader and a fresh CLASData. The reader loads every line, cuts the file into blocks at lines
 * that start with '~', classifies each header and fills the CLASData with parsed sections. The
 * classification depends on the version section: with major version 2 a header is read by its
 * second character, and from version 3 by its leading word. The data blocks use the delimiter
 * named in the version section. Blocks are handled in file order, so headers and data before the
 * version section use the defaults of 2.0 and a space. All lookups afterwards go through CLASData
 * by case-insensitive section name, and rows are only implied by dividing the value count by the
 * field count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Velroren.WellDTS
{
    //--- Classes
    public class LASFileReader : CUSTDATAREADERLib.ICustDataReader
    {
        /// <summary>
        /// Replaces any previously loaded reader and data with new objects, so each call starts
        /// from an empty CLASData. The query methods below read m_data, so LoadData must run first;
        /// before it m_data is null.
        /// </summary>
        public void LoadData(string filePath)
        {
            m_reader = new CLASReader();
            m_data = new CLASData();

            m_reader.LoadData(filePath, m_data);
        }

        public string[] GetTableList()
        {
            // Names come back in the order the sections were added. A Parameter section keeps its
            // header word, so two sections can share a name, and only the first of them is
            // reachable by GetFields and GetData.
            return m_data.GetSectionNames().ToArray();
        }

        public WellFieldDef[] GetFields(string tableName)
        {
            // An unknown table name yields an empty array, because GetDefinition falls back to a
            // new empty list.
            return m_data.GetDefinition(tableName).ToArray();
        }

        public string[] GetData(string tableName)
        {
            // Values of all rows are flattened into one array in file order. For a table with 3
            // fields, elements 0..2 are the first row and 3..5 the second.
            return m_data.GetData(tableName).ToArray();
        }

        #region ICustDataReader: the custom-data reader interface WellDataReader reads through

        void CUSTDATAREADERLib.ICustDataReader.LoadData(ref object varFile)
        {
            // A value that is not a string becomes null through the 'as' cast and is passed on as
            // the path.
            LoadData(varFile as string);
        }

        /// <summary>
        /// The file's text outside its sections (~O and other lines).
        /// </summary>
        void CUSTDATAREADERLib.ICustDataReader.GetDescription(out string pDescription)
        {
            // Holds the joined lines of the last ~O block parsed, or null when the file had none,
            // since m_strOther is never set otherwise.
            pDescription = m_data.GetOtherInfo();
        }

        void CUSTDATAREADERLib.ICustDataReader.GetTableList(ref string[] tables)
        {
            tables = GetTableList();
        }

        void CUSTDATAREADERLib.ICustDataReader.GetFields(string table, out CUSTDATAREADERLib.CustField[] fields)
        {
            // Copies the five matching members of each WellFieldDef into a new CustField; nType
            // carries the FieldType value as an int.
            fields = GetFields(table).Select(f => new CUSTDATAREADERLib.CustField
            {
                strName = f.m_strName,
                strDesc = f.m_strDesc,
                nType = f.m_nType,
                strUnit = f.m_strUnit,
                strFormat = f.m_strFormat
            }).ToArray();
        }

        void CUSTDATAREADERLib.ICustDataReader.GetData(string table, ref string[] data)
        {
            data = GetData(table);
        }

        #endregion

        //--- Private
        CLASReader m_reader;
        /// <summary>
        /// Filled by CLASReader.LoadData and read by every query above.
        /// </summary>
        CLASData m_data;
    }



    /// <summary>
    /// Result of classifying one '~' header line; ParseSectionContent uses its types to pick a
    /// parser and its names to file the result in CLASData.
    /// </summary>
    class CSectionInfo
    {
        public CSectionInfo()
        {
        }
        /// <summary>
        /// Unset fields keep their zero values, which are Section_Version here and
        /// SubSection_Definition below; this is what a header that matches no case carries.
        /// </summary>
        public SectionType typeSection;
        public SubSectionType typeSubSection;
        public string strName;
        /// <summary>
        /// Name of the definition section that a version-3 data header refers to after '|'; it
        /// stays null for version-2 headers.
        /// </summary>
        public string strDefinition;
    }



    //=====================================================================
    class CLASReader
    {
        /// <summary>
        /// Version-3 header words are matched as prefixes of the upper-cased first word of the
        /// header, so "~Log_Definition" matches LOG.
        /// </summary>
        private const string SECT_NAME_VERSION      = "VERSION";
        private const string SECT_NAME_WELL         = "WELL";
        private const string SECT_NAME_PARAMETER    = "PARAMETER";
        private const string SECT_NAME_CURVE        = "CURVE";
        private const string SECT_NAME_ASCII        = "ASCII";
        private const string SECT_NAME_OTHER        = "OTHER";
        private const string SECT_NAME_LOG          = "LOG";
        private const string SECT_NAME_CORE         = "CORE";
        private const string SECT_NAME_INCLINOMETRY = "INCLINOMETRY";
        private const string SECT_NAME_DRILLING     = "DRILLING";
        private const string SECT_NAME_TOPS         = "TOPS";
        private const string SECT_NAME_TEST         = "TEST";

        /// <summary>
        /// Unlike the section names, these words are searched anywhere in the upper-cased header
        /// line.
        /// </summary>
        private const string SUBSECT_NAME_DEFINITION  = "DEFINITION";
        private const string SUBSECT_NAME_DATA        = "DATA";

        //-------
        private CLASData m_pData;

        //-------
        public void LoadData(string lpFileName, CLASData pData)
        {
            // Kept so that header classification and data parsing can read the version parsed
            // earlier in the same file.
            m_pData = pData;

            // A leading '*' on the path is stripped before reading. Each byte is read as its Latin-1
            // character, so a '+' stays a '+'.
            string[] contents = File.ReadAllLines(lpFileName.TrimStart('*'), Encoding.GetEncoding("iso-8859-1"));
            // ReadAllLines has already split the text into lines without their line breaks, so
            // ParseData works on whole lines by index.
            ParseData(contents);
        }

        //-------
        private CSectionInfo GetLASSectionInfo(string strLine)
        {
            CSectionInfo info = new CSectionInfo();

            // Blank header lines, and lines too short to hold a letter after '~', return the
            // default info.
            if (string.IsNullOrWhiteSpace(strLine))
            {
                return info;
            }

            if (strLine.Length < 2)
            {
                return info;
            }

            // The version stored so far decides the header syntax, so the ~V block must be parsed
            // before any header that depends on version 3 rules.
            CSectVersion ver = m_pData.GetVersion();
            if (2 == ver.m_nVersionMajor)
            {
                info = GetSectionInfoByChar(strLine[1]);
            }
            else if (ver.m_nVersionMajor >= 3)
            {
                info = GetSectionInfoByWord(strLine);
            }

            return info;
        }

        //-------
        private CSectionInfo GetSectionInfoByChar(char c)
        {
            CSectionInfo info = new CSectionInfo();

            // Only the character right after '~' counts, so "~Curve Information" and "~C" both
            // give the curve definition; any other letter leaves the defaults.
            switch (c)
            {
                //--- Version section
                case 'V':
                    info.typeSection = SectionType.Section_Version;
                    info.strName = "Version";
                    break;

                //--- Well section
                case 'W':
                    info.typeSection = SectionType.Section_Well;
                    info.strName = "Well";
                    break;

                //--- Other section
                case 'O':
                    info.typeSection = SectionType.Section_Other;
                    info.strName = "Other";
                    break;

                //--- Parameter section
                case 'P':
                    info.typeSection = SectionType.Section_Parameter;
                    info.strName = "Parameter";
                    break;

                //--- Definition section
                case 'C':
                    // ~C and ~A both get the name "Log" and type Section_Ascii, so CLASData pairs
                    // the definition with the data under one section whichever comes first.
                    info.typeSection = SectionType.Section_Ascii;
                    info.typeSubSection = SubSectionType.SubSection_Definition;
                    info.strName = "Log";
                    break;

                //--- Data section
                case 'A':
                    info.typeSection = SectionType.Section_Ascii;
                    info.typeSubSection = SubSectionType.SubSection_Data;
                    info.strName = "Log";
                    break;
            }

            return info;
        }

        //-------
        private CSectionInfo GetSectionInfoByWord(string strLine)
        {
            CSectionInfo info = new CSectionInfo();
            // Strips '~' only at the ends of the line; a header with spaces before its '~' keeps
            // the tilde in its first word.
            string strData = strLine.Trim(new char[] { '~' });

            string strName;
            SectionType typeSection;
            SubSectionType typeSubSection;
            GetSectionNameType(strData, out strName, out typeSection, out typeSubSection);

            info.strName = strName;
            info.typeSection = typeSection;
            info.typeSubSection = typeSubSection;
            // For "~Log_Data | Log_Definition" this gives "Log", the name under which the matching
            // definition section was stored.
            info.strDefinition = GetDefName(strData);

            return info;
        }
        //-------
        private string GetDefName(string strLine)
        {
            int iPos;
            string data = "";
            // Takes the text after the first '|', trims it and cuts its "_..." suffix. "
            // Log_Definition" becomes "Log", and a line with no '|' gives "".
            iPos = strLine.IndexOf('|');

            if (iPos < 0)
            {
                return data;
            }

            data = strLine.Substring(iPos + 1, strLine.Length - iPos - 1);

            data = data.Trim();

            data = RemoveSubStr(data, '_', '[');

            return data;
        }

        //-------
        private string RemoveSubStr(string str, char cFrom, char cTo)
        {
            string strRet = str;
            int iFrom;
            int iTo;

            // Removes the text from cFrom up to, but not including, cTo, or up to the end when cTo
            // is absent. "Log_Data[2]" becomes "Log[2]" and "Log_Definition" becomes "Log". When
            // cTo comes before cFrom, as in "Core[1]_Data", the string is returned unchanged.
            iFrom = str.IndexOf(cFrom);
            iTo = str.IndexOf(cTo);

            if ((iTo >= iFrom) && (iFrom >= 0))
            {
                strRet = strRet.Remove(iFrom, iTo - iFrom);
            }
            else if ((iFrom >= 0) && (iTo < 0))
            {
                strRet = strRet.Remove(iFrom, strRet.Length - iFrom);
            }

            return strRet;
        }
        //-------
        private void GetSectionNameType(string strLine, out string strName, out SectionType typeSection, out SubSectionType typeSubSection)
        {
            string strData = strLine;
            // The header must hold at least one non-space word, or strs[0] throws
            // IndexOutOfRangeException.
            string[] strs = strLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string strOrig = strs[0];
            strData = strOrig.ToUpper();


            typeSubSection = SubSectionType.SubSection_None;



            // Each test is a prefix match on the first word, checked in this order, so the first
            // matching name wins.
            if (strData.IndexOf(SECT_NAME_VERSION) == 0)
            {
                typeSection = SectionType.Section_Version;
                strName = "Version";
            }
            else if (strData.IndexOf(SECT_NAME_WELL) == 0)
            {
                typeSection = SectionType.Section_Well;
                strName = "Well";
            }
            else if (strData.IndexOf(SECT_NAME_PARAMETER) == 0)
            {
                typeSection = SectionType.Section_Parameter;
                // Parameter sections keep the header word exactly as written, so "~Parameter" is
                // stored as "Parameter", not normalised like the others.
                strName = strOrig;
            }
            else if (strData.IndexOf(SECT_NAME_CURVE) == 0)
            {
                typeSection = SectionType.Section_Ascii;
                typeSubSection = SubSectionType.SubSection_Definition;
                strName = "Log";
            }
            else if (strData.IndexOf(SECT_NAME_ASCII) == 0)
            {
                typeSection = SectionType.Section_Ascii;
                typeSubSection = SubSectionType.SubSection_Data;
                strName = "Log";
            }
            else if (strData.IndexOf(SECT_NAME_OTHER) == 0)
            {
                typeSection = SectionType.Section_Other;
                strName = "Other";
            }
            else
            {
                // Typed and user sections are named by their first word minus its "_..." part, so
                // "~Core_Definition" and "~Core_Data" both file under "Core".
                strName = RemoveSubStr(strOrig, '_', '[');
                if (strData.IndexOf(SECT_NAME_LOG) == 0)
                {
                    typeSection = SectionType.Section_Log;
                }
                else if (strData.IndexOf(SECT_NAME_CORE) == 0)
                {
                    typeSection = SectionType.Section_Core;
                }
                else if (strData.IndexOf(SECT_NAME_INCLINOMETRY) == 0)
                {
                    typeSection = SectionType.Section_Inclinometry;
                }
                else if (strData.IndexOf(SECT_NAME_DRILLING) == 0)
                {
                    typeSection = SectionType.Section_Drilling;
                }
                else if (strData.IndexOf(SECT_NAME_TOPS) == 0)
                {
                    typeSection = SectionType.Section_Tops;
                }
                else if (strData.IndexOf(SECT_NAME_TEST) == 0)
                {
                    typeSection = SectionType.Section_Test;
                }
                else
                {
                    typeSection = SectionType.Section_User;
                }
            }

            // Only these section types take their subsection from the header text; Version, Well,
            // Other and Parameter keep SubSection_None, and Curve and Ascii were set above.
            if( typeSection == SectionType.Section_Log || typeSection == SectionType.Section_Core ||
                typeSection == SectionType.Section_Inclinometry || typeSection == SectionType.Section_Drilling ||
                typeSection == SectionType.Section_Tops || typeSection == SectionType.Section_Test ||
                typeSection == SectionType.Section_User 
                )
            {
                strData = strLine.ToUpper();
                int iDef = strData.IndexOf(SUBSECT_NAME_DEFINITION);
                int iSplit = strData.IndexOf("|");

                // A '|' or the word DATA makes the block a data block even if DEFINITION also
                // appears. A header with none of the three, such as "~Log_Parameter", stays
                // SubSection_None and is later dropped by ParseSectionContent.
                if (strData.IndexOf(SUBSECT_NAME_DATA) >= 0 || iSplit >= 0)
                {
                    typeSubSection = SubSectionType.SubSection_Data;
                }
                else if( iDef >=0 )
                {
                    typeSubSection = SubSectionType.SubSection_Definition;
                }
            }
        }

        //-------
        private void ParseData(string[] content)
        {
            // Indexes of all header lines; lines before the first header belong to no block and
            // are skipped.
            List<int> vStartLines = new List<int>();

            for (int i = 0; i < content.Length; ++i)
            {
                if (content[i].Trim().StartsWith("~"))
                {
                    vStartLines.Add(i);
                }
            }

            // Use artificial end to make the processing more uniform
            vStartLines.Add(content.Length);

            for (int iSection = 1; iSection < vStartLines.Count; ++iSection)
            {
                int startLine = vStartLines[iSection - 1];
                // Each section runs from its '~' header up to the line before the next header.
                // For headers at lines 0 and 5 in a 10-line file, the first block is lines 1..4
                // and the last block is 6..9.
                int endLine = vStartLines[iSection] - 1;

                CSectionInfo info = GetLASSectionInfo(content[startLine]);
                // The block excludes the header itself; two headers in a row give startLine
                // greater than endLine, so the parsers' loops do not run.
                ParseSectionContent(content, startLine + 1, endLine, info);
            }
        }

        //-------
        private void ParseSectionContent(string[] content, int startLine, int endLine, CSectionInfo sectInfo)
        {
            // Version, Well, Other and Parameter are handled by section type alone; every other
            // type, including Section_Ascii, is routed by its subsection.
            switch (sectInfo.typeSection)
            {
                case SectionType.Section_Version:
                    {
                        CSectVersion version = ParseVersionSection(content, startLine, endLine);
                        m_pData.SetVersion(version);
                    }
                    break;

                case SectionType.Section_Well:
                    {
                        CLASSection well = ParseWellSection(content, startLine, endLine);
                        // Each Well or Parameter block is appended as a new section, even when one
                        // with the same name exists.
                        m_pData.AddSection(well);
                    }
                    break;

                case SectionType.Section_Other:
                    {
                        string strOther = ParseOptionSection(content, startLine, endLine);
                        // Each ~O block replaces the stored text, so only the last one survives.
                        m_pData.SetOtherInfo(strOther);
                    }
                    break;

                case SectionType.Section_Parameter:
                    {
                        CLASSection parameter = ParseParameterSection(content, startLine, endLine, sectInfo.strName);
                        m_pData.AddSection(parameter);
                    }
                    break;

                //-------
                default:
                    // Blocks whose subsection is SubSection_None fall through both cases and are
                    // not stored.
                    switch (sectInfo.typeSubSection)
                    {
                        case SubSectionType.SubSection_Definition:
                            {
                                List<WellFieldDef> vFields = ParseFields(content, startLine, endLine);
                                m_pData.AddDefinition(sectInfo.typeSection, sectInfo.strName, vFields);
                            }
                            break;

                        case SubSectionType.SubSection_Data:
                            {
                                CSectVersion version = m_pData.GetVersion();
                                // The delimiter is read at the moment this block is parsed, so it
                                // comes from the last version section seen before it.
                                List<string> vData = ParseSectionData(content, startLine, endLine, version.m_cDelimit);
                                m_pData.AddData(sectInfo.typeSection, sectInfo.strName, sectInfo.strDefinition, vData);
                            }
                            break;
                    }
                    break;

            }//--- switch (sectInfo.typeSection)
        }

        //-------
        private CSectVersion ParseVersionSection(string[] content, int startLine, int endLine)
        {
            // Starts from the 2.0 defaults; parsed values overwrite them, and the result replaces
            // the stored version as a whole.
            CSectVersion version = new CSectVersion();
            string line, strValue;
            LASLineData data;
            bool bVersionValid = false;

            // The bound is inclusive; endLine is the last line before the next header.
            for (int i = startLine; i <= endLine; ++i)
            {
                line = content[i];
                if (IsCommentLine(line))
                {
                    continue;
                }

                data = ParseLine(line);
                if (null == data)
                {
                    continue;
                }

                strValue = data.strData.ToUpper();
                // Keys are matched case-sensitively against the trimmed name, while the values
                // were upper-cased above.
                if (data.strName.Equals("VERS"))
                {
                    // "3.0" splits at index 1 into major 3 and minor 0, and "2.10" gives minor 10.
                    // A value with no dot, or one starting with it, throws; non-numeric parts make
                    // Int32.Parse throw FormatException.
                    int iPos = strValue.IndexOf('.');
                    if (iPos <= 0)
                    {
                        throw new Exception("Error reading filed");
                    }

                    string strMainVer = strValue.Substring(0, iPos);
                    string strMinorVer = strValue.Substring(iPos + 1, strValue.Length - iPos - 1);

                    version.m_nVersionMajor = Int32.Parse(strMainVer);
                    version.m_nVersionMinor = Int32.Parse(strMinorVer);

                    if (!version.IsVersionValid())
                    {
                        throw new Exception("Invalid version");
                    }

                    bVersionValid = true;
                }
                else if (data.strName.Equals("WRAP"))
                {
                    if (strValue.Equals("YES"))
                    {
                        version.m_bWrap = true;
                    }
                    else
                    {
                        version.m_bWrap = false;
                    }
                }
                else if (data.strName.Equals("DLM"))
                {
                    if (strValue.Equals("COMMA"))
                    {
                        version.m_cDelimit = ',';
                    }
                    else if (strValue.Equals("SPACE"))
                    {
                        version.m_cDelimit = ' ';
                    }
                    else if (strValue.Equals("TAB"))
                    {
                        version.m_cDelimit = '\t';
                    }
                }
            }


            // A version block without a VERS line is rejected even if WRAP or DLM were present.
            if (!bVersionValid)
            {
                throw new Exception("Invalid version");
            }

            return version;
        }

        //--------
        private CLASSection ParseWellSection(string[] content, int startLine, int endLine)
        {
            CLASSection section = new CLASSection();
            string line, strValue;
            LASLineData data;
            List<string> vData = new List<string>();
            List<WellFieldDef> vFields = new List<WellFieldDef>();

            section.SetName("Well");
            section.SetSectionType(SectionType.Section_Well);

            for (int i = startLine; i <= endLine; ++i)
            {
                line = content[i];
                if (IsCommentLine(line))
                {
                    continue;
                }

                data = ParseLine(line);
                if (null == data)
                {
                    continue;
                }

                WellFieldDef field = new WellFieldDef();

                field.m_strName = data.strName;
                field.m_strUnit = data.strUnit;
                field.m_strDesc = data.strDesc;

                string str = data.strName.ToUpper();
                // Only names starting with STRT, STOP or STEP, in any case, are typed as float;
                // every other well field is a string.
                if (str.IndexOf("STRT") == 0 || str.IndexOf("STOP") == 0 || str.IndexOf("STEP") == 0)
                {
                    field.m_nType = (int)FieldType.FieldFloat;
                }
                else
                {
                    field.m_nType = (int)FieldType.FieldString;
                }

                strValue = data.strData;
                vFields.Add(field);
                vData.Add(strValue);
            }

            // A Well block with no parsable lines aborts the whole load.
            if (vFields.Count() <= 0)
            {
                throw new Exception("Invalid well");
            }

            section.SetFields(vFields);
            section.SetData(vData);

            return section;
        }

        //-------
        private CLASSection ParseParameterSection(string[] content, int startLine, int endLine, string strName)
        {
            CLASSection section = new CLASSection();
            string line, strValue;
            LASLineData data;
            List<string> vData = new List<string>();
            List<WellFieldDef> vFields = new List<WellFieldDef>();

            section.SetName(strName);
            section.SetSectionType(SectionType.Section_Parameter);

            for (int i = startLine; i <= endLine; ++i)
            {
                WellFieldDef field = new WellFieldDef();

                line = content[i];
                if (IsCommentLine(line))
                {
                    continue;
                }

                data = ParseLine(line);
                if (null == data)
                {
                    continue;
                }

                field.m_strName = data.strName;
                field.m_strUnit = data.strUnit;
                field.m_strDesc = data.strDesc;

                // Parameter fields are always typed as string, and any {format} in the description
                // is ignored.
                field.m_nType = (int)FieldType.FieldString;

                strValue = data.strData;
                vFields.Add(field);
                vData.Add(strValue);
            }

            section.SetFields(vFields);
            section.SetData(vData);

            return section;
        }

        //-------
        private string ParseOptionSection(string[] content, int startLine, int endLine)
        {
            string line;
            string strData = string.Empty;

            for (int i = startLine; i <= endLine; ++i)
            {
                line = content[i];
                if (IsCommentLine(line))
                {
                    continue;
                }

                // Blank and '#' lines are skipped, but the newline is added by position, so if the
                // block ends in skipped lines the text keeps a trailing newline: "a", "b", ""
                // gives "a", newline, "b", newline.
                strData += line.Trim();
                if (i < endLine)
                {
                    strData += Environment.NewLine;
                }
            }

            return strData;
        }

        //-------
        private List<WellFieldDef> ParseFields(string[] content, int startLine, int endLine)
        {
            string line;
            LASLineData data;
            List<WellFieldDef> vFields = new List<WellFieldDef>();

            for (int i = startLine; i <= endLine; ++i)
            {
                line = content[i];

                if (IsCommentLine(line))
                {
                    continue;
                }

                data = ParseLine(line);
                if (null == data)
                {
                    continue;
                }

                WellFieldDef field = new WellFieldDef();
                field.m_strName = data.strName;
                field.m_strUnit = data.strUnit;
                field.m_strDesc = data.strDesc;
                string strFmt;
                // Only curve definitions use the {format} part, both to choose the type and, for
                // date formats, to keep the format string.
                field.m_nType = (int)GetFieldType(data.strFormat, out strFmt);
                field.m_strFormat = strFmt;
                vFields.Add(field);
            }

            // An empty definition block throws, so a ~C or _Definition block must have at least
            // one field line.
            if (vFields.Count <= 0)
            {
                throw new Exception("Invalid well");
            }

            return vFields;
        }

        //--------
        private LASLineData ParseLine(string strLine)
        {
            int iDotPos = -1;
            int iColonPos = -1;
            int iSpacePos;
            int iFormatStart = -1;
            int iFormatEnd = -1;
            int iLen;

            LASLineData line = new LASLineData();
            line.Clear();

            iLen = strLine.Length;
            // The first dot ends the name, so a name containing a dot is cut at that dot.
            iDotPos = strLine.IndexOf('.');
            iColonPos = strLine.LastIndexOf(':');
            iSpacePos = strLine.IndexOf(' ', Math.Max(0, iDotPos));

            // A line needs the dot after position 0, a space after the dot and a colon after that
            // space. The value runs from that space to the last colon, so a colon inside the value
            // is kept.
            if (iLen <= 0 || iDotPos <= 0 || iColonPos <= iSpacePos || iSpacePos <= iDotPos)
            {
                return null;
            }

            // For "STRT.M 1670.0 : START DEPTH" the dot is at 4, the next space at 6 and the last
            // colon at 14, giving name "STRT", unit "M", value "1670.0" and description "START
            // DEPTH" after trimming. With "VERS. 2.0 : x" the unit is empty.
            line.strName = strLine.Substring(0, iDotPos);
            line.strUnit = strLine.Substring(iDotPos + 1, iSpacePos - iDotPos - 1);
            line.strData = strLine.Substring(iSpacePos + 1, iColonPos - iSpacePos - 1);
            string desc = strLine.Substring(iColonPos + 1, iLen - iColonPos - 1);

            // split desc and format
            iFormatStart = desc.IndexOf('{');
            iFormatEnd = desc.IndexOf('}');

            // A '{' with no '}' after it rejects the whole line, as if it were not a field line.
            if (iFormatStart >= 0 && iFormatEnd <= iFormatStart)
            {
                return null;
            }

            if (iFormatStart < 0)
            {
                line.strDesc = desc;
            }
            else
            {
                line.strDesc = desc.Substring(0, iFormatStart);
                line.strFormat = desc.Substring(iFormatStart + 1, iFormatEnd - iFormatStart - 1);
            }

            // Trim space
            line.strName = line.strName.Trim();
            line.strUnit = line.strUnit.Trim();
            line.strData = line.strData.Trim();
            line.strDesc = line.strDesc.Trim();
            line.strFormat = line.strFormat.Trim();

            return line;
        }

        //-------
        FieldType GetFieldType(string strField, out string format)
        {
            format = "";

            if (strField.Length <= 0)
            {
                //Possibly in a string data
                return FieldType.FieldFloat;
            }

            // Only the first character decides: "F10.4", "E" and "A" give float, "I" int and "S"
            // string. Any other text, such as "DD/MM/YYYY", is kept as the format and typed as
            // date-time. An empty format gives float.
            switch (strField[0])
            {
                case 'E': return FieldType.FieldFloat;
                case 'F': return FieldType.FieldFloat;
                case 'I': return FieldType.FieldInt;
                case 'S': return FieldType.FieldString;
                case 'A': return FieldType.FieldFloat;
                default:
                    format = strField;
                    return FieldType.FieldDateTime;
            }
        }

        //--------
        private List<string> ParseSectionData(string[] content, int startLine, int endLine, char cDelimit)
        {
            string strLine;
            List<string> vData = new List<string>();

            for (int i = startLine; i <= endLine; ++i)
            {
                strLine = content[i];
                if (IsCommentLine(strLine))
                {
                    continue;
                }
                List<string> values = ParseLineData(strLine, cDelimit);
                vData.AddRange(values);
            }

            return vData;
        }

        //-------
        private List<string> ParseLineData(string strLine, char cDelimit)
        {
            // Empty entries are dropped, so with a comma delimiter "1,,3" yields two values, and
            // spaces next to commas stay part of the values.
            string[] values = strLine.Split(new char[] { cDelimit }, StringSplitOptions.RemoveEmptyEntries);
            List<string> lstValue = new List<string>();
            lstValue.AddRange(values);
            return lstValue;
        }

        //-------
        private bool IsCommentLine(string line)
        {
            // Only a '#' in the first column marks a comment; an indented '#' line is parsed as
            // data.
            return string.IsNullOrWhiteSpace(line) || line.StartsWith("#");
        }

        private class LASLineData
        {
            public void Clear()
            {
                strName = "";
                strUnit = "";
                strData = "";
                strDesc = "";
                strFormat = "";
            }

            public string strName = string.Empty;
            public string strUnit = string.Empty;
            public string strData = string.Empty;
            public string strDesc = string.Empty;
            public string strFormat = string.Empty;
        }

    }//--- class CLASReader

    /// <summary>
    /// Holds the settings from the ~V block; a new CLASData starts with these defaults of 2.0, no
    /// wrap and a space delimiter.
    /// </summary>
    class CSectVersion
    {
        //-------
        public int m_nVersionMajor = 2;  //Default version by LAS is 2.0
        public int m_nVersionMinor = 0;  //Default version by LAS is 2.0
        public bool m_bWrap = false;
        /// <summary>
        /// Used by ParseSectionData to split data lines; DLM values other than COMMA, SPACE and TAB
        /// keep the space.
        /// </summary>
        public char m_cDelimit = ' ';

        //
        public bool IsVersionValid()
        {
            // LAS version should be 2.x or 3.x
            return m_nVersionMajor == 2 || m_nVersionMajor == 3;
        }

        public void Clear()
        {
        }
    }


    /// <summary>
    /// One table: an ordered list of field definitions plus a flat list of values. A Well or
    /// Parameter section holds one value per field; a data section holds row after row.
    /// </summary>
    class CLASSection
    {
        int m_nCols = 0;
        int m_nRows = 0;

        SectionType m_sectType;
        string m_sectName = "";

        List<WellFieldDef> m_vFields = new List<WellFieldDef>();
        List<string> m_vData = new List<string>();

        //--------
        public void SetFields(List<WellFieldDef> vFields)
        {
            // Stores the caller's list reference, so AddData can make two sections share one field
            // list.
            m_vFields = vFields;
            UpdateRowCol();
        }

        public List<WellFieldDef> GetFields()
        {
            return m_vFields;
        }

        //-------
        public int FindFieldIndex(string strField)
        {
            // Returns the first field whose name matches ignoring case in the current culture, or
            // -1.
            for (int i = 0; i < m_vFields.Count; ++i)
            {
                if (m_vFields[i].m_strName.Equals(strField, StringComparison.CurrentCultureIgnoreCase))
                {
                    return i;
                }
            }

            return -1;
        }

        //-------
        public void SetData(List<string> vData)
        {
            m_vData = vData;
            UpdateRowCol();
        }

        public List<string> GetData()
        {
            return m_vData;
        }

        //-------
        public void SetSectionType(SectionType type)
        {
            m_sectType = type;
        }

        public SectionType GetSectionType()
        {
            return m_sectType;
        }

        //-------
        public void SetName(string name)
        {
            m_sectName = name;
        }

        public string GetName()
        {
            return m_sectName;
        }

        //--- Private ---

        //-------
        void UpdateRowCol()
        {
            m_nCols = m_vFields.Count;

            m_nRows = 0;

            if (m_nCols > 0)
            {
                // Integer division drops a partial row: 3 fields and 10 values give 3 rows. With
                // no fields the row count stays 0.
                m_nRows = m_vData.Count / m_nCols;
            }
        }
    }

    /// <summary>
    /// Holds everything parsed from one file: the version, the sections in insertion order and the
    /// ~O text. CLASReader fills it and LASFileReader queries it.
    /// </summary>
    class CLASData
    {
        CSectVersion m_version = new CSectVersion();
        List<CLASSection> m_vSections = new List<CLASSection>();

        /// <summary>
        /// Null until an ~O block is parsed.
        /// </summary>
        string m_strOther;

        bool m_bVersionSet = false;

        //-------
        public void AddSection(CLASSection sect)
        {
            m_vSections.Add(sect);
        }

        //-------
        public string GetOtherInfo()
        {
            return m_strOther;
        }

        public void SetOtherInfo(string strOther)
        {
            m_strOther = strOther;
        }

        //-------
        public CSectVersion GetVersion()
        {
            return m_version;
        }

        public void SetVersion(CSectVersion version)
        {
            m_version = version;
            m_bVersionSet = true;
        }

        //-------
        public void AddData(SectionType sectType, string sectName, string sectDef, List<string> vData)
        {
            // The data section is found by type and its own name, and the definition by the same
            // type and the name after '|'. Both match case-insensitively and take the first hit.
            CLASSection pSect = GetSection(sectType, sectName);
            CLASSection pDef = GetSection(sectType, sectDef);

            if (null != pSect)
            {
                pSect.SetData(vData);
            }
            else
            {
                // A data block with no matching definition gets a section object of its own.
                pSect = new CLASSection();
                pSect.SetSectionType(sectType);
                pSect.SetName(sectName);
                pSect.SetData(vData);
                AddSection(pSect);
            }
            
            // Only attaches a definition that is a different section. For "~Log_Data[2] |
            // Log_Definition" the new section "Log[2]" gets the field list of "Log"; for
            // "~Log_Data | Log_Definition" both names are "Log", so the data was already stored on
            // the section holding the fields.
            if (null != pDef && pSect != pDef)
            {
                List<WellFieldDef> vFields = pDef.GetFields();
                pSect.SetFields(vFields);
            }
        }

        //-------
        public List<string> GetSectionNames()
        {
            // One entry per section in insertion order, duplicates included.
            List<string> secNames = new List<string>();

            foreach (CLASSection sect in m_vSections)
            {
                secNames.Add(sect.GetName());
            }

            return secNames;
        }

        //-------
        public void AddDefinition(SectionType sectionType, string sectionName, List<WellFieldDef> fields)
        {
            // Reuses a section created earlier by a data block of the same type and name, so
            // fields attach whether ~C comes before or after ~A.
            CLASSection sect = GetSection(sectionType, sectionName);
            if (null == sect)
            {
                sect = new CLASSection();
                sect.SetSectionType(sectionType);
                sect.SetName(sectionName);

                AddSection(sect);
            }

            sect.SetFields(fields);
        }

        //--------
        public List<WellFieldDef> GetDefinition(string sectName)
        {
            List<WellFieldDef> fields = new List<WellFieldDef>();

            // Looks up by name only, ignoring the section type, so the first section with that
            // name in insertion order answers.
            if (null != GetSection(sectName))
            {
                fields = GetSection(sectName).GetFields();
            }

            return fields;
        }

        //--------
        public List<string> GetData(string sectName)
        {
            List<string> data = new List<string>();

            if (null != GetSection(sectName))
            {
                data = GetSection(sectName).GetData();
            }

            return data;
        }

        //-------
        public CLASSection GetSection(SectionType sectType, string sectName)
        {
            CLASSection pRetSect = null;

            // Linear scan in insertion order; the first section matching both type and name wins,
            // and null is returned when none does.
            foreach (CLASSection sect in m_vSections)
            {
                if (sect.GetSectionType() == sectType &&
                    sect.GetName().Equals(sectName, StringComparison.CurrentCultureIgnoreCase))
                {
                    pRetSect = sect;
                    break;
                }
            }

            return pRetSect;
        }

        //-------
        public CLASSection GetSection(string sectName)
        {
            CLASSection pRetSect = null;

            foreach (CLASSection sect in m_vSections)
            {
                // A null or empty name matches only a section whose name is empty, since Equals
                // never matches a non-null name against null.
                if (sect.GetName().Equals(sectName, StringComparison.CurrentCultureIgnoreCase))
                {
                    pRetSect = sect;
                    break;
                }
            }

            return pRetSect;
        }


        //-------
        public string GetUnitFromSect(string sSectName)
        {
            CLASSection pSect = GetSection(sSectName);

            if (null == pSect)
            {
                return null;
            }

            // A section created only by data, or an empty Parameter block, has no fields and makes
            // this throw InvalidDataException.
            List<WellFieldDef> fields = pSect.GetFields();
            if (fields.Count == 0)
            {
                throw new System.IO.InvalidDataException("Error: section " + pSect.GetName() + " has no fields.");
            }

            // Returns the first non-blank unit in field order, or null when every unit is blank.
            foreach (WellFieldDef i in fields)
            {
                if (!string.IsNullOrWhiteSpace(i.m_strUnit))
                {
                    return i.m_strUnit;
                }
            }
            return null;
        }
    }
    //=====================================================================
    public enum FieldType
    {
        /// <summary>
        /// Stored as an int in WellFieldDef.m_nType and handed on unchanged as CustField.nType, so
        /// these numbers are what consumers see.
        /// </summary>
        FieldFloat = 0,
        FieldInt = 1,
        FieldString = 2,
        FieldDateTime = 3
    };

    enum SectionType
    {
        Section_None = -1,

        Section_Version = 0, //~V
        Section_Well,        //~W
        Section_Other,       //~O
        Section_Ascii,       //~A ~C

        /// <summary>
        /// Section_Log restates 4, and the later members keep counting from it: Core is 5, User 10
        /// and Parameter 11.
        /// </summary>
        Section_Log = 4,
        Section_Core,
        Section_Drilling,
        Section_Inclinometry,
        Section_Tops,
        Section_Test,

        Section_User,

        Section_Parameter, //~P

        Section_Loggersettings,
        Section_Seriessettings,
        Section_ChannelConfigure,
        Section_ChannelCollection,

        Section_Data,
        Section_comment
    };

    enum SubSectionType
    {
        /// <summary>
        /// As with SectionType, the zero member, SubSection_Definition, is also the value of any
        /// field of this type left unset.
        /// </summary>
        SubSection_None = -1,

        SubSection_Definition = 0,
        SubSection_Data = 1
    };


}//--- namespace Velroren.WellDTS
