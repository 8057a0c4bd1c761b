/*
 * Panel with an exit button that hides it; every Show call, whether showing or hiding, also
 * activates the scene object tagged Close, which is looked up once at setup.
 */
using UnityEngine;
using VRStandardAssets.Utils;

public class AboutWe : UIBase
{
    public VRInteractiveItem BtnExitAB;
    private GameObject Close;
    public override void OnPostAwake()
    {
        base.OnPostAwake();
        BtnExitAB.OnClick += BtnExitAB_OnClick;
        Close = GameObject.FindGameObjectWithTag("Close");
    }

    private void BtnExitAB_OnClick()
    {
        Show(false);
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        Close.SetActive(true);
    }

   
}
