/*
 * Component with an empty Start, so attaching it adds no runtime behaviour.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class HideEnemyObj : MonoBehaviour
{
    void Start()
    {

    }
}
