/*
 * Holds the fixed strings used as XML element names, attribute names and attribute values, plus
 * one template for an empty XML document, all as compile-time constants of one internal class. The
 * class has no methods, fields or state, and every member is a public const string. The compiler
 * copies each literal into every place that uses it, so a changed value takes effect only after
 * those places are rebuilt. The NODE_TAG_, ATTR_TAG_ and ATTR_VAL_ groups differ only by prefix:
 * several names in different groups hold identical text, and some values differ from their names
 * in spelling, case, or a leading underscore or dollar sign. XML names are case-sensitive, so each
 * value must be matched exactly as written.
 */
namespace GALMETRA.Interpolation
{
	/// <summary>
	/// C# constants are implicitly static and cannot be read through an instance reference, so
	/// callers write XMLTags.Name, and an instance of this class would carry nothing. Being
	/// internal, the names are visible across this assembly without joining its public surface.
	/// Changing any value changes every name produced from it or compared against it. Any XML text
	/// that still carries the old value will then stop matching, with no error from the compiler.
	/// </summary>
	internal class XMLTags
	{
		/// <summary>
		/// %s is a C-style placeholder, not a .NET composite-format item such as {0}, so
		/// string.Format returns this text with %s still in it; the name has to be put in by text
		/// replacement. Example: replacing %s with "Item" gives &lt;?xml
		/// version="1.0"?&gt;&lt;Item/&gt;, an XML declaration followed by an empty root element.
		/// The substituted text must be a valid XML name, so the values further down that contain a
		/// space or slash, start with a digit or start with $ would make the result unparsable.
		/// </summary>
		public const string BLANK_XML_FORMAT = "<?xml version=\"1.0\"?><%s/>";

		/// <summary>
		/// The two NODE_TAG_ values are the only members with that prefix. Both are valid XML
		/// names, so either can fill the %s in the template above. Matching is case-sensitive, so
		/// "item" or "List_item" in a document would not be equal to these.
		/// </summary>
		public const string NODE_TAG_Item = "Item";
		public const string NODE_TAG_List_Item = "List_Item";

		/// <summary>
		/// These seven values begin with an underscore, which XML allows as the first character of
		/// a name. The underscore is part of the text, so "_ETIME" and "_STIME" here do not equal
		/// ATTR_VAL_ETIME ("ETIME") and ATTR_VAL_STIME ("STIME") further down. A lookup using one
		/// form will not find an item stored under the other.
		/// </summary>
		public const string ATTR_TAG__ACTIVE = "_ACTIVE";
		public const string ATTR_TAG__EVAPOTRANSPIRATION = "_EVAPOTRANSPIRATION";
		public const string ATTR_TAG__EXTINCTION = "_EXTINCTION";
		public const string ATTR_TAG__RECHARGE = "_RECHARGE";
		public const string ATTR_TAG__PONDING = "_PONDING";
		public const string ATTR_TAG__ETIME = "_ETIME";
		public const string ATTR_TAG__STIME = "_STIME";

		/// <summary>
		/// From here the ATTR_TAG_ constants run roughly alphabetically, in blocks split by first
		/// letter. The order has no effect, because each constant is reached only by its name. A
		/// few ATTR_VAL_ members sit among them, such as BCLOSE, Check, DLOW, DUP, HorzSpin, ICG,
		/// IOUTAMG, MXCYC, STOR1 to STOR3 and VertSpin. Their prefix is the only thing that sets
		/// them apart.
		/// </summary>
		public const string ATTR_TAG_ABC_Order = "ABC_Order";
		public const string ATTR_TAG_Abort_Entry = "Abort_Entry";
		public const string ATTR_TAG_Abort_Type = "Abort_Type";
		public const string ATTR_TAG_Above = "Above";
		public const string ATTR_TAG_Active = "Active";
		public const string ATTR_TAG_Adaptive_Multiplier = "Adaptive_Multiplier";
		public const string ATTR_TAG_After = "After";
		/// <summary>
		/// Holds the same text as ATTR_VAL_AL. Two const strings with equal values cannot both be
		/// case labels in one switch statement; the compiler rejects the duplicate. A value read
		/// back from XML also cannot show which of the two names produced it. The same holds for
		/// many TAG/VAL pairs below, including ATOL, RC1, RC2, SP1, SP2, RTOL, RHOB, SCONC, SRCONC,
		/// TMIN, TRPT, TRPV, DMCOEF, MCOMP, NCOMP, CUNIT and LUNIT.
		/// </summary>
		public const string ATTR_TAG_AL = "AL";
		public const string ATTR_TAG_Allow_Edit_Active_Status = "Allow_Edit_Active_Status";
		public const string ATTR_TAG_Allow_Edit_Translate_Status = "Allow_Edit_Translate_Status";
		public const string ATTR_TAG_All_Layers = "All_Layers";
		public const string ATTR_TAG_Always = "Always";
		public const string ATTR_TAG_Angle = "Angle";
		/// <summary>
		/// AngleX, AngleY and AngleZ form a set with one letter per axis next to the plain Angle.
		/// The same X, Y and Z pattern recurs in ScaleX, ShiftX, Nx, Mag_X, Linear_X, Quadratic_X
		/// and the Start, End and Nodes values near the end. Renaming one member of such a set
		/// leaves its two siblings as they were.
		/// </summary>
		public const string ATTR_TAG_AngleX = "AngleX";
		public const string ATTR_TAG_AngleY = "AngleY";
		public const string ATTR_TAG_AngleZ = "AngleZ";
		public const string ATTR_TAG_Appropriate_Layer = "Appropriate_Layer";
		public const string ATTR_TAG_Assign = "Assign";
		public const string ATTR_TAG_Assign_Checkbox = "Assign_Checkbox";
		public const string ATTR_TAG_ATMGP = "ATMGP";
		public const string ATTR_TAG_ATOL = "ATOL";
		/// <summary>
		/// The mixed case is part of the value: "Attribute" or "ATTRIBUTE" would not be equal to it
		/// under an ordinal or XML name comparison. ATTR_Name on the next line is a separate string
		/// that shares only the first four letters.
		/// </summary>
		public const string ATTR_TAG_ATTRibute = "ATTRibute";
		public const string ATTR_TAG_ATTR_Name = "ATTR_Name";
		public const string ATTR_TAG_Auto_Reset = "Auto_Reset";
		public const string ATTR_TAG_Auto_Visible = "Auto_Visible";
		public const string ATTR_TAG_Aux = "Aux";
		public const string ATTR_TAG_Axis_Color = "Axis_Color";
		/// <summary>
		/// The three Axis_..._Scaled values share a suffix with Contours_Labels_Size_Scaled,
		/// Obs_Labels_Size_Scaled, Shape_Labels_Size_Scaled, Well_Labels_Size_Scaled and
		/// Well_Size_Scaled further down. Each is still a separate string with no link to the
		/// others in this class.
		/// </summary>
		public const string ATTR_TAG_Axis_Labels_Size_Scaled = "Axis_Labels_Size_Scaled";
		public const string ATTR_TAG_Axis_Tick_Size_Scaled = "Axis_Tick_Size_Scaled";
		public const string ATTR_TAG_Axis_OFF_Size_Scaled = "Axis_OFF_Size_Scaled";
		/// <summary>
		/// Back_Color and BackColor are two different strings that differ only by the underscore,
		/// and both are defined. Text written under one will not be found under the other.
		/// TextColor and Text_Color, and TextSize and Text_Size, further down, form similar pairs.
		/// </summary>
		public const string ATTR_TAG_Back_Color = "Back_Color";
		public const string ATTR_TAG_BackColor = "BackColor";
		public const string ATTR_TAG_Backward_Color = "Backward_Color";
		/// <summary>
		/// Although placed among the attribute names, this member carries the ATTR_VAL_ prefix, as
		/// do DLOW, DUP and MXCYC nearby. Its position has no effect on how it is used.
		/// </summary>
		public const string ATTR_VAL_BCLOSE = "BCLOSE";
		public const string ATTR_TAG_BMarkers_Color = "BMarkers_Color";
		public const string ATTR_TAG_BROOK = "BROOK";
		public const string ATTR_TAG_Bubble_Visible = "Bubble_Visible";
		public const string ATTR_TAG_Budget_Mass_Dlg_Splitter_Location = "Budget_Mass_Dlg_Splitter_Location";
		public const string ATTR_TAG_Budget_Zone_Dlg_Splitter_Location = "Budget_Zone_Dlg_Splitter_Location";

