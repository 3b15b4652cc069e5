using System;

namespace Dranefen.PluginsInterface
{
	/// <summary>
	/// The base of every plug-in: the details that name and describe it.
	/// </summary>
	public abstract class PluginBase
	{
		/// <summary>
		/// Gets the unique identifier of the plug-in.
		/// </summary>
		public abstract Guid GUID { get; }

		/// <summary>
		/// Gets the name of the plug-in.
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// Gets the description of the plug-in.
		/// </summary>
		public abstract string Description { get; }

		/// <summary>
		/// Gets the author of the plug-in; empty unless a plug-in names one.
		/// </summary>
		public virtual string Author
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the version of the plug-in.
		/// </summary>
		public abstract Version Version { get; }

		/// <summary>
		/// Gets the release date of the plug-in.
		/// </summary>
		public abstract DateTime ReleaseDate { get; }

		/// <summary>
		/// Gets the web site of the plug-in; empty unless a plug-in names one.
		/// </summary>
		public virtual string WebSite
		{
			get { return string.Empty; }
		}
	}
}
