using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 登陆文字;
/// </summary>
public class LoginText : UIBase
{
    public Text value;

    public override void OnPostAwake()
    {
        base.OnPostAwake();
        // Starts blank so empty slots show nothing until digits are typed.
        value.text = string.Empty;
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
