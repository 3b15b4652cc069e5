namespace Dranefen.GUI
{
	/// <summary>
	/// Default is the zero value, so an unset skin type uses standard paint.
	/// </summary>
	public enum SkinType
	{
		/// <summary>
		/// No theme used - uses WinForms standard paint.
		/// </summary>
		Default,
		/// <summary>
		/// Inherits from all parents to the root skin.
		/// </summary>
		Inherit,
		Custom
	}
}
