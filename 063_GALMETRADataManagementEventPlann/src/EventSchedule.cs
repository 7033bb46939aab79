/*
 * Holds one project event schedule with its name, dates, optional plan and stations, paired with
 * an Infragistics Appointment. Both constructors share one initialiser, so each new instance
 * starts with ID -1, a start of today, an end one month later and an empty station list.
 */
using Infragistics.Win.UltraWinSchedule;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.DomainModel.Interface;

namespace GALMETRA.DataManagement.EventPlanningModule
{
    public class EventSchedule : INotifyPropertyChanged
    {
        public int ID { get; set; }
        public int ProjectID { get; set; }
        public string EventName { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Unlike StartDate, the end is kept as text, formatted by the current culture's
        /// DateTime.ToString.
        /// </summary>
        public string EndDate { get; set; }
        public int? EventPlanId { get; set; }       
        public List<IStation> Stations { get; set; }  

        public Appointment Appointment { get; set; }

        public EventSchedule(string scheduleName)
        {      
            NewSchedule(scheduleName);
        }

        public EventSchedule()
        {
            NewSchedule("");
        }

        private void NewSchedule(string scheduleName)
        {
            ID = -1;
            EventName = scheduleName;
            StartDate = DateTime.Today;
            // AddMonths clamps to the last day of a shorter month.
            var endDate = DateTime.Today.AddMonths(1);
            EndDate = endDate.ToString();
            EventPlanId = null;
            Stations = new List<IStation>();
            // The Appointment takes the DateTime end, so later edits to the EndDate text don't
            // reach it.
            Appointment = new Appointment(StartDate, endDate);
        }

        public override string ToString()
        {
            // The parameterless constructor leaves this empty.
            return EventName;
        }


        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
