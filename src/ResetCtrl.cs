/*
 * Keeps a recenter button turned to the user's head yaw and shows it only when the head has turned
 * far from the world UI. Each frame, Update copies the head's local Y rotation onto this object.
 * When that yaw differs from the stored UI yaw by more than 35 degrees and less than 325 degrees,
 * the button appears. Clicking it turns the world UI and the main scene to the current yaw and
 * makes that yaw the new reference. In full-view VR or live video the button is hidden and
 * tracking is skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;

public class ResetCtrl : ObjectBase
{
    public VRInteractiveItem ResetBtn;
    public Text info;
    public Transform head;

    [SerializeField]
    private Transform worldUI;

    /// <summary>
    /// The yaw, in degrees, that the UI was last aligned to; it starts from the world UI's yaw at
    /// awake.
    /// </summary>
    float uiAngles_Y;

    public Transform mainScene;

    private Vector3 eulerAngles = Vector3.zero;

    public override void OnPostAwake()
    {
        base.OnPostAwake();
        ResetBtn.OnClick += OnClickResetBtn;

        ResetBtn.OnOver += OnOver;
        ResetBtn.OnOut += OnOut;

        info.gameObject.SetActive(false);

        uiAngles_Y = worldUI.localEulerAngles.y;
    }

    public override void Dispose()
    {
        base.Dispose();
        ResetBtn.OnClick -= OnClickResetBtn;

        ResetBtn.OnOver -= OnOver;
        ResetBtn.OnOut -= OnOut;
    }

    private void Update()
    {
        if(MainUI.Instance.GetUIStage()== MainUI.UIStage.VideoUI)
        {
            if(VideoControl.Instance.GetPlayerStyle()== VideoControl.PlayerStyle.VRFullView || VideoControl.Instance.GetPlayerStyle() == VideoControl.PlayerStyle.VRLive)
            {
                if (ResetBtn.gameObject.activeSelf)
                {
                    ResetBtn.gameObject.SetActive(false);
                }
                return;
            }
        }
        if (head != null)
        {
            eulerAngles.y = head.localEulerAngles.y;
            transform.localEulerAngles = eulerAngles;

            // The two bounds handle wrap-around, because localEulerAngles.y lies in 0–360.
            // Comparing 10 with 350 gives 340, above 325, so it counts as only 20 degrees and the
            // button stays hidden; 10 against 60 gives 50 and shows it.
            if (Mathf.Abs(eulerAngles.y - uiAngles_Y) > 35 && Mathf.Abs(eulerAngles.y - uiAngles_Y) < 325)
            {
                if (!ResetBtn.gameObject.activeSelf)
                {
                    ResetBtn.gameObject.SetActive(true);
                }
            }
            else
            {
                if (ResetBtn.gameObject.activeSelf)
                {
                    ResetBtn.gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnClickResetBtn()
    {
        // Only the yaw changes, since x and z in eulerAngles stay at zero.
        uiAngles_Y = eulerAngles.y;
        worldUI.localEulerAngles = eulerAngles;
        mainScene.localEulerAngles = eulerAngles;
    }

    private void OnOver()
    {
        info.gameObject.SetActive(true);
    }

    private void OnOut()
    {
        info.gameObject.SetActive(false);
    }
}
