/*
 * Moves an enemy projectile toward its target each frame, damages an obstacle on arrival, spawns
 * an impact effect and despawns itself. Seek must be called first to set the target and the attack
 * value. Update then follows the target until one frame's step covers the rest of the way, and
 * calls HitTarget, which calls Damage. Both managers are resolved through SC the first time they
 * are used.
 */
using UnityEngine;
using MTD.Business;
using MTD.Views;
using MTD.Managers;
using Melsatra;

public class EnemyAttack : MonoBehaviour {

    private EffectManager _EffectManager;
    private UpdateManager _UpdateManager;

    public EffectManager EffectManager
    {
        get
        {
            if (_EffectManager == null)
            {
                _EffectManager = SC.Resolve<EffectManager>();
            }

            return _EffectManager;
        }
    }

    public UpdateManager UpdateManager
    {
        get
        {
            if (_UpdateManager == null)
            {
                _UpdateManager = SC.Resolve<UpdateManager>();
            }

            return _UpdateManager;
        }
    }

    public Vector3 FirePointOffset;

    private int _attack;

    public GameObject impactEffect;

    public float speed = 400f;

    private Transform _target;
    /// <summary>
    /// The last known target position, so the projectile still finishes its flight if the target is
    /// gone.
    /// </summary>
    private Vector3 _targetPosition;

    public void Seek(Transform target, int attack)
    {
        this._target = target;
        this._attack = attack;
    }

    // Update is called once per frame
    public void Update()
    {
        if(_target != null)
        {
            _targetPosition = _target.position;
        }

        Vector3 dir = _targetPosition - transform.position;
        float distanceThisFrame = speed * Time.deltaTime;

        // Arrival test. At speed 400 and a 0.02 s frame the step is 8 units, so a remaining
        // distance of 8 or less counts as a hit instead of overshooting.
        if (dir.magnitude <= distanceThisFrame)
        {
            HitTarget();
            return;
        }

        transform.Translate(dir.normalized * distanceThisFrame, Space.World);
    }

    public void HitTarget()
    {
        if(this._target != null)
        {
            Damage(_target);
        }

        if (impactEffect)
        {
            EffectManager.SpawnEffect(impactEffect, _targetPosition);
        }

        EffectManager.Despawn(gameObject, 0);
    }

    public void Damage(Transform obstacle)
    {
        ObstacleView ov = obstacle.GetComponent<ObstacleView>();
        if (ov != null)
        {
            ov.TakeDamage(_attack);
        }
    }
}
