/*
 * Update does nothing until Fire stores the target, damage and speed. After that, each frame moves
 * the object one step toward targetPos and checks the new position against the target's hitBox.
 * The flight ends on the first hit or on arrival.
 */
using UnityEngine;

/// <summary>
/// A fired skill: it flies to its target point and explodes there or on the enemy's hit box,
/// which it damages.
/// </summary>
public class SkillProjectile : MonoBehaviour
{
    public GameObject explosion;

    BaseCharacter target;
    Vector3 targetPos;
    float damage;
    float moveSpeed;
    bool isFlying;

    public virtual void SetMult(float mult, float maxMult)
    {
        this.transform.localScale = Vector3.one * mult;
    }

    public void Fire(Vector3 targetPos, float damage, BaseCharacter target, float moveSpeed)
    {
        this.targetPos = targetPos;
        this.damage = damage;
        this.target = target;
        this.moveSpeed = moveSpeed;
        this.isFlying = true;
    }

    void Update()
    {
        if (!this.isFlying)
        {
            return;
        }
        Vector3 pos = Vector3.MoveTowards(this.transform.position, this.targetPos, this.moveSpeed * Time.deltaTime);
        this.transform.position = pos;
        bool isHit = this.target.hitBox.OverlapPoint(pos);
        // Exact equality works here because MoveTowards returns targetPos itself once the
        // remaining distance is within one step. For example, with 0.3 left, a speed of 10 and a
        // deltaTime of 0.05, the step of 0.5 lands exactly on the target.
        if (isHit || pos.x == this.targetPos.x && pos.y == this.targetPos.y)
        {
            this.isFlying = false;
            if (isHit)
            {
                this.target.Damage(this.damage);
            }
            this.explosion.SetActive(true);
            Object.Destroy(this.gameObject, 2f);
        }
    }
}
