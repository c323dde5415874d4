/*
 * Shared colours for titles, separator lines and body text. The brown text colour is parsed from a
 * hex string.
 */
using UnityEngine;

public static class UIConfig
{
    public static UnityEngine.Color titleTextColor = new UnityEngine.Color(0.95f, 0.95f, 0.95f, 1f);
    public static UnityEngine.Color titleBreakLineColor = new UnityEngine.Color(0.8f, 0.8f, 0.8f, 1f);
    public static UnityEngine.Color contentTextColor = new UnityEngine.Color(0.85f, 0.85f, 0.85f, 1f);
    public static UnityEngine.Color contentTextColor_Brown = Common.HexToColor("#836644");
}