		/// <summary>
		/// A one-character value. XML allows a single letter as a name. Like every value here it is
		/// case-sensitive, so "c" would not match it.
		/// </summary>
		public const string ATTR_TAG_C = "C";
		public const string ATTR_TAG_Calculated = "Calculated";
		public const string ATTR_TAG_Calculate_Checkbox = "Calculate_Checkbox";
		public const string ATTR_TAG_Calc_Conductance = "Calc_Conductance";
		public const string ATTR_TAG_Calc_Visible = "Calc_Visible";
		public const string ATTR_TAG_Can_Close = "Can_Close";
		public const string ATTR_TAG_Category = "Category";
		/// <summary>
		/// The four CC_Assign_ values pair grid counts (Cols, Rows) with sizes (Height, Width).
		/// They are independent strings, and nothing here ties the pairs together.
		/// </summary>
		public const string ATTR_TAG_CC_Assign_Grid_Cols = "CC_Assign_Grid_Cols";
		public const string ATTR_TAG_CC_Assign_Grid_Rows = "CC_Assign_Grid_Rows";
		public const string ATTR_TAG_CC_Assign_Height = "CC_Assign_Height";
		public const string ATTR_TAG_CC_Assign_Width = "CC_Assign_Width";
		public const string ATTR_TAG_Cell_Type = "Cell_Type";
		public const string ATTR_TAG_CharacterSet = "CharacterSet";
		public const string ATTR_TAG_Charge = "Charge";
		/// <summary>
		/// Carries the ATTR_VAL_ prefix but sits in the attribute-name block.
		/// </summary>
		public const string ATTR_VAL_Check = "Check";
		public const string ATTR_TAG_Code = "Code";
		public const string ATTR_TAG_Code_Description = "Code_Description";
		/// <summary>
		/// Equal to ATTR_VAL_Color, so the two cannot both be case labels in one switch.
		/// Color_Background, Color_Fill and Color_Foreground below are longer, distinct strings
		/// that only start with the same word.
		/// </summary>
		public const string ATTR_TAG_Color = "Color";
		public const string ATTR_TAG_Color_Background = "Color_Background";
		public const string ATTR_TAG_Color_Fill = "Color_Fill";
		public const string ATTR_TAG_Color_Foreground = "Color_Foreground";
		public const string ATTR_TAG_Colormap_On = "Colormap_On";
		public const string ATTR_TAG_ColorsNo = "ColorsNo";
		public const string ATTR_TAG_Color_From_Palette = "Color_From_Palette";
		public const string ATTR_TAG_Columns = "Columns";
		public const string ATTR_TAG_Col_Name_Header = "Col_Name_Header";
		public const string ATTR_TAG_COMPAIR = "COMPAIR";
		public const string ATTR_TAG_Company = "Company";
		public const string ATTR_TAG_Composite = "Composite";
		public const string ATTR_TAG_COMPWAT = "COMPWAT";
		public const string ATTR_TAG_Concurrent = "Concurrent";
		public const string ATTR_TAG_Condition = "Condition";
		public const string ATTR_TAG_Contours_Labels_Size_Scaled = "Contours_Labels_Size_Scaled";
		public const string ATTR_TAG_Contouring = "Contouring";
		public const string ATTR_TAG_Contours_Interval = "Contours_Interval";
		public const string ATTR_TAG_Contours_Max = "Contours_Max";
		public const string ATTR_TAG_Contours_Min = "Contours_Min";
		public const string ATTR_TAG_Control = "Control";
		/// <summary>
		/// Code is equal to ATTR_VAL_Code, while Code_Description is a longer, separate string.
		/// Comparisons are of whole strings, so a prefix match does not make them equal.
		/// </summary>
		public const string ATTR_TAG_CoordType = "CoordType";
		public const string ATTR_TAG_Count = "Count";
		public const string ATTR_TAG_Counter = "Counter";
		public const string ATTR_TAG_CUNIT = "CUNIT";
		public const string ATTR_TAG_Custom_Label_Visible = "Custom_Label_Visible";
		public const string ATTR_TAG_Custom_Visible = "Custom_Visible";
		public const string ATTR_TAG_CutOff_on = "CutOff_on";
		public const string ATTR_TAG_Cuts_Show = "Cuts_Show";
		public const string ATTR_TAG_CVLAYFAC = "CVLAYFAC";
		public const string ATTR_TAG_CVLAYFACFLAG = "CVLAYFACFLAG";
		public const string ATTR_TAG_CVMUL = "CVMUL";

		/// <summary>
		/// The D block. Default is equal to ATTR_VAL_Default, while DefaultPos and Default_Name are
		/// separate strings. Delete, Deleted and Deleteable are three distinct values.
		/// </summary>
		public const string ATTR_TAG_Data_Type = "Data_Type";
		public const string ATTR_TAG_DCEPS = "DCEPS";
		public const string ATTR_TAG_DCHMOC = "DCHMOC";
		public const string ATTR_TAG_Decimals = "Decimals";
		public const string ATTR_TAG_Default = "Default";
		public const string ATTR_TAG_DefaultPos = "DefaultPos";
		public const string ATTR_TAG_Default_Name = "Default_Name";
		public const string ATTR_TAG_Degas = "Degas";
		public const string ATTR_TAG_Deleteable = "Deleteable";
		public const string ATTR_TAG_Delete = "Delete";
		public const string ATTR_TAG_Deleted = "Deleted";
		public const string ATTR_TAG_Delimiter = "Delimiter";
		public const string ATTR_TAG_Delta = "Delta";
		public const string ATTR_TAG_Depends = "Depends";
		public const string ATTR_TAG_Description = "Description";
		public const string ATTR_TAG_Digits = "Digits";
		public const string ATTR_TAG_Dir = "Dir";
		public const string ATTR_TAG_Dispersion_Reaction_Sink_Sources = "Dispersion_Reaction_Sink_Sources";
		public const string ATTR_TAG_DLL_Name = "DLL_Name";
		public const string ATTR_VAL_DLOW = "DLOW";
		public const string ATTR_TAG_DMCOEF = "DMCOEF";
		public const string ATTR_TAG_DownTo = "DownTo";
		public const string ATTR_TAG_Draw = "Draw";
		public const string ATTR_TAG_DT0 = "DT0";
		public const string ATTR_VAL_DUP = "DUP";

		/// <summary>
		/// This value sits in the E block though it begins with U, and it equals
		/// ATTR_VAL_Use_Effective_Porosity. End is likewise equal to ATTR_VAL_End, while End_Date
		/// is its own string.
		/// </summary>
		public const string ATTR_TAG_Use_Effective_Porosity = "Use_Effective_Porosity";
		public const string ATTR_TAG_Elevation = "Elevation";
		public const string ATTR_TAG_End = "End";
		public const string ATTR_TAG_End_Date = "End_Date";
		public const string ATTR_TAG_Engine = "Engine";
		public const string ATTR_TAG_Error = "Error";
		public const string ATTR_TAG_Enable_PHREEQC_MT3DMS_Reaction = "Enable_PHREEQC_MT3DMS_Reaction";
		public const string ATTR_TAG_Enabled = "Enabled";
		public const string ATTR_TAG_Expanded = "Expanded";
		public const string ATTR_TAG_Enviro_Base_Command_Line = "Enviro_Base_Command_Line";
		public const string ATTR_TAG_Enviro_Base_Home_Line = "Enviro_Base_Home_Line";

		public const string ATTR_TAG_Field_Delimiter = "Field_Delimiter";
		public const string ATTR_TAG_Field_Name = "Field_Name";
		public const string ATTR_TAG_FileType = "FileType";
		public const string ATTR_TAG_Fill = "Fill";
		public const string ATTR_TAG_Fill_Box = "Fill_Box";
		public const string ATTR_TAG_Fill_Color = "Fill_Color";
		public const string ATTR_TAG_Filter = "Filter";
		public const string ATTR_TAG_Fixed_color = "Fixed_color";
		/// <summary>
		/// Flag0, Flag1 and Flag2 are three numbered siblings. Their digits are part of the names,
		/// so "Flag3" would need its own constant here.
		/// </summary>
		public const string ATTR_TAG_Flag0 = "Flag0";
		public const string ATTR_TAG_Flag1 = "Flag1";
		public const string ATTR_TAG_Flag2 = "Flag2";
		public const string ATTR_TAG_Flow = "Flow";
		public const string ATTR_TAG_Flow_Engine = "Flow_Engine";
		public const string ATTR_TAG_Flow_Variant = "Flow_Variant";
		public const string ATTR_TAG_FMarkers_Color = "FMarkers_Color";
		public const string ATTR_TAG_Font_Size = "Font_Size";
		/// <summary>
		/// Form_Solver_Left and Form_Solver_Top appear once. Height and Width appear once per
		/// suffix (LMG, PCG, PCG4, PCG5, SIP, SOR, WHS), giving seven of each. Each suffix has both
		/// a Height and a Width entry, so the two lists pair up one to one.
		/// </summary>
		public const string ATTR_TAG_Form_Solver_Left = "Form_Solver_Left";
		public const string ATTR_TAG_Form_Solver_Top = "Form_Solver_Top";
		public const string ATTR_TAG_Form_Solver_LMG_Height = "Form_Solver_LMG_Height";
		public const string ATTR_TAG_Form_Solver_PCG_Height = "Form_Solver_PCG_Height";
		public const string ATTR_TAG_Form_Solver_PCG4_Height = "Form_Solver_PCG4_Height";
		public const string ATTR_TAG_Form_Solver_PCG5_Height = "Form_Solver_PCG5_Height";
		public const string ATTR_TAG_Form_Solver_SIP_Height = "Form_Solver_SIP_Height";
		public const string ATTR_TAG_Form_Solver_SOR_Height = "Form_Solver_SOR_Height";
		public const string ATTR_TAG_Form_Solver_WHS_Height = "Form_Solver_WHS_Height";
		public const string ATTR_TAG_Form_Solver_LMG_Width = "Form_Solver_LMG_Width";
		public const string ATTR_TAG_Form_Solver_PCG_Width = "Form_Solver_PCG_Width";
		public const string ATTR_TAG_Form_Solver_PCG4_Width = "Form_Solver_PCG4_Width";
		public const string ATTR_TAG_Form_Solver_PCG5_Width = "Form_Solver_PCG5_Width";
		public const string ATTR_TAG_Form_Solver_SIP_Width = "Form_Solver_SIP_Width";
		public const string ATTR_TAG_Form_Solver_SOR_Width = "Form_Solver_SOR_Width";
		public const string ATTR_TAG_Form_Solver_WHS_Width = "Form_Solver_WHS_Width";
		/// <summary>
		/// Formula is separate from ATTR_TAG_Use_Formula further down. Forward_Color pairs by name
		/// with Backward_Color above, and FMarkers_Color with BMarkers_Color.
		/// </summary>
		public const string ATTR_TAG_Formula = "Formula";
		public const string ATTR_TAG_Forward_Color = "Forward_Color";
		public const string ATTR_TAG_Frame_Color = "Frame_Color";
		public const string ATTR_TAG_Frame_Id = "Frame_Id";
		public const string ATTR_TAG_Frames = "Frames";
		public const string ATTR_TAG_From = "From";
		public const string ATTR_TAG_Full_Test = "Full_Test";

		public const string ATTR_TAG_Genunit = "Genunit";
		public const string ATTR_TAG_Gradient = "Gradient";
		public const string ATTR_TAG_GRAV = "GRAV";
		public const string ATTR_TAG_Group_Name = "Group_Name";

