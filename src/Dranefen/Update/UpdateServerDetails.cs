using System;

namespace Dranefen.Update
{
	/// <summary>
	/// The address of the update server, as the caller's settings give it.
	/// </summary>
	public class UpdateServerDetails
	{
		private Uri address;

		public UpdateServerDetails(string address)
		{
			this.address = new Uri(address.EndsWith("/") ? address : address + "/");
		}

		public Uri Address
		{
			get { return address; }
		}
	}
}
