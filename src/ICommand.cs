/// <summary>
/// Interface for the command design pattern.
/// </summary>
public interface ICommand {
	/// <summary>
	/// Each command receives the triggering event's data through param.
	/// </summary>
	void Execute(EventData param);
}
