/// <summary>
/// Defines an interface for classes who are interested in
/// when a virtual button changes its state.
///
/// This interface must be implemented by classes, whose instances
/// need to be informed about virtual button 'pressed' and 'released' events.
/// they will need to implement the OnButtonPressed() and
/// OnButtonReleased() methods.
/// </summary>
public interface IVirtualButtonEventHandler
{
    // Implement this method to receive notifications about
    // virtual button presses.
    void OnButtonPressed(VirtualButtonBehaviour vb);

    // Implement this method to receive notifications about
    // virtual button releases.
    void OnButtonReleased(VirtualButtonBehaviour vb);
}
