using UnityEngine;

/// <summary>
/// Tiled Sprite is a textured element in the UI that can be sliced. Tiled sprites are better to use for backgrounds of windows and similar elements.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Always Tiled, so the texture repeats rather than stretches.
	/// </summary>
	override public Type type { get { return Type.Tiled; } }
}
