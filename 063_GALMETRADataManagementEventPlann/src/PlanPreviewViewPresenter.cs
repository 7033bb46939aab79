using System.Collections.Generic;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class PlanPreviewViewPresenter : Core.Presenter<IPlanPreviewView>
    {
        #region Properties
        
        /// <summary>
        /// Gets or sets a value indicating whether [event was saved].
        /// </summary>
        /// <value><c>true</c> if [event was saved]; otherwise, <c>false</c>.</value>
        public bool EventSaved { get; set; }

        /// <summary>
        /// Gets or sets the event plan.
        /// </summary>
        /// <value>
        /// The event plan.
        /// </value>
        public EventPlanModel EventPlan { get; set; } 
        #endregion

        #region Events
        
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // The flag stops a second save, so a plan saved from the preview is not inserted
            // again.
            if (EventSaved) //if already saved fromm preview skip saving again.
                return true;

            // A plan with a positive ID already exists: Yes saves it as a new plan, No updates it,
            // Cancel aborts with false and leaves EventSaved unset.
            if (EventPlan.ID > 0)
            {
                var result = Common.Messaging.ShowYesNoCancelMessage(Properties.Resources.SaveOrSaveAsPlan, false);
                if (result == DialogResult.Yes)
                {
                    // Saving as new here does not refresh EventPlan.ID, unlike the new-plan
                    // branch.
                    Data.DataAccess.AddEventPlan(EventPlan);
                }
                else if (result == DialogResult.No)
                {
                    Data.DataAccess.UpdateEventPlan(EventPlan);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                Data.DataAccess.AddEventPlan(EventPlan);
                // The ID is read back after the insert so later saves take the update path.
                EventPlan.ID = Data.DataAccess.GetLastEventPlanId();
            }
            EventSaved = true;
            return true;
        }

        /// <summary>
        /// Prints the report.
        /// </summary>
        /// <returns>The report is printed or not.</returns>
        public bool PrintReport()
        {
            bool result = false;
            try
            {
                // Any exception is logged and shown, and the method then reports false.
                result = Services.EventPlanServices.Instance.PrintReport(EventPlan);                
            }
            catch(System.Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
            return result;
        }


        /// <summary>
        /// Gets the additional field collection which are to be collected with event statios.
        /// </summary>
        /// <returns></returns>
        public List<DataManagement.Data.Field> GetAdditionalDataToBeCollected()
        {
            // Collects each distinct template field that matches a column of a station's
            // additional data, looked up by table and column name.
            var fieldCollection = new List<DataManagement.Data.Field>();
            foreach (EventPlanStation station in EventPlan.Stations)
            {
                if (station.AdditionalDataCollection != null)
                {
                    foreach (var data in station.AdditionalDataCollection)
                    {
                        foreach (System.Data.DataColumn column in data.Table.Columns)
                        {
                            var channel = Core.Services.BaseServices.TemplateService.GetFieldByName(
                                column.Table.TableName, column.ColumnName);
                            // Columns without a matching template field are skipped, and a field
                            // used by several stations is listed once.
                            if (channel !=null && !fieldCollection.Contains(channel))
                                fieldCollection.Add(channel);
                        }
                    }
                }
            }
            return fieldCollection;
        }
    
        #endregion

    }
}
