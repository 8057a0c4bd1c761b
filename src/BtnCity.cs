/*
 * Gives a world-space UI element a gaze highlight. On hover-over it shows its Image band, if one
 * exists, and grows to 1.1 times its starting scale. On hover-out it hides the band and restores
 * that scale. Awake hooks the hover events and sizes the collider, Start records the scale, and
 * OnDestroy unhooks the events.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(VRStandardAssets.Utils.VRInteractiveItem))]
[RequireComponent(typeof(BoxCollider))]
public class BtnCity : MonoBehaviour
{
    private BoxCollider boxCol;
    private RectTransform rectTran;
    private UnityEngine.UI.Image band;
    private VRStandardAssets.Utils.VRInteractiveItem m_VRInteractiveItem;
    private Vector3 scale;

    void Awake()
    {
        m_VRInteractiveItem = GetComponent<VRStandardAssets.Utils.VRInteractiveItem>();
        m_VRInteractiveItem.OnOver += OnOver;
        m_VRInteractiveItem.OnOut += OnOut;
        rectTran = GetComponent<RectTransform>();
        boxCol = GetComponent<BoxCollider>();
        // Sizing the collider to the rect's sizeDelta makes the gaze ray hit the visible area.
        // Depth becomes 0 because sizeDelta is two-dimensional.
        boxCol.size = rectTran.sizeDelta;
        band = GetComponent<UnityEngine.UI.Image>();
        if (band != null)
            band.enabled = false;
    }

    void Start()
    {
        // Start runs after Awake, so hover scales from the scale set in the editor, e.g. 1 becomes
        // 1.1. Repeated OnOver calls don't compound.
        scale = GetComponent<RectTransform>().localScale;
    }

    void OnDestroy()
    {
        m_VRInteractiveItem.OnOver -= OnOver;
        m_VRInteractiveItem.OnOut -= OnOut;
    }

    public void OnOver()
    {
        if (band != null)
            band.enabled = true;
        GetComponent<RectTransform>().localScale = scale * 1.1f;
    }

    public void OnOut()
    {
        if (band != null)
            band.enabled = false;
        GetComponent<RectTransform>().localScale = scale;
    }

    private void OnClickTheCity()
    {
    }

    private void GetCityData(string url)
    {
        WWW www = new WWW(url);
        if (www != null)
        {
            List<GameObject> cityObjects = new List<GameObject>();
        }
    }
}
