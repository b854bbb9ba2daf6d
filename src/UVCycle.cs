using UnityEngine;

/// <summary>
/// Steps through the tiles of a sprite sheet, one tile per frame, with no time-based rate.
/// </summary>
public class UVCycle : MonoBehaviour {
	public int horizontalTiles = 1;
	public int verticalTiles = 1;
	public bool vertical;
	
	private int totalTiles;
	private int currentTile;
	private Material mMaterial;
	
	// Use this for initialization
	void Start () {
		// Both tile counts must be at least 1, or the scale divides by zero.
		totalTiles = horizontalTiles * verticalTiles;
		mMaterial = renderer.material;
		mMaterial.mainTextureScale = new Vector2(1f/horizontalTiles,1f/verticalTiles);
	}
	
	// Update is called once per frame
	void Update () {
		// Row-major tile index, e.g. 4 across and tile 6 gives u = 2, v = 1.
		int v = currentTile / horizontalTiles;
		int u = currentTile - (horizontalTiles * v);
	
		// Reads the tiles down columns instead, e.g. 2 down and tile 3 gives u = 1, v = 1.
		if(vertical) {
			u = currentTile / verticalTiles;
			v = currentTile - (verticalTiles * u);
		}
		
		mMaterial.mainTextureOffset = 
			new Vector2(mMaterial.mainTextureScale.x * u, mMaterial.mainTextureScale.y * v);
		currentTile++;
		// Wraps back to the first tile after the last one.
		if(currentTile > totalTiles-1) currentTile = 0;
	}
}
