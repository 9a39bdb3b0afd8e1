/*
 * Defines a pair of points and a bundle of end-cap settings, plus a component that ties a
 * VectorLine to its GameObject's lifetime. Setup registers the transform and line with
 * VectorManager and draws the line once; OnDestroy uses the same object number to unregister the
 * line and then destroys it, so Setup must run first.
 */
using UnityEngine;
using Vectrosity;

namespace Vectrosity {
	public struct Vector3Pair {
		public Vector3 p1;
		public Vector3 p2;
		
		public Vector3Pair (Vector3 point1, Vector3 point2) {
			p1 = point1;
			p2 = point2;
		}
	}
	
	public class CapInfo {
		public EndCap capType;
		public Material material;
		public Texture2D texture;
		public float ratio1;
		public float ratio2;
		public float offset;
		
		public CapInfo (EndCap capType, Material material, Texture2D texture, float ratio1, float ratio2, float offset) {
			this.capType = capType;
			this.material = material;
			this.texture = texture;
			this.ratio1 = ratio1;
			this.ratio2 = ratio2;
			this.offset = offset;
		}
	}
}

[AddComponentMenu("Vectrosity/VisibilityControlAlways")]
public class VisibilityControlAlways : MonoBehaviour {

	RefInt _objectNumber;
	VectorLine _vectorLine;
	
	bool _destroyed = false; // Fix whatever Unity bug calls OnDestroy() double or treble times
	
	public RefInt objectNumber {
		get {
			return _objectNumber;
		}
	}
	
	public void Setup (VectorLine line) {
		// The object number returned here is what both the first draw and the removal in OnDestroy
		// refer to.
		VectorManager.VisibilitySetup (transform, line, out _objectNumber);
		VectorManager.DrawArrayLine2 (_objectNumber.i);
		_vectorLine = line;
	}
	
	void OnDestroy () {
		// Clean up if GameObject gets destroyed
		if (_destroyed) return;
		_destroyed = true;
		VectorManager.VisibilityRemove (_objectNumber.i);
		VectorLine.Destroy (ref _vectorLine);
	}
}
