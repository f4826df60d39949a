/*
 * Rotates its object endlessly about local z, adding 60 degrees each 1.5 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class WheelRota : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
      transform.DOLocalRotate( new Vector3(0, 0, 60), 1.5f, RotateMode.Fast).SetLoops(-1,LoopType.Incremental);
    }

  
}
