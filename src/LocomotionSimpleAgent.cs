/*
 * Empty behaviour whose attributes make Unity add a NavMeshAgent and Animator.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(Animator))]

public class LocomotionSimpleAgent : MonoBehaviour
{

}
