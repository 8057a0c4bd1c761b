using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Message : UIBase
{
    public Text info;
    Image image;
    Color infoColor;
    Color imageColor;
    public override void OnPostAwake()
    {
        base.OnPostAwake();
        image = GetComponent<Image>();
        infoColor = info.color;
        imageColor = image.color;
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    /// <summary>
    /// Each show starts a one-second timer that hides the message again.
    /// </summary>
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            StartCoroutine(show());
        }
    }

    IEnumerator show()
    {
        // Overlapping shows each run their own timer, so an earlier one can hide a later message
        // early.
        yield return new WaitForSeconds(1f);
		Show(false);
    }

    public void SetMessage(string msg)
    {
        info.text = msg;
    }
}
