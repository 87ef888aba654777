/*
 * Update drives each fighter through timers and flags. The attack rest countdown returns it to
 * Idle. MoveTowards carries it toward a target and, on arrival, makes a queued attack or idles.
 * Focus refills mana up to the maximum. A medium charge raises the damage multiplier while
 * draining mana. The public Use, Dash, Zone and Medium methods start actions for outside callers.
 * Damage and Die update health and report a death to GameManager. currentMediumChargeTime is −1
 * when not charging and counts up from 0 while charging.
 */
using UnityEngine;

/// <summary>
/// A fighter. Its data comes from the Characters config by charId and its small skill from the
/// Skills config; moves run in Update and currentClipName tells what it is doing.
/// </summary>
public class BaseCharacter : MonoBehaviour
{
    public static string[] idleClipNames = new string[] { "Idle" };
    public static string[] lightHitClipNames = new string[] { "Attack" };
    public static string[] dashClipNames = new string[] { "Dash" };

    public string charId;
    public CharacterData data;
    public SkillData smallSkillData;
    public float health;
    public float mana;

    public BaseCharacter bcEnemy;
    public BoxCollider2D clickBox;
    public BoxCollider2D hitBox;
    public Animator animator;
    public MediumCharge mediumCharge;
    public UITweener rangeIndicator;
    public string currentClipName;

    public int heightLevel;
    public bool isChangingHeight;
    public bool isDead;
    public bool isUsingFocus;
    public bool isAttackQueued;
    public float currentAttackRestTime;
    public float currentMediumChargeTime = -1;
    public Vector3 targetFirePos;
    public int SelectedSkillSlot;
    public int tmpSelectedSkillSLot;
    public SkillProjectile skillMediumProjectile;

    /// <summary>
    /// Seconds after a hit before the next attack, and the heavy attack's damage factor.
    /// </summary>
    public float attackRestTime = 0.4f;
    public float heavyAttackMult = 2f;

    bool isMoving;
    Vector3 moveTarget;

    protected virtual void Awake()
    {
        // The last matching config entry wins. With no match, data stays null and reading
        // smallSkill below throws.
        for (int i = 0; i < ConfigManager.CONFIG_CHARACTERS.Count; i++)
        {
            if (ConfigManager.CONFIG_CHARACTERS[i]["id"].ToString() == this.charId)
            {
                this.data = CharacterData.FromJson(ConfigManager.CONFIG_CHARACTERS[i].ToJson());
            }
        }
        this.smallSkillData = ConfigManager.CONFIG_SmallSkillData[this.data.smallSkill];
        // Events from the attack clip on the body's BaseCharEvent reach OnAttack through this
        // subscription.
        this.animator.GetComponent<BaseCharEvent>().onAttack += this.OnAttack;
    }

    protected virtual void Start()
    {
        // Health and mana are filled in Start, once Awake has loaded data.
        this.health = this.data.health;
        this.mana = this.data.mana;
        this.PlayClip("Idle");
    }