		public const string ATTR_TAG_Handle = "Handle";
		/// <summary>
		/// Uppercase values such as this one keep their case. "hdryflg" or "Hdryflg" would not be
		/// equal to it, because XML names and ordinal string comparison are both case-sensitive.
		/// </summary>
		public const string ATTR_TAG_HDRYFLG = "HDRYFLG";
		public const string ATTR_TAG_HeaderNo = "HeaderNo";
		public const string ATTR_TAG_Height = "Height";
		public const string ATTR_TAG_H_Active = "H_Active";
		public const string ATTR_TAG_Highlight_Color = "Highlight_Color";
		public const string ATTR_TAG_Home_Name = "Home_Name";
		/// <summary>
		/// An ATTR_VAL_ member in the H block. Its counterpart by name, ATTR_VAL_VertSpin, sits in
		/// the V block.
		/// </summary>
		public const string ATTR_VAL_HorzSpin = "HorzSpin";

		public const string ATTR_TAG_ICONVSTOP = "ICONVSTOP";
		public const string ATTR_TAG_ICVADJ = "ICVADJ";
		/// <summary>
		/// Id and Idstr are distinct strings. A comparison against "Id" does not match "Idstr", or
		/// the reverse.
		/// </summary>
		public const string ATTR_TAG_Id = "Id";
		public const string ATTR_TAG_Idstr = "Idstr";
		public const string ATTR_TAG_IHDWET = "IHDWET";
		public const string ATTR_TAG_Import_From_ASCII_File = "Import_From_ASCII_File";
		public const string ATTR_TAG_Import_From_Clipboard = "Import_From_Clipboard";
		public const string ATTR_TAG_Index = "Index";
		public const string ATTR_TAG_Index_Color = "Index_Color";
		public const string ATTR_TAG_Index_Color_Background = "Index_Color_Background";
		public const string ATTR_TAG_Index_Color_Foreground = "Index_Color_Foreground";
		public const string ATTR_TAG_Initial_Step = "Initial_Step";
		/// <summary>
		/// The value is "InPlaneColor", not "InPlane". The text written or matched carries a Color
		/// suffix that the constant's name leaves out. Inward and Outward below follow the same
		/// pattern, with "InwardColor" and "OutwardColor".
		/// </summary>
		public const string ATTR_TAG_InPlane = "InPlaneColor";
		public const string ATTR_TAG_Inside = "Inside";
		public const string ATTR_TAG_Intent = "Intent";
		public const string ATTR_TAG_INTERP = "INTERP";
		public const string ATTR_TAG_Interpolate = "Interpolate";
		public const string ATTR_TAG_Interpolation = "Interpolation";
		public const string ATTR_TAG_Interpolation_Mode = "Interpolation_Mode";
		public const string ATTR_TAG_Interpolation_Points = "Interpolation_Points";
		public const string ATTR_TAG_Interpolator = "Interpolator";
		public const string ATTR_TAG_Inward = "InwardColor";
		public const string ATTR_VAL_ICG = "ICG";
		public const string ATTR_VAL_IOUTAMG = "IOUTAMG";
		public const string ATTR_TAG_Isolines_Color = "Isolines_Color";
		public const string ATTR_TAG_Isolines_Interval = "Isolines_Interval";
		public const string ATTR_TAG_Isolines_Type = "Isolines_Type";
		public const string ATTR_TAG_Isolines_Visible = "Isolines_Visible";
		public const string ATTR_TAG_Isolines_Width = "Isolines_Width";
		public const string ATTR_TAG_Iso_Remove_in_cut_away = "Iso_Remove_in_cut_away";
		public const string ATTR_TAG_ITRACK = "ITRACK";
		public const string ATTR_TAG_Item_Node = "Item_Node";
		public const string ATTR_TAG_IUNSAT = "IUNSAT";
		public const string ATTR_TAG_IWDFLG = "IWDFLG";
		public const string ATTR_TAG_IWETIT = "IWETIT";

		public const string ATTR_TAG_KEXPONENT = "KEXPONENT";
		public const string ATTR_TAG_Key = "Key";

		/// <summary>
		/// Labels, Labels_Color and Labels_Visible use the plural, while Label_Color and
		/// Label_Visible use the singular. Both forms exist as separate strings, so one letter
		/// decides which one matches.
		/// </summary>
		public const string ATTR_TAG_Labels = "Labels";
		public const string ATTR_TAG_Label_Bold = "Label_Bold";
		public const string ATTR_TAG_Label_Color = "Label_Color";
		public const string ATTR_TAG_Labels_Color = "Labels_Color";
		public const string ATTR_TAG_Label_Decimals = "Label_Decimals";
		public const string ATTR_TAG_Labels_Visible = "Labels_Visible";
		public const string ATTR_TAG_Label_Box_Color = "Label_Box_Color";
		public const string ATTR_TAG_Label_Box_Depth = "Label_Box_Depth";
		public const string ATTR_TAG_Label_Font_Size = "Label_Font_Size";
		public const string ATTR_TAG_Label_Size = "Label_Size";
		public const string ATTR_TAG_Label_Text_Color = "Label_Text_Color";
		public const string ATTR_TAG_Label_Thickness = "Label_Thickness";
		public const string ATTR_TAG_Label_Visible = "Label_Visible";
		public const string ATTR_TAG_Last_Module = "Last_Module";
		public const string ATTR_TAG_LAYAVG = "LAYAVG";
		public const string ATTR_TAG_Layer = "Layer";
		public const string ATTR_TAG_Layers = "Layers";
		public const string ATTR_TAG_LAYVKA = "LAYVKA";
		public const string ATTR_TAG_LAYWET = "LAYWET";
		public const string ATTR_TAG_Level_Type = "Level_Type";
		public const string ATTR_TAG_Length = "Length";
		public const string ATTR_TAG_Line_Man_Form_Left = "Line_Man_Form_Left";
		public const string ATTR_TAG_Line_Man_Form_Top = "Line_Man_Form_Top";
		public const string ATTR_TAG_Line_Width = "Line_Width";
		public const string ATTR_TAG_LOWERSTOR = "LOWERSTOR";
		public const string ATTR_TAG_Lower_CutOff = "Lower_CutOff";
		public const string ATTR_TAG_Layer_Types = "Layer_Types";
		public const string ATTR_TAG_LPP_Value = "LPP_Value";
		public const string ATTR_TAG_LRTYPE = "LRTYPE";
		public const string ATTR_TAG_LUNIT = "LUNIT";

		/// <summary>
		/// "Main" here and ATTR_VAL_MAIN ("MAIN") differ only in case. Under ordinal comparison and
		/// in XML they are different names.
		/// </summary>
		public const string ATTR_TAG_Main = "Main";
		public const string ATTR_TAG_Markers_Size = "Markers_Size";
		public const string ATTR_TAG_Markers_Visible = "Markers_Visible";
		public const string ATTR_TAG_Master = "Master";
		public const string ATTR_TAG_Max = "Max";
		/// <summary>
		/// The value "Max_Label_Interval" has underscores the constant's name lacks. The string,
		/// not the name, is what appears in XML.
		/// </summary>
		public const string ATTR_TAG_MaxLabelInterval = "Max_Label_Interval";
		public const string ATTR_TAG_Max_Layer = "Max_Layer";
		public const string ATTR_TAG_Max_Pix_Size = "Max_Pix_Size";
		public const string ATTR_TAG_Max_Resid_Value = "Max_Resid_Value";
		public const string ATTR_TAG_Max_Step = "Max_Step";
		public const string ATTR_TAG_Max_Tran_Steps = "Max_Tran_Steps";
		public const string ATTR_TAG_Maximum_Packet_Size = "Maximum_Packet_Size";
		public const string ATTR_TAG_MCOMP = "MCOMP";
		public const string ATTR_TAG_Method = "Method";
		public const string ATTR_TAG_Min = "Min";
		public const string ATTR_TAG_Min_Pix_Size = "Min_Pix_Size";
		public const string ATTR_TAG_Min_Resid_Value = "Min_Resid_Value";
		public const string ATTR_TAG_Min_Step = "Min_Step";
		public const string ATTR_TAG_MINSATTHICK = "MINSATTHICK";
		public const string ATTR_TAG_Min_Layer = "Min_Layer";
		public const string ATTR_TAG_MIXELM = "MIXELM";
		/// <summary>
		/// The MNW_ values form one family of independent strings. The only thing they share here
		/// is the prefix, and nothing groups or counts them.
		/// </summary>
		public const string ATTR_TAG_MNW_Loss_Type = "MNW_Loss_Type";
		public const string ATTR_TAG_MNW_P_Loss = "MNW_P_Loss";
		public const string ATTR_TAG_MNW_Reference_SP = "MNW_Reference_SP";
		public const string ATTR_TAG_MNW_Radius = "MNW_Radius";
		public const string ATTR_TAG_MNW_Dist = "MNW_Dist";
		public const string ATTR_TAG_MNW_Tskin = "MNW_Tskin";
		public const string ATTR_TAG_MNW_Rskin = "MNW_Rskin";
		public const string ATTR_TAG_MNW_BCoef = "MNW_BCoef";
		public const string ATTR_TAG_MNW_Ccoef = "MNW_Ccoef";
		public const string ATTR_TAG_MNW_Water_Limit = "MNW_Water_Limit";
		public const string ATTR_TAG_MNW_Water_Level = "MNW_Water_Level";
		public const string ATTR_TAG_MNW_Reference_Elevation = "MNW_Reference_Elevation";
		public const string ATTR_TAG_MNW_Pumping_Limit = "MNW_Pumping_Limit";
		public const string ATTR_TAG_MNW_Pumping_Min = "MNW_Pumping_Min";
		public const string ATTR_TAG_MNW_Pumping_Max = "MNW_Pumping_Max";
		public const string ATTR_TAG_MNW_Quality_Group = "MNW_Quality_Group";
		public const string ATTR_TAG_MNW_Water_Quality = "MNW_Water_Quality";
		public const string ATTR_TAG_Mobile = "Mobile";
		public const string ATTR_TAG_Mode = "Mode";
		public const string ATTR_TAG_Mode_IO = "Mode_IO";
		public const string ATTR_TAG_Modeller = "Modeller";
		/// <summary>
		/// Model_Origin_Y is listed before Model_Origin_X. Order has no effect, and World_Origin_X
		/// and World_Origin_Y further down form the matching pair.
		/// </summary>
		public const string ATTR_TAG_Model_Origin_Y = "Model_Origin_Y";
		public const string ATTR_TAG_Model_Origin_X = "Model_Origin_X";
		public const string ATTR_TAG_Model_Run = "Model_Run";
		public const string ATTR_TAG_Module = "Module";
		public const string ATTR_TAG_Most_Recently_Zone = "Most_Recently_Zone";
		public const string ATTR_TAG_Multiplier = "Multiplier";
		/// <summary>
		/// The value is "Multiple_Labels", with an underscore the name omits.
		/// </summary>
		public const string ATTR_TAG_MultipleLabels = "Multiple_Labels";
		public const string ATTR_VAL_MXCYC = "MXCYC";
		public const string ATTR_TAG_MXPART = "MXPART";
		public const string ATTR_TAG_MXSTRN = "MXSTRN";


