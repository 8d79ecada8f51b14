/*
 * A small Unity game in which the player walks along the positive x axis past traps, moving walls
 * and a fire-shooting boss while princesses wander near them. gameManager runs a phase machine per
 * level, with the level number kept in PlayerPrefs between scene reloads. Components talk through
 * shared fields polled every frame: getDirection feeds the animation handlers,
 * finalTriger.wasPressed ends the midgame, bossController.timeUntilShooting drives the boss
 * animation, and playerController.disable gates input. Phase -1 holds the game paused until
 * something calls gameManager.nextPhase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Fires a direction trigger on every frame, not only when the direction changes, so the Animator
/// must tolerate repeated triggers.
/// </summary>
public class playerAnimHandler : MonoBehaviour
{

    public Animator anim;
    public getDirection dir;

    void Start()
    {

    }


    void Update()
    {
        switch (dir.getMyDirection())
        {
            case Direction.forward:
                anim.SetTrigger("up");
                break;
            case Direction.backward:
                anim.SetTrigger("down");
                break;
            case Direction.left:
                anim.SetTrigger("left");
                break;

            case Direction.right:
                anim.SetTrigger("right");
                break;
        }
        if (dir.stand)
        {
            anim.SetTrigger("stand");
        }
        // dir.speed is the distance moved during the last frame, not per second, so the same
        // walking pace gives smaller values at higher frame rates.
        anim.SetFloat("speed", dir.speed);
    }
}

/// <summary>
/// Same direction-to-trigger mapping as the player handler, but it never sets the stand trigger or
/// the speed parameter.
/// </summary>
public class princessanimatorHandler : MonoBehaviour
{

    public Animator anim;
    public getDirection dir;

    void Start()
    {

    }


    void Update()
    {
        switch (dir.getMyDirection())
        {
            case Direction.forward:
                anim.SetTrigger("up");
                break;
            case Direction.backward:
                anim.SetTrigger("down");
                break;
            case Direction.left:
                anim.SetTrigger("left");
                break;

            case Direction.right:
                anim.SetTrigger("right");
                break;
        }



    }
}

/// <summary>
/// Expects at least four sources: 0 is the opening track, 1 follows it, 2 is the boss track, and 3
/// is only ever stopped.
/// </summary>
public class audioManager : MonoBehaviour
{
    public AudioSource[] sources;
    private bool waitingForSecond;


    /// <summary>
    /// Sets a flag so that Update starts source 1 once source 0 finishes, which chains the two
    /// tracks.
    /// </summary>
    public void playFirstAndSecondMusic()
    {
        sources[3].Stop();
        sources[0].Stop();
        sources[1].Stop();
        sources[2].Stop();
        sources[0].Play();
        waitingForSecond = true;
    }
    public void playthirdMusic()
    {
        // Returning early keeps repeated calls from restarting the boss track.
        if (sources[2].isPlaying)
        {
            return;
        }
        sources[0].Stop();
        sources[1].Stop();
        sources[2].Stop();
        sources[2].Play();
    }


    void Update()
    {
        // isPlaying also goes false when the clip ends naturally; the flag is cleared so source 1
        // starts only once.
        if (waitingForSecond && !sources[0].isPlaying)
        {
            sources[1].Play();
            waitingForSecond = false;
        }
    }
}

/// <summary>
/// Moves at movmentVector units per second in its own local space and destroys itself on its first
/// trigger or collision contact of any kind.
/// </summary>
public class badThing : MonoBehaviour
{
    public Vector3 movmentVector;
    private bool moving;

    void Start()
    {
        moving = true;
    }
    void OnTriggerEnter(Collider c)
    {

        Destroy(this.gameObject);
    }
    void OnCollisionEnter(Collision c)
    {

        Destroy(this.gameObject);
    }

    void Update()
    {
        if (moving)
        {
            transform.Translate(movmentVector * Time.deltaTime);
        }
    }
}

/// <summary>
/// Runs in three stages: it holds the opening shot, then rides along with the player, then eases to
/// a wide final shot. The switches depend only on the player's x crossing two thresholds, and the
/// stage never goes back.
/// </summary>
public class cameraBehavior : MonoBehaviour
{

    private GameObject player;
    private Camera cam;
    public Vector3 initialCamPos = new Vector3(-50.13f, 21.32f, -3.42f);
    public float initialZoom = 4.2f;
    public float startFollowAtPlayerX = -32.89f;
    public float stopFollowinAtPlayerX = -20;
    public Vector3 deltaPlayerToCamera = new Vector3(-17.67f, 15.7f, -10.6f);
    public Vector3 finalCamPos = new Vector3(-104.1f, 119f, -50.2f);
    public float finalZoom = 13.5f;
    private int stage = 1;
    void Start()
    {
        player = GameObject.Find("player");
        cam = GetComponent<Camera>();
        transform.position = initialCamPos;
        cam.orthographicSize = initialZoom;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 camInPos = initialCamPos;
        float camInZoom = initialZoom;
        if (stage == 1)
        {
            camInPos = initialCamPos;
            camInZoom = initialZoom;
            if (player.transform.position.x >= startFollowAtPlayerX)
            {
                print(2);
                stage = 2;
                // Parenting makes the camera inherit the player's movement directly; the stage 2
                // Lerp then only adjusts z.
                transform.parent = player.transform;
            }
        }
        else if (stage == 2)
        {
            // x and y are taken from the camera itself, so the only pull is toward a z of ten
            // units less than the player's.
            camInPos = new Vector3(transform.position.x, transform.position.y, player.transform.position.z - 10);
            camInZoom = initialZoom;
            if (player.transform.position.x >= stopFollowinAtPlayerX)
            {
                transform.parent = null;
                stage = 3;
                print(3);
            }

        }
        else if (stage == 3)
        {
            camInPos = finalCamPos;
            camInZoom = finalZoom;
        }
        // Each frame closes 30% of the remaining gap, so a 10-unit gap becomes 7, then 4.9. This
        // depends on frame rate because deltaTime is not used.
        transform.position = Vector3.Lerp(transform.position, camInPos, 0.3f);
        // Zoom closes half the gap per frame; going from 4.2 toward 13.5 it reads 8.85 after one
        // frame.
        cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, camInZoom, 0.5f);
    }
}

/// <summary>
/// Drives two walls in opposite directions between minY and maxY. percent (0 to 1) is this wall's
/// raise factor, and the other wall gets its mirror.
/// </summary>
public class dynamicWall : MonoBehaviour
{
    public GameObject otherWall;
    private float percent;
    private enum State { down = 0, up = 1, wait = 2 };
    /// <summary>
    /// Starts in wait with timeToWait 1 and percent 0, so the first move comes after one second and
    /// goes up.
    /// </summary>
    private State state = State.wait;
    private float timeToWait = 1;
    public float waitTimeMin = 1;
    public float waitTimeMax = 4;
    public float speed = 0.1f;
    public float minY = -3.3f;
    public float maxY = -0.2f;
    void Start()
    {

    }

    void Update()
    {
        switch (state)
        {
            case State.down:
                // speed is applied per frame, not scaled by deltaTime. With 0.1, a full sweep
                // takes about ten frames, and the clamp absorbs the overshoot.
                percent -= speed;
                if (percent < 0)
                {
                    percent = 0;
                    state = State.wait;
                }
                break;
            case State.up:
                percent += speed;
                if (percent > 1)
                {
                    percent = 1;
                    state = State.wait;
                }
                break;
            case State.wait:
                timeToWait -= Time.deltaTime;
                if (timeToWait < 0)
                {
                    timeToWait = Random.Range(waitTimeMin, waitTimeMax);
                    // Waits after the first one start at 0 or 1, so this check alternates the
                    // direction: below half rises, otherwise falls.
                    if (percent < 0.5)
                    {
                        state = State.up;
                    }
                    else
                    {
                        state = State.down;
                    }
                }
                break;
        }
        Vector3 newpos = transform.position;
        // A linear blend: percent 0 gives minY (-3.3), 1 gives maxY (-0.2), and 0.5 gives -1.75.
        newpos.y = minY * (1 - percent) + maxY * (percent);
        transform.position = newpos;

        newpos = otherWall.transform.position;
        // Uses the swapped weights, so when this wall is at the top the other is at the bottom.
        newpos.y = minY * percent + maxY * (1 - percent);
        otherWall.transform.position = newpos;
    }
}

/// <summary>
/// Latches to true on the first entry by any collider and is never reset; gameManager polls it.
/// </summary>
public class finalTriger : MonoBehaviour
{

    public bool wasPressed;

    void OnTriggerEnter(Collider col)
    {
        wasPressed = true;
    }
}

/// <summary>
/// Flies along local x at speed units per second (negative by default) and sinks at declineSpeed
/// while above minY. It destroys itself on any contact.
/// </summary>
public class fireball : MonoBehaviour
{
    public float minY = 0.4f;
    public float XstartDeclining = 3;
    public float declineSpeed = 3;
    public float speed = -7;

    void Start()
    {

    }
    void OnTriggerEnter(Collider c)
    {

        Destroy(this.gameObject);
    }
    void OnCollisionEnter(Collision c)
    {

        Destroy(this.gameObject);
    }

    void Update()
    {

        Vector3 vector = new Vector3(speed, 0, 0);

        // At y 2 the velocity is (-7, -3, 0); once y is at or below 0.4 it becomes (-7, 0, 0). The
        // last frame's step can dip slightly under minY.
        if (transform.position.y > minY)
        {
            vector -= new Vector3(0, declineSpeed, 0);
        }
        transform.Translate(vector * Time.deltaTime);


    }
}

/// <summary>
/// Reads the level in Start, then steps through phases in Update. Coroutines advance the phase
/// after timed dialogs, and next either reloads the scene with the next level or ends the game
/// after level 4.
/// </summary>
public class gameManager : MonoBehaviour
{
    public audioManager audioMan;
    public int level;
    private int numOfPrincesses;
    public GameObject story1;
    public GameObject story2;
    public int timeStory1;
    public int timeStory2;
    public GameObject wife;
    public playerController player;
    public bossController boss;
    public finalTriger bossTrigger;
    public Canvas canvas;
    public int phase;
    public float startingXPos = -20;
    public int endXPos = 10;
    void Start()
    {
        // GetInt returns 0 when no level has been saved, so a fresh run starts at level 0.
        level = PlayerPrefs.GetInt("level");
        phase = -1;
        // Chooses the dialog objects, their durations in seconds and the number of princesses; a
        // level outside 0 to 4 leaves the Inspector values for story1, story2 and the times, with
        // no princesses.
        switch (level)
        {
            case 0:
                story1 = canvas.transform.Find("dialog1").gameObject;
                story2 = canvas.transform.Find("dialog2").gameObject;
                timeStory1 = 10;
                timeStory2 = 5;
                numOfPrincesses = 0;
                break;
            case 1:
                story1 = canvas.transform.Find("dialog3").gameObject;
                story2 = canvas.transform.Find("dialog4").gameObject;
                timeStory1 = 15;
                timeStory2 = 8;
                numOfPrincesses = 1;
                break;
            case 2:
                story1 = canvas.transform.Find("dialog5").gameObject;
                story2 = canvas.transform.Find("dialog6").gameObject;
                timeStory1 = 10;
                timeStory2 = 8;
                numOfPrincesses = 2;
                break;
            case 3:
                story1 = canvas.transform.Find("dialog7").gameObject;
                story2 = canvas.transform.Find("dialog8").gameObject;
                timeStory1 = 8;
                timeStory2 = 5;
                numOfPrincesses = 5;
                break;
            case 4:
                story1 = canvas.transform.Find("dialog9").gameObject;
                story2 = canvas.transform.Find("dialog10").gameObject;
                timeStory1 = 18;
                timeStory2 = 13;
                numOfPrincesses = 40;
                break;
        }

    }

    void Update()
    {
        if (Input.GetKeyDown("return"))
        {
            // Only changes the saved value, so it takes effect on the next scene load.
            PlayerPrefs.SetInt("level", 0);
        }
        if (player.life <= 0)
        {
            endGame();
        }
        // Phase order: -1 waits for nextPhase, 0 waits for the player to pass startingXPos, 1
        // starts story1, 2 waits for the boss trigger, 3 starts story2, and 4 advances the level.
        // -2 matches no case.
        switch (phase)
        {
            case -1: button(); break;
            case 0: hello(); break; //ceka da se playaer pomeri nista se ne desava
            case 1: dialog1(); break;
            case 2: midgame(); break;
            case 3: dialog2(); break;
            case 4: next(); break;
        }
    }
    /// <summary>
    /// Disabling the boss component stops its Update, which freezes its shot timer.
    /// </summary>
    private void pause()
    {
        player.disable = true;
        boss.enabled = false;
    }
    private void unpause()
    {
        player.disable = false;
        boss.enabled = true;
    }
    private void button()
    {
        // Reapplied every frame while phase is -1.
        pause();
    }
    private void hello()
    {
        if (player.gameObject.transform.position.x > startingXPos)
        {
            audioMan.playFirstAndSecondMusic();
            phase = 1;
        }

    }
    private void dialog1()
    {
        // Moving to -2 before starting the coroutine stops the next frame from starting it a
        // second time.
        phase = -2; //no case: waits for the story to set the next phase
        // String-based StartCoroutine finds the coroutine by method name, so renaming playStory1
        // breaks this call silently.
        StartCoroutine("playStory1");
    }
    private void midgame()
    {
        if (bossTrigger.wasPressed)
        {
            phase = 3;
        }
    }
    private void dialog2()
    {
        phase = -2;
        StartCoroutine("playStory2");
    }
    private void next()
    {
        // Levels run from 0 to 4; for example, 4 becomes 5 and ends the game.
        level++;
        if (level >= 5)
        {
            phase = -2;
            StartCoroutine("finish");
        }
        else
        {
            PlayerPrefs.SetInt("level", level);
            // Reloading the active scene runs Start again, which then reads the level just saved.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
    IEnumerator playStory1()
    {
        pause();
        story1.SetActive(true);
        yield return new WaitForSeconds(timeStory1);
        story1.SetActive(false);
        unpause();
        phase = 2;

    }
    IEnumerator playStory2()
    {
        pause();

        audioMan.playthirdMusic();


        story2.SetActive(true);
        yield return new WaitForSeconds(timeStory2);
        // The boss is re-enabled only so its Update can run the sinking motion after kill.
        boss.enabled = true;
        boss.kill();
        yield return new WaitForSeconds(3);
        // The player stays disabled from here on, because phase 4 goes straight to next.
        story2.SetActive(false);


        phase = 4;
    }
    /// <summary>
    /// Each call advances phase by one, hides gameButton, spawns another set of princesses and
    /// unpauses.
    /// </summary>
    public void nextPhase()
    {
        phase++;
        canvas.transform.Find("gameButton").gameObject.SetActive(false);
        populate();
        unpause();
    }
    private void populate()
    {
        for (int i = 0; i < numOfPrincesses; i++)
        {
            // Instantiate without a position uses the prefab's own position and rotation.
            Instantiate(wife);
        }
    }
    private void endGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    IEnumerator finish()
    {
        print("endGame");
        pause();
        // Resets the saved level so that the next launch starts again from level 0.
        PlayerPrefs.SetInt("level", 0);
        canvas.transform.Find("theEnd").gameObject.SetActive(true);
        yield return new WaitForSeconds(15);
        // Application.Quit has no effect in the Unity editor.
        Application.Quit();
        phase = 4;
    }
}

/// <summary>
/// As set by getDirection: forward is +x, backward is -x, left is +z and right is -z.
/// </summary>
public enum Direction
{
    forward,
    backward,
    left,
    right
}

/// <summary>
/// Derives a facing direction and a per-frame speed from how the transform moved since the previous
/// frame.
/// </summary>
public class getDirection : MonoBehaviour
{
    private Direction dir;
    private Vector3 lastPos;
    public bool stand = true;
    public float standVal = 1;
    public float speed = 1;
    void Start()
    {
        lastPos = transform.position;
    }

    void Update()
    {
        Vector3 delta = transform.position - lastPos;
        // x wins only when it is strictly larger, so ties go to z: a delta of (0.2, 0, -0.1) gives
        // forward, and (0.1, 0, 0.1) gives left.
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.z))
        {
            if (delta.x > 0)
            {
                dir = Direction.forward;
            }
        }
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.z))
        {
            if (delta.x < 0)
            {
                dir = Direction.backward;
            }
        }
        // With no movement, none of the sign checks pass, so dir keeps its previous value.
        if (Mathf.Abs(delta.x) <= Mathf.Abs(delta.z))
        {
            if (delta.z > 0)
            {
                dir = Direction.left;
            }
        }
        if (Mathf.Abs(delta.x) <= Mathf.Abs(delta.z))
        {
            if (delta.z < 0)
            {
                dir = Direction.right;
            }
        }
        // World units per frame, read as the speed parameter by playerAnimHandler.
        speed = Vector3.Distance(lastPos, transform.position);
        lastPos = transform.position;
    }

    public Direction getMyDirection()
    {
        return dir;
    }
}

/// <summary>
/// Destroys any object whose collider leaves this trigger volume.
/// </summary>
public class killFarObjects : MonoBehaviour
{
    void OnTriggerExit(Collider other)
    {
        Destroy(other.gameObject);
    }
}

public class platform : MonoBehaviour
{

    public float max = 9.75f;
    public float min = 2.25f;
    /// <summary>
    /// Starts true, so the platform first moves toward min, then reverses at each bound.
    /// </summary>
    private bool right = true;
    public float speed = 1;
    void Update()
    {
        if (transform.position.z > max)
        {
            right = true;
        }
        if (transform.position.z < min)
        {
            right = false;
        }
        if (right)
        {
            // right means travel toward -z. Translate moves in local space, while the bounds are
            // checked on world z.
            transform.Translate(0, 0, -speed * Time.deltaTime);
        }
        else
        {
            transform.Translate(0, 0, speed * Time.deltaTime);
        }
    }
}

/// <summary>
/// Moves a CharacterController from input, with gravity, and reloads the first scene in the build
/// when the player falls or touches an Enemy.
/// </summary>
public class playerController : MonoBehaviour
{
    public bool disable;
    private CharacterController controller;
    public int life = 10;
    public float speed = 6.0F;
    public float jumpSpeed = 8.0F;
    public float gravity = 20.0F;
    private Vector3 moveDirection = Vector3.zero;

    void Start()
    {
        controller = GetComponent<CharacterController>();
        life = 10;
    }



    void Update()
    {
        // Checked before the disable gate, so falling kills the player even while paused.
        if (transform.position.y < -10)
        {
            die();
        }
        if (disable)
        {
            return;
        }
        if (controller.isGrounded)
        {
            // Vertical input maps to +x and Horizontal to -z, matching Direction's forward and
            // right.
            moveDirection = new Vector3(Input.GetAxis("Vertical"), 0, (-1) * Input.GetAxis("Horizontal"));

            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= speed;

            if (Input.GetButton("Jump"))
            {
                moveDirection.y = jumpSpeed;
            }
        }
        // Horizontal velocity is only rebuilt on the ground, so mid-air motion keeps the take-off
        // velocity while y keeps falling; with gravity 20 at 60 fps, y drops by about 0.33 per
        // frame.
        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);
    }
    void OnControllerColliderHit(ControllerColliderHit hit)
    {

        if (hit.gameObject.tag == "Enemy")
        {
            die();
        }

    }
    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Enemy")
        {
            die();
        }

    }
    private void die()
    {

        // Loads build index 0 rather than reloading the active scene.
        SceneManager.LoadScene(0);
    }
}

/// <summary>
/// Alternates between random-length walks and pauses. A walk either heads back past maxX, jitters
/// near a point just ahead of the player, or closes in on that point along its larger axis.
/// </summary>
public class princessController : MonoBehaviour
{
    private GameObject player;
    public bool moving;
    private CharacterController controller;
    public GameObject heartPreFab;
    private GameObject heart;
    public float speed = 4f;
    public float gravity = 10f;
    public float maxX = -4.3f;
    public float moveTimeMin = 0.4f;
    public float moveTimeMax = 2f;
    public float aheadOfPlayerX = 3;
    public float stopTimeMin = 0.2f;
    public float stopTimeMax = 0.5f;
    public float distanceFromPlayer = 3.5f;
    /// <summary>
    /// Starting at -1 makes the first frame flip the random initial value of moving.
    /// </summary>
    public float timeleft = -1f;
    private Vector3 movement = new Vector3(0, 0, 0);
    public float heartPopMinTime = 20;
    public float heartPopMaxTime = 60;
    private float heartTimer = -1;
    private bool firstTime = true;



    void Start()
    {
        player = GameObject.Find("player");
        controller = this.gameObject.GetComponent<CharacterController>();
        float val = Random.Range(0f, 1f);
        if (val > 0.5)
        {
            moving = true;
        }
    }

    void Update()
    {
        updateHeart();
        timeleft -= Time.deltaTime;
        if (timeleft < 0)
        {
            // The vertical part is a constant fall speed, not an accumulating one; during a pause,
            // this is the whole movement.
            movement = new Vector3(0, -gravity, 0);
            moving = !moving;
            if (moving) //MOVE            
            {
                timeleft = Random.Range(moveTimeMin, moveTimeMax);
                Vector3 myPos = transform.position;
                // At or past maxX she walks toward -x, whatever the player is doing.
                if (myPos.x >= maxX)
                {
                    movement +=
                        new Vector3(-speed, 0, 0);
                }
                else
                {
                    Vector3 playersPos = player.transform.position + new Vector3(aheadOfPlayerX, 0, 0);
                    if (Vector3.Distance(myPos, playersPos) < distanceFromPlayer)
                    {
                        // A float draw; values of exactly 1, 2 or 3 match no branch, so she then
                        // only falls for this walk.
                        float rnd = Random.Range(0, 4f);
                        if (rnd < 1)
                        {
                            movement += new Vector3(speed, 0, 0);
                        }
                        if (rnd > 1 && rnd < 2)
                        {
                            movement += new Vector3(-speed, 0, 0);
                        }
                        if (rnd > 2 && rnd < 3)
                        {
                            movement += new Vector3(0, 0, speed);
                        }
                        if (rnd > 3)
                        {
                            movement += new Vector3(0, 0, -speed);
                        }

                    }
                    else if (Mathf.Abs(myPos.x - playersPos.x) > Mathf.Abs(myPos.z - playersPos.z))
                    {
                        if (myPos.x > playersPos.x)
                        {
                            movement += new Vector3(-speed * 2, 0, 0);
                        }
                        else
                        {
                            movement += new Vector3(speed, 0, 0);
                        }
                    }
                    else
                    {
                        if (myPos.z > playersPos.z)
                        {
                            movement += new Vector3(0, 0, -speed * 2);
                        }
                        else
                        {
                            movement += new Vector3(0, 0, speed);
                        }
                    }

                }
            }
            else //STOP
            {
                timeleft = Random.Range(stopTimeMin, stopTimeMax);
            }


        }


        controller.Move(movement * Time.deltaTime);
    }

    private void updateHeart()
    {
        heartTimer -= Time.deltaTime;
        if (heartTimer < 0)
        {
            heartTimer = Random.Range(heartPopMinTime, heartPopMaxTime);
            // The first expiry comes on the first frame and is skipped, so the first heart appears
            // after 20 to 60 seconds.
            if (firstTime)
            {
                firstTime = false;
                return;
            }
            heart = Instantiate(heartPreFab, transform.position + new Vector3(0, 1, 0), transform.rotation);
            // With the default times, a heart lasts 10 seconds and the next comes at least 20
            // seconds later, so only one exists at a time.
            Invoke("DestroyHeart", 10);
            heart.transform.parent = transform;
        }
    }
    private void DestroyHeart()
    {
        Destroy(heart);
    }
}

public class textboxController : MonoBehaviour
{
    public Animator anim;

    void Start()
    {

    }


    void Update()
    {
        // anyKey is true while a key is held, so the trigger is set on every frame it stays down.
        if (Input.anyKey)
        {
            anim.SetTrigger("next");
        }
    }
}

/// <summary>
/// Needs a Renderer with at least two materials: index 0 shows the idle state and index 1 the
/// pressed state.
/// </summary>
public class trap : MonoBehaviour
{
    public GameObject obstacle;
    private Renderer r;
    private Material clicked;
    private Material unclicked;

    void Start()
    {
        r = GetComponent<Renderer>();
        clicked = r.materials[1];
        unclicked = r.materials[0];
    }

    void OnTriggerEnter(Collider other)
    {
        // Spawns a copy at the obstacle's own pose on every entry, by any collider, and activates
        // it so the template itself can stay inactive.
        GameObject fireWall = Instantiate(obstacle, obstacle.transform.position, obstacle.transform.rotation);
        fireWall.SetActive(true);
        if (other.gameObject.tag == "Princess" || other.gameObject.tag == "Player")
        {
            r.sharedMaterial = clicked;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Princess" || other.gameObject.tag == "Player")
        {
            r.sharedMaterial = unclicked;
        }
    }
}

public class zigiAnomatorHamdler : MonoBehaviour
{
    public bossController boss;
    public Animator anim;

    void Start()
    {

    }


    void Update()
    {
        // Plays the shoot animation during the last quarter second before each shot, setting the
        // trigger on every frame of that window.
        if (boss.timeUntilShooting < 0.25)
        {
            anim.SetTrigger("shoot");
        }


    }
}

/// <summary>
/// Fires a fireball from its own position at random intervals. After kill it sinks at sinkSpeed
/// units per second and never shoots again.
/// </summary>
public class bossController : MonoBehaviour
{
    public GameObject fireballPreFab;
    public float timeUntilShooting = 2;
    public float shootTimeMin = 1;
    public float shootTimeMax = 3;
    public float sinkSpeed = 2;
    private bool dead;

    void Update()
    {
        if (dead)
        {
            transform.Translate(0, -sinkSpeed * Time.deltaTime, 0);
            return;
        }
        timeUntilShooting -= Time.deltaTime;
        if (timeUntilShooting < 0)
        {
            Instantiate(fireballPreFab, transform.position, transform.rotation);
            // The first shot comes after 2 seconds; later ones come 1 to 3 seconds apart, measured
            // only while the component is enabled.
            timeUntilShooting = Random.Range(shootTimeMin, shootTimeMax);
        }
    }

    public void kill()
    {
        dead = true;
    }
}
