/*
 * Holds only a public label reference, yuanbao, and has no behaviour of its own.
 */
using UnityEngine;

public class ZengSong : MonoBehaviour
{
    public UILabel yuanbao;   
}
