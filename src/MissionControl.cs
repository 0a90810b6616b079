/*
 * Holds a pickup name and three scores, gold, silver and bronze.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionControl : MonoBehaviour
{
    public string pickupName;
    public int goldScore;
    public int silverScore;
    public int bronzeScore;
}
