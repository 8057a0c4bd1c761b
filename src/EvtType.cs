/*
 * String keys for EventCtrl registration and dispatch; each constant's value equals its name.
 */
using UnityEngine;

/// <summary>
/// 做个数据类，便于监听key 值得引用
/// </summary>
public class EvtType 
{
    public const string OnClick = "OnClick";
    public const string Input = "Input";
    public const string CloseKeyboard = "CloseKeyboard";
    public const string Backspace = "Backspace";
    public const string GetKey = "GetKey";
    public const string CurInput = "CurInput";

    public const string Login = "Login";
}
