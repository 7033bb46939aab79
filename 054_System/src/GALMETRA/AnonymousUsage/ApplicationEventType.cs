namespace GALMETRA.AnonymousUsage
{
  /// <summary>
  /// Since ClientApplication and ClientModule enumerations need to be agreed upon between all clients
  /// and the API (which is external), only add to the end of the list and NEVER change or delete existing entries.
  /// </summary>
  public enum ApplicationEventType
    {
        /// <summary>
        /// Numbering starts at 1, so default(ApplicationEventType) is 0, names no member and would
        /// be sent as "0".
        /// </summary>
        Started = 1,
        ShutDown = 2,
        Error = 3,
        Warning = 4,
        Information = 5,
        UserAction = 6,
        /// <summary>
        /// Other names of Started and ShutDown: they send the same numbers.
        /// </summary>
        ApplicationStarted = Started,
        ApplicationShutdown = ShutDown
    }

}
