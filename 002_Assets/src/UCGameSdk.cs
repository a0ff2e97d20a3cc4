/*
 * Empty Unity component class that declares no members at all.
 */
using UnityEngine;

public class UCGameSdk :MonoBehaviour
{
}
