/// <summary>
/// Defines an interface for classes who are interested in
/// when a trackable state changes.
///
/// This is used by the DefaultTrackableEventHandler to notify other
/// components that this target has been found or lost.
/// </summary>
public interface ITrackableEventHandler
{
    /// <summary>
    /// Implements this method to receive trackable state change events.
    /// </summary>
    void OnTrackableStateChanged(
                                 TrackableBehaviour.Status previousStatus,
                                 TrackableBehaviour.Status newStatus);

}