		public const string ATTR_TAG_NADVFD = "NADVFD";
		/// <summary>
		/// Name and Names are distinct strings, as are New and New_Variant below.
		/// </summary>
		public const string ATTR_TAG_Name = "Name";
		public const string ATTR_TAG_Names = "Names";
		public const string ATTR_TAG_NC = "NC";
		/// <summary>
		/// Equal to ATTR_VAL_NEW, whose name is upper case but whose value is "New". Neither can
		/// serve as a second case label for the other in one switch.
		/// </summary>
		public const string ATTR_TAG_New = "New";
		public const string ATTR_TAG_NColor = "NColor";
		public const string ATTR_TAG_NCOMP = "NCOMP";
		public const string ATTR_TAG_New_Variant = "New_Variant";
		public const string ATTR_TAG_NLSINK = "NLSINK";
		public const string ATTR_TAG_Node = "Node";
		public const string ATTR_TAG_No_Abort = "No_Abort";
		public const string ATTR_TAG_Normal_Color = "Normal_Color";
		public const string ATTR_TAG_No_Show_LMG_Message = "No_Show_LMG_Message";
		public const string ATTR_TAG_No_Value = "No_Value";
		public const string ATTR_TAG_NPH = "NPH";
		public const string ATTR_TAG_NPL = "NPL";
		public const string ATTR_TAG_NPLANE = "NPLANE";
		public const string ATTR_TAG_NPMAX = "NPMAX";
		public const string ATTR_TAG_NPMIN = "NPMIN";
		public const string ATTR_TAG_NPoints = "NPoints";
		public const string ATTR_TAG_NPSINK = "NPSINK";
		public const string ATTR_TAG_Num_Period = "Num_Period";
		public const string ATTR_TAG_Num_Step = "Num_Step";
		/// <summary>
		/// Nx, Ny and Nz form one more X/Y/Z set. Their second letter is lower case, while NXDIS,
		/// NYDIS and NZDIS further down are upper case.
		/// </summary>
		public const string ATTR_TAG_Nx = "Nx";
		public const string ATTR_TAG_Ny = "Ny";
		public const string ATTR_TAG_Nz = "Nz";

		public const string ATTR_TAG_Object_Type = "Object_Type";
		public const string ATTR_TAG_Obs_Labels_Size_Scaled = "Obs_Labels_Size_Scaled";
		public const string ATTR_TAG_Old_Name = "Old_Name";
		public const string ATTR_TAG_OMI = "OMI";
		public const string ATTR_TAG_Open = "Open";
		public const string ATTR_TAG_Only_First = "Only_First";
		public const string ATTR_TAG_OpenMI_Run = "OpenMI_Run";
		public const string ATTR_TAG_Option = "Option";
		public const string ATTR_TAG_Order = "Order";
		public const string ATTR_TAG_Order_Message = "Order_Message";
		public const string ATTR_TAG_Order_Num = "Order_Num";
		public const string ATTR_TAG_Order_Warning = "Order_Warning";
		public const string ATTR_TAG_Ordering = "Ordering";
		/// <summary>
		/// The value is "OutwardColor", matching the pattern of InPlane and Inward above.
		/// </summary>
		public const string ATTR_TAG_Outward = "OutwardColor";
		public const string ATTR_TAG_Ovl_Ctrl_Dlg_Left = "Ovl_Ctrl_Dlg_Left";
		public const string ATTR_TAG_Ovl_Ctrl_Dlg_Top = "Ovl_Ctrl_Dlg_Top";

		public const string ATTR_TAG_Page_Index = "Page_Index";
		public const string ATTR_TAG_Params = "Params";
		public const string ATTR_TAG_Param_Name = "Param_Name";
		public const string ATTR_TAG_Particle_Pattern = "Particle_Pattern";
		public const string ATTR_TAG_Particle_Release_Opt_Dlg_Left = "Particle_Release_Opt_Dlg_Left";
		public const string ATTR_TAG_Particle_Release_Opt_Dlg_Top = "Particle_Release_Opt_Dlg_Top";
		public const string ATTR_TAG_Particle_Tracking_Method = "Particle_Tracking_Method";
		public const string ATTR_TAG_Path = "Path";
		public const string ATTR_TAG_PColor = "PColor";
		public const string ATTR_TAG_PERCEL = "PERCEL";
		public const string ATTR_TAG_Phase_Type = "Phase_Type";
		public const string ATTR_TAG_Picture = "Picture";
		public const string ATTR_TAG_Plural_Short_Name = "Plural_Short_Name";
		public const string ATTR_TAG_ProgID = "ProgID";
		public const string ATTR_TAG_Point = "Point";
		public const string ATTR_TAG_PointNo = "PointNo";
		public const string ATTR_TAG_Porosity_Options = "Porosity_Options";
		public const string ATTR_TAG_Power = "Power";
		public const string ATTR_TAG_Primary = "Primary";
		public const string ATTR_TAG_Processed = "Processed";
		/// <summary>
		/// Prn_CBC, Prn_Ddown and Prn_Heads each have a Save_ counterpart in the S block (Save_CBC,
		/// Save_Ddown, Save_Heads). Prn_Bud has no Save_ counterpart among these constants.
		/// </summary>
		public const string ATTR_TAG_Prn_CBC = "Prn_CBC";
		public const string ATTR_TAG_Prn_Bud = "Prn_Bud";
		public const string ATTR_TAG_Prn_Ddown = "Prn_Ddown";
		public const string ATTR_TAG_Prn_Heads = "Prn_Heads";
		/// <summary>
		/// Project is equal to ATTR_VAL_Project. The Project_ values that follow are longer,
		/// separate strings.
		/// </summary>
		public const string ATTR_TAG_Project = "Project";
		public const string ATTR_TAG_Project_Model_Area = "Project_Model_Area";
		public const string ATTR_TAG_Project_Client = "Project_Client";
		public const string ATTR_TAG_Project_Description = "Project_Description";
		public const string ATTR_TAG_Project_Number = "Project_Number";
		public const string ATTR_TAG_Project_Title = "Project_Title";
		public const string ATTR_TAG_Project_Type = "Project_Type";
		public const string ATTR_TAG_PWC = "PWC";

		public const string ATTR_TAG_Range = "Range";
		/// <summary>
		/// RC1 and RC2 are equal to ATTR_VAL_RC1 and ATTR_VAL_RC2, so each pair holds one string
		/// under two names.
		/// </summary>
		public const string ATTR_TAG_RC1 = "RC1";
		public const string ATTR_TAG_RC2 = "RC2";
		public const string ATTR_TAG_ReadOnly = "ReadOnly";
		public const string ATTR_TAG_Redox_Mode = "Redox_Mode";
		public const string ATTR_TAG_Reduction_Factor = "Reduction_Factor";
		public const string ATTR_TAG_RecalcPalette = "RecalcPalette";
		public const string ATTR_TAG_Region = "Region";
		public const string ATTR_TAG_Reindex = "Reindex";
		public const string ATTR_TAG_Remove_in_cut_away = "Remove_in_cut_away";
		public const string ATTR_TAG_Repeat = "Repeat";
		public const string ATTR_TAG_Replace = "Replace";
		public const string ATTR_TAG_Required = "Required";
		public const string ATTR_TAG_RESIDTHICK = "RESIDTHICK";
		public const string ATTR_TAG_RHOAP = "RHOAP";
		public const string ATTR_TAG_RHOB = "RHOB";
		public const string ATTR_TAG_RHOWP = "RHOWP";
		public const string ATTR_TAG_RLeft = "RLeft";
		public const string ATTR_TAG_Rows = "Rows";
		public const string ATTR_TAG_RTOL = "RTOL";
		public const string ATTR_TAG_RTop = "RTop";
		public const string ATTR_TAG_Rule = "Rule";
		public const string ATTR_TAG_Run = "Run";
		public const string ATTR_TAG_Run_Entry = "Run_Entry";
		public const string ATTR_TAG_Run_Option = "Run_Option";

