// Stand-in for the Forge3D effects' projectile behaviour: the game only switches it on and off.
using UnityEngine;

public class F3DProjectile : MonoBehaviour
{
}
