/*
 * Declares shared enums with no behaviour: GameState.Runtime is what PanelMain assigns to
 * MainManager, and the web-view enums carry explicit numeric values.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using AOT;

namespace drabeZa
{
    public enum GifeType
    {
        red,
        thank,
        god
    }

    public enum GameState
    {
        Stop,
        Runtime
    }
}

public enum UniWebViewOrientation
{
    Portrait = 0,
    LandScape = 1
}

public enum UniWebViewTransitionEdge
{
    None = 0,
    Top = 1,
    Left = 2,
    Bottom = 3,
    Right = 4
}
