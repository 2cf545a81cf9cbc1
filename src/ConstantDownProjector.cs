using UnityEngine;

/// <summary>
/// Keeps a projector height units above its parent, always pointing straight down whatever the
/// parent's rotation.
/// </summary>
public class ConstantDownProjector : MonoBehaviour
{
    public float height = 1f;

    void Start()
    {

    }

    void Update()
    {
        //keep the transform at a specified height above the parents y position
        transform.position = transform.parent.position + Vector3.up * height;
        //makes sure the rotation always downwards regardless of how the parent rotates 
        transform.rotation = Quaternion.Euler(90f, 0f, 0f);
    }
}
