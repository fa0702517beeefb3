/*
 * Controls the player character from the first touch on screen. While a touch is held, a timer
 * grows each frame; once it passes timeForRoll, the character rolls with lighter gravity and a
 * circle collider. When the touch ends or is cancelled, the upright state returns and a jump
 * follows. Input is ignored while Game.running is false. Touching an object tagged "Obstacle"
 * plays the death effects and calls Game.End, and Stop removes the physics body.
 */
using UnityEngine;

public class Ninja : MonoBehaviour, IStoppable
{
    public float jumpSpeed;
    public float maxYVelocity;
    public float distanceFromLeftScreen;
    public float timeForRoll;

    public AudioClip scoreSound;
    public AudioClip deathSound;
    public AudioClip deathGroan;
    public AudioClip dash;

    public ParticleSystem bloodyDeath;

    private Animator animator;
    private bool leg;
    private PolygonCollider2D polygonCollider;
    private CircleCollider2D circleCollider;

    private float timeHoldingDown;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        polygonCollider = GetComponent<PolygonCollider2D>();
        circleCollider = GetComponent<CircleCollider2D>();
    }

    private void Update()
    {
        if (!Game.running)
            return;
        // Only the first touch is read; with no touch the timer simply keeps its value until a
        // touch ends.
        if (Input.touchCount > 0)
        {
            switch (Input.touches[0].phase)
            {
                case TouchPhase.Canceled:
                    EndTouch();
                    break;
                case TouchPhase.Ended:
                    EndTouch();
                    break;
                default:
                    DuringTouch();
                    break;
            }
        }
    }

    private void DuringTouch()
    {
        timeHoldingDown += Time.deltaTime;

        // With timeForRoll 0.3 at 60 fps, the roll begins on about the 19th held frame (19 ×
        // 0.0167 ≈ 0.317); the rolling state is then set again every later frame.
        if (timeHoldingDown > timeForRoll)
        {
            animator.SetBool("Rolling", true);
            rigidbody2D.gravityScale = 0.4f;
            polygonCollider.enabled = false;
            circleCollider.enabled = true;
        }
    }

    /// <summary>
    /// Every release, whether a short tap or the end of a roll, clears the hold timer, restores
    /// full gravity and the polygon collider, then jumps.
    /// </summary>
    private void EndTouch()
    {
        timeHoldingDown = 0f;
        animator.SetBool("Rolling", false);
        rigidbody2D.gravityScale = 1f;
        polygonCollider.enabled = true;
        circleCollider.enabled = false;
        Jump();
    }

    private void Jump()
    {
        // Alternating this flag on each jump makes the animator switch feet.
        leg = !leg;

        animator.SetBool("Leg", leg);
        animator.SetTrigger("Foot Toggle");

        SoundManager.PlayClip(dash, 0.2f);

        // A falling jump replaces the downward speed with jumpSpeed; a rising jump adds to it and
        // caps at maxYVelocity, e.g. jumpSpeed 5, max 8, current 4 gives 9, then 8; either way any
        // x speed is dropped.
        if (rigidbody2D.velocity.y < 0)
            rigidbody2D.velocity = Vector2.up * jumpSpeed;
        else
        {
            rigidbody2D.velocity += Vector2.up * jumpSpeed;

            if (rigidbody2D.velocity.y > maxYVelocity)
                rigidbody2D.velocity = Vector2.up * maxYVelocity;
        }
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        if (c.transform.tag == "Obstacle")
            Die();
    }

    public void Die()
    {
        // Speed 0 freezes the animation on its current frame.
        animator.speed = 0f;
        bloodyDeath.Play();

        SoundManager.PlayClip(deathSound, 1f);
        SoundManager.PlayClip(deathGroan, 0.75f);

        Game.End();
    }

    public void Stop()
    {
        Destroy(rigidbody2D);
    }
}
