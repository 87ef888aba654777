/*
 * Turns EasyTouch gestures into actions for the player's character targetBC against its enemy
 * bcEnemy. A touch start dashes toward the touch or changes height zone, and tapping the enemy
 * within maxDashRange dashes in to attack. Holding on the far enemy can start a medium charge that
 * release fires, while holding on one's own character starts focus that release stops. A double
 * tap on the own character casts sonic blast, and a long horizontal swipe toward the enemy makes a
 * heavy attack. Handlers are attached in OnEnable and removed on disable or destroy.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class CharController : MonoBehaviour
{
    /// <summary>
    /// When set, touch start, touch down, double tap and swipe input are ignored. Touch up still
    /// runs, so focus and a medium charge can still be ended by release.
    /// </summary>
    public bool isBlocked = false;

    public BaseCharacter targetBC;

    private Vector2 lastClickPos;

    /// <summary>
    /// Compared with the swipe's horizontal length divided by screen width, so on a 1000 pixel wide
    /// screen a swipe must cover at least 100 pixels.
    /// </summary>
    private float minSwipe = 0.1f; // 10% of screen width
    private float multiClickMaxOffset = 1f;

    /// <summary>
    /// Seconds a touch on one's own character must be held, as gesture.actionTime, before focus
    /// begins.
    /// </summary>
    protected float focusDelay = 0.1f;

    /// <summary>
    /// Largest horizontal world distance between touch and character at which a touch in another
    /// height zone changes zone; the default 99 lets nearly any touch do so.
    /// </summary>
    public static float changeHeightXoffset = 99f;

    void OnEnable()
    {
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_DoubleTap += On_DoubleTap;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
        // Skill slots become clickable together with the controller; OnDisable turns them off
        // again only while a game is running.
        GameManager.instance.cg_skillSlots.interactable =true;
    }

    void OnDisable()
    {
        UnsubscribeEvent();
        if (GameManager.instance.cg_skillSlots != null && GameManager.isGameStarted)
        {
            GameManager.instance.cg_skillSlots.interactable = false;
        }
    }

    void OnDestroy()
    {
        // Removing a handler that is not attached leaves a C# event unchanged, so unsubscribing
        // again after OnDisable is harmless.
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_DoubleTap -= On_DoubleTap;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
    }

    private void On_SwipeEnd(Gesture gesture)
    {
        if (isBlocked || !GameManager.isGameStarted) return;

        // Short swipes are ignored. Direction then decides: a rightward swipe attacks only when
        // the enemy is to the right, and a leftward one only when it is to the left.
        if (Mathf.Abs(gesture.swipeVector.x / Screen.width) < minSwipe) return;
        if (gesture.swipeVector.x > 0)
        {
            if (targetBC.transform.position.x < targetBC.bcEnemy.transform.position.x)
            {
                targetBC.UseHeavyAttack();
            }
        }
        else
        {
            if (targetBC.transform.position.x > targetBC.bcEnemy.transform.position.x)
            {
                targetBC.UseHeavyAttack();
            }
        }
    }

    private void On_DoubleTap(Gesture gesture)
    {
        if (isBlocked || !GameManager.isGameStarted) return;
        // Double taps inside the edge band on either side of the screen are ignored.
        if (this.isMouseNearEdge()) return;

        if (gesture.pickedObject == targetBC.clickBox.gameObject)
        {
            targetBC.UseSkillSonicBlast();
        }
    }

    private void On_TouchStart(Gesture gesture)
    {
        if (isBlocked || !GameManager.isGameStarted) return;

        // Tapping the enemy always plays its range indicator but dashes in to attack only within
        // maxDashRange. Farther taps are left to On_TouchDown, which may start charging.
        if (gesture.pickedObject == targetBC.bcEnemy.clickBox.gameObject)
        {
            targetBC.bcEnemy.PlayRangeIndicatorClick();
            if (Mathf.Abs(targetBC.transform.position.x - targetBC.bcEnemy.transform.position.x) <= ConfigManager.maxDashRange)
            {
                DashToClick(true);
            }
        }
        else if (gesture.pickedObject != targetBC.clickBox.gameObject)
        {
            // Any touch on neither click box dashes toward the touch point or changes height zone.
            this.DashToClick();
        }
    }

    bool isMouseNearEdge()
    {
        // True within screenWidthFingerPercent of the width from either side; with 0.05 on a 1000
        // pixel screen, that is x below 50 or above 950.
        return Input.mousePosition.x < Screen.width * ConfigManager.screenWidthFingerPercent
             || Input.mousePosition.x > Screen.width - Screen.width * ConfigManager.screenWidthFingerPercent;
    }

    private void On_TouchDown(Gesture gesture)
    {
        
        // EasyTouch raises this repeatedly while a touch is held, so every branch below must be
        // fine to run again on later frames.
        if (isBlocked || !GameManager.isGameStarted) return;

        string curState = targetBC.currentClipName;
        bool inIdle = ExtensionMethods.In(curState, BaseCharacter.idleClipNames);
        bool inAttack = ExtensionMethods.In(curState, BaseCharacter.lightHitClipNames);
        bool isDashStart = ExtensionMethods.In(curState, BaseCharacter.dashClipNames);

        Vector2 clickWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (gesture.pickedObject == targetBC.bcEnemy.clickBox.gameObject)
        {
            // While a medium charge is running, holding on the enemy only moves the aim point to
            // the touch.
            if (targetBC.currentMediumChargeTime > 0)
            {
                targetBC.targetFirePos = clickWorldPos;
            }
            else
            {
                if (inIdle || inAttack || isDashStart)
                {
                    // Charging starts only when the tentative slot equals the selected slot and
                    // the enemy is beyond maxDashRange. Closer enemies were handled as a dash
                    // attack in On_TouchStart.
                    if (targetBC.tmpSelectedSkillSLot == targetBC.SelectedSkillSlot)
                    {
                        if (Mathf.Abs(targetBC.transform.position.x - targetBC.bcEnemy.transform.position.x) > ConfigManager.maxDashRange)
                        {
                            targetBC.StopAllMovements();
                            targetBC.StartChargingMedium();
                        }
                    }
                }
            }
           
        }
        else if (gesture.actionTime >= focusDelay && !this.isMouseNearEdge() && gesture.pickedObject == targetBC.clickBox.gameObject)
        {
            // Focus starts only from an idle clip and only if not already active, after focusDelay
            // and outside the edge band.
            if (!targetBC.isUsingFocus)
            {
                if (ExtensionMethods.In(curState, BaseCharacter.idleClipNames))
                {
                    targetBC.UseSkillFocus();
                }
            }
        }
    }

    private void On_TouchUp(Gesture gesture)
    {
        // isBlocked is not checked here, so a block arriving mid-hold still lets focus or a medium
        // charge end on release.
        if (!GameManager.isGameStarted) return;

        if (gesture.pickedObject == targetBC.clickBox.gameObject)
        {
            if (targetBC.isUsingFocus)
            {
                targetBC.StopUsingFocus();
            }
        }
        else if (gesture.pickedObject == targetBC.bcEnemy.clickBox.gameObject)
        {
            // ReleaseMedium is called for any non-negative charge time, including zero.
            if (targetBC.currentMediumChargeTime >= 0)
            {
                targetBC.ReleaseMedium();
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // Only one touch is reported, so a second finger produces no extra gestures.
        Input.multiTouchEnabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Either moves the character to another height zone or dashes horizontally. With isAttack, it
    /// dashes at the enemy and stops at the near edge of the enemy's hit box.
    /// </summary>
    void DashToClick(bool isAttack = false)
    {
        string curState = targetBC.currentClipName;

        // No new dash or zone change while the clip named Attack is playing.
        if (curState == "Attack") return;

        Vector3 clickWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        float dashXOffset = Mathf.Abs(clickWorldPos.x - this.targetBC.transform.position.x);
        
        // Zones by touch height: y at or below hitZoneLevel0 is zone 0, y up to hitZoneLevel1 is
        // zone 1, and anything above is zone 2. A touch in the current zone, or farther than
        // changeHeightXoffset, falls through to a dash.
        if (clickWorldPos.y <= GameManager.hitZoneLevel0 && targetBC.heightLevel != 0 && dashXOffset <= changeHeightXoffset)
        {
            targetBC.ToZone0(clickWorldPos.x);
            GameManager.EnlargeZone0();
        }
        else if (clickWorldPos.y > GameManager.hitZoneLevel0 && clickWorldPos.y <= GameManager.hitZoneLevel1 && targetBC.heightLevel != 1 && dashXOffset <= changeHeightXoffset)
        {
            
            targetBC.ToZone1(clickWorldPos.x);
            GameManager.EnlargeZone1();
        }
        else if (clickWorldPos.y > GameManager.hitZoneLevel1 && targetBC.heightLevel != 2 && dashXOffset <= changeHeightXoffset)
        {
            
            targetBC.ToZone2(clickWorldPos.x);
            GameManager.EnlargeZone2();
        }
        else
        {
           
            // The dash keeps the current height; only x follows the touch.
            Vector3 targetDashPos = new Vector3(clickWorldPos.x, targetBC.transform.position.y, 0);
            if (isAttack)
            {
                // Attack dashes are dropped entirely while the attack rest time runs or the enemy
                // is changing height; otherwise the attack is queued on the character and its
                // animator.
                if (targetBC.currentAttackRestTime <= 0 && !targetBC.bcEnemy.isChangingHeight)
                {
                    targetBC.isAttackQueued = true;
                    targetBC.animator.SetBool("IsAttackQueued", true);
                
                    // Clamps to the enemy hit box's facing edge. For example, with the enemy at x
                    // 5 and a hit box 2 wide, a rightward dash to x 6 stops at 4.
                    if (targetBC.transform.position.x < targetDashPos.x)
                    {
                        if (targetDashPos.x > targetBC.bcEnemy.transform.position.x - targetBC.bcEnemy.hitBox.size.x / 2)
                        {
                            targetDashPos.x = targetBC.bcEnemy.transform.position.x - targetBC.bcEnemy.hitBox.size.x / 2;
                        }
                    }
                    else if (targetBC.transform.position.x > targetDashPos.x)
                    {
                        // Mirror case for a leftward dash, stopping at the enemy's x plus half the
                        // hit box width.
                        if (targetDashPos.x < targetBC.bcEnemy.transform.position.x + targetBC.bcEnemy.hitBox.size.x / 2)
                        {
                            targetDashPos.x = targetBC.bcEnemy.transform.position.x + targetBC.bcEnemy.hitBox.size.x / 2;
                        }
                    }
                }
                else
                {
                    return;
                }
            }

            targetBC.DashTo(targetDashPos, false);
        }
    }
}
