/*
 * Adds a showroom settings object to the global configuration, created along with it and
 * replaceable as a whole through the Showroom property.
 */
using Dranefen.Showroom;

namespace Dranefen.General
{
	public static partial class MainApplication
	{
		public partial class GlobalConfiguration
		{
			private ShowroomConfiguration showroom = new ShowroomConfiguration();

			/// <summary>
			/// The showroom's settings.
			/// </summary>
			public ShowroomConfiguration Showroom
			{
				get { return showroom; }
				set { showroom = value; }
			}
		}
	}
}
