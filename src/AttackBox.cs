/*
 * An empty component that marks an explosion's attack box.
 */
using UnityEngine;

public class AttackBox : MonoBehaviour
{
}
