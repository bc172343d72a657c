/*
 * Drives a physics-based player. Each frame it caps upward speed and stretches the body by
 * vertical motion, and its trigger callbacks react to tagged colliders (Star, Speed, TutoCollide,
 * Block, Ruby, Spike, Stick) by switching flags, visuals, sounds and score events. Dead turns the
 * body into a tumbling trigger, fades the music and a white camera overlay, and raises game over
 * through ResetLevel 1.5 s later. A revive event then runs ResetPlayerData to restore the body and
 * fade the music back in. PauseChar, ResumeChar and the tutorial pauses share oldGravityscale and
 * oldVelocity, so every pause needs a later ResumeChar to restart motion.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq.Expressions;
using System;

public class Character : MonoBehaviour
{
    /// <summary>
    /// Set on entering a Block trigger and cleared on leaving it; while it is true, Update skips
    /// the speed cap and the stretch.
    /// </summary>
    public bool isCollided;
    public float lastVelocity;
    public SpriteRenderer sprite;
    public GameObject explosion;
    public GameObject wings;
    public bool canShrink;
    public float size = 10f;
    public bool colliding;
    public bool isDead;
    public bool collideFood;
    public bool canEat;
    /// <summary>
    /// When ticked in the Inspector, Spike contacts are ignored entirely, so neither the explosion
    /// nor Dead runs.
    /// </summary>
    [SerializeField] bool doNotDie;
    public Animator leftAnim;
    public Animator rightAnim;
    public GameObject currentCollided;
    public GameObject charDull;
    public GameObject charNormal;
    public GameObject currentStar;
    public GameObject currentSpeed;
    public GameObject trail;
    public GameObject starparticle;
    public GameObject parentCamera;
    public GameObject charBody;
    public Rigidbody2D rb2d;

    public GameObject particleDown, particleUp;

    /// <summary>
    /// Update zeroes the body's rotation while y lies in the one-unit band just below this height.
    /// </summary>
    public float foodHeight;


    public int rubyCollect;


    public bool pauseChar;

    /// <summary>
    /// Counts down only while dead, wrapping back to 0.2 once it drops below -0.1.
    /// </summary>
    float timer = 0.4f;

    /// <summary>
    /// Start and every Block entry set this to 23, so the initializer only holds before Start.
    /// </summary>
    public float maxVelocity = 11;

    /// <summary>
    /// Captured in Start; its x is reused by InitSomeData and ResetPlayerData.
    /// </summary>
    private Vector3 initPos;

    /// <summary>
    /// -1 means idle. Leaving a Block sets it to 0 and Update counts it up; after 0.7 s above y = 3
    /// it returns to -1, so each Block exit allows at most one spin roll.
    /// </summary>
    private float inAirTimer = -1;

    /// <summary>
    /// Set by RotateTo and cleared on Block exit; while it is true, Stick contact skips the tilt
    /// tween.
    /// </summary>
    private bool rotateStart;
    public Vector2 oldVelocity;
    private float oldGravityscale;

    /// <summary>
    /// Static, so it is shared by every Character instance: the first Stick hit only sets it, and
    /// later hits hide the tutorial hand and text.
    /// </summary>
    static bool firstCollideWithStick = false;
    /// <summary>
    /// Limits the tutorial Ruby pause to the first Ruby this instance touches.
    /// </summary>
    bool doneOnce;
    public bool collideWithStick;
    public bool canMove;

    /// <summary>
    /// Set on a Ruby and cleared on Block entry; it gates the random spin and the delayed mouth
    /// close.
    /// </summary>
    bool candyCollected;

    void Start()
    {
        // Overrides any Inspector value, so the cap is 23 from the first frame.
        maxVelocity = 23f;
        inAirTimer = -1;
        initPos = transform.localPosition;
        rb2d = GetComponent<Rigidbody2D>();

        // These ping-pong tweens loop for as long as they run, with Y swinging to 0.32 every 0.06
        // s and X to 0.35 every 0.04 s, which makes the first child of particleDown flicker.
        LeanTween.scaleY(particleDown.transform.GetChild(0).gameObject, 0.32f, 0.06f).setLoopPingPong();
        LeanTween.scaleX(particleDown.transform.GetChild(0).gameObject, 0.35f, 0.04f).setLoopPingPong();
    }

    void OnEnable()
    {
        // Pairing with the removal in OnDisable means a disabled character does not react to
        // revives.
        Manage.onPlayerRevive += OnPlayerRevive;
    }

    void OnDisable()
    {
        Manage.onPlayerRevive -= OnPlayerRevive;
    }

    void OnPlayerRevive()
    {
        // A revive while alive does nothing.
        if (isDead)
        {
            ResetPlayerData();
        }
    }

    /// <summary>
    /// Waits for one full spin of charBody, which is reset to zero afterwards.
    /// </summary>
    IEnumerator FullRotation()
    {
        yield return StartCoroutine(RotateBy(charBody, new Vector3(0, 0, 360), 2, true));
    }

    /// <summary>
    /// The angle advances each frame by 8 degrees plus |vy|. For example, at vy = -12 it steps by
    /// 20 and runs through 0..360 in 19 frames, so faster motion spins faster.
    /// </summary>
    IEnumerator RotateBy(GameObject go, Vector3 byAngles, float inTime, bool reset = false)
    {
        float t = 0;

        while (t <= 360)
        {
            go.transform.localEulerAngles = new Vector3(0, 0, t);
            yield return null;
            t += 8 + Mathf.Abs(rb2d.velocity.y);
        }
        if (reset)
        {
            go.transform.localEulerAngles = Vector3.zero;
        }

    }

    /// <summary>
    /// Lerps go from this character's own current rotation to the target over aTime seconds, one
    /// step per frame.
    /// </summary>
    IEnumerator RotateTo(GameObject go, Vector3 angle, float aTime, bool reset = false)
    {
        rotateStart = true;
        Quaternion fromAngle = transform.rotation;
        Quaternion toAngle = Quaternion.Euler(angle);
        for (var t = 0f; t < 1; t += Time.deltaTime / aTime)
        {
            go.transform.rotation = Quaternion.Lerp(fromAngle, toAngle, t);
            yield return null;
        }
        if (reset)
        {
            go.transform.localEulerAngles = Vector3.zero;
        }
    }


    void Update()
    {

        if (isCollided == false)
        {
            lastVelocity = rb2d.velocity.y;

            // Only upward speed is capped: at vy = 30 the velocity becomes (0, 23), and x is
            // zeroed too.
            if (lastVelocity > maxVelocity)
            {
                rb2d.velocity = new Vector2(0, maxVelocity);
            }
            // Falling scales y by gravity, not speed: a gravityScale of 1 gives 0.98 and 3 gives
            // 0.94. Rising stretches with speed, so vy = 10 gives 1.2 and the cap of 23 gives
            // 1.46.
            if (lastVelocity < 0)
            {
                float mod = 1 - rb2d.gravityScale * 0.02f;
                charBody.transform.localScale = new Vector3(charBody.transform.localScale.x, mod, charBody.transform.localScale.z);
            }
            else
            {
                float mod = 1 + lastVelocity * 0.02f;
                charBody.transform.localScale = new Vector3(charBody.transform.localScale.x, mod, charBody.transform.localScale.z);
            }

        }

        if (isDead)
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
            }
            if (timer < -0.1f)
            {
                timer = 0.2f;
            }
        }
        else
        {
            if (inAirTimer >= 0)
            {
                inAirTimer += Time.deltaTime;
            }
            if (inAirTimer > 0.7f)
            {
                if (transform.position.y > 3)
                {
                    inAirTimer = -1;
                    // Random.Range with ints excludes the upper bound, so it yields 1..3 and the
                    // spin has a one-in-three chance.
                    if (UnityEngine.Random.Range(1, 4) == 1 && !GlobalData.isInTutorial && candyCollected)
                    {
                        StartCoroutine(FullRotation());
                    }
                }
            }

            if (isDead == false && isCollided == false)
            {
                // With foodHeight 2, the rotation is reset while y lies between 1 and 2, but only
                // above -1.5.
                if (transform.position.y > foodHeight - 1f)
                {
                    if (transform.position.y < foodHeight)
                    {
                        if (transform.position.y > -1.5f)
                        {
                            charBody.transform.localEulerAngles = new Vector3(0, 0, 0);
                        }

                    }
                }
            }
        }
    }

    public void ResetCollisionFlags()
    {
    }

    /// <summary>
    /// Restores only x and z from the start position and keeps the current height.
    /// </summary>
    public void InitSomeData()
    {
        transform.localPosition = new Vector3(initPos.x, transform.localPosition.y, initPos.z);
    }

    /// <summary>
    /// Places the character at the start x and y = 6, clears every death change, freezes x and
    /// rotation, and marks the game as started.
    /// </summary>
    public void ResetPlayerData()
    {
        transform.localPosition = new Vector3(initPos.x, 6, 0f);
        isDead = false;
        leftAnim.enabled = true;
        rightAnim.enabled = true;
        charDull.SetActive(false);
        charNormal.SetActive(true);
        trail.SetActive(false);
        particleDown.SetActive(false);
        particleUp.SetActive(false);
        rb2d.drag = 0f;
        rb2d.gravityScale = 1;
        rb2d.angularVelocity = 0;
        rb2d.velocity = Vector2.zero;
        GetComponent<CircleCollider2D>().isTrigger = false;
        charBody.transform.localEulerAngles = new Vector3(0, 0, 0);
        rb2d.rotation = 0;
        rb2d.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        Manage.gameStarted = true;

        //sound
        SoundManager.Instance.bgSound1.volume = 0.0f;
        // Volume starts at 0, and 25 repeats of +0.02 raise it to 0.5 over about a quarter second.
        LeanTween.delayedCall(0.01f, () =>
        {
            SoundManager.Instance.bgSound1.volume += 0.02f;
        }).setRepeat(25);
    }

    void PlayDeadSound() { SoundManager.Instance.PlaySmashSound(); }

    public void Dead()
    {
        // Spikes call this on every contact, and the early return keeps a death from replaying.
        if (isDead == true)
        {
            return;
        }
        // The explosion is active only on the Spike path, which plays the explode sound now and
        // the smash half a second later; other deaths play the smash at once.
        if (explosion.activeSelf)
        {
            Invoke("PlayDeadSound", 0.5f);
            SoundManager.Instance.PlayExplodeSound();
        }
        else
        {
            SoundManager.Instance.PlaySmashSound();
        }
        leftAnim.enabled = false;
        rightAnim.enabled = false;
        charDull.SetActive(true);
        charNormal.SetActive(false);
        this.isDead = true;
        trail.SetActive(false);

        rb2d.drag = 1.5f;
        rb2d.gravityScale = 3;
        // Unfreezing the body and adding drag, triple gravity and a spin makes it tumble.
        // Range(1,20) gives 1..19, of which 9 values are even, so the spin is +100 with a chance
        // of 9/19.
        rb2d.constraints = RigidbodyConstraints2D.None;
        rb2d.angularVelocity = UnityEngine.Random.Range(1, 20) % 2 == 0 ? 100 : -100;
        // As a trigger, the dead body falls through solid colliders.
        GetComponent<CircleCollider2D>().isTrigger = true;
        charBody.transform.localScale = Vector3.one;

        GameObject tempRubyCollided;
        // Picks the ruby on the same side of x = 0 as the character and pulses it for 8 repeats.
        if (transform.position.x > 0)
        {
            tempRubyCollided = GameController.Instance.rubyRight.transform.GetChild(0).gameObject;
        }
        else
        {
            tempRubyCollided = GameController.Instance.rubyLeft.transform.GetChild(0).gameObject;
        }

        LeanTween.scale(tempRubyCollided, new Vector3(1.5f, 1.5f, 1f), 0.16f).setLoopPingPong().setRepeat(8);
        LeanTween.delayedCall(0.14f, () =>
        {
        }).setRepeat(6);

		//sound
        LeanTween.delayedCall(0.01f, () =>
        {
            // Mirrors the revive fade, lowering the volume by 0.5 in total.
            SoundManager.Instance.bgSound1.volume -= 0.02f;
        }).setRepeat(25);


        // set white colour of screen
        Camera.main.transform.GetChild(0).gameObject.SetActive(true);
        // Shows the main camera's first child fully white, then fades it to transparent over 0.3
        // s.
        Camera.main.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        LeanTween.color(Camera.main.transform.GetChild(0).gameObject, new Color(1, 1, 1, 0), 0.3f);
        // The delay lets the tumble, sounds and fades play before game over.
        Invoke("ResetLevel", 1.5f);
    }

    void ResetLevel()
    {
        // Clears the started flag before raising the game-over event.
        Manage.gameStarted = false;
        Manage.GameOverEvent();
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("Ruby"))
        {
            // Leaving a Ruby restores its child sprite to opaque white and drops the food
            // reference.
            col.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            collideFood = false;
            currentCollided = null;
        }
        if (col.CompareTag("Star"))
        {
            currentStar = null;
        }
        if (col.CompareTag("Speed"))
        {
            currentSpeed = null;
        }
        if (col.CompareTag("Stick"))
        {
            charBody.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        if (col.CompareTag("Block"))
        {
            // Leaving a Block starts the in-air timer that Update uses for the spin roll, and
            // unlocks the velocity cap and stretch.
            inAirTimer = 0;
            rotateStart = false;
            isCollided = false;
            charBody.transform.localEulerAngles = default(Vector3);
        }
    }

    /// <summary>
    /// Adds random jitter scaled by deltaTime × 50 each frame for duration seconds and then
    /// restores the start position; the offsets accumulate.
    /// </summary>
    public IEnumerator DoShake(GameObject obj, float shakeAmount, float duration)
    {
        var startPosition = obj.transform.localPosition;
        var t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / duration;
            obj.transform.localPosition += UnityEngine.Random.insideUnitSphere * shakeAmount * Time.deltaTime * 50;
            yield return null;
        }
        obj.transform.localPosition = startPosition;
    }

    public void PauseChar()
    {
        // Does nothing while dead or after touching a Stick; otherwise it saves gravity and
        // velocity and then zeroes both.
        if (isDead || collideWithStick) return;

        oldGravityscale = rb2d.gravityScale;
        rb2d.gravityScale = 0f;

        oldVelocity = rb2d.velocity;
        rb2d.velocity = Vector2.zero;

        pauseChar = true;
    }

    void CloseMouth()
    {
        charNormal.SetActive(true);
    }

    /// <summary>
    /// Restores whatever the latest pause saved, whether from PauseChar, TutoCollide or the first
    /// tutorial Ruby.
    /// </summary>
    public void ResumeChar()
    {
        pauseChar = false;
        rb2d.gravityScale = oldGravityscale;
        rb2d.velocity = oldVelocity;
    }

    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.CompareTag("Star"))
        {
            // Hides the star, moves the particle effect to it and raises the ruby score event.
            col.gameObject.SetActive(false);
            starparticle.SetActive(true);
            starparticle.transform.position = col.transform.position;
            SoundManager.Instance.PlayKeyCollectSound();
            Manage.RubyScoreIncreaseEvent();
        }
        if (col.CompareTag("Speed"))
        {
            currentSpeed = col.gameObject;
        }

        // Tutorial-only freeze, with the same save-and-zero as PauseChar. The hint text depends on
        // whether the marker sits above or below the character.
        if (col.CompareTag("TutoCollide") && GlobalData.isInTutorial)
        {
            oldGravityscale = rb2d.gravityScale;
            rb2d.gravityScale = 0f;

            oldVelocity = rb2d.velocity;
            rb2d.velocity = Vector2.zero;

            pauseChar = true;
            canMove = true;

            col.gameObject.SetActive(false);
            if (col.transform.position.y > transform.position.y)
            {
                ScoreManager.Instance.tutorial.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.tap_and_hold_to_slow_down));
            }
            else
            {
                ScoreManager.Instance.tutorial.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.tap_and_hold_to_fall_faster));
            }
            ScoreManager.Instance.hand.SetActive(true);
            ScoreManager.Instance.tutorial.gameObject.SetActive(true);
        }

        if (col.CompareTag("Block") && !isDead)
        {
            // While this is set, Update leaves velocity and scale alone. Mass 100 makes the body
            // hard for other bodies to push.
            isCollided = true;
		   maxVelocity = 23f;
           candyCollected = false;

            starparticle.SetActive(false);
            rb2d.mass = 100;
            explosion.SetActive(false);
            leftAnim.enabled = false;
            rightAnim.enabled = false;
            trail.SetActive(false);
            // Each hit shrinks the sprite by 0.01 on both axes until x would drop below 0.4, about
            // 60 hits from scale 1. Size loses 0.5 per hit until it reaches 12, so 14 stops after
            // 4 hits.
            if (canShrink)
            {
                Vector3 scale = sprite.transform.localScale;
                scale.x -= 0.01f;
                scale.y -= 0.01f;
                if (scale.x >= 0.4f)
                {
                    sprite.transform.localScale = scale;
                }
                else
                {
                    canShrink = false;
                }
                if (size > 12f)
                {
                    size -= 0.5f;
                }
            }

        }
        if (col.CompareTag("Ruby"))
        {
            rubyCollect++;
            charNormal.SetActive(false);
            // The mouth closes after 0.25 s only for the first Ruby since the last Block; later
            // Rubies leave it open until then.
            if(!candyCollected)
            Invoke("CloseMouth", 0.25f);
            currentCollided = col.gameObject;
            collideFood = true;

            candyCollected = true;
            // The first tutorial Ruby freezes the character like PauseChar.
            if (GlobalData.isInTutorial && !doneOnce)
            {
                doneOnce = true;
                oldGravityscale = rb2d.gravityScale;
                rb2d.gravityScale = 0f;

                oldVelocity = rb2d.velocity;
                rb2d.velocity = Vector2.zero;

                pauseChar = true;
            }

            // Runs on every Ruby, in or out of the tutorial.
            ScoreManager.Instance.tutorial.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.tap_and_hold_to_fall_faster));
            if (!GlobalData.isInTutorial)
            {
                Manage.ScoreIncreaseEvent();
            }
            SoundManager.Instance.PlayScoreSound();
        }
        if (col.CompareTag("Spike") && !doNotDie)
        {
            if (!isDead)
            {
                // The explosion is only shown for a living character, which also lets Dead pick
                // the explode sound.
                explosion.SetActive(true);
                explosion.transform.position = transform.position;
                parentCamera.GetComponent<CameraShake>().ShakeCamera(0.4f, 0.3f, 0.0015f);
            }
            Dead();
        }
        if (col.CompareTag("Stick"))
        {
            leftAnim.enabled = false;
            rightAnim.enabled = false;

            charNormal.SetActive(true);

            collideWithStick = true;
            // Tilts away from the side the character is on: -20 degrees left of x = 0 and +20 on
            // the right.
            if (transform.position.x < 0 && !rotateStart)
            {
                LeanTween.rotateLocal(charBody, new Vector3(0, 0, -20), 0.1f);
            }
            else if (!rotateStart)
            {
                LeanTween.rotateLocal(charBody, new Vector3(0, 0, 20), 0.1f);
            }


            // Skipped on the very first Stick hit of any instance, so the tutorial prompt stays up
            // until the second hit.
            if (firstCollideWithStick)
            {
                ScoreManager.Instance.hand.SetActive(false);
                ScoreManager.Instance.tutorial.gameObject.SetActive(false);
            }
            firstCollideWithStick = true;
            LeanTween.scale(charBody, new Vector3(1f, 1f, 1f), 0.5f).setEase(LeanTweenType.easeOutBack);
        }
    }
}
