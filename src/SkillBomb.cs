/*
 * A SkillProjectile that also holds a reference to a core ParticleSystem.
 */
using UnityEngine;

public class SkillBomb : SkillProjectile
{
    public ParticleSystem core;
}
