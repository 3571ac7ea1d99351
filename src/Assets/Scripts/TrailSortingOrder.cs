/*
 * Copies the configured sorting order onto the assigned TrailRenderer once, at Start, setting its
 * draw order within its sorting layer.
 */
using DG.Tweening;
using UnityEngine;

public class TrailSortingOrder : MonoBehaviour
{
    /// <summary>
    /// TrailRenderer组件
    /// </summary>
    public TrailRenderer m_TrailRenderer;

    //层级【顺序在层中】
    public int m_SortingOrder;

    private void Start()
    {
        m_TrailRenderer.sortingOrder = m_SortingOrder;
    }
}
