/*
 * Either jump only plays the jump sound.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public void JumpX1()
    {
        SoundManager.instance.jumpSFX();
    }

    public void JumpX2()
    {
        SoundManager.instance.jumpSFX();
    }
}
