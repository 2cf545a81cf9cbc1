/*
 * Drives a fish through a child of the fish object: the parent holds the Rigidbody and the Fish
 * tag. Start plays one of three clips at random. A controllable player touching the fish stores
 * the parent. While tagged Fish, the fish is kept upright and checked for being stuck or off the
 * NavMesh.
 */
using UnityEngine;
using UnityEngine.AI;

public class Fish : MonoBehaviour
{
    public AudioClip fishBg1;
    public AudioClip fishBg2;
    public AudioClip fishBg3;

    private AudioSource audioSource;
    private Rigidbody rigidBody;
    private Vector3 lastPosition;
    private float offNavMeshTimer = -1;
    private float stuckTimer = -1;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        rigidBody = transform.parent.GetComponent<Rigidbody>();

        // Random.Range with ints excludes the upper bound, so clipNumber is 1, 2 or 3, one per clip.
        int clipNumber = Random.Range(1, 4);

        if (clipNumber == 1)
        {
            audioSource.clip = fishBg1;
        }
        else if (clipNumber == 2)
        {
            audioSource.clip = fishBg2;
        }
        else
        {
            audioSource.clip = fishBg3;
        }

        audioSource.Play();
    }

    /// <summary>
    /// Toggles this script's Update, the audio source and the first child together, to hide or show
    /// the fish.
    /// </summary>
    public void SetActive(bool value)
    {
        enabled = value;
        audioSource.enabled = value;
        transform.GetChild(0).gameObject.SetActive(value);
    }

    private void OnTriggerEnter(Collider other)
    {
        // The parent's tag is checked because the trigger stays active after pickup, and only a
        // loose fish may be stored.
        if (transform.parent.gameObject.tag == "Fish" && other.gameObject.tag == "Player")
        {
            PlayerController player = other.gameObject.GetComponent<PlayerController>();

            // A player without control, such as one sinking in the water, can't pick the fish up.
            if (player.canControl)
            {
                player.storeFish(transform.parent.gameObject);
            }          
        }
    }

    private void Update()
    {
        if (transform.parent.gameObject.tag == "Fish")
        {
            audioSource.volume = AudioManager.Instance.bgVolume;

            // Pitch is zeroed and roll is pinned at -90 each frame, so the fish only turns around
            // the vertical axis.
            transform.parent.localEulerAngles = new Vector3(0, transform.parent.localEulerAngles.y, -90f);

            if (TelriNex.Utility.MathUtility.isEqual(transform.position, lastPosition))
            {
                // -1 marks an idle timer, so the stuck timer starts from zero on the first frame
                // without movement.
                if (stuckTimer == -1)
                {
                    stuckTimer = 0;
                }

                stuckTimer += Time.deltaTime;

                // At 60 fps the timer passes one second after about 61 frames without movement,
                // and then it resets.
                if (stuckTimer > 1f)
                {
                    stuckTimer = -1;

                    if (!NavMeshUtility.IsOnNavMesh(transform.position))
                    {
                        // The random impulse has horizontal parts of up to 10 each, with y zeroed
                        // by the scale, plus a fixed upward 10.
                        rigidBody.AddForce(Vector3.Scale(Random.insideUnitSphere, new Vector3(1f, 0f, 1f)) * 10f + Vector3.up * 10f, ForceMode.Impulse);
                    }                 
                }
            }
            else
            {
                stuckTimer = -1;
            }

            lastPosition = transform.position;

            NavMeshHit hit;
            // A NavMesh point within 2 units in any area, given by the -1 mask, counts as on the
            // NavMesh and clears the timer.
            if (NavMesh.SamplePosition(transform.position, out hit, 2f, -1))
            {
                offNavMeshTimer = -1;
            }
            else
            {
                if (offNavMeshTimer == -1)
                {
                    offNavMeshTimer = 0;
                }
            }

            if (offNavMeshTimer >= 0)
            {
                offNavMeshTimer += Time.deltaTime;
            }

            // After more than 4 seconds off the NavMesh, the fish is removed and GenerateFish(-1)
            // is called.
            if (offNavMeshTimer > 4)
            {
                offNavMeshTimer = -1;

                Destroy(transform.parent.gameObject);
                GameController.instance.GenerateFish(-1);
            }          
        }
    }
}
