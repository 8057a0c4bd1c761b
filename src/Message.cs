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
    /// Each show stops the earlier timer and starts a one-second timer that hides the message again.
    /// </summary>
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            StopAllCoroutines();
            StartCoroutine(show());
        }
    }

    IEnumerator show()
    {
        yield return new WaitForSeconds(1f);
		Show(false);
    }

    public void SetMessage(string msg)
    {
        info.text = msg;
    }
}
