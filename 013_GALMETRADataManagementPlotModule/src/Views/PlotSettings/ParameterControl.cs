/*
 * Serves as the base user control for per-plot parameter panels. It holds a bound list of
 * PlotParameter entries, the plot's axes and several options that subclasses override or ignore.
 * Each parameter is linked to an axis by matching the parameter's Axis value to an axis Name. That
 * link lets the helpers set axis titles from parameter labels and apply parameter settings to the
 * axis. ValidateParameters reports the first parameter with nothing assigned. Subclasses call
 * FireParametersChangedEvent to notify listeners.
 */
using GALMETRA.DataManagement.Chemistry.Services;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.PlotModule.Plots;
using GALMETRA.DataManagement.PlotModule.Properties;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    public partial class ParameterControl : UserControl
    {
        #region Properties

        public virtual System.ComponentModel.BindingList<PlotParameter> Parameters { get; set; }

        public virtual GroupingSettings GroupingSetting { get; set; }

        /// <summary>
        /// Write-only hook; the base class ignores the value, and only derived panels react to it.
        /// </summary>
        public virtual bool ParameterCountLocked
        {
            set
            {
                // Do nothing. To be implemented on specific parameters
            }
        }

        public virtual bool ShowGroupingOptions { get; set; }

        public virtual bool ShowLabels { get; set; }

        public virtual int MinimumParameterCount { get; set; }

        public virtual int MaximumParameterCount { get; set; }

        public virtual List<PlotAxis> Axes { get; set; }

        /// <summary>
        /// False in the base class; derived panels return true when they handle symbols themselves.
        /// </summary>
        public virtual bool ManagesSymbols
        {
            get
            {
                return false;
            }
        }

        public virtual SymbolGroup SymbolGroup { get; set; }

        public virtual Dictionary<string, List<string>> AxesOptions { get; set; }

        public virtual PlotType PlotType { get; set; } = PlotType.Scatter;

        #endregion

        #region Fields

        public List<IParameter> ParameterList { get; protected set; }

        #endregion

        #region Functions

        public ParameterControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// No-op in the base class; derived panels override it to react to a new data source.
        /// </summary>
        public virtual void DataSourceChanged(PlotDataSource plotDataSource)
        {
        }

        /// <summary>
        /// Both Parameters and Axes must be set, because each is enumerated directly.
        /// </summary>
        public virtual void UpdateAutoAxesLabels()
        {
            foreach (PlotParameter item in this.Parameters)
            {
                PlotAxis parameterAxis = GetParameterAxis(item);

                // Parameters with no matching axis, and axes whose title the user set by hand, are
                // skipped.
                if (parameterAxis == null || !parameterAxis.AxisTitle.Auto)
                {
                    continue;
                }

                // Title precedence is the axis DefaultText, then the parameter Label, then the
                // parameter name; for example, an empty default and label "Ca+Mg" give "Ca+Mg".
                parameterAxis.AxisTitle.Text = !string.IsNullOrWhiteSpace(parameterAxis.AxisTitle.DefaultText)
                    ? parameterAxis.AxisTitle.DefaultText
                    : string.IsNullOrWhiteSpace(item.Label)
                        ? item.Parameter
                        : item.Label;
            }
        }

        /// <summary>
        /// Linear search that returns the first axis whose Name equals the parameter's Axis value,
        /// or null when none matches.
        /// </summary>
        private PlotAxis GetParameterAxis(PlotParameter plotParameter)
        {
            foreach (var axis in Axes)
            {
                if (axis.Name.Equals(plotParameter.Axis))
                {
                    return axis;
                }
            }

            return null;
        }

        protected void UpdateParameterAxis(PlotParameter plotParameter, string label)
        {
            PlotAxis plotAxis = GetParameterAxis(plotParameter);
            if (plotAxis == null)
            {
                return;
            }

            // A manually set title is kept, but parameter settings are still applied to the axis
            // below.
            if (plotAxis.AxisTitle.Auto)
            {
                plotAxis.AxisTitle.Text = label;
            }

            plotAxis.ApplyParameterSettings(plotParameter);
        }

        protected void FireParametersChangedEvent()
        {
            // The null check turns raising the event with no subscribers into a no-op.
            if (this.ParametersChanged != null)
            {
                this.ParametersChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Returns false at the first parameter with no assigned items, after telling the user; an
        /// empty Parameters list passes.
        /// </summary>
        public virtual bool ValidateParameters()
        {
            foreach (PlotParameter item in this.Parameters)
            {
                if (item.Parameters.Count == 0)
                {
                    Messaging.ShowInformationMessage(Resources.UnassignedParameter);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Called after parameters change so a derived panel can push extra settings into its plot.
        /// </summary>
        public virtual void AfterParametersUpdated()
        {
            // Does nothing. Only for children of ParameterControl.
        }

        public virtual void SetParameterList(List<IParameter> parameters)
        {
            ParameterList = parameters;
        }

        public event EventHandler ParametersChanged;

        #endregion
    }
}
