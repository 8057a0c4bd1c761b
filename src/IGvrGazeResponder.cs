using Torrodex;

/// <summary>
/// Implement this interface to receive Gaze Pointer events (via <see cref="GvrGaze" />).
/// </summary>
public interface IGvrGazeResponder {
    /// <summary>Called when the gaze pointer starts hovering over an object.</summary>
    void OnGazeEnter();
    /// <summary>Called when the gaze pointer stops hovering over an object.</summary>
    void OnGazeExit();
    /// <summary>Called when the user performs a trigger event (e.g. presses a gamepad button). 
    /// The object must have had a collider and an appropriate EventSystem handler must be present.</summary>
    void OnGazeTrigger();
}
