/*
 * A chasing enemy that the player defeats by entering a combo of inputs. Each frame it measures
 * the horizontal distance to the first PlayerController, keeps that player as its target while in
 * range and for five seconds after, and during the physics step walks toward it. The combo is
 * taken from the inspector or generated at Start, shown as gamepad sprites and checked by
 * CanAttack; Attack then spends one life and either rolls a new combo or knocks the enemy down.
 * Contact with the player hurts them, either at once or after a hold set by timeBeforeHit.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Enemy : MonoBehaviour
{
    [SerializeField]
    private float visionRange;

    /// <summary>
    /// Compared against a squared distance, which avoids a square root each frame.
    /// </summary>
    private float visionRangeSquared;

    [SerializeField]
    [Range(1, 4)]
    public int inputAmount = 1;

    [SerializeField]
    private bool adjacentInputs = true;

    [SerializeField]
    private InputHelper.InputName[] inputRequired;

    [SerializeField]
    private int lifeAmount = 1;

    [SerializeField]
    public float walkSpeed = 2f;

    [SerializeField]
    private Renderer colorLayer;

    [SerializeField]
    private GameObject comboPanel;

    [SerializeField]
    private TextMeshProUGUI comboText;

    [SerializeField]
    private int score = 100;

    public int Score => score;

    protected Rigidbody enemyBody;
    protected Animator animator;

    protected PlayerController targetPlayer;
    private float targetTimer;

    [SerializeField]
    private float timeBeforeHit;
    private float attackCooldown = 0f;

    [SerializeField]
    private bool stayGrounded = true;
    private bool dead = false;

    private bool lastVisibility = false;

    /// <summary>
    /// Indexed by combo length minus one, which matches the 1 to 4 range of inputAmount.
    /// </summary>
    private static Color[] emissionColors = new Color[]
    {
        new Color(1.188679f, 1.188679f, 1.188679f),
        new Color(0.5663103f, 1.58698f, 0f),
        new Color(2.118743f, 1.389454f, 0f),
        new Color(2.118743f, 0f, 0.3423759f),
    };

    private void Start()
    {
        animator = GetComponentInChildren<Animator>();
        enemyBody = GetComponent<Rigidbody>();

        visionRangeSquared = visionRange * visionRange;

        // A combo set in the inspector is kept as it is; only an empty one is generated.
        if (inputRequired == null || inputRequired.Length == 0)
        {
            GenerateRandomInputs(inputAmount);
        }
        else
        {
            UpdateComboUI();
        }
    }

    protected virtual void Update()
    {
        var targetPlayer = PlayerController.Instances[0];

        var targetPosition = new Vector2(targetPlayer.transform.position.x, targetPlayer.transform.position.z);
        var currentPosition = new Vector2(transform.position.x, transform.position.z);

        // Distance in the XZ plane, squared: with visionRange 5 the limit is 25, so an offset of
        // (3, 4) gives exactly 25 and is not in range.
        var distance = (currentPosition - targetPosition).sqrMagnitude;

        if (distance < visionRangeSquared)
        {
            // A growl may play, with chance 0.2, only when a target is newly acquired.
            if (this.targetPlayer == null && Random.value < 0.2f) GetComponent<AudioSelector>().Play("monster");
            this.targetPlayer = targetPlayer;
            // The target is kept for five seconds after leaving range before being dropped.
            targetTimer = 5f;
        }
        else
        {
            targetTimer -= Time.deltaTime;

            if(targetTimer <= 0)
            {
                this.targetPlayer = null;
            }
        }
    }

    private void FixedUpdate()
    {
        // A walkSpeed of zero leaves the body's velocity untouched, so stationary enemies are not
        // driven.
        if(walkSpeed != 0f) FollowTarget();
    }

    protected virtual void FollowTarget()
    {
        if (targetPlayer != null)
        {
            var direction = (targetPlayer.transform.position - transform.position).normalized;

            var targetVelocity = direction * this.walkSpeed;
            // Only horizontal motion is driven, and vertical velocity is kept for gravity; because
            // the direction is normalized in 3D, a height difference lowers the horizontal speed.
            targetVelocity.y = enemyBody.velocity.y;

            enemyBody.velocity = targetVelocity;
            var fixedVelocity = enemyBody.velocity;
            fixedVelocity.y = 0f;

            transform.forward = fixedVelocity;

            animator.SetFloat("Speed", fixedVelocity.magnitude);
        }
        else
        {
            enemyBody.velocity = Vector3.zero;
            animator.SetFloat("Speed", 0f);
        }
    }


    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1f, 0f, 0f, 0.75f);
        Gizmos.DrawWireSphere(transform.position, visionRange);
    }

    private void GenerateRandomInputs(int amount)
    {
        // Random.Range with int bounds excludes length, so each draw is an index below the number
        // of enum names.
        var length = System.Enum.GetNames(typeof(InputHelper.InputName)).Length;
        // The previous combo is kept so the reroll can be made to differ from it.
        var before = inputRequired != null ? (InputHelper.InputName[])inputRequired.Clone() : null;
        var valid = false;

        do
        {
            inputRequired = new InputHelper.InputName[amount];
            valid = false;
            if(colorLayer != null)
            {
                colorLayer.material.SetColor("_EmissionColor", emissionColors[amount - 1]);
            }

            for (int i = 0; i < amount; i++)
            {
                if(amount == 1)
                {
                    inputRequired[i] = (InputHelper.InputName)Random.Range(0, length);
                }
                else if(amount == 2 && adjacentInputs)
                {
                    if(i == 0)
                    {
                        inputRequired[i] = (InputHelper.InputName)Random.Range(0, length);
                    }
                    else if(i == 1)
                    {
                        // For two adjacent inputs, the second is one of the two neighbours that
                        // InputHelper returns for the first.
                        inputRequired[i] = InputHelper.GetAdjacentsInput(inputRequired[i - 1])[Random.Range(0, 2)];
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        inputRequired[i] = (InputHelper.InputName)Random.Range(0, length);
                    }
                    else
                    {
                        // Longer combos, and pairs without adjacency, redraw until the value
                        // differs from every earlier input, so all inputs in the combo are
                        // distinct.
                        var isValid = false;
                        var n = InputHelper.InputName.A;
                        while (!isValid)
                        {
                            isValid = true;
                            n = (InputHelper.InputName)Random.Range(0, length);
                            for(int j = 0; j < i; j++)
                            {
                                if(inputRequired[j] == n)
                                {
                                    isValid = false;
                                    break;
                                }
                            }
                        }

                        inputRequired[i] = n;
                    }
                }
            }

            // A combo counts as new if any position differs: with before [A, B], a draw of [A, B]
            // repeats the loop, while [B, A] ends it. With no previous combo, or a shorter one,
            // any draw is accepted.
            if (before == null || before.Length < amount)
            {
                valid = true;
            }
            else
            {
                for(int i = 0; i < amount; i++)
                {
                    if(inputRequired[i] != before[i])
                    {
                        valid = true;
                        break;
                    }
                }
            }
        }
        while (!valid);

        UpdateComboUI();
    }

    private void UpdateComboUI()
    {
        comboText.text = string.Empty;
        foreach(var input in inputRequired)
        {
            comboText.text += "<sprite name=\"gamepad_" + InputHelper.GetInputName(input) + "_xb\"> ";
        }
        // Drops the trailing space after the last sprite tag.
        comboText.text = comboText.text.Substring(0, comboText.text.Length - 1);
    }

    public void OnPlayerInRangeChange(bool inRange)
    {
        comboPanel.SetActive(inRange);
        lastVisibility = inRange;
    }

    public enum AttackCheck
    {
        NONE,
        FAILED,
        SUCCESS
    }

    public AttackCheck CanAttack(List<InputHelper.InputName> input)
    {
        // More inputs than required fails, while fewer returns NONE because the player is still
        // entering the combo.
        if(input.Count > inputRequired.Length)
        {
            return AttackCheck.FAILED;
        }

        if(input.Count < inputRequired.Length)
        {
            return AttackCheck.NONE;
        }

        for(int i = 0; i < input.Count; i++)
        {
            // Each required input only has to appear somewhere in the input, so order is not
            // checked: required [A, B] accepts [B, A].
            if (!input.Contains(inputRequired[i]))
            {
                return AttackCheck.FAILED;
            }
        }

        return AttackCheck.SUCCESS;
    }

    public bool Attack(PlayerController pc)
    {
        lifeAmount--;
        if (lifeAmount <= 0)
        {
            if (stayGrounded)
            {
                // Disabling the component stops Update and FixedUpdate, so the body is left to
                // physics.
                this.enabled = false;
                animator.Rebind();
                comboPanel.SetActive(false);
                enemyBody.constraints = RigidbodyConstraints.None;
                gameObject.layer = LayerMask.NameToLayer("Dead");
                // Launches the enemy away from the player with a slight upward bias, scaled by 15
                // and applied as an immediate velocity change.
                enemyBody.AddForce((transform.position - pc.transform.position + new Vector3(0f, 0.3f, 0f)) * 15f, ForceMode.VelocityChange);
                // Collision callbacks still run on a disabled component, so this flag stops a
                // fallen enemy from hurting the player.
                dead = true;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            GenerateRandomInputs(inputAmount);
            return false;
        }

        // True means the enemy died; false means it survived with a new combo.
        return true;
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (dead) return;

        if (collision.collider.CompareTag("Player"))
        {
            var pc = collision.collider.GetComponent<PlayerController>();

            // With no hold time the player is hurt on first contact; otherwise contact only starts
            // the countdown.
            if (timeBeforeHit == 0f)
            {
                var success = pc.HurtPlayer(this, false);
                if (success) GetComponent<AudioSelector>().Play("beasthit");
            }
            else
            {
                attackCooldown = timeBeforeHit;
            }
        }
    }

    public void OnCollisionStay(Collision collision)
    {
        if (dead) return;

        if (collision.collider.CompareTag("Player"))
        {
            var pc = collision.collider.GetComponent<PlayerController>();

            if (timeBeforeHit > 0f)
            {
                // Counts down once per physics step while touching; e.g. timeBeforeHit 1 with a
                // 0.02 fixed step hurts the player every 50 steps of contact.
                attackCooldown -= Time.fixedDeltaTime;
                if(attackCooldown <= 0f)
                {
                    var success = pc.HurtPlayer(this, false);
                    if (success) GetComponent<AudioSelector>().Play("beasthit");
                    attackCooldown = timeBeforeHit;
                }
            }
        }
    }
}
