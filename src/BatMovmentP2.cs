/*
 * Moves player two's bat a tile at a time with W, A, S and D and dashes it with J until it meets a
 * wall. A key press casts a ray to that side, and a hit on anything not named "Wall" starts a
 * glide toward that collider's sprite centre, carried on by Update each frame. A dash advances the
 * bat every frame until Collision is raised, by Dash's probe or by BatCollision on a wall trigger.
 * The bat then stays stunned for one second before FixedBug steps it back and UnStunned frees it.
 * The hit field carries ray's result to whichever method called it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BatMovmentP2 : MonoBehaviour {

    /// <summary>
    /// Dash cooldown in seconds; the Dash pickup in BatCollision sets it to 2.
    /// </summary>
    public float DelayDash = 5;
    /// <summary>
    /// Time since the last dash press; starting at the default DelayDash makes the first dash
    /// available immediately.
    /// </summary>
    private float contDash = 5;
    public Text delaydash;
    /// <summary>
    /// Facing last written by ray, one of 'r', 'l', 'u', 'd'; the dash travels this way.
    /// </summary>
    public char direction = 'd';

    public Animator animan_M;
    public float SpeedDash;
    /// <summary>
    /// Reach of the ray that finds the adjacent tile for a step or a dash start.
    /// </summary>
    public float HitDistance;
    /// <summary>
    /// Holds the latest cast between frames, so a glide keeps aiming at the tile it found.
    /// </summary>
    RaycastHit2D hit;
    /// <summary>
    /// Share of the remaining distance covered per frame, scaled by Time.deltaTime.
    /// </summary>
    public float LerpFactor;
    /// <summary>
    /// Set during a glide; ray then skips casting and returns false, so no new step or dash can
    /// begin.
    /// </summary>
    bool activatelerp;

    public bool Collision;
    public bool dashear;

    /// <summary>
    /// Stops key input only; an ongoing glide still completes.
    /// </summary>
    public bool Stunned=false;

	// Update is called once per frame
	void Update () {

        // The timer counts up only until just past DelayDash; while it runs, the countdown text
        // shows.
        if (contDash <= DelayDash)
        {
            contDash += Time.deltaTime;
            delaydash.enabled = true;
        }
        else
        {
            delaydash.enabled = false;
        }

        // Example: with DelayDash 5, after 2.7 seconds of cooldown, the label reads 2.
        delaydash.text = ((int) (DelayDash-contDash)).ToString();

        // Blocks run in the order D, A, W, S; with two keys in one frame, only the first that
        // finds a tile starts a glide, and the rest just update animation and direction.
        if (Input.GetKeyDown(KeyCode.D) && !Stunned)
        {
            animan_M.SetInteger("Dir", 3);
            if (!dashear) {
                if (ray('r', HitDistance)) {
                    if (hit.collider.name != "Wall") {
                        activatelerp = true;
                    }
                }
            }

        }
        if (Input.GetKeyDown(KeyCode.A) && !Stunned)
        {
            animan_M.SetInteger("Dir", 4);
            if (!dashear) {
                if (ray('l',HitDistance)) {
                    if (hit.collider.name != "Wall")
                    {
                        activatelerp = true;
                    }
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.W) && !Stunned)
        {
            animan_M.SetInteger("Dir", 2);
            if (!dashear)
            {
                if (ray('u', HitDistance))
                {
                    if (hit.collider.name != "Wall")
                    {
                        activatelerp = true;
                    }
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.S) && !Stunned)
        {
            animan_M.SetInteger("Dir", 1);
            if (!dashear)
            {
                if (ray('d', HitDistance))
                {
                    if (hit.collider.name != "Wall")
                    {
                        activatelerp = true;
                    }
                }
            }


        }
        // The cooldown resets on every accepted press, whether or not the cast lets the dash
        // begin.
        if (Input.GetKeyDown(KeyCode.J) && !Stunned && contDash>=DelayDash)
        {
            contDash = 0;
            if (ray(direction, HitDistance))
            {
                if (hit.collider.name != "Wall")
                {
                    dashear = true;
                }
            }
        }

        // Only Dash can end a dash, and only once Collision is set, so the bat keeps going until
        // it reaches a wall.
        if (dashear)
        {
            Dash();
        }

        if (activatelerp)
        {

            print(hit.collider.name);
            // The target stays fixed because hit is not recast during the glide; the tile hit
            // needs a SpriteRenderer.
            LerpPosition(hit.collider.GetComponent<SpriteRenderer>().bounds.center);
        }
    }

    /// <summary>
    /// Probes 0.2 units ahead each frame: a Wall hit sets Collision, otherwise the bat moves
    /// SpeedDash * deltaTime. Example: SpeedDash 12 at 60 fps is 0.2 units per frame.
    /// </summary>
    void Dash()
    {


        if (!Collision)
        {
            if (direction == 'r')
            {
                if (ray(direction, 0.2f))
                {
                    if (hit.collider.name != "Wall")
                    {
                        transform.position += new Vector3(Time.deltaTime * SpeedDash, 0, 0);
                    }
                    else
                    {


                        Collision = true;

                    }
                }
                else
                {
                    transform.position += new Vector3(Time.deltaTime * SpeedDash, 0, 0);
                }
            }
            if (direction == 'l')
            {
                if (ray(direction,0.2f))
                {
                    if (hit.collider.name != "Wall")
                    {
                        transform.position += new Vector3(-Time.deltaTime * SpeedDash, 0, 0);
                    }
                    else
                    {


                        Collision = true;

                    }
                }
                else
                {
                    transform.position += new Vector3(-Time.deltaTime * SpeedDash, 0, 0);
                }

            }
            if (direction == 'u')
            {
                if (ray(direction,0.2f))
                {
                    if (hit.collider.name != "Wall")
                    {
                        transform.position += new Vector3(0, Time.deltaTime * SpeedDash, 0);
                    }
                    else
                    {


                        Collision = true;

                    }
                }
                else
                {
                    transform.position += new Vector3(0, Time.deltaTime * SpeedDash, 0);
                }

            }
            if (direction == 'd')
            {
                if (ray(direction,0.2f))
                {
                    if (hit.collider.name != "Wall")
                    {
                        transform.position += new Vector3(0, -Time.deltaTime * SpeedDash, 0);
                    }
                    else
                    {


                        Collision = true;

                    }
                }
                else
                {
                    transform.position += new Vector3(0, -Time.deltaTime * SpeedDash, 0);
                }

            }
        }
        if (Collision)
        {
            // Setting dashear false stops further Dash calls, so each wall stop schedules these
            // once, both one second out.
            Invoke("FixedBug", 1f); Invoke("UnStunned", 1);

            print("StunnedEffect2");
            Stunned = true;
            dashear = false;
        }

    }

    /// <summary>
    /// Also clears Collision, so a later dash is not stopped at once.
    /// </summary>
    void UnStunned()
    {
        Collision = false;
        Stunned = false;
    }

    /// <summary>
    /// Called by BatCollision after it stuns this bat, to lift the stun after seg seconds.
    /// </summary>
    public void InvoUnstun(int seg) {
        Invoke("UnStunned", seg);
    }

    /// <summary>
    /// Steps back one tile opposite the facing after a wall stun, then puts direction back to the
    /// original facing, which ray overwrote.
    /// </summary>
    void FixedBug()
    {
        if (direction == 'u')
        {
            if (ray('d', HitDistance))
            {
                if (hit.collider.name != "Wall")
                {
                    activatelerp = true;

                }
            }
            direction = 'u';

        }
        else if (direction == 'd')
        {
            if (ray('u', HitDistance))
            {
                if (hit.collider.name != "Wall")
                {
                    activatelerp = true;

                }
            }
            direction = 'd';

        }
        else if (direction == 'r')
        {
            if (ray('l', HitDistance))
            {
                if (hit.collider.name != "Wall")
                {
                    activatelerp = true;


                }
            }
            direction = 'r';

        }
        else if (direction == 'l')
        {
            if (ray('r', HitDistance))
            {
                if (hit.collider.name != "Wall")
                {
                    activatelerp = true;
                }
            }
            direction = 'l';
        }
    }

    void LerpPosition(Vector2 NewPosition)
    {
        // z becomes 0 through the Vector2 assignment. Example: LerpFactor 6 at 60 fps gives t =
        // 0.1, so a 1-unit gap goes 0.9, 0.81, and passes under 0.01 after 44 frames.
        transform.position = Vector2.Lerp(transform.position, NewPosition, Time.deltaTime * LerpFactor);
        if (Vector2.Distance(transform.position, NewPosition) < 0.01f)
            activatelerp = false;
    }

    bool ray(char dir, float rangehit)
    {
        // Written before the activatelerp check, so even a press ignored mid-glide changes the
        // dash direction.
        direction = dir;
        if (!activatelerp)
        {
            if (dir == 'r')
            {
                Vector2 rayup = transform.position + new Vector3(0.2f, 0, 0);
                // Offsets use world axes while directions use local ones (-up right, up left,
                // right up, -right down); these line up with the world only under a +90 degree z
                // rotation.
                hit = Physics2D.Raycast(rayup, -transform.up, rangehit);
                // Debug only: always drawn along -transform.up, with rangehit as the duration the
                // line stays visible.
                Debug.DrawRay(rayup, -transform.up, Color.red, rangehit);

            }
            if (dir == 'l')
            {

                Vector2 rayup = transform.position + new Vector3(-0.2f, 0, 0);
                hit = Physics2D.Raycast(rayup, transform.up, rangehit);
                Debug.DrawRay(rayup, -transform.up, Color.red, rangehit);

            }

            if (dir == 'u')
            {
                Vector2 rayright = transform.position + new Vector3(0, 0.2f, 0);
                hit = Physics2D.Raycast(rayright, transform.right, rangehit);
                Debug.DrawRay(rayright, -transform.up, Color.red, rangehit);
            }
            if (dir == 'd')
            {
                Vector2 rayright = transform.position + new Vector3(0, -0.2f, 0);
                hit = Physics2D.Raycast(rayright, -transform.right, rangehit);
                Debug.DrawRay(rayright, -transform.up, Color.red, rangehit);
            }


            // An unmatched dir leaves hit untouched and reports the previous cast.
            if (hit.collider)
                return true;
            else
                return false;
        }
        else
            return false;
    }
}
