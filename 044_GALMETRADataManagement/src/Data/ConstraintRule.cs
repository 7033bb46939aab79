using System;
using System.ComponentModel.DataAnnotations;
using GALMETRA.DataManagement.Internal;

namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// The numeric values are explicit so stored or exchanged rule codes stay stable; Display names
    /// give the text shown to users.
    /// </summary>
    public enum ConstraintRule
    {
        /// <summary>
        /// No action occurs if the related data is removed. 
        /// </summary>
        [Display(Name ="No Action")]
        NoAction = 0,
        /// <summary>
        /// Removes data that's dependent on the primary key of the record being removed.
        /// </summary>
        [Display(Name = "Cascade")]
        Cascade = 1,
        /// <summary>
        /// Replaces the dependent data with null values.
        /// </summary>
        [Display(Name = "Set Null")]
        SetNull = 2,
        /// <summary>
        /// Replaces the dependent data with a set of pre-defined default values.
        /// </summary>
        [Display(Name = "Set Default")]
        SetDefault = 3
    }
}
