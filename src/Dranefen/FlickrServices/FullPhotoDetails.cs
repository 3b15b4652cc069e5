namespace Dranefen.FlickrServices
{
	/// <summary>
	/// A photo on the photo-sharing service.
	/// </summary>
	public class FullPhotoDetails
	{
		private string id;

		/// <summary>
		/// The id the service gave the photo.
		/// </summary>
		public string ID
		{
			get { return id; }
			set { id = value; }
		}
	}
}
