using UnityEngine;
using System.Collections.Generic;

namespace Vectrosity {
	/// <summary>
	/// Vectrosity line drawn as separate points. Every overload passes true as the base's first
	/// argument and differs only in whether points come as Vector2 or Vector3, array or List.
	/// </summary>
	public class VectorPoints : VectorLine {
		/// <param name="name">The name of the line</param>
		/// <param name="points">An array of Vector2 points to use for the line</param>
		/// <param name="material">The material to use for the line</param>
		/// <param name="width">The width of the line</param>
		public VectorPoints (string name, Vector2[] points, Material material, float width) : base ( true, name, points, material, width ) {}

		/// <param name="name">The name of the line</param>
		/// <param name="points">A generic list of Vector2 points to use for the line</param>
		/// <param name="material">The material to use for the line</param>
		/// <param name="width">The width of the line</param>
		public VectorPoints (string name, List<Vector2> points, Material material, float width) : base ( true, name, points, material, width ) {}

		/// <param name="name">The name of the line</param>
		/// <param name="points">An array of Vector3 points to use for the line</param>
		/// <param name="material">The material to use for the line</param>
		/// <param name="width">The width of the line</param>
		public VectorPoints (string name, Vector3[] points, Material material, float width) : base ( true, name, points, material, width ) {}

		/// <param name="name">The name of the line</param>
		/// <param name="points">A generic list of Vector3 points to use for the line</param>
		/// <param name="material">The material to use for the line</param>
		/// <param name="width">The width of the line</param>
		public VectorPoints (string name, List<Vector3> points, Material material, float width) : base ( true, name, points, material, width ) {}
	}
}
