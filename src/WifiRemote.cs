/*
 * Keeps a static menu name and an icon flag, shared by every instance and untouched by
 * Engine.Reset.
 */
using System;
using UnityEngine;

[Serializable]
public class WifiRemote : MonoBehaviour
{
    public static string menu = "none";
    public static bool iconShown;

    public static void ShowIcon(bool show)
    {
        iconShown = show;
    }
}
