/*
 * Grows the UI element's height by Speed each frame and subtracts one sprite height once it
 * reaches it, so a tiled image seems to scroll without end.
 */
using UnityEngine;
using UnityEngine.UI;

public class TiledMover : MonoBehaviour {
    public float Speed;

    private float _spriteHeight;
    private RectTransform _rectTransform;

	private void Awake ()
    {
        var im = GetComponent<Image>();
        _spriteHeight = im.sprite.rect.height;

        _rectTransform = GetComponent<RectTransform>();
    }
	
	private void Update ()
    {
        float height = _rectTransform.sizeDelta.y + Speed;
		if (height >= _spriteHeight)
			height -= _spriteHeight;
		_rectTransform.sizeDelta = new Vector2 (_rectTransform.sizeDelta.x, height);   
    }
}
