using System;
using System.IO;
using AlbumShowroom;
using Dranefen.Showroom.Albums;

namespace Dranefen.Example
{
	static partial class Program
	{
		/// <summary>
		/// album FILE TITLE [IMAGES...]: opens the albums kept in FILE through the albums panel, adds
		/// an album TITLE holding the images, opens the album form on it and prints every album saved
		/// in FILE with its index, title, description and images.
		/// </summary>
		static int AlbumCase(string[] args)
		{
			AlbumsManager manager = new AlbumShowroomControl(args[0]).Manager;
			Album album = manager.CreateAlbum(args[1]);
			for (int i = 2; i < args.Length; i++)
				album.Images.Add(Path.GetFullPath(args[i]));
			using (AlbumForm form = new AlbumForm(album))
			{
				AutoClose(form);
				Console.WriteLine(form.ShowDialog());
			}
			foreach (Album saved in AlbumsList.Load(args[0]))
			{
				Console.WriteLine("{0} \"{1}\" \"{2}\"", saved.Index, saved.Title, saved.Description);
				foreach (string image in saved.Images)
					Console.WriteLine("    " + image);
			}
			return 0;
		}
	}
}
