/*
 * Declares an empty GarsaVan class with only a parameterless constructor.
 */
using System.Windows;

namespace GarsaVan
{
	public class Model
	{
		public Model() { }

	}

}
