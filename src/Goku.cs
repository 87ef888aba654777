using UnityEngine;

public class Goku : BaseCharacter
{
    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        // Returns at the end, so it currently skips nothing.
        if (this.isDead) return;
    }

    public override void Die()
    {
        base.Die();
    }
}