    protected virtual void Update()
    {
        if (this.isDead)
        {
            return;
        }
        if (this.currentAttackRestTime > 0)
        {
            this.currentAttackRestTime -= Time.deltaTime;
            // Idle is played only if no move, focus or charge is in progress. For example, with
            // attackRestTime 0.4 at 60 fps, Idle comes about 24 frames after the attack.
            if (this.currentAttackRestTime <= 0 && !this.isMoving && !this.isUsingFocus && this.currentMediumChargeTime < 0)
            {
                this.PlayClip("Idle");
            }
        }
        if (this.isMoving)
        {
            // MoveTowards never overshoots, so exact equality marks arrival. For example,
            // moveSpeed 10 at 1/60 s moves about 0.167 units per frame.
            Vector3 pos = Vector3.MoveTowards(this.transform.position, this.moveTarget, this.data.moveSpeed * Time.deltaTime);
            this.transform.position = pos;
            // Only x and y are compared; z is ignored.
            if (pos.x == this.moveTarget.x && pos.y == this.moveTarget.y)
            {
                this.isMoving = false;
                this.isChangingHeight = false;
                if (this.isAttackQueued)
                {
                    this.isAttackQueued = false;
                    this.animator.SetBool("IsAttackQueued", false);
                    // The rest timer started here brings the fighter back to Idle after the queued
                    // attack.
                    this.currentAttackRestTime = this.attackRestTime;
                    this.PlayClip("Attack");
                }
                else
                {
                    this.PlayClip("Idle");
                }
            }
        }
        if (this.isUsingFocus)
        {
            // For example, focusManaPerSec 5 adds about 0.083 mana per frame at 60 fps, capped at
            // data.mana.
            this.mana = Mathf.Min(this.data.mana, this.mana + this.data.focusManaPerSec * Time.deltaTime);
        }
        if (this.currentMediumChargeTime >= 0)
        {
            this.currentMediumChargeTime += Time.deltaTime;
            // The drain per second is the skill's mana times MediumChargeManaRate, floored at 0.
            // The charge keeps growing even at zero mana.
            this.mana = Mathf.Max(0, this.mana - this.smallSkillData.mana * ConfigManager.MediumChargeManaRate * Time.deltaTime);
            this.mediumCharge.SetChargeMult(this.ChargeMult(), this.smallSkillData.maxMult);
        }
    }

    float ChargeMult()
    {
        // For example, with multPerSec 0.5 and maxMult 2: after 1 s the result is 1.5, and after 3
        // s it would be 2.5 but is capped to 2.
        return Mathf.Min(1 + this.currentMediumChargeTime * this.smallSkillData.multPerSec, this.smallSkillData.maxMult);
    }

    float EnemyDistance()
    {
        // Only the x gap counts, so height levels do not affect reach.
        return Mathf.Abs(this.transform.position.x - this.bcEnemy.transform.position.x);
    }

    void PlayClip(string clipName)
    {
        this.currentClipName = clipName;
        this.animator.Play(clipName);
    }

    void MoveTo(Vector3 target, string clipName)
    {
        this.moveTarget = target;
        this.isMoving = true;
        this.PlayClip(clipName);
    }

    /// <summary>
    /// Dashes along x; on arrival a queued attack is made, else the fighter idles.
    /// </summary>
    public void DashTo(Vector3 pos, bool isInstant)
    {
        // The dash keeps the current y and sets z to 0. An instant dash snaps into place but
        // leaves isMoving set, so the next Update sees the arrival and plays the queued attack or
        // Idle.
        this.MoveTo(new Vector3(pos.x, this.transform.position.y, 0), "Dash");
        if (isInstant)
        {
            this.transform.position = this.moveTarget;
        }
    }

    public void ToZone0(float x)
    {
        this.ToZone(0, x);
    }

    public void ToZone1(float x)
    {
        this.ToZone(1, x);
    }

    public void ToZone2(float x)
    {
        this.ToZone(2, x);
    }

    void ToZone(int level, float x)
    {
        // isChangingHeight is cleared on arrival in Update or by StopAllMovements.
        this.heightLevel = level;
        this.isChangingHeight = true;
        this.MoveTo(new Vector3(x, GameManager.zoneHeights[level], 0), "Fly");
    }

    /// <summary>
    /// The dash attack's hit, called by the attack clip's event: it lands on an enemy within
    /// reach of its hit box.
    /// </summary>
    void OnAttack(int frame)
    {
        // Reach is half the enemy's hit box width plus minCharGap. For example, a 1-wide box with
        // a gap of 0.5 reaches 1.0.
        if (this.EnemyDistance() <= this.bcEnemy.hitBox.size.x / 2 + ConfigManager.minCharGap)
        {
            this.bcEnemy.Damage(this.data.damage);
        }
    }

