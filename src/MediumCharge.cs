using UnityEngine;

/// <summary>
/// The glow of a medium skill being charged; it grows with the charge.
/// </summary>
public class MediumCharge : MonoBehaviour
{
    public BaseCharacter owner;
    public GameObject glow;

    public virtual void SetChargeMult(float mult, float maxMult)
    {
        this.glow.transform.localScale = Vector3.one * (mult / maxMult);
    }

    public virtual void StartCharging()
    {
        this.glow.SetActive(true);
    }

    public virtual void StopCharging()
    {
        this.glow.SetActive(false);
    }
}
