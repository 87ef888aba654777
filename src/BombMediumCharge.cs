/*
 * A medium charge for bomb skills that drives the owner's medium projectile. Starting a charge
 * creates the projectile, shows it and plays its core particles. Charge multipliers are passed to
 * the projectile, and stopping hides it. The base MediumCharge behaviour also runs only when
 * useBase is set.
 */
using UnityEngine;

public class BombMediumCharge : MediumCharge
{
    /// <summary>
    /// When false, SetChargeMult, StartCharging and StopCharging only touch the projectile and skip
    /// the MediumCharge behaviour entirely.
    /// </summary>
    public bool useBase = false;

    public override void SetChargeMult(float mult, float maxMult)
    {
        if (this.owner.skillMediumProjectile != null)
        {
            this.owner.skillMediumProjectile.SetMult(mult, maxMult);
        }
        if (this.useBase)
        {
            base.SetChargeMult(mult, maxMult);
        }
    }

    public override void StartCharging()
    {
        
        this.owner.CreateSkillMediumProjectile();

        if (this.owner.skillMediumProjectile != null)
        {
            this.owner.skillMediumProjectile.gameObject.SetActive(true);
            // Needs a SkillBomb component on the projectile.
            ParticleSystem core = this.owner.skillMediumProjectile.GetComponent<SkillBomb>().core;
            if (core != null)
            {
                core.Play(true);
            }
        }

        if (this.useBase)
        {
            base.StartCharging();
        }
    }

    public override void StopCharging()
    {
        if (this.owner.skillMediumProjectile != null)
        {
            this.owner.skillMediumProjectile.gameObject.SetActive(false);
        }
        if (this.useBase)
        {
            base.StopCharging();
        }
    }
}
