using UnityEngine;

public class StickToBone : MonoBehaviour
{
    public Transform target;

    private Vector3 offset;

    void Awake()
    {   this.offset = this.transform.position - this.target.position;
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void LateUpdate()
    {
        // Runs in LateUpdate so it follows the target after animation has moved it this frame,
        // keeping the offset taken in Awake.
        this.transform.position = this.target.position + this.offset;
        this.transform.rotation = this.target.rotation;
    }
}
