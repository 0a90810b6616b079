/*
 * Holds one public string, myAction, which starts empty.
 */
using System;
using UnityEngine;

[Serializable]
public class Boarder : MonoBehaviour
{
    public string myAction = string.Empty;
}
