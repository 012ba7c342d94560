/*
 * UI Graphic that clears its generated mesh, so it draws nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvisibleGraphic : Graphic {
	protected override void OnPopulateMesh(VertexHelper vh) {
		base.OnPopulateMesh(vh);
		vh.Clear();
	}
}
