using System.Globalization;
using UnityEngine;

/// <summary>
/// Relays animation events to whoever subscribed; each relay does nothing while its delegate is
/// unassigned.
/// </summary>
public class BaseCharEvent : MonoBehaviour
{
    public delegate void EventBlockEnd();
    public delegate void EventKnockdownStart();
    public delegate void EventKnockdownEnd();
    public delegate void EventOnFire(int index = -1);
    public delegate void EventOnFinishKameFire();
    public delegate void EventOnFinish1Throw();
    public delegate void EventOnAttack(int frame);

    public EventBlockEnd onBlockEnd;
    public EventKnockdownStart onKnockdownStart;
    public EventKnockdownEnd onKnockdownEnd;
    public EventOnFire onFire;
    public EventOnFinishKameFire onFinishKameFire;
    public EventOnFinish1Throw onFinish1Throw;
    public EventOnAttack onAttack;

    private Vector3 parentOriPos;

    private void Awake()
    {
        // Needs a parent transform; SetPos offsets from this position rather than accumulating.
        this.parentOriPos = this.transform.parent.localPosition;
    }

    public void OnBlockEnd()
    {
        if (onBlockEnd != null) onBlockEnd();
    }

    public void OnKnockdownStart()
    {
        if (onKnockdownStart != null) onKnockdownStart();
    }
    public void OnKnockdownEnd()
    {
        if (onKnockdownEnd != null) onKnockdownEnd();
    }

    public void OnFire(int index = -1)
    {
        if (onFire != null) onFire(index);
    }

    public void OnFinishKameFire()
    {
        if (onFinishKameFire != null) onFinishKameFire();
    }
    public void OnFinish1Throw()
    {
        if (onFinish1Throw != null) onFinish1Throw();
    }

    public void OnAttack(int frame)
    {
        if (onAttack != null) onAttack(frame);
    }

    /// <summary>
    /// Expects at least three comma-separated numbers, with a dot as the decimal point in any locale;
    /// the third moves x with its sign flipped, the second moves y, and the first is ignored.
    /// "0,2,1" shifts the parent by (-1, 2).
    /// </summary>
    public void SetPos(string pos)
    {
        string[] parts = pos.Split(',');
        this.transform.parent.localPosition = this.parentOriPos + new Vector3(-float.Parse(parts[2], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
