/*
 * Attribute that carries a display name for the inspector, plus flags for save/load buttons,
 * enabled state and visibility, for a property drawer to read.
 */
using System;
using UnityEngine;

/// <summary>
/// 自定义属性绘制，继承自PropertyAttribute
/// 传入中文显示名称
/// </summary>
[AttributeUsage(AttributeTargets.All)]
public class EditorName : PropertyAttribute
{
    public bool showSaveLoadBtn;
    public string cnName = string.Empty;
    public bool enable = true;
    public bool visible = true;
    public EditorName(string name, bool showSaveLoadBtn = false)
    {
        cnName = name;
        this.showSaveLoadBtn = showSaveLoadBtn;
    }
}
