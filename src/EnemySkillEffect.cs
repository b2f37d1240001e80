/*
 * Flies an enemy skill projectile to a target and applies the skill on arrival. Without Curved,
 * Update steers in a straight line; with Curved, two DOTween moves are started in Seek. A straight
 * flight speeds up each frame by Acceleration and ends when one step covers the remaining
 * distance. A curved flight ends in the Y tween's OnComplete. HitTarget passes the skill to a
 * TowerView, or clears an obstacle for one skill type, then spawns the impact effect and despawns
 * the object.
 */
using UnityEngine;
using MTD.Business;
using MTD.Views;
using MTD.Managers;
using Melsatra;
using DG.Tweening;

public class EnemySkillEffect : MonoBehaviour {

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

    public EnemySkill EnemySkill { get; set; }
    public GameObject impactEffect;

    public float travelSpeed = 100f;
    public float Acceleration;
    public bool Curved;
    public bool NoRotation;

    private Transform _target;
    private Vector3 _targetPosition;
    private float _currentAcceleration;

    public void Seek(Transform target, EnemySkill enemySkill)
    {
        // The acceleration restarts at zero on every Seek call.
        _currentAcceleration = 0f;

        _target = target;

        EnemySkill = enemySkill;

        if(Curved && _target != null)
        {
            _targetPosition = _target.position;

            // Duration rises with both distance and travelSpeed: 250 units at travelSpeed 100
            // gives 250*100/500 = 50 seconds.
            float duration = (_targetPosition - this.transform.position).magnitude*travelSpeed/500;
            // X and Y use opposite quad easings, chosen by whether the target is below, which
            // bends the path into an arc.
            transform.DOMoveX(_targetPosition.x, duration)
                               .SetEase(_targetPosition.y<transform.position.y ? Ease.OutQuad : Ease.InQuad);
                            
            transform.DOMoveY(_targetPosition.y, duration)
                    .SetEase(_targetPosition.y < transform.position.y ? Ease.InQuad : Ease.OutQuad)
                    .OnComplete(()=>HitTarget());
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (_target != null && !Curved)
        {
            _targetPosition = _target.position;
        }

        Vector3 dir = _targetPosition - transform.position;

        if (!Curved)
        {
            float distanceThisFrame = travelSpeed * Time.deltaTime;
            // The step is scaled by (1 + accumulated acceleration), and the increment is added
            // after use. With Acceleration 0.1, successive frames move 1.0x, 1.1x and 1.2x the
            // base step.
            distanceThisFrame *= (1 + _currentAcceleration);
            _currentAcceleration += Acceleration;

            if (dir.magnitude <= distanceThisFrame)
            {
                HitTarget();
                return;
            }

            transform.Translate(dir.normalized * distanceThisFrame, Space.World);
        }

        // Rotation runs for curved flights too, turning the sprite toward the target position.
        if(!NoRotation)
        {
            float dirZ = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg; //arctan => 180/pi*[arctan()]
            transform.rotation = Quaternion.AngleAxis(dirZ, Vector3.forward);
        }

        
    }

    public void HitTarget()
    {
        if(this._target != null)
        {
            HitTower(_target);
        }

        // The impact effect gets the first child renderer's sorting order, so it draws on the
        // projectile's layer.
        int sortingOrder = GetComponentInChildren<Renderer>().sortingOrder;

        EffectManager.SpawnEffect(impactEffect, _targetPosition, sortingOrder);

        EffectManager.Despawn(gameObject, 0);
    }

    public void HitTower(Transform target)
    {
        TowerView tower = target.GetComponent<TowerView>();
        if (tower != null)
        {
            tower.TakeEnemySkill(EnemySkill);
        }
        else if (EnemySkill.EnemySkillType == "DestroysVerticalRock")
        {
            ObstacleView obstacle = target.GetComponent<ObstacleView>();

            if(obstacle != null)
            {
                // Deals the obstacle's full current Health as damage.
                obstacle.TakeDamage(obstacle.UserObstacle.Health);
            }
        }
    }
}
