/*
 * Moves player one's bat from tile to tile with the arrow keys and dashes it with keypad 8 until
 * it meets a wall. A key press casts a ray toward the chosen side; if it hits a collider not named
 * "Wall", activatelerp is set and Update glides the bat toward that collider's sprite centre over
 * the next frames. A dash moves the bat every frame until Collision is set, either by Dash's own
 * probe or by BatCollision on a wall trigger. The bat is then stunned, and one second later
 * FixedBug steps it back a tile and UnStunned releases it. ray leaves its result in the shared hit
 * field, which its callers read right after calling it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BatMovmentP1 : MonoBehaviour
{

    /// <summary>
    /// Seconds between dashes; BatCollision lowers it to 2 on the Dash pickup.
    /// </summary>
    public float DelayDash = 5;
    /// <summary>
    /// Seconds since the last dash press; starting equal to the default DelayDash lets the first
    /// dash fire at once.
    /// </summary>
    private float contDash =5;
    public Text delaydash;
    /// <summary>
    /// Last side passed to ray, one of 'r', 'l', 'u', 'd'; a dash moves this way.
    /// </summary>
    public char direction = 'd';

    public Animator animan_M;
    public float SpeedDash;
    /// <summary>
    /// Ray length used to find the neighbouring tile for a step or a dash start.
    /// </summary>
    public float HitDistance;
    /// <summary>
    /// Result of the latest cast; kept between frames, so during a glide it still names the target
    /// tile.
    /// </summary>
    RaycastHit2D hit;
    /// <summary>
    /// Per frame, the glide covers Time.deltaTime times this fraction of the remaining distance.
    /// </summary>
    public float LerpFactor;
    /// <summary>
    /// True while gliding to a tile; while set, ray casts nothing and returns false, which blocks
    /// new steps and dash starts.
    /// </summary>
    bool activatelerp;

    public bool Collision;
    public bool dashear;

    /// <summary>
    /// Blocks key input only; a glide already under way still finishes.
    /// </summary>
    public bool Stunned = false;

 
      // Update is called once per frame
    void Update()
    {
        // Counts up only until just past DelayDash, then stops, and the countdown text is hidden.
        if (contDash <= DelayDash)
        {
            contDash += Time.deltaTime;
            delaydash.enabled = true;
        }
        else
        {
            delaydash.enabled = false;
        }

        // Example: with DelayDash 5, contDash 1.3 shows 3.
        delaydash.text = ((int) (DelayDash-contDash)).ToString();


        // The blocks run in the order right, left, up, down. If two keys go down in one frame, the
        // first one that finds a tile starts the glide, and later ones only change the animation
        // and direction because ray then returns false.
        if (Input.GetKeyDown(KeyCode.RightArrow) && !Stunned)
        {
            animan_M.SetInteger("Dir", 3);
            if (!dashear)
            {
                if (ray('r', HitDistance))
                {
                    if (hit.collider.name != "Wall")
                    {
                        activatelerp = true;
                    }
                }
            }

        }
        if (Input.GetKeyDown(KeyCode.LeftArrow) && !Stunned)
        {
            animan_M.SetInteger("Dir", 4);
            if (!dashear)
            {
                if (ray('l', HitDistance))
                {
                    if (hit.collider.name != "Wall")
                    {
                        activatelerp = true;
                    }
                }
            }

        }
        if (Input.GetKeyDown(KeyCode.UpArrow) && !Stunned)
        {
            animan_M.SetInteger("Dir", 2);
            if (!dashear)
            {
                if (ray('u',HitDistance))
                {
                    if (hit.collider.name != "Wall")
                    {
                        activatelerp = true;
                    }
                }
            }

        }
        if (Input.GetKeyDown(KeyCode.DownArrow) && !Stunned)
        {
            animan_M.SetInteger("Dir", 1);
            if (!dashear)
            {
                if (ray('d',HitDistance))
                {
                    if (hit.collider.name != "Wall")
                    {
                        activatelerp = true;
                    }
                }
            }


        }
        // contDash restarts on every accepted press, even when the ray finds a wall or nothing and
        // no dash begins.
        if (Input.GetKeyDown(KeyCode.Keypad8) && !Stunned && contDash >= DelayDash)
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
       
        // A dash ends only inside Dash, once Collision is set; no distance limit applies.
        if (dashear) {
            Dash();
        }

        if (activatelerp) {

            print(hit.collider.name);
            // hit is not recast while gliding, so the target stays fixed; the hit object needs a
            // SpriteRenderer.
            LerpPosition(hit.collider.GetComponent<SpriteRenderer>().bounds.center);
        }
    }

    /// <summary>
    /// Each frame probes 0.2 units ahead: a hit named Wall sets Collision, while any other hit or
    /// no hit moves the bat SpeedDash * deltaTime that way. Example: SpeedDash 10 at 60 fps moves
    /// about 0.17 units a frame.
    /// </summary>
    void Dash() 
    {
        
        
            if (!Collision)
            {
            if (direction == 'r') {
                if (ray(direction, 0.2f))
                {
                    if (hit.collider.name != "Wall")
                    {
                        transform.position += new Vector3(Time.deltaTime * SpeedDash,0, 0);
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
            if (direction == 'l') {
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
            if (direction == 'u') {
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
            if (direction == 'd') {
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
            // Dash is not called again once dashear is false, so both callbacks are scheduled once
            // per wall stop and fire one second later.
            Invoke("FixedBug", 1f); Invoke("UnStunned", 1);

            print("StunnedEffect2");
            Stunned = true;
            dashear = false;
        }
        
    }
    /// <summary>
    /// Ends a stun and also clears Collision, so the next dash starts without an immediate stop.
    /// </summary>
    void UnStunned ()
    {
        Collision = false;
        Stunned = false;
    }

    /// <summary>
    /// Used by BatCollision, which sets Stunned itself, to release this bat after seg seconds.
    /// </summary>
    public void InvoUnstun(int seg)
    {
        Invoke("UnStunned", seg);
    }

        /// <summary>
        /// One second after a wall stop, casts away from the facing and, if that neighbour is not a
        /// wall, glides back onto it; the facing is then restored because ray overwrote direction.
        /// </summary>
        void FixedBug ()
    {
        if (direction == 'u')
        {
            if(ray('d', HitDistance))
            {
                if (hit.collider.name != "Wall")
                {
                    activatelerp = true;
                   
                }
            }
            direction = 'u';
          
        }
        else if(direction == 'd')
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
        else if(direction == 'r')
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
        // Assigning a Vector2 sets z to 0. Example: LerpFactor 15 at 60 fps gives t = 0.25, so a
        // 1-unit gap shrinks to 0.75, then 0.56, and falls under 0.01 on the 17th frame.
        transform.position = Vector2.Lerp(transform.position, NewPosition, Time.deltaTime * LerpFactor);
        if (Vector2.Distance(transform.position, NewPosition) < 0.01f)
            activatelerp = false;
    }

    bool ray(char dir,float rangehit)
    {
        // direction is updated even when no cast happens, so a key pressed mid-glide still turns
        // the facing used by the next dash.
        direction = dir;
        if (!activatelerp)
        {
            if (dir == 'r')
            {
                // The origin shifts 0.2 units along the world axis, but the cast uses local axes:
                // -up for right, up for left, right for up and -right for down. These match world
                // directions only with a +90 degree z rotation.
                Vector2 rayup = transform.position + new Vector3(0.2f, 0, 0);
                hit = Physics2D.Raycast(rayup, -transform.up, rangehit);
                // Debug drawing only; it always draws along -transform.up and passes rangehit as
                // the display duration.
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
               
              
            // hit is overwritten only when a branch matches, so any other dir returns the previous
            // cast's result.
            if (hit.collider)
                return true;
            else
                return false;
        }
        else
            return false;
    }
}