		/// <summary>
		/// The three Save_ values match the Prn_ values above in their second part.
		/// </summary>
		public const string ATTR_TAG_Save_CBC = "Save_CBC";
		public const string ATTR_TAG_Save_Ddown = "Save_Ddown";
		public const string ATTR_TAG_Save_Heads = "Save_Heads";
		public const string ATTR_TAG_Scale = "Scale";
		public const string ATTR_TAG_ScaleDirection = "ScaleDirection";
		public const string ATTR_TAG_ScaleX = "ScaleX";
		public const string ATTR_TAG_ScaleY = "ScaleY";
		public const string ATTR_TAG_ScaleZ = "ScaleZ";
		public const string ATTR_TAG_SCONC = "SCONC";
		public const string ATTR_TAG_Screen_Color = "Screen_Color";
		public const string ATTR_TAG_Second_Layer = "Second_Layer";
		public const string ATTR_TAG_Select_Color = "Select_Color";
		public const string ATTR_TAG_Selected = "Selected";
		public const string ATTR_TAG_Selected_Layers = "Selected_Layers";
		public const string ATTR_TAG_Semitransparent = "Semitransparent";
		public const string ATTR_TAG_Shade_Cell = "Shade_Cell";
		public const string ATTR_TAG_Shape_Labels_Size_Scaled = "Shape_Labels_Size_Scaled";
		/// <summary>
		/// ShiftX, ShiftY and ShiftZ follow the same per-axis pattern as ScaleX to ScaleZ just
		/// above.
		/// </summary>
		public const string ATTR_TAG_ShiftX = "ShiftX";
		public const string ATTR_TAG_ShiftY = "ShiftY";
		public const string ATTR_TAG_ShiftZ = "ShiftZ";
		public const string ATTR_TAG_Short_Name = "Short_Name";
		public const string ATTR_TAG_Show_All = "Show_All";
		public const string ATTR_TAG_ShowBitmap = "ShowBitmap";
		public const string ATTR_TAG_ShowBy = "ShowBy";
		public const string ATTR_TAG_Show_Calc_Obs = "Show_Calc_Obs";
		public const string ATTR_TAG_Show_Frame = "Show_Frame";
		public const string ATTR_TAG_Show_Label = "Show_Label";
		public const string ATTR_TAG_Show_Layers = "Show_Layers";
		public const string ATTR_TAG_Show_Prop = "Show_Prop";
		public const string ATTR_TAG_Show_Residual = "Show_Residual";
		public const string ATTR_TAG_Show_Slice = "Show_Slice";
		public const string ATTR_TAG_Show_Spec = "Show_Spec";
		public const string ATTR_TAG_Show_Vert_Gridlines = "Show_Vert_Gridlines";
		public const string ATTR_TAG_Show_Well_Name = "Show_Well_Name";
		public const string ATTR_TAG_SIDEWET = "SIDEWET";
		public const string ATTR_TAG_Simulation_Length = "Simulation_Length";
		public const string ATTR_TAG_Simulation_Time = "Simulation_Time";
		public const string ATTR_TAG_Size = "Size";
		/// <summary>
		/// Placed in the S block though it begins with V. Order has no effect on how it is used.
		/// </summary>
		public const string ATTR_TAG_VELROREN_Option = "VELROREN_Option";
		public const string ATTR_TAG_Slides_No = "Slides_No";
		public const string ATTR_TAG_Slide_Size = "Slide_Size";
		public const string ATTR_TAG_Solid_Color = "Solid_Color";
		public const string ATTR_TAG_Source = "Source";
		public const string ATTR_TAG_Source_Name = "Source_Name";
		/// <summary>
		/// SP1 and SP2 are equal to ATTR_VAL_SP1 and ATTR_VAL_SP2.
		/// </summary>
		public const string ATTR_TAG_SP1 = "SP1";
		public const string ATTR_TAG_SP2 = "SP2";
		public const string ATTR_TAG_Stoichiometry = "Stoichiometry";
		public const string ATTR_TAG_Specify_Transparency = "Specify_Transparency";
		public const string ATTR_TAG_Special_Fields = "Special_Fields";
		public const string ATTR_TAG_Special_Rule = "Special_Rule";
		public const string ATTR_TAG_Species = "Species";
		public const string ATTR_TAG_SRCONC = "SRCONC";
		public const string ATTR_TAG_SRMULT = "SRMULT";
		public const string ATTR_TAG_SS_Time = "SS_Time";
		public const string ATTR_TAG_Start = "Start";
		public const string ATTR_TAG_Start_Date = "Start_Date";
		public const string ATTR_TAG_Start_Time = "Start_Time";
		public const string ATTR_TAG_Steady_State = "Steady_State";
		public const string ATTR_TAG_Step_Count = "Step_Count";
		public const string ATTR_TAG_Stop = "Stop";
		/// <summary>
		/// Three numbered ATTR_VAL_ members among the attribute names. The trailing digit is part
		/// of each value.
		/// </summary>
		public const string ATTR_VAL_STOR1 = "STOR1";
		public const string ATTR_VAL_STOR2 = "STOR2";
		public const string ATTR_VAL_STOR3 = "STOR3";
		public const string ATTR_TAG_Style = "Style";
		public const string ATTR_TAG_Sum_Of_Changes_In_PH = "Sum_Of_Changes_In_PH";
		public const string ATTR_TAG_Sum_Of_Changes_In_Aqueous_Concentrarions = "Sum_Of_Changes_In_Aqueous_Concentrarions";
		public const string ATTR_TAG_Supported = "Supported";
		public const string ATTR_TAG_Surface_Color = "Surface_Color";
		public const string ATTR_TAG_Surface_No = "Surface_No";
		public const string ATTR_TAG_Surface_SameColor = "Surface_SameColor";
		public const string ATTR_TAG_Surface_ShowZone = "Surface_ShowZone";
		public const string ATTR_TAG_Symbol_Active_Color = "Symbol_Active_Color";
		public const string ATTR_TAG_Symbol_Non_Active_Color = "Symbol_Non_Active_Color";
		public const string ATTR_TAG_Symbol_Size = "Symbol_Size";

		public const string ATTR_TAG_Target = "Target";
		public const string ATTR_TAG_Temperature_Of_The_Aqueous_Solution = "Temperature_Of_The_Aqueous_Solution";
		public const string ATTR_TAG_Test_Fields = "Test_Fields";
		public const string ATTR_TAG_Text = "Text";
		/// <summary>
		/// TextColor and TextSize have no underscore, while Text_Color and Text_Size below do. All
		/// four are distinct strings.
		/// </summary>
		public const string ATTR_TAG_TextColor = "TextColor";
		public const string ATTR_TAG_TextSize = "TextSize";
		public const string ATTR_TAG_Text_Color = "Text_Color";
		public const string ATTR_TAG_Text_Delimiter = "Text_Delimiter";
		public const string ATTR_TAG_Text_Height = "Text_Height";
		public const string ATTR_TAG_Text_Size = "Text_Size";
		public const string ATTR_TAG_Text_Visible = "Text_Visible";
		public const string ATTR_TAG_THKMIN = "THKMIN";
		public const string ATTR_TAG_Thread_Entry = "Thread_Entry";
		public const string ATTR_TAG_Thread_Type = "Thread_Type";
		public const string ATTR_TAG_Threshold = "Threshold";
		public const string ATTR_TAG_Time = "Time";
		public const string ATTR_TAG_Time_Backward_Interval = "Time_Backward_Interval";
		public const string ATTR_TAG_Time_Day = "Time_Day";
		public const string ATTR_TAG_Time_Period = "Time_Period";
		public const string ATTR_TAG_Time_Step = "Time_Step";
		public const string ATTR_TAG_Time_Forward_Interval = "Time_Forward_Interval";
		public const string ATTR_TAG_Time_Interval = "Time_Interval";
		public const string ATTR_TAG_Title = "Title";
		public const string ATTR_TAG_TMIN = "TMIN";
		public const string ATTR_TAG_To = "To";
		public const string ATTR_TAG_Transient = "Transient";
		public const string ATTR_TAG_Translate = "Translate";
		public const string ATTR_TAG_Transparency = "Transparency";
		public const string ATTR_TAG_Transparent = "Transparent";
		/// <summary>
		/// The value is "Transparent_Labels", plural and with an underscore, though the name reads
		/// TransparentLabel.
		/// </summary>
		public const string ATTR_TAG_TransparentLabel = "Transparent_Labels";
		public const string ATTR_TAG_Transport = "Transport";
		public const string ATTR_TAG_Transport_Engine = "Transport_Engine";
		public const string ATTR_TAG_Transport_Variant = "Transport_Variant";
		/// <summary>
		/// TRPT and TRPV are equal to ATTR_VAL_TRPT and ATTR_VAL_TRPV.
		/// </summary>
		public const string ATTR_TAG_TRPT = "TRPT";
		public const string ATTR_TAG_TRPV = "TRPV";
		public const string ATTR_TAG_Type = "Type";

		public const string ATTR_TAG_Units = "Units";
		public const string ATTR_TAG_UnitsId = "UnitsId";
		public const string ATTR_TAG_Upper_CutOff = "Upper_CutOff";
		public const string ATTR_TAG_Usage = "Usage";
		public const string ATTR_TAG_Use_Background = "Use_Background";
		public const string ATTR_TAG_USEMINTHICK = "USEMINTHICK";
		public const string ATTR_TAG_Use_Adaptive_Time = "Use_Adaptive_Time";
		public const string ATTR_TAG_Use_fixed_color = "Use_fixed_color";
		public const string ATTR_TAG_Use_Formula = "Use_Formula";
		public const string ATTR_TAG_Use_Implicit_GCG_Solver = "Use_Implicit_GCG_Solver";
		public const string ATTR_TAG_Use_Labels = "Use_Labels";
		public const string ATTR_TAG_User = "User";
		public const string ATTR_TAG_User_Defined = "User_Defined";

