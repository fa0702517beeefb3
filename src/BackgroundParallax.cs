/*
 * Scrolls a repeating background texture sideways while the game runs, faster for higher
 * parallaxDepth and game scroll speed, keeping the texture offset below 1.
 */
using UnityEngine;

public class BackgroundParallax : MonoBehaviour
{
	public float parallaxDepth;
	private float width;
	private float repeatsX;
	private float currentOffset;

	private void Awake()
	{
		repeatsX = this.renderer.sharedMaterial.GetTextureScale("_MainTex").x;
		width = renderer.bounds.extents.x;
	}

	private void Update()
	{
		if (!Game.running)
			return;

		currentOffset += Time.deltaTime / (width / this.repeatsX) * this.parallaxDepth * (Game.Instance.scrollSpeed / 2);
		// Subtracting 1 stops the offset from growing without bound.
		if (currentOffset > 1)
			currentOffset -= 1;
		this.renderer.material.SetTextureOffset("_MainTex", new Vector2(currentOffset, 0));
	}
}
