/*
 * Six named control states; Active is value zero, the default.
 */
namespace Dranefen.GUI
{
	public enum ControlStates
	{
		Active,
		Disabled,
		Focused,
		Hover,
		Normal,
		Pushed
	}
}
