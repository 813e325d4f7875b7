/*
 * Holds the inspector settings that SnapBar reads: the scroll axis, two optional step buttons, the
 * design resolution the margin is scaled against, the fixed per-frame speed of end and snap moves,
 * and the per-frame slowdown of flings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SnapUI
{
    /// <summary> 橫／直向滾動方式 </summary>
    public Scroll_Kind scrollKind;

    /// <summary> 上一個按鈕 </summary>
    public Button btnOlder;
    /// <summary> 下一個按鈕 </summary>
    public Button btnPrev;

    /// <summary> 設計定位(標準屏幕位置y座標) </summary>
    public Vector2 originScreen = new Vector2 { x = 1080, y = 1920 };
    /// <summary> 滾動時間速率 </summary>
    public float speedRate = 10;
    /// <summary> 球員清單的DragValue </summary>
    public float lerpValue = 0.25f;

    /// <summary> 滾動方式的列舉(橫向/縱向) </summary>
    public enum Scroll_Kind { Horizontal, Vertical }
}
