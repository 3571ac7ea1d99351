/*
 * Sizes a BoxCollider2D to a RectTransform's rect once, at Start. Either component is taken from
 * this object when not assigned, and nothing happens if either is still missing. Later layout
 * changes are not followed.
 */
using UnityEngine;


public class SelfAdaption : MonoBehaviour
{

    public RectTransform _TagetRect;
    public BoxCollider2D _BoxCollider;

    // Use this for initialization
    void Start()
    {
        if (_TagetRect == null)
        {
            _TagetRect = transform.GetComponent<RectTransform>();
        }

        if (_BoxCollider == null)
        {
            _BoxCollider = transform.GetComponent<BoxCollider2D>();
        }

        if (_TagetRect == null || _BoxCollider == null)
        {
            return;
        }

        _BoxCollider.size = _TagetRect.rect.size;

    }


}
