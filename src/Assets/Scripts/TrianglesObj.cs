/*
 * Flags a Normal ball for cutting when a collider whose parent is named NormalProject(Clone) hits
 * this triangle; ProductsBall then splits it at the plate's division point.
 */
using UnityEngine;

public class TrianglesObj : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.transform.parent.name.Equals("NormalProject(Clone)"))
        {
            var nBall = other.collider.transform.parent.GetComponent<ProductsBall>();
            if (nBall.isHasTrigger)
            {
                return;
            }
            if (nBall._productsBallType == ProductsBallType.Normal)
            {
                nBall.isHasTrigger = true;
            }
        }
    }
}
