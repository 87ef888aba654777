/*
 * On each enable, restarts the attack box scale tween and shows the distortion child only when the
 * distortion setting is on. It also arms a camera shake that fires once, shakeDelay seconds later,
 * from Update.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    public GameObject effectDistortion;

    public AttackBox atkBox;

    public TweenScale twnScale_atkBox;

    /// <summary>
    /// At -1 or below no shake happens; at 0 the shake fires on the first Update.
    /// </summary>
    public float shakeDelay = -1;
    private float curShakeDelay = -1;

    public float shakePwr = 0.7f;
    public float shakeDur = 0.3f;
    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (this.curShakeDelay > 0)
        {
            this.curShakeDelay -= Time.deltaTime;
        }
        else if(this.curShakeDelay > -1)
        {
            // Resetting to -1 makes the shake fire only once per enable.
            this.curShakeDelay = -1;
            CameraFollow.instance.ShakeCamera(shakePwr, shakeDur);
        }
    }

    void OnEnable()
    {
        this.curShakeDelay = this.shakeDelay;

        if (this.effectDistortion != null)
        {
            this.effectDistortion.SetActive(ConfigManager.SETTING_Distortion);
        }

        if (this.twnScale_atkBox != null)
        {
            this.twnScale_atkBox.PlayFromStart();
        }
    }
}
