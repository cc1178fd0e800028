/*
 * Drives one patrolling guard on the grid. Each guard moves one tile per turn between set bounds,
 * either horizontally or vertically, and turns around at the ends. A turn starts when another
 * script sets the guard's slot in the static moveGuard array, and setting its slot in ReviveGuard
 * instead restores the position saved before the last move. On every physics step the guard casts
 * a ray in the direction it faces; if the first collider hit is tagged Player, it marks the player
 * caught and attaches a catch effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuardVision : MonoBehaviour {
    public bool isDead;
    public int guardNumber;
    public bool guardDirection;
    public int guardMinX, guardMaxX;
    public int guardMinY, guardMaxY;
    public bool isMovingHorizontal;

    public Vector3 PreviousPosition;
    public Vector3 PreviousRotation;
    private Sprite previousSprite;
    private bool previousGuardDirection;
    private float speed = 4f;
    private float errorForMHLevels;
    private Animator anim;
    private GameObject catchingGuardAnim;
    private int direction;

    public Sprite[] GaurdSprites;

    /// <summary>
    /// Indexed by guardNumber, so these arrays allow guard numbers 0 to 3. Update clears an entry
    /// once it has acted on it, so each request runs only once.
    /// </summary>
    public static bool[] moveGuard = new bool[4];
    public static bool[] ReviveGuard = new bool[4];

    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        // The ray offset is read 0.05 s after Start, not inside Start, so it uses whatever maxX is
        // at that moment.
        Invoke("SetErrorForMHLevels", 0.05f);
    }

    private void SetErrorForMHLevels()
    {
        // Any board other than size 5 lowers the origin of the horizontal ray by half a unit. On a
        // size 5 board the offset stays 0.
        if (GameValues.Instance.maxX != 5)
        {
            errorForMHLevels = .5f;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (isDead)
        {
            return;
        }
        if (moveGuard[guardNumber])
        {
            // The move is delayed by a tenth of a second per guard number, so guards move in
            // sequence: guard 2 starts 0.2 s after guard 0.
            Invoke("guardMovement", GameManager.timeDelay + (0.1f * guardNumber));
            moveGuard[guardNumber] = false;
        }
        if (ReviveGuard[guardNumber])
        {
            Invoke("UndoGuardMovement", GameManager.timeDelay + (0.1f * guardNumber));
            ReviveGuard[guardNumber] = false;
        }
    }


    private void FixedUpdate()
    {
        // After a catch, every guard stops casting, so only one catch effect is created.
        if (isDead || GameManager.gm.isCaught)
        {
            return;
        }
        if (isMovingHorizontal)
        {
            // A horizontal guard looks along its negative right axis. The 180 degree turn at each
            // end of its path flips this axis, so the ray always points the way the guard faces.
            RaycastHit2D hit = Physics2D.Raycast(transform.localPosition - new Vector3(0f, errorForMHLevels, 0f), -transform.right, 10f);
            Debug.DrawRay(transform.localPosition - new Vector3(0f, errorForMHLevels, 0f), -transform.right * 10f, Color.red);
            if (hit.collider != null)
            {
                // Raycast returns the first collider along the ray, so a wall or any other
                // collider in between blocks the guard's view of the player.
                if (hit.collider.gameObject.tag == "Player")
                {
                    GameManager.gm.isCaught = true;
                    catchingGuardAnim = Instantiate(Resources.Load("CatchingGuard"), transform.position, Quaternion.identity) as GameObject;
                    catchingGuardAnim.transform.parent = this.gameObject.transform;
                    catchingGuardAnim.transform.localPosition = new Vector3(0.75f, 0.9f, 0f);
                    catchingGuardAnim.transform.localScale = new Vector3(1f, 1f, 1f);
                }
            }
        }
        else
        {
            // For a vertical guard, guardDirection true looks up and false looks down, the same
            // convention guardMovement uses to pick the direction of travel.
            if (guardDirection)
            {
                RaycastHit2D hit = Physics2D.Raycast(transform.localPosition, transform.up, 10f);
                Debug.DrawRay(transform.localPosition, transform.up * 10f, Color.red);
                if (hit.collider != null)
                {
                    if (hit.collider.gameObject.tag == "Player")
                    {
                        GameManager.gm.isCaught = true;
                        catchingGuardAnim = Instantiate(Resources.Load("CatchingGuard"), transform.position, Quaternion.identity) as GameObject;
                        catchingGuardAnim.transform.parent = this.gameObject.transform;
                        catchingGuardAnim.transform.localPosition = new Vector3(0.75f, 0.9f, 0f);
                        catchingGuardAnim.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                }
            }
            else
            {
                RaycastHit2D hit = Physics2D.Raycast(transform.localPosition, -transform.up, 10f);
                Debug.DrawRay(transform.localPosition, -transform.up * 10f, Color.red);
                if (hit.collider != null)
                {
                    if (hit.collider.gameObject.tag == "Player")
                    {
                        GameManager.gm.isCaught = true;
                        catchingGuardAnim = Instantiate(Resources.Load("CatchingGuard"), transform.position, Quaternion.identity) as GameObject;
                        catchingGuardAnim.transform.parent = this.gameObject.transform;
                        catchingGuardAnim.transform.localPosition = new Vector3(0.75f, 0.9f, 0f);
                        catchingGuardAnim.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                }
            }
        }
    }

    public void guardMovement()
    {
        if (isDead)
        {
            return;
        }
        // Snapshot taken before moving so UndoGuardMovement can undo exactly one step.
        previousGuardDirection = guardDirection;
        previousSprite = this.gameObject.GetComponent<SpriteRenderer>().sprite;
        PreviousPosition = transform.position;
        PreviousRotation = transform.eulerAngles;
        // On a call that reaches an end of the path, the guard turns and changes direction without
        // moving, and its next call moves it back.
        if (isMovingHorizontal)
        {
            if (guardDirection)
            {
                if (transform.localPosition.x < guardMaxX)
                {
                    anim.enabled = true;
                    anim.Play("GuardWalkLeft");
                    direction = 3;
                    StartCoroutine(MakeGuardWalk(new Vector3(1, 0, 0)));
                }
                else if (transform.position.x == guardMaxX)
                {
                    // This rotation reverses the guard's right axis, which turns the horizontal
                    // ray around in FixedUpdate.
                    transform.Rotate(0, 180, 0);
                    this.gameObject.GetComponent<SpriteRenderer>().sprite = GaurdSprites[3];
                    guardDirection = !guardDirection;
                }
            }
            else
            {
                if (transform.localPosition.x > guardMinX)
                {
                    anim.enabled = true;
                    anim.Play("GuardWalkLeft");
                    direction = 3;
                    StartCoroutine(MakeGuardWalk(new Vector3(-1, 0, 0)));
                }
                else if (transform.position.x == guardMinX)
                {
                    transform.Rotate(0, 180, 0);
                    this.gameObject.GetComponent<SpriteRenderer>().sprite = GaurdSprites[3];
                    guardDirection = !guardDirection;
                }
            }
        }
        else
        {
            if (guardDirection)
            {
                if (transform.localPosition.y < guardMaxY)
                {
                    anim.enabled = true;
                    anim.Play("GuardWalkBack");
                    direction = 0;
                    StartCoroutine(MakeGuardWalk(new Vector3(0, 1, 0)));
                }
                else if(transform.localPosition.y >= guardMaxY)
                {
                    this.gameObject.GetComponent<SpriteRenderer>().sprite = GaurdSprites[1];
                    transform.eulerAngles = new Vector3(0, 180, 0);
                    guardDirection = !guardDirection;
                }
            }
            else
            {
                if (transform.localPosition.y > guardMinY)
                {
                    anim.enabled = true;
                    anim.Play("GuardWalkFront");
                    direction = 1;
                    StartCoroutine(MakeGuardWalk(new Vector3(0, -1, 0)));
                }
                else if(transform.localPosition.y == guardMinY)
                {
                    this.gameObject.GetComponent<SpriteRenderer>().sprite = GaurdSprites[0];
                    transform.eulerAngles = new Vector3(0, 180, 0);
                    guardDirection = !guardDirection;
                }
            }
        }
    }

    /// <summary>
    /// Puts back the direction, sprite, position and rotation saved at the start of the last
    /// guardMovement call, and removes any catch effect attached during that move.
    /// </summary>
    private void UndoGuardMovement()
    {
        guardDirection = previousGuardDirection;
        this.gameObject.GetComponent<SpriteRenderer>().sprite = previousSprite;
        this.transform.position = PreviousPosition;
        this.transform.eulerAngles = PreviousRotation;
        Destroy(catchingGuardAnim);
    }

    /// <summary>
    /// Walks the guard one tile at 4 units per second, so a step takes about 0.25 s. It then snaps
    /// the guard to whole coordinates and shows the idle sprite for the last walking direction.
    /// </summary>
    private IEnumerator MakeGuardWalk(Vector3 offset)
    {
        // The target is fixed at the start: from (2,3,0) with offset (0,-1,0) it is (2,2,0).
        Vector3 destination = transform.localPosition + offset;

        while (Vector3.Distance(transform.localPosition, destination) > 0.01f)
        {
            float step = speed * Time.deltaTime;
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, destination, step);
            yield return null;
        }

        anim.enabled = false;
        // Rounding removes the drift of up to 0.01 left by the loop, so later bound checks and the
        // finish check compare exact whole values.
        destination = new Vector3(Mathf.RoundToInt(transform.localPosition.x), Mathf.RoundToInt(transform.localPosition.y), Mathf.RoundToInt(transform.localPosition.z));
        transform.localPosition = destination;
        this.gameObject.GetComponent<SpriteRenderer>().sprite = GaurdSprites[direction];

        // A guard that stops on the finish tile ends the level, in the same way the player would.
        if (GameValues.Instance.GameFinishPosition == transform.localPosition)
        {
            GameManager.gm.isFinish = true;
        }

    }
}//eof
