namespace GALMETRA.DataManagement.Chemistry
{
    /// <summary>
    /// What kind of conditional statement do we have.
    /// </summary>
    public enum ConditionType
    {
        /// <summary>
        /// Condition that compares a parameter's value.
        /// </summary>
        ParameterValue,
        /// <summary>
        /// Exceedence condition defined by project settings.
        /// </summary>
        Exceedence
    }
}