		/// <summary>
		/// Value, Value_At, Value_Type and Value_Visible are distinct strings. ATTR_VAL_Value_Max
		/// and ATTR_VAL_Value_Min further down extend the same stem.
		/// </summary>
		public const string ATTR_TAG_Value = "Value";
		public const string ATTR_TAG_Value_At = "Value_At";
		public const string ATTR_TAG_Value_Type = "Value_Type";
		public const string ATTR_TAG_Value_Visible = "Value_Visible";
		public const string ATTR_TAG_VANAL = "VANAL";
		public const string ATTR_TAG_VANBT = "VANBT";
		public const string ATTR_TAG_VANSR = "VANSR";
		public const string ATTR_TAG_Var_Name = "Var_Name";
		public const string ATTR_TAG_Vectors = "Vectors";
		/// <summary>
		/// Counterpart by name of ATTR_VAL_HorzSpin, again an ATTR_VAL_ member among attribute
		/// names.
		/// </summary>
		public const string ATTR_VAL_VertSpin = "VertSpin";
		public const string ATTR_TAG_View = "View";
		public const string ATTR_TAG_VISG = "VISG";
		public const string ATTR_TAG_Visible = "Visible";
		public const string ATTR_TAG_Visible_By_User = "Visible_By_User";
		public const string ATTR_TAG_Visible_Radius = "Visible_Radius";
		public const string ATTR_TAG_VISW = "VISW";
		public const string ATTR_TAG_Vmax = "Vmax";
		public const string ATTR_TAG_Vmin = "Vmin";
		public const string ATTR_TAG_VMF_Param_ATTR_Name = "VMF_Param_ATTR_Name";
		public const string ATTR_TAG_VMF_Param_Path = "VMF_Param_Path";
		public const string ATTR_TAG_V_Active = "V_Active";

		public const string ATTR_TAG_Warning = "Warning";
		/// <summary>
		/// The values "WarningOnChecked" and "WarningOnUnchecked" drop the underscores that the
		/// constant names use.
		/// </summary>
		public const string ATTR_TAG_Warning_On_Checked = "WarningOnChecked";
		public const string ATTR_TAG_Warning_On_Unchecked = "WarningOnUnchecked";
		public const string ATTR_TAG_WAVName = "WAVName";
		public const string ATTR_TAG_WD = "WD";
		public const string ATTR_TAG_Well_Labels_Size_Scaled = "Well_Labels_Size_Scaled";
		public const string ATTR_TAG_Well_Size_Scaled = "Well_Size_Scaled";
		public const string ATTR_TAG_WETFCT = "WETFCT";
		public const string ATTR_TAG_WETTHTRESH = "WETTHTRESH";
		public const string ATTR_TAG_Width = "Width";
		public const string ATTR_TAG_World_Origin_X = "World_Origin_X";
		public const string ATTR_TAG_World_Origin_Y = "World_Origin_Y";

		/// <summary>
		/// X and Y are single-letter names, allowed in XML. X_Label, Y_Label and Z_Label are
		/// separate strings.
		/// </summary>
		public const string ATTR_TAG_X = "X";
		public const string ATTR_TAG_X_Label = "X_Label";
		public const string ATTR_TAG_Xor = "Xor";

		public const string ATTR_TAG_Y = "Y";
		public const string ATTR_TAG_Y_Label = "Y_Label";

		public const string ATTR_TAG_Zone_Color = "Zone_Color";
		public const string ATTR_TAG_Zone_Value = "Zone_Value";
		public const string ATTR_TAG_Z_Label = "Z_Label";
		public const string ATTR_TAG_Z_Max = "Z_Max";
		public const string ATTR_TAG_Z_Min = "Z_Min";
		public const string ATTR_TAG_ZWT = "ZWT";

		/// <summary>
		/// From here on the members carry the ATTR_VAL_ prefix, again grouped by first letter.
		/// ATTR_TAG_Use_Color_Shading sits among them in the U block. Many of these values repeat
		/// text already held by an ATTR_TAG_ constant above.
		/// </summary>
		public const string ATTR_VAL_AA_HMAX = "AA_HMAX";
		public const string ATTR_VAL_AA_HMIN = "AA_HMIN";
		public const string ATTR_VAL_AA_VERT = "AA_VERT";
		public const string ATTR_VAL_ACCL = "ACCL";
		public const string ATTR_VAL_Advection = "Advection";
		public const string ATTR_VAL_Advection_Particle_Params = "Advection_Particle_Params";
		public const string ATTR_VAL_AL = "AL";
		public const string ATTR_VAL_Allow_Extrapolation = "Allow_Extrapolation";
		public const string ATTR_VAL_ANG1 = "ANG1";
		public const string ATTR_VAL_ANG2 = "ANG2";
		public const string ATTR_VAL_ANG3 = "ANG3";
		/// <summary>
		/// ANSI and ASCII are all upper case, and comparisons against them are case-sensitive.
		/// </summary>
		public const string ATTR_VAL_ANSI = "ANSI";
		public const string ATTR_VAL_Arriba = "Arriba";
		public const string ATTR_VAL_ASCII = "ASCII";
		public const string ATTR_VAL_ATOL = "ATOL";

		public const string ATTR_VAL_BCF = "BCF";
		/// <summary>
		/// Three two-axis values, one for each pair of axes. Each is an independent string.
		/// </summary>
		public const string ATTR_VAL_Bilinear_XY = "Bilinear_XY";
		public const string ATTR_VAL_Bilinear_XZ = "Bilinear_XZ";
		public const string ATTR_VAL_Bilinear_YZ = "Bilinear_YZ";
		/// <summary>
		/// bmp and bool are lower case. "Bool" or "BMP" would not be equal to them, while
		/// ATTR_VAL_Button just below is capitalized.
		/// </summary>
		public const string ATTR_VAL_bmp = "bmp";
		public const string ATTR_VAL_bool = "bool";
		public const string ATTR_VAL_Button = "Button";

		public const string ATTR_VAL_C0 = "C0";
		public const string ATTR_VAL_CC = "CC";
		public const string ATTR_VAL_Cell = "Cell";
		public const string ATTR_VAL_Char = "Char";
		public const string ATTR_VAL_Code = "Code";
		public const string ATTR_VAL_Color = "Color";
		public const string ATTR_VAL_Combo = "Combo";
		public const string ATTR_VAL_Choropleth_Input_Format = "Choropleth_Input_Format";
		public const string ATTR_VAL_Concentration = "Concentration";
		public const string ATTR_VAL_Conductivity = "Conductivity";
		/// <summary>
		/// The value contains a space. A space is not allowed in an XML name, so this string can
		/// appear only as an attribute value or element text, never as an element or attribute
		/// name. The space itself must match.
		/// </summary>
		public const string ATTR_VAL_Conductivity_zones = "Conductivity zones";
		public const string ATTR_VAL_Coupling_Options = "Coupling_Options";
		public const string ATTR_VAL_CRCONC = "CRCONC";
		public const string ATTR_VAL_CRHEAD = "CRHEAD";
		public const string ATTR_VAL_CUNIT = "CUNIT";

		public const string ATTR_VAL_DateTime = "DateTime";
		public const string ATTR_VAL_DAMP = "DAMP";
		public const string ATTR_VAL_Dat_File = "Dat_File";
		public const string ATTR_VAL_DBGFL = "DBGFL";
		public const string ATTR_VAL_Default = "Default";
		public const string ATTR_VAL_Dispersion = "Dispersion";
		public const string ATTR_VAL_Dispersion_Reaction_Sink_Sources = "Dispersion_Reaction_Sink_Sources";
		public const string ATTR_VAL_DMCOEF = "DMCOEF";
		public const string ATTR_VAL_DNSCRIT = "DNSCRIT";
		/// <summary>
		/// Double, Float, Int, Integer, Single, String, Char and DateTime are plain text values.
		/// "Int" and "Integer" are two different strings, and nothing here maps either to a .NET
		/// type.
		/// </summary>
		public const string ATTR_VAL_Double = "Double";
		public const string ATTR_VAL_dxf = "dxf";

		public const string ATTR_VAL_Easting_Overlaps = "Easting_Overlaps";
		public const string ATTR_VAL_Use_Effective_Porosity = "Use_Effective_Porosity";
		public const string ATTR_VAL_Else = "Else";
		public const string ATTR_VAL_End = "End";
		public const string ATTR_VAL_ETIME = "ETIME";
		public const string ATTR_VAL_Exaggerate = "Exaggerate";
		public const string ATTR_VAL_EXT = "EXT";

		/// <summary>
		/// Lower case, like ATTR_VAL_true. Boolean.ToString returns "True" and "False", which are
		/// not equal to these under ordinal comparison. XmlConvert.ToString on a bool produces the
		/// lower-case form that does match.
		/// </summary>
		public const string ATTR_VAL_false = "false";
		public const string ATTR_VAL_FileName = "FileName";
		public const string ATTR_VAL_FileType = "FileType";
		public const string ATTR_VAL_Finalize = "Finalize";
		public const string ATTR_VAL_First = "First";
		public const string ATTR_VAL_Fixed = "Fixed";
		public const string ATTR_VAL_Float = "Float";
		public const string ATTR_VAL_Flow_Engine = "Flow_Engine";
		/// <summary>
		/// Although held as strings, this value and ATTR_VAL_Path_Type, Zone_Type, MT3D_Type,
		/// XBore_Type and PEST_Type below consist only of digits. An XML name cannot start with a
		/// digit, so these can be used only as attribute values or text. As strings, "0" and "00"
		/// are unequal, though int.Parse turns both into 0.
		/// </summary>
		public const string ATTR_VAL_Flow_Type = "0";
		public const string ATTR_VAL_Flow_Layer_List = "Flow_Layer_List";
		public const string ATTR_VAL_Flow_Layer_Parameters = "Flow_Layer_Parameters";
		public const string ATTR_VAL_Flow_Params = "Flow_Params";
		public const string ATTR_VAL_For = "For";
		public const string ATTR_VAL_Free = "Free";
		public const string ATTR_VAL_Functional_Input_Format = "Functional_Input_Format";

		public const string ATTR_VAL_Gas = "Gas";
		public const string ATTR_VAL_General_Param = "General_Param";
		public const string ATTR_VAL_General_Params = "General_Params";
		public const string ATTR_VAL_GMT3D = "GMT3D";
		public const string ATTR_VAL_GNU_Plot = "GNU_Plot";
		public const string ATTR_VAL_Grd_File = "Grd_File";
		public const string ATTR_VAL_Grid = "Grid";
		public const string ATTR_VAL_Grid_Type = "Grid_Type";

