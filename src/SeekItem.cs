/*
 * Acts as one segment of the 2D player's seek bar. Clicking seeks to the fraction index/num of the
 * video. Hovering moves the SelectTime label over this segment and fills it from
 * VideoControl.GetSeekTime.
 */
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.UI;
using Torrodex;

public class SeekItem : MonoBehaviour
{
    VRInteractiveItem m_VRInteractiveItem;

    public int index;
    public int num;

    void Awake()
    {
        m_VRInteractiveItem = GetComponent<VRInteractiveItem>();
        m_VRInteractiveItem.OnClick += OnClick;
        m_VRInteractiveItem.OnOver += OnOver;
        m_VRInteractiveItem.OnOut += OnOut;
    }

    private void OnDestroy()
    {
        m_VRInteractiveItem.OnClick -= OnClick;
        m_VRInteractiveItem.OnOver -= OnOver;
        m_VRInteractiveItem.OnOut -= OnOut;
    }

    void OnClick()
    {
        // The float cast avoids integer division: index 25 of num 100 seeks to 0.25, not 0.
        VideoControl.Instance.SetSeek((float)index / num);
    }

    private void OnOver()
    {
        VideoControl.Instance.PlayerCtrl_2DView.SelectTime.gameObject.SetActive(true);
        Vector3 pos = VideoControl.Instance.PlayerCtrl_2DView.SelectTime.transform.localPosition;
        // The label moves 7.8 units per segment, starting from -386.1001; index 10 puts it at
        // -308.1001.
        pos.x = -386.1001f + index * 7.8f;
        VideoControl.Instance.PlayerCtrl_2DView.SelectTime.transform.localPosition = pos;
        VideoControl.Instance.PlayerCtrl_2DView.SelectTime.text = VideoControl.Instance.GetSeekTime(index, num);
    }

    private void OnOut()
    {
    }
}
