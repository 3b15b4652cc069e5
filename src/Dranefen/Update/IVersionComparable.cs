using System;

namespace Dranefen.Update
{
	/// <summary>
	/// An object of a product version that an update plan compares with the same object
	/// (same <see cref="Id"/>) of another version. Objects sort by their id.
	/// </summary>
	public interface IVersionComparable : IComparable
	{
		/// <summary>
		/// Names the object in every version of the product.
		/// </summary>
		string Id { get; }

		/// <summary>
		/// Compares the content of this object with the same object of another version;
		/// 0 when they are equal.
		/// </summary>
		int CompareVersionTo(IVersionComparable other);
	}
}