		public const string ATTR_VAL_HCLOSE = "HCLOSE";

		/// <summary>
		/// The ICOL values come in two parallel sets of five: ICOLJSEC, ICOLJVR, ICOLJX, ICOLJY and
		/// ICOLJZ, alongside ICOLSEC, ICOLVR, ICOLX, ICOLY and ICOLZ. Each name in the first set
		/// has a match in the second without the J.
		/// </summary>
		public const string ATTR_VAL_ICNTRL = "ICNTRL";
		public const string ATTR_VAL_ICOLJSEC = "ICOLJSEC";
		public const string ATTR_VAL_ICOLJVR = "ICOLJVR";
		public const string ATTR_VAL_ICOLJX = "ICOLJX";
		public const string ATTR_VAL_ICOLJY = "ICOLJY";
		public const string ATTR_VAL_ICOLJZ = "ICOLJZ";
		public const string ATTR_VAL_ICOLSEC = "ICOLSEC";
		public const string ATTR_VAL_ICOLVR = "ICOLVR";
		public const string ATTR_VAL_ICOLX = "ICOLX";
		public const string ATTR_VAL_ICOLY = "ICOLY";
		public const string ATTR_VAL_ICOLZ = "ICOLZ";
		public const string ATTR_VAL_IDBG = "IDBG";
		public const string ATTR_VAL_IDRIFT = "IDRIFT";
		public const string ATTR_VAL_IEVTTP = "IEVTTP";
		/// <summary>
		/// If, Then, Else and For are capitalized text values spread across separate letter blocks.
		/// As XML values they are compared exactly, so "IF" or "if" would not match.
		/// </summary>
		public const string ATTR_VAL_If = "If";
		public const string ATTR_VAL_IGETSC = "IGETSC";
		public const string ATTR_VAL_IKRIGE = "IKRIGE";
		public const string ATTR_VAL_Initialize = "Initialize";
		public const string ATTR_VAL_Initial_Time_Step = "Initial_Time_Step";
		public const string ATTR_VAL_Input = "Input";
		public const string ATTR_VAL_Input_Node = "Input_Node";
		public const string ATTR_VAL_Int = "Int";
		public const string ATTR_VAL_Integer = "Integer";
		public const string ATTR_VAL_InterLayer = "InterLayer";
		public const string ATTR_VAL_IPCALC = "IPCALC";
		public const string ATTR_VAL_IPCGD = "IPCGD";
		public const string ATTR_VAL_IPRPCG = "IPRPCG";
		public const string ATTR_VAL_IPRSIP = "IPRSIP";
		public const string ATTR_VAL_IPRSOR = "IPRSOR";
		public const string ATTR_VAL_IRCHTP = "IRCHTP";
		public const string ATTR_VAL_IRCTOP = "IRCTOP";
		public const string ATTR_VAL_IREACT = "IREACT";
		public const string ATTR_VAL_IREALSL = "IREALSL";
		public const string ATTR_VAL_ISECCOL = "ISECCOL";
		public const string ATTR_VAL_ISOLVER = "ISOLVER";
		public const string ATTR_VAL_ISOTHM = "ISOTHM";
		public const string ATTR_VAL_IT = "IT";
		public const string ATTR_VAL_ITOP = "ITOP";
		public const string ATTR_VAL_ITER1 = "ITER1";
		public const string ATTR_VAL_ITREND = "ITREND";
		public const string ATTR_VAL_IWTABLE = "IWTABLE";

		public const string ATTR_VAL_JACKFL = "JACKFL";

		/// <summary>
		/// Equal to ATTR_TAG_Layer. Layer_Parameters is a separate string, as are
		/// Flow_Layer_Parameters and Variant_Layer_Parameters elsewhere in this list.
		/// </summary>
		public const string ATTR_VAL_Layer = "Layer";
		public const string ATTR_VAL_Layer_Parameters = "Layer_Parameters";
		public const string ATTR_VAL_Legend = "Legend";
		public const string ATTR_VAL_Length = "Length";
		public const string ATTR_VAL_LEVELF = "LEVELF";
		public const string ATTR_VAL_Linear = "Linear";
		/// <summary>
		/// Linear, Linear_X, Linear_Y and Linear_Z match the Quadratic_X to Quadratic_Z values
		/// further down, except that Quadratic has no plain form.
		/// </summary>
		public const string ATTR_VAL_Linear_X = "Linear_X";
		public const string ATTR_VAL_Linear_Y = "Linear_Y";
		public const string ATTR_VAL_Linear_Z = "Linear_Z";
		public const string ATTR_VAL_List = "List";
		public const string ATTR_VAL_Log_Int = "Log_Int";
		public const string ATTR_VAL_LUNIT = "LUNIT";

		public const string ATTR_VAL_Mag_X = "Mag_X";
		public const string ATTR_VAL_Mag_Y = "Mag_Y";
		public const string ATTR_VAL_Mag_Z = "Mag_Z";
		/// <summary>
		/// "MAIN" here is upper case, unlike ATTR_TAG_Main ("Main"). The two are different strings.
		/// </summary>
		public const string ATTR_VAL_MAIN = "MAIN";
		public const string ATTR_VAL_Maps = "Maps";
		public const string ATTR_VAL_Mass = "Mass";
		public const string ATTR_VAL_Max_Radius = "Max_Radius";
		public const string ATTR_VAL_MCOMP = "MCOMP";
		public const string ATTR_VAL_Method = "Method";
		public const string ATTR_VAL_MFNADVFD = "MFNADVFD";
		public const string ATTR_VAL_Min_Radius = "Min_Radius";
		public const string ATTR_VAL_Mineral = "Mineral";
		public const string ATTR_VAL_ModBore = "ModBore";
		public const string ATTR_VAL_Model = "Model";
		public const string ATTR_VAL_Model_Param = "Model_Param";
		public const string ATTR_VAL_Model_Params = "Model_Params";
		public const string ATTR_VAL_Model_Units = "Model_Units";
		/// <summary>
		/// These three values contain a space, and one of them also a slash. Neither character is
		/// allowed in an XML name, so they can be used only as attribute values or text. The whole
		/// string, space and slash included, must match.
		/// </summary>
		public const string ATTR_VAL_MODFLOW_88 = "MODFLOW 88";
		public const string ATTR_VAL_MODFLOW_96 = "MODFLOW 96";
		public const string ATTR_VAL_MODFLOW_96_ND = "MODFLOW 96/ND";
		public const string ATTR_VAL_MT3Bore = "MT3Bore";
		public const string ATTR_VAL_MT3D = "MT3D";
		/// <summary>
		/// A digit-only value, like the other _Type values, so it can serve only as an attribute
		/// value or text and not as an XML name.
		/// </summary>
		public const string ATTR_VAL_MT3D_Type = "3";
		public const string ATTR_VAL_MT3D110 = "MT3D110";
		public const string ATTR_VAL_MT3D150 = "MT3D150";
		public const string ATTR_VAL_MT3D186 = "MT3D186";
		public const string ATTR_VAL_MT3D96 = "MT3D96";
		public const string ATTR_VAL_MT3D99 = "MT3D99";
		public const string ATTR_VAL_MT3DMS = "MT3DMS";
		/// <summary>
		/// Placed in the M block though it begins with P. Order has no effect on how it is used.
		/// </summary>
		public const string ATTR_VAL_PHT3D = "PHT3D";
		public const string ATTR_VAL_MUTPCG = "MUTPCG";
		public const string ATTR_VAL_MXITER = "MXITER";

		public const string ATTR_VAL_NCOMP = "NCOMP";
		public const string ATTR_VAL_NCOMP_1 = "NCOMP_1";
		public const string ATTR_VAL_NCRXNDATA = "NCRXNDATA";
		public const string ATTR_VAL_NDMAX = "NDMAX";
		public const string ATTR_VAL_NDMIN = "NDMIN";
		/// <summary>
		/// The name is upper case but the value is "New", equal to ATTR_TAG_New.
		/// </summary>
		public const string ATTR_VAL_NEW = "New";
		public const string ATTR_VAL_NN_Int_Kind = "NN_Int_Kind";
		/// <summary>
		/// no and yes are lower case, like true and false. "No" or "YES" would not be equal to
		/// them.
		/// </summary>
		public const string ATTR_VAL_no = "no";
		public const string ATTR_VAL_NOCT = "NOCT";
		public const string ATTR_VAL_None = "None";
		public const string ATTR_VAL_Northing_Overlaps = "Northing_Overlaps";
		public const string ATTR_VAL_No_Negative = "No_Negative";
		public const string ATTR_VAL_No_Value = "No_Value";
		public const string ATTR_VAL_NPARAMS = "NPARAMS";
		public const string ATTR_VAL_NPBOL = "NPBOL";
		public const string ATTR_VAL_NPCOND = "NPCOND";
		public const string ATTR_VAL_NSWTCPL = "NSWTCPL";
		public const string ATTR_VAL_Num_Neighbors = "Num_Neighbors";
		public const string ATTR_VAL_NVRXNDATA = "NVRXNDATA";
		public const string ATTR_VAL_NXDIS = "NXDIS";
		public const string ATTR_VAL_NYDIS = "NYDIS";
		public const string ATTR_VAL_NZDIS = "NZDIS";

		public const string ATTR_VAL_OEM = "OEM";
		public const string ATTR_VAL_Optimize = "Optimize";
		public const string ATTR_VAL_Option = "Option";
		public const string ATTR_VAL_Out1aform = "Out1aform";
		public const string ATTR_VAL_Out1form = "Out1form";
		public const string ATTR_VAL_Out3aform = "Out3aform";
		public const string ATTR_VAL_Out3form = "Out3form";
		public const string ATTR_VAL_OUTFL = "OUTFL";
		public const string ATTR_VAL_Output = "Output";

