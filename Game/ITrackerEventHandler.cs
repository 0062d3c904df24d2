/// <summary>
/// Defines an interface for classes that are interested when Trackers update.
///
/// This is used by the QCARBehaviour to notify listeners when Trackers
/// are updated during the Update phase.
/// </summary>
public interface ITrackerEventHandler
{
    /// <summary>
    /// Implements this method to receive notifications about Tracker updates.
    /// </summary>
    void OnTrackablesUpdated();
}
