/*
 * Makes one bar in a row of volume bars: gazing at it enlarges it, and clicking it sets the video
 * volume through VideoControl and recolours the row. During Awake each bar collects every other
 * VolumSeek found in the scene, so bars that do not exist at that point are left out.
 */
using System.Collections.Generic;

using UnityEngine;

using VRStandardAssets.Utils;
using UnityEngine.UI;

public class VolumSeek : MonoBehaviour {

    public int index;
    public int num;
    public Color upColor;
    public Color downColor;
    Image image;
    List<VolumSeek> seeks = new List<VolumSeek>();

    private VRInteractiveItem m_VRInteractiveItem;
    Vector3 scale;
    // Use this for initialization
    void Awake () {
        scale = transform.localScale;
        image = GetComponent<Image>();
        image.color = downColor;
        m_VRInteractiveItem = GetComponent<VRInteractiveItem>();
        m_VRInteractiveItem.OnClick += OnClick;
        m_VRInteractiveItem.OnOver += OnOver;
        m_VRInteractiveItem.OnOut += OnOut;
        // Sizes the collider to the rect, so the gaze raycast can hit the whole image.
        GetComponent<BoxCollider>().size = GetComponent<RectTransform>().sizeDelta;
        VolumSeek[] volumSeek = FindObjectsOfType<VolumSeek>();
        foreach (var item in volumSeek) {
            if (item != this) {
                seeks.Add(item);
            }
        }
    }

    void OnDestroy()
    {
        m_VRInteractiveItem.OnClick -= OnClick;
        m_VRInteractiveItem.OnOver -= OnOver;
        m_VRInteractiveItem.OnOut -= OnOut;
    }

    /// <summary>
    /// Bars with a higher index turn upColor, while this bar and lower ones turn downColor. For
    /// example, clicking bar 5 fills bars 1–5 and clears bar 6 and above.
    /// </summary>
    void OnClick()
    {
        VideoControl.Instance.SetVolume(index, num);
        image.color = downColor;

        foreach (var item in seeks) {
            if (item.index > index)
            {
                item.SelectOut();
            }
            else {
                item.SelectIn();
            }
        }
    }

    /// <summary>
    /// Enlarges the bar by 10%; OnOut restores the scale stored in Awake.
    /// </summary>
    void OnOver() {
        GetComponent<RectTransform>().transform.localScale = scale * 1.1f;
    }

    void OnOut() {
        GetComponent<RectTransform>().transform.localScale = scale;
    }

    public void SelectIn()
    {
        image.color = downColor;
    }

    public void SelectOut()
    {
        image.color = upColor;
    }
}
