// Stands in for the game's 2D Toolkit sprite (tk2dSprite, with its local additions GetSize,
// GetClipSize, GetCenterPoint and the UV calls). It draws nothing: it holds the sprite's name and
// its real size in pixels at scale 1, both given by the image prefab, and is centred on its object.
// Its Renderer shows or hides it.
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dSprite : MonoBehaviour
{
	public string spriteName;
	public Vector2 size;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	Vector2 f_uvPosition;
	Texture f_texture;

	// Another frame of the same art; its size stays that of the prefab.
	public void SetSprite(string name) { spriteName = name; }

	public Bounds GetBounds() { return new Bounds(Vector3.zero, new Vector3(size.x * scale.x, size.y * scale.y, 0f)); }

	public Vector2 GetSize() { return size; }

	// The whole image shows, so the clipped size is the size.
	public Vector2 GetClipSize() { return size; }

	public Vector2 GetCenterPoint() { return Vector2.zero; }

	public Vector2 GetUVPosition() { return f_uvPosition; }

	public void SetUVPositionFromPixelCoords(Vector2 position) { f_uvPosition = position; }

	public void SetTexture(Texture texture) { f_texture = texture; }
}
