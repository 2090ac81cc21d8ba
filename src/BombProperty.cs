/*
 * Splash radius and damage that ArrowControl applies around this target when it is destroyed.
 */
using UnityEngine;

public class BombProperty : MonoBehaviour
{    
    public float splashRange;
    public int splashDamage;    
}
