/*
 * Drives one gamepad player: stick movement, a button-sequence attack that dashes at enemies
 * inside a vision radius, knockback on damage, and score, life and multiplier bookkeeping reported
 * through events. Each frame Update rebuilds the in-range enemy list, then, only while IDLE, moves
 * and reads presses, and in every state ticks the invulnerability and combo timers. An attack
 * buffers presses briefly, asks each in-range Enemy whether they match, and runs DashEnemy toward
 * the closest candidate; that coroutine ends early when DashEnd sets its flag, and Attack applies
 * the hit, neither being called within this class. The events are raised without a null check, so
 * subscribers must be attached before they fire.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;

public class PlayerController : MonoBehaviour
{

    public enum PlayerState
    {
        IDLE,
        DASHING,
        KNOCKED
    }

    /// <summary>
    /// Only IDLE lets Update move and read attacks; DashEnemy and KnockBackPlayer set the other two
    /// states and restore IDLE.
    /// </summary>
    private PlayerState playerState = PlayerState.IDLE;

    public delegate void OnUIIntDelegate(int value);
    public delegate void OnUIFloatDelegate(float value);

    public event OnUIIntDelegate OnScoreEvent;
    public event OnUIIntDelegate OnLifeEvent;
    public event OnUIIntDelegate OnComboEvent;
    public event OnUIFloatDelegate OnComboTimeEvent;

    /// <summary>
    /// Seconds a combo survives without a kill while the multiplier is above 1; PlayerUI divides by
    /// it to fill its timer bar.
    /// </summary>
    public const float COMBO_TIMER_INITIAL = 10;


    /// <summary>
    /// Slot in Instances and the gamepad read for movement and buttons, so it must be 0 to 3.
    /// </summary>
    [SerializeField] private int playerId = 0;

    private CharacterController controller;
    private Rigidbody playerBody;
    [SerializeField] private float speed = 6.0f;
    [SerializeField] private float dashSpeed = 20f;
    [SerializeField] private float gravity = 20.0f;
    private Vector3 velocity = Vector3.zero;


    [SerializeField] private int startLife = 3;
    [SerializeField] private float visionRange = 0;
    private SphereCollider visionTrigger;
    /// <summary>
    /// Enemies found by the overlap query; enemyInRange is the subset within visionRange on the
    /// ground plane that has been told the player is near.
    /// </summary>
    private List<Enemy> enemyInTrigger = new List<Enemy>();
    private List<Enemy> enemyInRange = new List<Enemy>();
    private float visionRangeSquared;
    /// <summary>
    /// Seconds during which HurtPlayer ignores non-bypassing hits; each landed hit sets it to 3.
    /// </summary>
    private float invulnerabilityTimer;

    public int life = 0;
    private int score = 0;
    /// <summary>
    /// Score factor: doubled, up to 16, every tenth kill of a spree and halved when the combo timer
    /// expires.
    /// </summary>
    private int multiplier = 0;
    private float comboTimer = 0;
    private int killSpree;

    private Enemy target;
    private bool dashEnd;

    /// <summary>
    /// Buffer window so presses landing within 0.05 s of each other are gathered into pressedInput
    /// before the sequence is checked.
    /// </summary>
    private float timeBeforeInput = 0f;
    private List<InputHelper.InputName> pressedInput = new List<InputHelper.InputName>();

    private Animator animator;
    public static PlayerController[] Instances { get; private set; } = null;

    private void Awake()
    {
        // The first controller to wake creates the shared four-slot array; later ones fill only
        // their own slot, and a repeated playerId overwrites the earlier entry.
        if (Instances == null)
        {
            Instances = new PlayerController[4];
        }

        Instances[playerId] = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        controller = GetComponent<CharacterController>();
        visionTrigger = GetComponent<SphereCollider>();
        animator = GetComponentInChildren<Animator>();
        // Squared once so UpdateVisibility can compare squared distances; changing visionRange
        // later needs this recomputed.
        visionRangeSquared = visionRange * visionRange;
        // One unit wider than the vision radius so OverlapSphere also returns enemies near the
        // edge before the centre-distance check filters them.
        visionTrigger.radius = visionRange + 1f;
        life = startLife;
        comboTimer = COMBO_TIMER_INITIAL;
        multiplier = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Until EndGame is ready nothing else runs: no movement, vision, attack or combat timers.
        if (!EndGame.Ready)
        {
            animator.SetFloat("Speed", 0f);
            return;
        }

        UpdateVisibility();

        if (playerState == PlayerState.IDLE)
        {
            UpdateMovement();
            UpdateAttack();
        }
        else
        {
            animator.SetFloat("Speed", 0f);
        }

        // Runs in every state, so combo and invulnerability keep ticking during dashes and
        // knockback.
        UpdateCombatSystem();
    }

    /// <summary>
    /// RefreshVision has just emptied enemyInRange, so every enemy within radius is re-added and
    /// told true each frame; the else branch handles the ones beyond it.
    /// </summary>
    private void UpdateVisibility()
    {
        RefreshVision();

        foreach (Enemy enemy in enemyInTrigger)
        {
            // Height is ignored: an enemy 3 units away across and 4 up, with visionRange 4, gives
            // 9 <= 16 and counts as in range.
            Vector2 playerPos = new Vector2(transform.position.x, transform.position.z);
            Vector2 enemyPos = new Vector2(enemy.transform.position.x, enemy.transform.position.z);
            float dist = (enemyPos - playerPos).sqrMagnitude;
            if (dist <= visionRangeSquared && !(enemyInRange.Contains(enemy)))
            {
                enemyInRange.Add(enemy);
                enemy.OnPlayerInRangeChange(true);

            }
            else if (dist > visionRangeSquared)
            {
                enemyInRange.Remove(enemy);
                enemy.OnPlayerInRangeChange(false);
            }
        }
    }

    private void UpdateMovement()
    {
        // Stick input sets horizontal velocity only when grounded; in the air the last horizontal
        // velocity is kept while gravity keeps adding downward speed.
        if (controller.isGrounded && playerState == PlayerState.IDLE)
        {
            // Each player walks with the left stick of its own pad.
            GamePadThumbSticks.StickValue stick = GamePad.GetState((PlayerIndex)playerId).ThumbSticks.Left;
            // Stick Y drives world X and stick X drives negative world Z, which fixes how the
            // stick maps onto this scene's axes.
            velocity = new Vector3(stick.Y, 0.0f, -stick.X);
            velocity = velocity * speed;
        }
        velocity.y -= gravity * Time.deltaTime;
        controller.Move(velocity * Time.deltaTime);
        Vector3 dir = new Vector3(velocity.x, 0, velocity.z);
        animator.SetFloat("Speed", dir.magnitude);

        // The heading changes only while moving, so releasing the stick leaves the player facing
        // its last direction.
        if (dir.sqrMagnitude != 0)
        {
            this.transform.forward = dir;
        }
    }

    private void UpdateAttack()
    {
        // A new press resets the window to 0.05 s and any release zeroes it, so a sequence is
        // checked 0.05 s after the last press or on the first release.
        timeBeforeInput -= Time.deltaTime;

        bool newInput = false;
        for (int i = 0; i < 4; i++)
        {
            InputHelper.InputState state = InputHelper.GetButtonState(playerId, (InputHelper.InputName)i);

            if (state == InputHelper.InputState.PRESSED)
            {
                newInput = true;
                // Buttons pressed in the same frame are appended in A, B, X, Y order, the loop
                // order.
                pressedInput.Add((InputHelper.InputName)i);
            }

            if (state == InputHelper.InputState.RELEASED)
            {
                timeBeforeInput = 0;
            }

        }

        if (newInput)
        {
            timeBeforeInput = 0.05f;
        }

        // Example: A then B 0.03 s apart collects [A, B]; 0.05 s after B, or once either is let
        // go, the list is checked.
        if (timeBeforeInput <= 0 && pressedInput.Count > 0)
        {   
            List<Enemy> matchingEnemies = new List<Enemy>();
            int failCount = 0;

            foreach (Enemy enemy in enemyInRange)
            {
                Enemy.AttackCheck res = enemy.CanAttack(pressedInput);

                if (res == Enemy.AttackCheck.SUCCESS)
                {
                    matchingEnemies.Add(enemy);
                }
                else if (res == Enemy.AttackCheck.FAILED)
                {
                    failCount += 1;
                }
                
            }

            // Do not trigger attack
            if (matchingEnemies.Count == 0)
            {
                // With no match the presses are dropped if nobody is in range or no enemy reported
                // FAILED; results other than SUCCESS and FAILED count as neither.
                if (enemyInRange.Count == 0)
                {
                    pressedInput.Clear();
                    return;
                }
                else if (enemyInRange.Count > 0 && failCount == 0)
                {
                    pressedInput.Clear();
                    return;
                }
               
            }

            bool failedKill = false;
            // When no enemy matched but at least one reported FAILED, the player still dashes,
            // toward the nearest in-range enemy, and is hurt on arrival.
            if (matchingEnemies.Count == 0 && enemyInRange.Count > 0 && failCount > 0)
            {
                failedKill = true;
            }

            float minDist = float.MaxValue;
            Enemy closestEnemy = null;
            // On a failed kill every in-range enemy is a candidate, not only those that reported
            // FAILED.
            List<Enemy> candidates = failedKill ? enemyInRange : matchingEnemies;

            foreach (Enemy enemy in candidates)
            {
                Vector2 playerPos = new Vector2(transform.position.x, transform.position.z);
                Vector2 enemyPos = new Vector2(enemy.transform.position.x, enemy.transform.position.z);

                float dist = (enemyPos - playerPos).sqrMagnitude;

                if (dist < minDist)
                {
                    closestEnemy = enemy;
                    minDist = dist;
                }
            }

            // Cleared before the dash so the next sequence starts empty; UpdateAttack is not
            // called again until the dash restores IDLE.
            pressedInput.Clear();
            StartCoroutine(DashEnemy(closestEnemy, failedKill));
        }

    }

    private void UpdateCombatSystem()
    {
        if (invulnerabilityTimer > 0)
        {
            invulnerabilityTimer -= Time.deltaTime;
        }

        // On expiry the timer resets to 10 s and the multiplier halves, e.g. 8 becomes 4, so each
        // further 10 s without a kill halves it again until it reaches 1.
        if (multiplier > 1)
        {
            comboTimer -= Time.deltaTime;
            if (comboTimer < 0)
            {
                comboTimer = COMBO_TIMER_INITIAL;
                killSpree = 0;
                DecreaseMultiplier();
            }

            OnComboTimeEvent(comboTimer);
        }
    }

    /// <summary>
    /// Tells every in-range enemy the player has left and empties both lists, so none still treats
    /// the player as near once knockback starts.
    /// </summary>
    private void ClearRange()
    {
        foreach (Enemy enemy in enemyInRange)
        {
            enemy.OnPlayerInRangeChange(false);
        }

        enemyInRange.Clear();
        enemyInTrigger.Clear();
    }

    /// <summary>
    /// Rebuilds enemyInTrigger from a physics overlap at the trigger's centre, after telling each
    /// previously in-range enemy false, so those enemies get false here and true again in
    /// UpdateVisibility every frame.
    /// </summary>
    private void RefreshVision()
    {
        foreach (Enemy enemy in enemyInRange)
        {
            enemy.OnPlayerInRangeChange(false);
        }

        enemyInTrigger.Clear();
        enemyInRange.Clear();

        Vector3 trigPos = visionTrigger.transform.position + visionTrigger.center;
        float radius = visionTrigger.radius;

        Collider[] colliders = Physics.OverlapSphere(trigPos, radius);

        foreach (Collider col in colliders)
        {
            if (col.CompareTag("Enemy"))
            {
                Enemy enemy = col.GetComponent<Enemy>();
                // The Enemy component is read without a null check, so every Enemy-tagged collider
                // must carry one; disabled enemies are left out.
                if (enemy.enabled)
                    enemyInTrigger.Add(enemy);
            }
        }
    }

    /// <summary>
    /// Loops once per frame until DashEnd sets the flag, a failed dash reaches 1.5 units, or the
    /// timer reaches 10, which at three times deltaTime per frame takes about 3.3 seconds.
    /// </summary>
    public IEnumerator DashEnemy(Enemy enemy, bool failed)
    {
        target = enemy;
        dashEnd = false;
        playerState = PlayerState.DASHING;
        animator.SetTrigger("Dash");

        Vector3 originalPosition = transform.position;
        Vector3 dir = enemy.transform.position - transform.position;
        dir.y = 0;
        dir = dir.normalized;
        // Aims one unit short of the enemy along the ground direction so the player stops beside
        // it; this goal is fixed at the start even if the enemy moves.
        Vector3 targetPosition = enemy.transform.position - dir;

        Debug.DrawRay(targetPosition, Vector3.up);
        bool hit = false;
        float timer = 0;

        while (timer < 10)
        {
            timer += Time.deltaTime * 3f;
            if (enemy != null)
                dir = enemy.transform.position - transform.position;
            dir.y = 0;
            // Speed is dashSpeed plus up to 3 from the eased term, which reaches its full value
            // once timer hits 1, about a third of a second in.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, (dashSpeed + Easing.Exponential.Out(Mathf.Clamp01(timer)) * 3) * Time.deltaTime);
            transform.forward = dir.normalized;

            float dist = dir.magnitude;
            // Within 3.5 units a successful dash plays the strike animation and slash sound; hit
            // keeps it from repeating on later frames.
            if (dist < 3.5f && !failed && !hit) // Trigger attack animation
            {
                hit = true;
                animator.SetTrigger("DashEnd");
                GetComponent<AudioSelector>().Play("slash");
            }

            // A failed dash never strikes; at 1.5 units the player is hurt with invulnerability
            // bypassed, and the coroutine leaves without restoring IDLE because KnockBackPlayer
            // now controls the state.
            if (dist < 1.5f && failed)
            {

                animator.Play("PlayerIdle");
                HurtPlayer(target, true);
                yield break;
            }

            if (dashEnd)
                break;
            

            yield return null;
        }

        // If the loop ended before reaching 3.5 units, the strike still plays so the animation is
        // not skipped.
        if (!hit && !failed)
        {
            animator.SetTrigger("DashEnd");
            GetComponent<AudioSelector>().Play("slash");
        }

        playerState = PlayerState.IDLE;
    }

    /// <summary>
    /// Hits the current dash target; on a kill the enemy leaves both lists, score rises by its
    /// Score times the multiplier, e.g. 50 at x4 adds 200, the combo timer refills, and the tenth,
    /// twentieth and later kills of a spree double the multiplier.
    /// </summary>
    public void Attack()
    {
        Debug.Log("Attack");
        bool killed = target.Attack(this);

        VibrationHandler.Vibrate(0.05f, 4f, 4f);

        if (killed)
        {
            enemyInTrigger.Remove(target);
            enemyInRange.Remove(target);

            score += target.Score * multiplier;
            OnScoreEvent(score);

            killSpree++;
            comboTimer = COMBO_TIMER_INITIAL;

            if (killSpree % 10 == 0)
            {
                IncreaseMultiplier();
            }
        }


    }

    public void DashEnd()
    {
        dashEnd = true;
    }

    /// <summary>
    /// Replaces the CharacterController with a temporary Rigidbody so a velocity change of 20
    /// throws the player away from the enemy on the ground plane, then waits one second.
    /// </summary>
    public IEnumerator KnockBackPlayer(Enemy enemy)
    {
        VibrationHandler.Vibrate(0.5f, 10f, 10f);
        playerState = PlayerState.KNOCKED;
        controller.enabled = false;
        playerBody = gameObject.AddComponent<Rigidbody>();
        ClearRange();

        Vector3 dir = transform.position - enemy.transform.position;
        dir.y = 0;
        dir = dir.normalized;
        playerBody.velocity = Vector3.zero;
        playerBody.AddForce(dir * 20f, ForceMode.VelocityChange);

        GetComponent<AudioSelector>().Play("impact");

        float timer = 0;
        while (timer < 1)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        // With no life left the player stays KNOCKED with the Rigidbody attached, since HurtPlayer
        // has already called GameOver.
        if (life > 0)
        {
            playerBody.velocity = Vector3.zero;
            controller.enabled = true;
            Destroy(playerBody);
            playerBody = null;
            playerState = PlayerState.IDLE;

            // Turns back toward where the hit came from, lifts 1.2 units, and rebuilds vision at
            // the new spot.
            transform.forward = -dir;
            Vector3 pos = transform.position;
            pos.y += 1.2f;
            transform.position = pos;


            RefreshVision();
        }

    }

    /// <summary>
    /// The condition reduces to: land the hit when bypassing, or when invulnerability has run out
    /// and the player is IDLE; hits during a dash or knockback are ignored otherwise. Returns
    /// whether the hit landed.
    /// </summary>
    public bool HurtPlayer(Enemy enemy, bool byPassInvunerability = false)
    {


        if ((invulnerabilityTimer <= 0 && !byPassInvunerability) || byPassInvunerability)
        {
            if (playerState == PlayerState.IDLE || byPassInvunerability)
            {
                invulnerabilityTimer = 3;
                // The coroutine runs only its setup before its first yield; its life check comes a
                // second later, after life has been lowered here.
                StartCoroutine(KnockBackPlayer(enemy));
                life -= 1;
                OnLifeEvent(life);

                ResetMultiplier();
                killSpree = 0;

                if (life <= 0)
                {
                    EndGame.Instance.GameOver(true);
                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// From 1 this gives 2, 4, 8, 16, and further calls stay at 16.
    /// </summary>
    public void IncreaseMultiplier()
    {
        multiplier *= 2;

        if (multiplier > 16)
            multiplier = 16;

        OnComboEvent(multiplier);
    }

    /// <summary>
    /// Integer halving: 16, 8, 4, 2, 1, then it stays at 1.
    /// </summary>
    public void DecreaseMultiplier()
    {
        multiplier /= 2;

        if (multiplier < 1)
            multiplier = 1;

        OnComboEvent(multiplier);

    }

    public void ResetMultiplier()
    {
        multiplier = 1;

        OnComboEvent(multiplier);
    }

    public void AddLife()
    {
        // Caps life at 3 whatever startLife is.
        if (life < 3)
        {
            life += 1;
            OnLifeEvent(life);
        }
    }
}
