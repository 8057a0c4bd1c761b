/*
 * Makes sibling VR elements behave like radio buttons. Clicking one returns every other toggle
 * under the same parent to the start colour with its highlight hidden, then gives the clicked one
 * the selected colour and highlight. Groups are built in OnPostAwake by linking toggles in both
 * directions. Each toggle's NoSelected event, subscribed to its own NotSelected, is how the others
 * reset it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using Torrodex;
using System.Collections.Generic;

/// <summary>
/// 选择器
/// </summary>

[RequireComponent(typeof(VRInteractiveItem))]
[RequireComponent(typeof(BoxCollider))]
public class VRToggle : UIBase
{
    private VRInteractiveItem m_VRInteractiveItem;
    public Text Title;
    public Image bg;
    private Image band;
    /// <summary>
    /// Each toggle's OnPostAwake overwrites this, so it holds whichever toggle woke last.
    /// </summary>
    public static VRToggle instance;
    public List<VRToggle> toggles = new List<VRToggle>();
    //用于切换大小
    private Vector3 scale;

    [SerializeField]
    private Color startColor;
    [SerializeField]
    private Color selectedColor;

    public event Action NoSelected;

    public override void OnPostAwake()
    {
        base.OnPostAwake();
        instance = this;
        m_VRInteractiveItem = GetComponent<VRInteractiveItem>();
        m_VRInteractiveItem.OnOver += OnOver;
        m_VRInteractiveItem.OnOut += OnOut;
        m_VRInteractiveItem.OnClick += OnClick;
        m_VRInteractiveItem.OnDoubleClick += OnDoubleClick;
        m_VRInteractiveItem.OnUp += OnUp;
        m_VRInteractiveItem.OnDown += OnDown;
        NoSelected += NotSelected;
        band = GetComponent<Image>();
        band.enabled = false;

        bg.color = startColor;
        // The collider is sized from the rect so gaze hits match the visible area.
        GetComponent<BoxCollider>().size = GetComponent<RectTransform>().sizeDelta;
        scale = GetComponent<RectTransform>().localScale;

        // Collects the sibling toggles at wake time, and joins their lists, so a group woken one by
        // one still acts as one.
        VRToggle[] tgs = FindObjectsOfType<VRToggle>();
        foreach (var item in tgs)
        {
            // If A wakes first, it adds B and adds itself to B's list; when B wakes, A is already
            // there and the Contains check skips it.
            if (item != this && item.transform.parent == transform.parent && !toggles.Contains(item))
            {
                toggles.Add(item);
                item.toggles.Add(this);
            }
        }
    }



    public override void Dispose()
    {
        base.Dispose();
        m_VRInteractiveItem.OnOver -= OnOver;
        m_VRInteractiveItem.OnOut -= OnOut;
        m_VRInteractiveItem.OnClick -= OnClick;
        m_VRInteractiveItem.OnDoubleClick -= OnDoubleClick;
        m_VRInteractiveItem.OnUp -= OnUp;
        m_VRInteractiveItem.OnDown -= OnDown;
        NoSelected -= NotSelected;
    }

    public void OnOver()
    {

        GetComponent<RectTransform>().localScale = scale * 1.1f;
    }

    public void OnOut()
    {

        GetComponent<RectTransform>().localScale = scale;
    }

    /// <summary>
    /// Others are reset before this one is coloured, so within the group only this toggle shows the
    /// selected look.
    /// </summary>
    public void OnClick()
    {
        foreach (var item in toggles)
        {
            item.NoSelected();
        }
        bg.color = selectedColor;
        band.enabled = true;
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

    public void NotSelected()
    {
        bg.color = startColor;
        band.enabled = false;
    }

    /// <summary>
    /// Runs the same reset as OnClick's loop but leaves this toggle's own look unchanged.
    /// </summary>
    public void DeselectOthers()
    {
        foreach (var item in toggles)
        {
            item.NoSelected();
        }
    }
}
