/// <summary>
/// Lists a popup's four states, including the Closing and Opening transitions.
/// </summary>
public enum PopupState
{
	Closed,
	Closing,
	Opening,
	Open
}
