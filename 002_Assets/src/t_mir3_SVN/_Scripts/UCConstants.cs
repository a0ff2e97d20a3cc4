/*
 * Plain C# class with no members.
 */
using UnityEngine;

public class UCConstants{
}
