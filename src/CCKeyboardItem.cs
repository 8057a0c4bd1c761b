/*
 * Tints a keyboard key's label white while the pointer is over it, and a fixed, slightly
 * transparent purple when the pointer leaves.
 */
using UnityEngine;

public class CCKeyboardItem : MonoBehaviour,UnityEngine.EventSystems.IPointerEnterHandler,UnityEngine.EventSystems.IPointerExitHandler
{
    /// <summary>
    /// Both pointer handlers write to this label's color.
    /// </summary>
    public UnityEngine.UI.Text title;
    void Start()
    {
    }

    void Update()
    {
    }

    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        title.color = Color.white;
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        title.color = new Color(0.6f, 0.4f, 1f, 242f / 255);
    }
}
