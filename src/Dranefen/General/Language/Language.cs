namespace Dranefen.General.Language
{
	/// <summary>
	/// Texts shown to the user.
	/// </summary>
	public static class Language
	{
		/// <summary>
		/// Shown when the file associations may not be changed.
		/// </summary>
		public static string Configuration_File_Associations_PermissionErr
		{
			get { return "You do not have the permission to change the file associations. Run the application as an administrator to change them."; }
		}
	}
}
