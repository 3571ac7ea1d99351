using DG.Tweening;
using UnityEngine;

public class TrailSortingOrder : MonoBehaviour
{
    /// <summary>
    /// TrailRander组件
    /// </summary>
    public TrailRenderer m_TrailRanderer;

    //层级【顺序在层中】
    public int m_SortingOrder;

    private void Start()
    {
        m_TrailRanderer.sortingOrder = m_SortingOrder;
    }
}
