/*
 * Gives a world-space UI element a gaze hover effect. When VRInteractiveItem reports over, the
 * element grows by 10% and shows its own Image; on out, it returns to the stored scale and hides
 * the Image. Handlers are attached in Awake and removed in OnDestroy, and the click, double-click,
 * up and down handlers do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using Torrodex;

[RequireComponent(typeof(VRInteractiveItem))]
[RequireComponent(typeof(BoxCollider))]
public class VRButton : MonoBehaviour
{
    private VRInteractiveItem m_VRInteractiveItem;
    /// <summary>
    /// Optional Image used as a highlight, hidden in Awake and toggled on hover; the null checks
    /// allow elements without one.
    /// </summary>
    private Image band;

    //用于切换大小
    private Vector3 scale;

    private void Awake()
    {
        m_VRInteractiveItem = GetComponent<VRInteractiveItem>();
        m_VRInteractiveItem.OnOver += OnOver;
        m_VRInteractiveItem.OnOut += OnOut;
        m_VRInteractiveItem.OnClick += OnClick;
        m_VRInteractiveItem.OnDoubleClick += OnDoubleClick;
        m_VRInteractiveItem.OnUp += OnUp;
        m_VRInteractiveItem.OnDown += OnDown;
        band = GetComponent<Image>();
        if (band != null)
        {
            band.enabled = false;
        }
    }


    private void Start()
    {
        // The base scale is read once, so OnOver always multiplies from it and repeated hovers
        // stay at 1.1 instead of growing.
        scale = GetComponent<RectTransform>().localScale;
    }

    private void OnDestroy()
    {
        m_VRInteractiveItem.OnOver -= OnOver;
        m_VRInteractiveItem.OnOut -= OnOut;
        m_VRInteractiveItem.OnClick -= OnClick;
        m_VRInteractiveItem.OnDoubleClick -= OnDoubleClick;
        m_VRInteractiveItem.OnUp -= OnUp;
        m_VRInteractiveItem.OnDown -= OnDown;
    }

    public void OnOver()
    {
        if (band != null)
        {
            band.enabled = true;
        }
        GetComponent<RectTransform>().localScale = scale * 1.1f;
    }

    public void OnOut()
    {
        if (band != null)
        {
            band.enabled = false;
        }
        GetComponent<RectTransform>().localScale = scale;
    }

    public void OnClick()
    {
        
    }


    public void OnDoubleClick()
    {
        
    }



    public void OnUp()
    {
        
    }


    public void OnDown()
    {
        
    }

    public void SetSize()
    {

    }
}
