using UnityEngine;

/// <summary>
/// Represents the type of surface of a Collider2D. It can be used to determine what SFX to play when player is running.
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class Surface : MonoBehaviour {

    /// <summary>
    /// Tile: tile map,
    /// Grass: any variant of grass,
    /// Dirt: muddy sidewalk,
    /// Asphalt: road,
    /// Metal: all metal stuffs,
    /// Wood: staircases
    /// </summary>
	public enum SurfaceType {
        Tile,
        Grass,
        Dirt,
        Asphalt,
        Metal,
        Wood,
	}

	/// <summary>
	/// Set per collider in the Inspector; the default is Tile, the first value.
	/// </summary>
	public SurfaceType surfaceType;
}
