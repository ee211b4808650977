using UnityEngine;
using UnityEngine.UI;

public static class RawImageExtensions {

	/// <summary>
	/// Sizes the image to fit inside its parent with the texture's aspect ratio, leaving padding as a
	/// share of the parent's size, and returns the new size. Without a texture or a parent the size
	/// stays as it is.
	/// </summary>
	public static Vector2 SizeToParent(this RawImage image, float padding = 0) {
		RectTransform imageTransform = image.GetComponent<RectTransform>();
		RectTransform parent = imageTransform.parent as RectTransform;
		if (image.texture == null || parent == null) {
			return imageTransform.sizeDelta;
		}

		float ratio = image.texture.width / (float)image.texture.height;
		float width = parent.rect.width * (1 - padding);
		float height = parent.rect.height * (1 - padding);
		if (width / height > ratio) {
			width = height * ratio;
		} else {
			height = width / ratio;
		}
		imageTransform.sizeDelta = new Vector2(width, height);
		return imageTransform.sizeDelta;
	}
}
