/*
 * Holds one plotted point: a float coordinate vector tied to a sample id, a non-detect flag and a
 * label that can be filled from a bracketed template.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
	public class PlotPoint
	{
		public PlotPoint(float[] source, int sampleId, bool nonDetect, string label) : this(source, sampleId, nonDetect)
		{
			this.Label = label;
		}

		public int SampleId { get; set; } = -1;
		private readonly float[] m_data;
		private readonly string m_hash;
		public string Label { get; set; } = string.Empty;

		public PlotPoint(float[] source, int sampleId, bool nonDetect)
		{
			// The array is kept by reference, so the caller and the indexer share the same values.
			m_data = source;
			NonDetect = nonDetect;
			SampleId = sampleId;
			// The key is built once at construction, so later writes through the indexer leave it
			// unchanged; values {1.5, 2} with sample 7 give "1.5,2:7".
			m_hash = string.Format("{0}:{1}", string.Join(",", source), sampleId);
		}

		public bool NonDetect { get; }
		public string HashKey { get { return m_hash; } }

		public float this[int index]
		{
			get { return m_data[index]; }
			set { m_data[index] = value; }
		}

		public void SetLabel(string expression, Dictionary<string, string> variables)
		{
			
			// Matches are found in the untouched expression, while replacements build up in this
			// copy.
			string tmpLabel = expression;
			foreach (string key in variables.Keys)
			{
				// Replaces [key] or [key, "format"] in the expression with the prepared value; the
				// key is matched literally.
				var matches = Regex.Matches(expression, @"\[ *" + Regex.Escape(key) + "( *, *\".+?\"){0,1} *\\]");
				foreach (Match match in matches)
				{
					tmpLabel = tmpLabel.Replace(match.Value, variables[key]);
				}
			}
			Label = tmpLabel;
		}
	}
}
