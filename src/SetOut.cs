/*
 * Shows an exit confirmation dialog: Cancel only hides it, and Confirm starts
 * HTTPManager.ExitAccount with the current u_id as text.
 */
using Torrodex;
using UnityEngine;
using VRStandardAssets.Utils;

public class SetOut : UIBase
{    
    public VRInteractiveItem BtnExitSure;
    public VRInteractiveItem BtnExitCancel;

    public override void OnPostAwake()
    {
        base.OnPostAwake();
        BtnExitSure.OnClick += BtnExitSure_OnClick;
        BtnExitCancel.OnClick += BtnExitCancel_OnClick;

    }

    private void BtnExitCancel_OnClick()
    {
        Show(false);
    }

    private void BtnExitSure_OnClick()
    {
        // StartCoroutine ties the request to this component, so deactivating the dialog's
        // GameObject stops it.
        StartCoroutine(HTTPManager.ExitAccount(HTTPManager.u_id.ToString()));
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
    }

 
}
