/*
 * Runs the chase-and-attack logic in FixedUpdate for a 3D enemy moved by a CharacterController.
 * The base OnUpdate is emptied so the 2D path does not also run. The enemy compares its real
 * distance with Config.AttackRange and walks toward the target when out of range. It also passes
 * its grounded state and speed to the Animator. Death runs the base handling, including XP and
 * KilledEvent, and then destroys the object.
 */
using UnityEngine;

public class EnemyController3D : BaseEnemy
{
    protected CharacterController _cc;
    protected Animator _animator;

    protected override void OnStart()
    {
        base.OnStart();

        if (_cc == null)
        {
            _cc = GetComponent<CharacterController>();
        }

        if (_animator == null)
        {
            _animator = GetComponent<Animator>();
        }
    }

    protected override void OnUpdate()
    {


    }

    protected override void OnFixedUpdate()
    {
        if (!_isDead && !_isWaiting && _target != null)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed physics step, so the timer
            // advances by that step on each tick.
            _attackTimer += Time.deltaTime;

            float distance = Vector3.Distance(transform.position, _target.transform.position);

            // Are we within range?
            if (distance <= Config.AttackRange)
            {
                // Time to attack?
                if (_attackTimer >= Config.AttackRate)
                    Attack();
            }
            else
            {
                Move();
            }

            // Attempt to manage orientation based on grounding.
            if (_animator != null && _cc != null)
            {
                float speed = _cc.velocity.magnitude;

                // Are we on the ground? Trigger whether the jump state is active.
                if (_cc.isGrounded)
                {
                    _animator.SetBool("OnGround", true);
                }
                else
                {
                    _animator.SetBool("OnGround", false);
                }

                // Speeds under 0.75 are reported as zero, so small drift reads as standing still.
                if (speed < 0.75f)
                    speed = 0;

                _animator.SetFloat("Forward", speed);
            }
        }
    }

    protected override void Move()
    {
        // Get the target direction.
        Vector3 direction = (_target.transform.position - transform.position);
        // Subtracting 9.8 from y before normalizing adds a downward pull. For a target 3 units
        // ahead on level ground, (0, -9.8, 3) normalizes to about (0, -0.96, 0.29).
        direction.y -= 9.8f;

        // Move the character controller towards the target.
        _cc.Move(direction.normalized * Config.MovementSpeed * Time.deltaTime);

        transform.LookAt(_target.transform);
        // Keeps only yaw so the enemy stays upright after LookAt.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    protected override void OnKilledBy(ICharacter attacker)
    {
        base.OnKilledBy(attacker);

        _isDead = true;
        Debug.Log(gameObject.name + " event: OnKilledBy");

        // This comes after base.OnKilledBy, so the XP award and KilledEvent are handled first.
        Destroy(this.gameObject);
    }
}
