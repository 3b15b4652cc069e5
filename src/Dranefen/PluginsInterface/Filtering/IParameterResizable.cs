namespace Dranefen.PluginsInterface.Filtering
{
	/// <summary>
	/// Filter parameters that can be scaled, e.g. for a preview of a smaller image.
	/// </summary>
	public interface IParameterResizable
	{
		/// <summary>
		/// Returns new parameters scaled by the given ratio.
		/// </summary>
		/// <param name="ratio">The scale ratio.</param>
		/// <returns>The scaled parameters.</returns>
		FilterParameters Resize(double ratio);
	}
}
