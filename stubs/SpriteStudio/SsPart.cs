// Stand-in for SpriteStudio's SsPart: a named part of a sprite; CreateTransform gives it an object under the
// sprite that follows it.
using UnityEngine;

public class SsPart
{
	readonly SsSprite sprite;
	readonly string name;
	Transform transform;

	internal SsPart(SsSprite sprite, string name)
	{
		this.sprite = sprite;
		this.name = name;
	}

	public Transform CreateTransform()
	{
		if (transform == null) {
			var go = new GameObject(name);
			go.transform.parent = sprite.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			transform = go.transform;
		}
		return transform;
	}
}
