/*
 * Pairs a candidate target transform with its distance so candidate lists can be sorted nearest
 * first.
 */
using System;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

#pragma warning disable 0660


[Serializable]
public class TargetData : IComparable<TargetData>
{
    public TargetData(Transform tar, float dis)
    {
        target = tar;
        distance = dis;
    }

    public Transform target
    {
        get; set;
    }

    public float distance
    {
        get; set;
    }

    /// <summary>
    /// Orders ascending by distance; with the squared distances FindNearestWith stores, the order
    /// matches true distance.
    /// </summary>
    public int CompareTo(TargetData other)
    {
        return distance.CompareTo(other.distance);
    }
}