		public const string ATTR_VAL_PARFL = "PARFL";
		/// <summary>
		/// Another digit-only value. It parses to 1 with int.Parse, but as text it matches only the
		/// exact string "1".
		/// </summary>
		public const string ATTR_VAL_Path_Type = "1";
		public const string ATTR_VAL_PEST = "PEST";
		/// <summary>
		/// Three digits long, unlike the other digit-only values. int.Parse gives 255, and a
		/// comparison against a number formatted with ToString matches only while both use that
		/// plain form.
		/// </summary>
		public const string ATTR_VAL_PEST_Type = "255";
		public const string ATTR_VAL_Porosity_Options = "Porosity_Options";
		public const string ATTR_VAL_Print_Max_Min = "Print_Max_Min";
		public const string ATTR_VAL_Processing = "Processing";
		public const string ATTR_VAL_Project = "Project";
		/// <summary>
		/// The value contains a space, so like "Conductivity zones" it can only be an attribute
		/// value or text, never an XML name.
		/// </summary>
		public const string ATTR_VAL_Pumping_Rate = "Pumping Rate";

		public const string ATTR_VAL_Quadratic_X = "Quadratic_X";
		public const string ATTR_VAL_Quadratic_Y = "Quadratic_Y";
		public const string ATTR_VAL_Quadratic_Z = "Quadratic_Z";

		public const string ATTR_VAL_RC1 = "RC1";
		public const string ATTR_VAL_RC2 = "RC2";
		public const string ATTR_VAL_RCLOSE = "RCLOSE";
		public const string ATTR_VAL_Read = "Read";
		public const string ATTR_VAL_Real_Min = "Real_Min";
		public const string ATTR_VAL_Real_Max = "Real_Max";
		public const string ATTR_VAL_Recharge = "Recharge";
		public const string ATTR_VAL_RELAX = "RELAX";
		/// <summary>
		/// Restrict_Min_Max_Value, Restrict_Max_Value and Restrict_Min_Value are three independent
		/// strings. A check for one does not cover the others.
		/// </summary>
		public const string ATTR_VAL_Restrict_Min_Max_Value = "Restrict_Min_Max_Value";
		public const string ATTR_VAL_Restrict_Max_Value = "Restrict_Max_Value";
		public const string ATTR_VAL_Restrict_Min_Value = "Restrict_Min_Value";
		public const string ATTR_VAL_RHOB = "RHOB";
		public const string ATTR_VAL_RSCRIT = "RSCRIT";
		public const string ATTR_VAL_RT = "RT";
		public const string ATTR_VAL_RT3D = "RT3D";
		public const string ATTR_VAL_RTOL = "RTOL";
		public const string ATTR_VAL_Run = "Run";

		public const string ATTR_VAL_SANG1 = "SANG1";
		public const string ATTR_VAL_SANG2 = "SANG2";
		public const string ATTR_VAL_SANG3 = "SANG3";
		public const string ATTR_VAL_SCONC = "SCONC";
		public const string ATTR_VAL_Sdip = "Sdip";
		public const string ATTR_VAL_SEAWAT2KF = "SEAWAT2KF";
		public const string ATTR_VAL_SEAWAT2KT = "SEAWAT2KT";
		public const string ATTR_VAL_SECFL = "SECFL";
		public const string ATTR_VAL_Set = "Set";
		public const string ATTR_VAL_shp = "shp";
		public const string ATTR_VAL_Single = "Single";
		/// <summary>
		/// The value starts with a dollar sign, which is part of the text and cannot begin an XML
		/// name. It can appear only as an attribute value or text, and "INSIDE" without the sign
		/// would not match. SXCOORD and SYCOORD below are built the same way.
		/// </summary>
		public const string ATTR_VAL_SINSIDE = "$INSIDE";
		public const string ATTR_VAL_SKMEAN = "SKMEAN";
		public const string ATTR_VAL_Solver = "Solver";
		public const string ATTR_VAL_Solution_Options = "Solution_Options";
		public const string ATTR_VAL_SP1 = "SP1";
		public const string ATTR_VAL_SP2 = "SP2";
		public const string ATTR_VAL_Species = "Species";
		public const string ATTR_VAL_Species_List = "Species_List";
		public const string ATTR_VAL_Species_Param = "Species_Param";
		public const string ATTR_VAL_Species_Params = "Species_Params";
		public const string ATTR_VAL_Specified = "Specified";
		public const string ATTR_VAL_SRCONC = "SRCONC";
		public const string ATTR_VAL_Start = "Start";
		public const string ATTR_VAL_STIME = "STIME";
		public const string ATTR_VAL_String = "String";
		public const string ATTR_VAL_Surfer = "Surfer";
		public const string ATTR_VAL_SXCOORD = "$XCOORD";
		public const string ATTR_VAL_SYCOORD = "$YCOORD";

		/// <summary>
		/// Tautness_1 and Tautness_2 are two numbered siblings, and the digit is part of each
		/// value.
		/// </summary>
		public const string ATTR_VAL_Tautness_1 = "Tautness_1";
		public const string ATTR_VAL_Tautness_2 = "Tautness_2";
		public const string ATTR_VAL_Text = "Text";
		public const string ATTR_VAL_Then = "Then";
		public const string ATTR_VAL_Time = "Time";
		public const string ATTR_VAL_TMIN = "TMIN";
		public const string ATTR_VAL_TMAX = "TMAX";
		public const string ATTR_VAL_Translate = "Translate";
		public const string ATTR_VAL_Transport_Engine = "Transport_Engine";
		public const string ATTR_VAL_TRPT = "TRPT";
		public const string ATTR_VAL_TRPV = "TRPV";
		/// <summary>
		/// Lower case, matching ATTR_VAL_false. Boolean.ToString produces "True" instead, which
		/// does not equal this value under ordinal comparison.
		/// </summary>
		public const string ATTR_VAL_true = "true";

		public const string ATTR_VAL_Units = "Units";
		/// <summary>
		/// An ATTR_TAG_ member placed among the ATTR_VAL_ values. Its position has no effect.
		/// </summary>
		public const string ATTR_TAG_Use_Color_Shading = "Use_Color_Shading";
		public const string ATTR_VAL_Use_Gradient = "Use_Gradient";
		public const string ATTR_VAL_Use_Radians = "Use_Radians";

		public const string ATTR_VAL_Value_Max = "Value_Max";
		public const string ATTR_VAL_Value_Min = "Value_Min";
		public const string ATTR_VAL_Variant = "Variant";
		public const string ATTR_VAL_Variant_Files = "Variant_Files";
		public const string ATTR_VAL_Variant_Layer_Parameters = "Variant_Layer_Parameters";
		public const string ATTR_VAL_Variant_Species = "Variant_Species";
		public const string ATTR_VAL_Variant_Units = "Variant_Units";
		public const string ATTR_VAL_Variogram_Model = "Variogram_Model";
		public const string ATTR_VAL_Variogram1 = "Variogram1";
		public const string ATTR_VAL_Vert_Radius = "Vert_Radius";
		/// <summary>
		/// The value contains a dot, which XML allows in a name except as the first character.
		/// Unlike the values with spaces, it can therefore be an element or attribute name.
		/// ATTR_VAL_VMT_SETT differs from it by one letter.
		/// </summary>
		public const string ATTR_VAL_VMO_SETT = "VMO.SETT";
		public const string ATTR_VAL_VMT_SETT = "VMT.SETT";

		public const string ATTR_VAL_WLS = "WLS";
		public const string ATTR_VAL_World = "World";
		public const string ATTR_VAL_Write = "Write";
		/// <summary>
		/// The Write family holds distinct strings with mixed case inside them, such as WriteU1DINT
		/// and WriteU2DREL. Each must be matched letter for letter.
		/// </summary>
		public const string ATTR_VAL_WriteDouble = "WriteDouble";
		public const string ATTR_VAL_WriteInt = "WriteInt";
		public const string ATTR_VAL_WriteList = "WriteList";
		public const string ATTR_VAL_WriteLn = "WriteLn";
		public const string ATTR_VAL_WriteU1DINT = "WriteU1DINT";
		public const string ATTR_VAL_WriteU1DREL = "WriteU1DREL";
		public const string ATTR_VAL_WriteU2DINT = "WriteU2DINT";
		public const string ATTR_VAL_WriteU2DREL = "WriteU2DREL";
		public const string ATTR_VAL_WSEED = "WSEED";

		/// <summary>
		/// Another digit-only value. It parses to 4, but it is matched as the one-character string
		/// "4".
		/// </summary>
		public const string ATTR_VAL_XBore_Type = "4";
		/// <summary>
		/// X, Y and Z each get Start, End and Nodes values. Each letter block repeats the same
		/// three endings, giving nine independent strings.
		/// </summary>
		public const string ATTR_VAL_X_End = "X_End";
		public const string ATTR_VAL_X_Nodes = "X_Nodes";
		public const string ATTR_VAL_X_Start = "X_Start";

		public const string ATTR_VAL_yes = "yes";
		public const string ATTR_VAL_Y_End = "Y_End";
		public const string ATTR_VAL_Y_Nodes = "Y_Nodes";
		public const string ATTR_VAL_Y_Start = "Y_Start";

		/// <summary>
		/// ZColor has no underscore, while Z_End, Z_Nodes, Z_Only and Z_Start do.
		/// </summary>
		public const string ATTR_VAL_ZColor = "ZColor";
		public const string ATTR_VAL_ZonBore = "ZonBore";
		public const string ATTR_VAL_Zone = "Zone";
		public const string ATTR_VAL_ZoneBudget = "ZoneBudget";
		public const string ATTR_VAL_Z_End = "Z_End";
		public const string ATTR_VAL_Z_Nodes = "Z_Nodes";
		public const string ATTR_VAL_Z_Only = "Z_Only";
		public const string ATTR_VAL_Z_Start = "Z_Start";
		/// <summary>
		/// int.Parse of this value gives 2. It equals 2.ToString() but not "02" or " 2", because
		/// the string is compared, not the number.
		/// </summary>
		public const string ATTR_VAL_Zone_Type = "2";
	}
}
