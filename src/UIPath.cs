/*
 * Holds scene paths to the two players' canvases and the resource path of the player UI.
 */
using UnityEngine;

static public class UIPath
{
    //UI目录
    public const string UIRoot = "/Main/Player1/Canvas";
    public const string UIRootPlayer1 = "/Main/Player1/Canvas";
    public const string UIRootPlayer2 = "/Main/Player2/Canvas";

    //PlayerGame UI
    public const string Player = "UI/Player/Player";
}
