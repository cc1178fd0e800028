/*
 * Moves the player one grid cell at a time. Each move stays inside bounds taken from GameValues
 * and is refused if the target cell is listed in GameValues.AllWallPositions, which WallScript
 * fills. A successful move sets a facing direction, plays a walk animation and starts a coroutine.
 * The coroutine slides the player, blocks the control buttons until arrival, snaps to whole
 * coordinates, sets the finish flag and counts down invisibility.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Static, so the invisibility state is shared across scripts and instances and is not reset by
    /// Start.
    /// </summary>
    public static bool isInvisible = false;
    
    float speed = 4;
    public List<Transform> AllWalls;
    Animator anim;
    public Vector3 Previousposition;
    public Sprite[] sprits,invisibleSprites;
    /// <summary>
    /// MakePlayerInvisible resets the counter to 0, and each completed walk adds 1. Walks 1 and 2
    /// stay invisible, and the third one restores the normal sprite and collider.
    /// </summary>
    int invisibilityMove = 3, movesSinceInvisible;
    /// <summary>
    /// Index into sprits and invisibleSprites: 0 up, 1 down, 2 right, 3 left. Both arrays therefore
    /// need four entries.
    /// </summary>
    int direction = 1;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        anim.enabled = false;
        Previousposition = transform.position;
        movesSinceInvisible = 0;
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns true only if a walk was started. direction and Previousposition are overwritten even
    /// when the move is refused.
    /// </summary>
    public bool MoveUp()
    {
        direction = 0;
        Previousposition = transform.position;
        Vector3 currentPosition = transform.localPosition;
        int maximumY = GameValues.Instance.maxY;
        // Rows 0 to maxY - 1 are allowed. With maxY 5, y 3 may move to 4, but y 4 is refused.
        if (currentPosition.y < maximumY - 1)
        {
            foreach(Vector3 wall in GameValues.Instance.AllWallPositions)
            {
                // This equality test relies on localPosition being snapped to whole numbers at the
                // end of each walk. It also needs walls registered in the same local space.
                if(transform.localPosition + new Vector3(0, 1, 0) == wall)
                {
                    return false;
                }
            }
            anim.enabled = true;
            anim.Play("CharacterWalkBack");
            StartCoroutine(MakePlayerWalk(new Vector3(0, 1, 0)));
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Mirror of MoveUp toward row 0. Its lower bound is fixed at 0 instead of being read from
    /// GameValues.
    /// </summary>
    public bool MoveDown()
    {
        direction = 1;
        Previousposition = transform.position;
         Vector3 currentPosition = transform.localPosition;

        int minimumY = 0;
        if (currentPosition.y > minimumY)
        {
            foreach(Vector3 wall in GameValues.Instance.AllWallPositions)
            {
                if(transform.localPosition - new Vector3(0, 1, 0) == wall)
                {
                    return false;
                }
            }
            anim.enabled = true;
            anim.Play("CharacterWalkFront");
            StartCoroutine(MakePlayerWalk(new Vector3(0, -1, 0)));
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Same pattern on the x axis. Columns 0 to maxX - 1 are allowed.
    /// </summary>
    public bool MoveRight()
    {
        direction = 2;
        Previousposition = transform.position;
        Vector3 currentPosition = transform.localPosition;
        int maxX = GameValues.Instance.maxX;
        if (currentPosition.x < maxX - 1)
        {
            foreach(Vector3 wall in GameValues.Instance.AllWallPositions)
            {
                if(transform.localPosition + new Vector3(1, 0, 0 ) == wall)
                {
                    return false;
                }
            }
            anim.enabled = true;
            anim.Play("CharacterWalkRight");
            StartCoroutine(MakePlayerWalk(new Vector3(1, 0, 0)));
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Same pattern toward column 0.
    /// </summary>
    public bool MoveLeft()
    {
        direction = 3;
        Previousposition = transform.position;
        Vector3 currentPosition = transform.localPosition;
        int minimumX = 0;
        if (currentPosition.x > minimumX)
        {
            
            foreach(Vector3 wall in GameValues.Instance.AllWallPositions)
            {
                if(transform.localPosition - new Vector3(1, 0, 0) == wall)
                {
                    return false;
                }
            }
            anim.enabled = true;
            anim.Play("CharacterWalkLeft");
            StartCoroutine(MakePlayerWalk(new Vector3(-1, 0, 0)));
            return true;
        }
        
        return false;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
    }

    /// <summary>
    /// Puts the player back at the world position saved by the most recent move call, including a
    /// call that was refused.
    /// </summary>
    public void RevivePlayer()
    {
            transform.position = Previousposition;
    }

    /// <summary>
    /// Called after each completed walk while invisible. It keeps the invisible sprite until the
    /// counter reaches invisibilityMove.
    /// </summary>
    public void MakePlayerVisible()
    {
        movesSinceInvisible++;
        if(movesSinceInvisible < invisibilityMove)
        {
            gameObject.GetComponentInChildren<SpriteRenderer>().sprite = invisibleSprites[direction];
        }
        else
        {
            print("MakeVisible: " + movesSinceInvisible);
            isInvisible = false;
            gameObject.GetComponentInChildren<SpriteRenderer>().sprite = sprits[direction];
            GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Calling this while already invisible does not restart the counter. It only reapplies the
    /// sprite and turns off the collider.
    /// </summary>
    public void MakePlayerInvisible()
    {
        if(!isInvisible)
        {
            isInvisible = true;
            movesSinceInvisible = 0;
        }
        gameObject.GetComponentInChildren<SpriteRenderer>().sprite = invisibleSprites[direction];
        GetComponent<BoxCollider2D>().enabled = false;
    }

    IEnumerator MakePlayerWalk(Vector3 offset)
    {
        GameManager.gm.activateControlButtons = false;
        Vector3 destination = transform.localPosition + offset;
        // At speed 4 units per second, one cell takes about 0.25 s. The loop yields once per frame
        // until within 0.0001 of the target.
        while (Vector3.Distance(transform.localPosition, destination) > 0.0001f)
        {
            float step = speed * Time.deltaTime;
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, destination, step);
            yield return null;
        }
        GameManager.gm.activateControlButtons = true;
        anim.enabled = false;
        if (isInvisible)
        {
            MakePlayerVisible();

        }
        else
        {
            gameObject.GetComponentInChildren<SpriteRenderer>().sprite = sprits[direction];

        }
        // Rounding removes any float drift left by MoveTowards, so wall and finish comparisons
        // keep matching exact grid points.
        destination = new Vector3(Mathf.RoundToInt(transform.localPosition.x), Mathf.RoundToInt(transform.localPosition.y), Mathf.RoundToInt(transform.localPosition.z));
        transform.localPosition = destination;
        // Compared after snapping, so reaching the finish cell reliably sets GameManager's
        // isFinish.
        if (GameValues.Instance.GameFinishPosition == transform.localPosition)
        {
            GameManager.gm.isFinish = true;
        }
        // Runs after every completed walk, once the position, sprite and finish flag are final.
        GameManager.gm.tutorialChecks();
    }
}
