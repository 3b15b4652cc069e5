using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Linq;

namespace Dranefen.Showroom.Albums
{
	/// <summary>
	/// The user's albums, kept as XML in the user's application-data folder. Each album's Index
	/// follows its position in the list.
	/// </summary>
	public class AlbumsList : Collection<Album>
	{
		/// <summary>
		/// The file the albums are saved to and loaded from.
		/// </summary>
		public static string AlbumsFile = Path.Combine(
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dranefen"),
			"Albums.xml");

		/// <summary>
		/// Loads the albums saved in the file; an empty list when there is no file.
		/// </summary>
		public static AlbumsList Load(string fileName)
		{
			AlbumsList albums = new AlbumsList();
			if (!File.Exists(fileName))
				return albums;

			foreach (XElement element in XDocument.Load(fileName).Root.Elements("Album"))
			{
				Album album = new Album((string)element.Attribute("Title"), (string)element.Attribute("Description"));
				foreach (XElement image in element.Elements("Image"))
					album.Images.Add(image.Value);
				albums.Add(album);
			}
			return albums;
		}

		/// <summary>
		/// Writes the albums, their order and their images to the file.
		/// </summary>
		public void Save(string fileName)
		{
			XElement root = new XElement("Albums");
			foreach (Album album in this)
			{
				XElement element = new XElement("Album",
					new XAttribute("Title", album.Title ?? string.Empty),
					new XAttribute("Description", album.Description ?? string.Empty));
				foreach (string image in album.Images)
					element.Add(new XElement("Image", image));
				root.Add(element);
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
			root.Save(fileName);
		}

		protected override void InsertItem(int index, Album item)
		{
			base.InsertItem(index, item);
			Renumber(index);
		}

		protected override void RemoveItem(int index)
		{
			this[index].Index = -1;
			base.RemoveItem(index);
			Renumber(index);
		}

		private void Renumber(int from)
		{
			for (int i = from; i < Count; i++)
				this[i].Index = i;
		}
	}
}
