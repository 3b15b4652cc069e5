namespace Dranefen.Flickr
{
	/// <summary>
	/// A photo to upload: its file and the title and description it gets on the service.
	/// </summary>
	public class PhotoUploadDetails
	{
		private readonly string fileName;
		private readonly string title;
		private readonly string description;

		public PhotoUploadDetails(string fileName, string title, string description)
		{
			this.fileName = fileName;
			this.title = title;
			this.description = description;
		}

		public string FileName
		{
			get { return fileName; }
		}

		public string Title
		{
			get { return title; }
		}

		public string Description
		{
			get { return description; }
		}
	}
}
