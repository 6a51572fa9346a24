/*
 * Base for attacks that act on a list of targets. Init stores the bullet setup, radius, cooldown
 * and start radius. Active then supplies the targets and a fire direction, where a positive value
 * means +x. Update fires through the subclass hooks and ends the job after each shot.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class DefenseAITargetsAttack : DefenseAIBase
{
    protected ModelBullet bulletCfg;
    protected Transform attackPivot;
    protected List<GameObject> targets;
    protected Transform target;
    protected float maxAttackRadius;

    protected float attackStartRadius;
    public int fireDirection;
    float time;
    float attackCD;

    protected abstract bool AimTarget();

    protected abstract void AttackTarget();

    protected abstract bool CheckTargetAvailable();

    public void Init(Transform pivot, ModelBullet bullet, float radius, float cd, float startRadius)
    {
        attackPivot = pivot;
        bulletCfg = bullet;
        maxAttackRadius = radius;
        attackCD = cd;
        attackStartRadius = startRadius;
    }

    public void Active(List<GameObject> targetList, int direction)
    {
        Active();

        targets = targetList;
        // An empty list leaves target unchanged from any earlier activation.
        if(targetList.Count > 0)
        {
            target = targetList[0].transform;
        }
        fireDirection = direction;
    }

    void Update()
    {
        // The && order means AimTarget runs every frame. CheckTargetAvailable runs only after
        // aiming succeeds and the cooldown has passed.
        if(AimTarget() && Time.time - time > attackCD && CheckTargetAvailable())
        {
            AttackTarget();
            time = Time.time;
            JobFinished();
        }
    }

}
