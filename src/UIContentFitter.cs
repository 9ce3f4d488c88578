/*
 * Scales its RectTransform uniformly on the horizontal layout pass so the content's preferred
 * width times NormalScale shrinks to fit MaxWidth, but is never enlarged past NormalScale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class UIContentFitter : UIBehaviour, ILayoutSelfController
{
    private RectTransform _rectTransform;
    public RectTransform RectTransform
    {
        get
        {
            if (!_rectTransform)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }
    
    public float MaxWidth = 1000;
    public float NormalScale = 1;
    void ILayoutController.SetLayoutHorizontal()
    {
        float width = LayoutUtility.GetPreferredWidth(RectTransform) * NormalScale;
        // Preferred width 800 and NormalScale 2 give width 1600, ratio 0.625 and scale 1.25, so
        // the drawn width is 1000.
        float scale = NormalScale * Mathf.Min(MaxWidth / width, 1);
        RectTransform.localScale = new Vector3(scale, scale, 1);
    }

    void ILayoutController.SetLayoutVertical() { }
}
