/*
 * Lists the status bar theme names and pairs a name with background and text colors in a
 * serializable struct.
 */
using System;
using UnityEngine;

[Serializable]
public enum StatusBarName
{
    Normal,
    Light,
    Dark,
	Violet,
	Green,
	Rankr
}

[Serializable]
public struct StatusBarTheme
{
    public StatusBarName Name;
    public Color BackgroundColor;
    public Color TextColor;
}
