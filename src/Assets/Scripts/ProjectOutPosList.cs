/*
 * Holds inspector-set arrays of output transforms and animators; it has no logic.
 */
using UnityEngine;

public class ProjectOutPosList : MonoBehaviour
{
    public Transform[] OutPutPos;
    public Animator[] outSpriteAnimator;
}
