/*
 * Adds a query-builder panel whose single button lets the user append sample conditions to the
 * active query design. The click handler shows a parameter condition dialog. Depending on the
 * chosen condition type and parameter type, it either adds a direct where clause on the station or
 * sample table, or builds a named subquery over sample analyses and filters samples with "Id IN"
 * that subquery. ProjectOpened hides the panel when the count query returns zero, and
 * SamplesExtensionProvider creates a new extension for each listener.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;

using GALMETRA.Common;

namespace GALMETRA.DataManagement.SampleModule
{
	public partial class SamplesQueryExtension : QueryBuilderExtension
	{
        
		public SamplesQueryExtension(IListener listener) : base(listener)
		{
			InitializeComponent();
		}

		private void ButtonParameter_Click(object sender, EventArgs e)
		{
			try
			{
				using (ParameterConditionForm f = new ParameterConditionForm(null))
				{
					// Cancelling the dialog leaves the design untouched and skips Alert.
					if (f.ShowDialog() != DialogResult.OK) return;
					if (f.ConditionType == ConditionType.ParameterValue)
					{
						// Station and sample parameters are matched by a single where clause on
						// their own table, using the parameter's internal name as the field.
						if (f.SelectedParameter.Type == ParameterType.Station)
						{
							WhereCondition condition = new WhereCondition("station", f.SelectedParameter.InternalName, f.Operator, f.Value, "");
							m_activeDesign.AddWhereClauses(new List<WhereCondition>() { condition });
						}
						else if (f.SelectedParameter.Type == ParameterType.Sample)
						{
							WhereCondition condition = new WhereCondition("SYS_Sample", f.SelectedParameter.InternalName, f.Operator, f.Value, "");
							m_activeDesign.AddWhereClauses(new List<WhereCondition>() { condition });
						}
						else
						{
							// Other parameters are matched through sample analysis rows. The
							// subquery selects the Sample_Id of rows whose value passes the
							// operator and whose parameter id equals the selected one. For
							// example, a subquery named "pH > 7" is created, and the outer design
							// gains SYS_Sample.Id IN that subquery.
							WhereCondition condition1 = new WhereCondition(KnownFields.SampleAnalysis.Value, f.Operator, f.Value, "AND");
							WhereCondition condition2 = new WhereCondition(KnownFields.SampleAnalysis.ParameterId, "=", f.SelectedParameter.Id.ToString(), "AND");
							SubQueryReference sampleAnalysisReference = m_activeDesign.AddSubQuery(f.SelectedParameter.Name + " " + f.Operator + " " + f.Value);
							WhereCondition condition3 = new WhereCondition("SYS_Sample", "Id", "IN", sampleAnalysisReference.GetReferenceString(), "AND", "", "");
							sampleAnalysisReference.Design.AddDisplayField("SYS_SampleAnalysis", "Sample_Id");
							sampleAnalysisReference.Design.AddWhereClauses(new List<WhereCondition>() { condition1, condition2 });
							m_activeDesign.AddWhereClauses(new List<WhereCondition>() { condition3 });
						}
					}
					else if (f.ConditionType == ConditionType.Exceedence)
					{
						string upperLimit = "[WaterQualityStandardItem].[EffectiveLowerLimit]";
						string lowerLimit = "[WaterQualityStandardItem].[EffectiveUpperLimit]";

						// The factor multiplication is skipped only when a standard is selected
						// and its factor is exactly 1. With no standard selected, the factor
						// column stays in both expressions.
						if (f.SelectedStandard == null || f.SelectedStandard.Factor != 1)
						{
							upperLimit += " * [WaterQualityStandard].[Factor]";
							lowerLimit += " * [WaterQualityStandard].[Factor]";
						}

						string parameterIdReference = "[WaterQualityStandardItem].[Parameter_Id]";

						List<WhereCondition> subConditions = new List<WhereCondition>();
						// These two value comparisons carry OR, while the optional filters and the
						// parameter-id link added below carry AND.
						subConditions.Add(new WhereCondition(KnownFields.SampleAnalysis.Value, "<=", upperLimit, "OR"));
						subConditions.Add(new WhereCondition(KnownFields.SampleAnalysis.Value, ">=", lowerLimit, "OR"));

						string subQueryName = string.Format(Properties.Resources.ParameterExceedsStandard, Properties.Resources.AnyParameter, f.StandardName);

						// Without a selected parameter, the subquery name uses the any-parameter
						// text and no parameter id filter is added.
						if (f.SelectedParameter != null)
						{
							subConditions.Add(new WhereCondition(KnownFields.SampleAnalysis.ParameterId, "=", f.SelectedParameter.Id.ToString(), "AND"));
							subQueryName = string.Format(Properties.Resources.ParameterExceedsStandard, f.SelectedParameter.InternalName, f.StandardName);
						}

						if (f.SelectedStandard != null)
						{
							subConditions.Add(new WhereCondition(KnownFields.WaterQualityStandard.Id, "=", f.SelectedStandard.Id.ToString(), "AND"));
						}

						// Links each analysis row to the standard item for the same parameter by
						// comparing against a column reference rather than a literal.
						subConditions.Add(new WhereCondition(KnownFields.SampleAnalysis.ParameterId, "=", parameterIdReference, "AND"));

						SubQueryReference standardExceedReference = m_activeDesign.AddSubQuery(subQueryName);

						WhereCondition condition3 = new WhereCondition("SYS_Sample", "Id", "IN", standardExceedReference.GetReferenceString(), "AND", "", "");

						standardExceedReference.Design.AddDisplayField("SYS_SampleAnalysis", "Sample_Id");

						standardExceedReference.Design.AddWhereClauses(subConditions);

						m_activeDesign.AddWhereClauses(new List<WhereCondition>() { condition3 });
					}

					// Reached after every OK dialog, even when the condition type matches neither
					// branch and nothing was added.
					Alert();
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}

		public override void ProjectOpened()
		{
			try
			{
				// The count is taken over sample analysis ids. Any failure is logged and shown,
				// and the panel's visibility is left as it was.
				Query sampleCountQuery = Query.Select(Function.Count(Core.Data.KnownFields.SampleAnalysis.Id));

				int sampleCount = Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(sampleCountQuery));

				if (sampleCount > 0)
				{
					this.Visible = true;
				}
				else
				{
					this.Visible = false;
				}
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}
	}

	/// <summary>
	/// Supplies a fresh SamplesQueryExtension for each listener passed in.
	/// </summary>
	public class SamplesExtensionProvider : QueryBuilderExtensionProvider
	{
		public override QueryBuilderExtension GetNewExtension(IListener listener)
		{
			return new SamplesQueryExtension(listener);
		}
	}
}
