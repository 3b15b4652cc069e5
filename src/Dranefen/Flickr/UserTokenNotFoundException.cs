using System;

namespace Dranefen.Flickr
{
	/// <summary>
	/// Thrown when a Flickr request needs the current account's token and no account is signed in.
	/// </summary>
	public class UserTokenNotFoundException : Exception
	{
		public UserTokenNotFoundException()
			: base("No Flickr account is signed in.")
		{
		}
	}
}
