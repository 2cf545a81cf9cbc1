/*
 * Empty behaviour: Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using MovementEffects;

public class NewBieGuideLevel1_ArriveTrigger : MonoBehaviour
{


    void Start()
    {

    }

    void Update()
    {

    }
}
