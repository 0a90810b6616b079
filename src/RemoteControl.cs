/*
 * Holds one status string, "none" until something changes it.
 */
using System;
using UnityEngine;

[Serializable]
public class RemoteControl : MonoBehaviour
{
    public string status = "none";
}
