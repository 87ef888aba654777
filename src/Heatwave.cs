/*
 * Restarts a scale tween and fades a distortion material value from startDistortion down to zero
 * each time the object is enabled or StartEffect is called.
 */
using UnityEngine;

public class Heatwave : MonoBehaviour
{
    public TweenScale twnScale;
    public float startDistortion = 40;

    private float currentDistortion;

    void Awake()
    {
        if (this.twnScale == null)
        {
            this.twnScale = this.gameObject.GetComponent<TweenScale>();
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (this.currentDistortion > 0)
        {
            // Drops 60 units per second and stops at zero, so the default 40 fades out in about
            // two thirds of a second.
            this.currentDistortion = Mathf.Max(0, this.currentDistortion - Time.deltaTime * 60);
            this.gameObject.GetComponent<Renderer>().material.SetFloat("_BumpAmt", this.currentDistortion);
        }
    }

    void OnEnable()
    {
        this.StartEffect();
    }

    public void StartEffect()
    {
        this.twnScale.ResetToBeginning();
        this.twnScale.PlayForward();
        this.currentDistortion = this.startDistortion;
    }
}
