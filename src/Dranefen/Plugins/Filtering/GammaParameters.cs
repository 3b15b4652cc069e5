/*
 * Concrete gamma parameters that pass red, green and blue straight to the base class.
 */
using System;
namespace Dranefen.Plugins.Filtering {
	public sealed class GammaParameters : BaseGammaParameters {
		public GammaParameters(Single red, Single green, Single blue) : base(red, green, blue) {
		}
	}
}