    public void UseHeavyAttack()
    {
        // Movement and any queued attack are cancelled. The damage lands at once and stuns the
        // enemy.
        this.StopAllMovements();
        this.currentAttackRestTime = this.attackRestTime;
        this.PlayClip("HeavyAttack");
        if (this.EnemyDistance() <= ConfigManager.minHeavyAttackRange)
        {
            this.bcEnemy.Damage(this.data.damage * this.heavyAttackMult, ConfigManager.stunTime);
        }
    }

    public void UseSkillSonicBlast()
    {
        // Without enough mana nothing happens, not even a clip.
        if (this.mana < this.smallSkillData.mana)
        {
            return;
        }
        this.mana -= this.smallSkillData.mana;
        this.currentAttackRestTime = this.attackRestTime;
        this.PlayClip("SonicBlast");
        if (this.EnemyDistance() <= ConfigManager.maxDashRange)
        {
            this.bcEnemy.Damage(this.smallSkillData.damage);
        }
    }

    public void UseSkillFocus()
    {
        // Focus has no mana cost and runs until StopUsingFocus.
        this.isUsingFocus = true;
        this.PlayClip("Focus");
    }

    public void StopUsingFocus()
    {
        this.isUsingFocus = false;
        this.PlayClip("Idle");
    }

    public void StartChargingMedium()
    {
        this.currentMediumChargeTime = 0;
        // The target is fixed when charging starts, so later enemy movement is not followed.
        this.targetFirePos = this.bcEnemy.transform.position;
        this.PlayClip("Charge");
        this.mediumCharge.StartCharging();
    }

    /// <summary>
    /// Lets the projectile go toward targetFirePos with the skill's damage times the charge.
    /// </summary>
    public void ReleaseMedium()
    {
        SkillProjectile projectile = this.skillMediumProjectile;
        // The field is cleared before firing, so a second release without a new projectile fires
        // nothing.
        this.skillMediumProjectile = null;
        if (projectile != null)
        {
            projectile.Fire(this.targetFirePos, this.smallSkillData.damage * this.ChargeMult(), this.bcEnemy, this.smallSkillData.moveSpeed);
        }
        this.mediumCharge.StopCharging();
        // Setting −1 stops Update's charge branch.
        this.currentMediumChargeTime = -1;
        this.PlayClip("Idle");
    }

    public void CreateSkillMediumProjectile()
    {
        // The prefab comes from the skill's type. The copy is placed at the charge point and held
        // until ReleaseMedium.
        GameObject go = Object.Instantiate(Resources.Load("Prefabs/Skills/" + this.smallSkillData.type) as GameObject);
        go.transform.position = this.mediumCharge.transform.position;
        this.skillMediumProjectile = go.GetComponent<SkillProjectile>();
    }

    public void StopAllMovements()
    {
        this.isMoving = false;
        this.isChangingHeight = false;
        this.isAttackQueued = false;
    }

    public void PlayRangeIndicatorClick()
    {
        this.rangeIndicator.gameObject.SetActive(true);
        this.rangeIndicator.PlayFromStart();
    }

    /// <summary>
    /// A stun keeps the fighter in its hit clip for that many seconds.
    /// </summary>
    public void Damage(float amount, float stunTime = 0)
    {
        if (this.isDead)
        {
            return;
        }
        this.health -= amount;
        // Health is clamped at 0. The isDead guard above keeps Die from running twice.
        if (this.health <= 0)
        {
            this.health = 0;
            this.Die();
        }
        else if (stunTime > 0)
        {
            this.StopAllMovements();
            // The stun reuses the attack rest timer, so Update returns the fighter to Idle when
            // the stun ends.
            this.currentAttackRestTime = stunTime;
            this.PlayClip("Hit");
        }
    }

    public virtual void Die()
    {
        this.isDead = true;
        this.StopAllMovements();
        this.PlayClip("Die");
        // GameManager.instance must already be set when a fighter dies.
        GameManager.instance.OnCharacterDie(this);
    }
}
