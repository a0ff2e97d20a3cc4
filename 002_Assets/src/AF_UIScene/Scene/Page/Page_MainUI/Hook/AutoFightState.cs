/*
 * Holds three integer codes for auto-fight modes: none, hooking and fighting.
 */
using UnityEngine;

public class AutoFightState
{
    public const int AUTO_NONE = 0;
    public const int AUTO_HOOKING = 1;
    public const int AUTO_FIGHTING = 2;
}
