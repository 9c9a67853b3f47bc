/*
 * Handles a bat's trigger contacts by the exact name of the touched GameObject and writes the
 * results into the movement script on the parent object, trying BatMovmentP1 first and then
 * BatMovmentP2. Walls raise that script's Collision flag. Grass and the Speed, Sonar and Dash
 * pickups change this bat's state and are destroyed. A dashing bat steals the grass from a
 * non-dashing bat it touches, and reaching "Puerta" while holding grass triggers the win.
 * GrassHopper is the shared state: the other bat's BatCollision writes it directly, and Update
 * keeps SpriteGrass in step with it.
 */
using UnityEngine;

public class BatCollision : MonoBehaviour
{
    /// <summary>
    /// Switched on when this bat wins at the door.
    /// </summary>
    public GameObject LIGHT;
    /// <summary>
    /// Indicator objects switched on when the matching pickup is collected.
    /// </summary>
    public GameObject SpeedSprite;
    public GameObject DashSprite;
    public GameObject SonarSprite;

    /// <summary>
    /// Shown while GrassHopper is true; Update enforces this every frame.
    /// </summary>
    public GameObject SpriteGrass;
    /// <summary>
    /// Whether this bat holds the grass; public because the other bat's BatCollision clears or sets
    /// it during a steal.
    /// </summary>
    public bool GrassHopper;
    /// <summary>
    /// One-time flags: once set, touching another pickup of the same kind does nothing and leaves
    /// that pickup in place.
    /// </summary>
    bool SpeedUpgrade;
    bool SonarUpgrade;
    bool DashUpgrade;
    // Update is called once per frame
    void Update()
    {
        // Re-syncs the sprite every frame, so a GrassHopper change made from another script shows
        // up by the next frame.
        if (GrassHopper)
        {
           
            SpriteGrass.SetActive(true);
        }
        if (!GrassHopper)
        {
            SpriteGrass.SetActive(false);
            
        }
           
    }
  
    /// <summary>
    /// The movement scripts and GenerateSonar are looked up on transform.parent, so this component
    /// must sit on a child of the bat's root object.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
       

        if (col.gameObject.name == "Wall"){
            print("stunned");
            // In the movement scripts only Dash reads Collision, so a wall contact stops a running
            // dash; outside a dash the flag stays set until UnStunned clears it, and the next Dash
            // call goes straight to its stun branch.
            if (transform.parent.GetComponent<BatMovmentP1>()) {
                transform.parent.GetComponent<BatMovmentP1>().Collision = true;
            }
            else if (transform.parent.GetComponent<BatMovmentP2>())
            {
                transform.parent.GetComponent<BatMovmentP2>().Collision = true;
            }

           

        }


        if (col.gameObject.name == "grass" )
        {
            GrassHopper = true;
            SpriteGrass.SetActive(true);
            // Destroys the parent of the touched collider, so the grass collider is a child of the
            // pickup's root object.
            Destroy(col.gameObject.transform.parent.gameObject);

        }

        // Grass changes hands only when this bat is dashing and the other is not. Both bats'
        // triggers fire, but the victim's own dashear check fails, so the steal runs once; if both
        // are dashing, nothing happens.
        if (col.gameObject.name == "bat") {
            if (transform.parent.GetComponent<BatMovmentP1>()){
                if (transform.parent.GetComponent<BatMovmentP1>().dashear) {
                    if (col.GetComponent<BatCollision>().GrassHopper == true) {
                        // The victim's parent must carry BatMovmentP2 here; it is stunned and
                        // released one second later through InvoUnstun.
                        if (!col.transform.parent.GetComponent<BatMovmentP2>().dashear) {
                            col.transform.parent.GetComponent<BatMovmentP2>().Stunned = true;
                            col.transform.parent.GetComponent<BatMovmentP2>().InvoUnstun(1);
                            col.GetComponent<BatCollision>().SpriteGrass.SetActive(false);
                            col.GetComponent<BatCollision>().GrassHopper = false;
                            SpriteGrass.SetActive(true);
                            GrassHopper = true;
                        }

                    }

                }
            }
            // Mirror of the branch above for a bat driven by BatMovmentP2, stunning a BatMovmentP1
            // opponent.
            if (transform.parent.GetComponent<BatMovmentP2>())
            {
                if (transform.parent.GetComponent<BatMovmentP2>().dashear)
                {
                    if (col.GetComponent<BatCollision>().GrassHopper == true) {
                        if (!col.transform.parent.GetComponent<BatMovmentP1>().dashear) {
                            col.transform.parent.GetComponent<BatMovmentP1>().Stunned = true;
                            col.transform.parent.GetComponent<BatMovmentP1>().InvoUnstun(1);
                            col.GetComponent<BatCollision>().SpriteGrass.SetActive(false);
                            col.GetComponent<BatCollision>().GrassHopper = false;
                            SpriteGrass.SetActive(true);
                            GrassHopper = true;
                        }

                    }

                }
            }
        }

        //Condition winner
        if (col.gameObject.name == "Puerta" && GrassHopper)
        {
            print("GANASTE!");
            // The door is not consumed, so touching it again while holding grass repeats the win.
            transform.parent.localScale = new Vector3(10, 10, 10);
            LIGHT.SetActive(true);
        }
        //Mascaras
        if (col.gameObject.name == "Speed" && !SpeedUpgrade) {
            // A higher LerpFactor makes each tile glide close faster; see LerpPosition.
            SpeedSprite.SetActive(true);
            if (transform.parent.GetComponent<BatMovmentP1>())
            {
              transform.parent.GetComponent<BatMovmentP1>().LerpFactor = 15;

            }
            else if (transform.parent.GetComponent<BatMovmentP2>())
            {
                transform.parent.GetComponent<BatMovmentP2>().LerpFactor = 15;
            }

            Destroy(col.gameObject);
            SpeedUpgrade = true;

        }
        if (col.gameObject.name == "Sonar" && !SonarUpgrade)
        {
            SonarSprite.SetActive(true);
            // Overwrites three GenerateSonar settings on the parent with fixed values.
            transform.parent.GetComponent<GenerateSonar>().AngleSpot = 92.3f;
            transform.parent.GetComponent<GenerateSonar>().open = 75;
            transform.parent.GetComponent<GenerateSonar>().close = 75;

            Destroy(col.gameObject);
            SonarUpgrade = true;
        }
        if (col.gameObject.name == "Dash" && !DashUpgrade)
        {

            // Sets the dash cooldown DelayDash to 2 seconds.
            DashSprite.SetActive(true);
            if (transform.parent.GetComponent<BatMovmentP1>())
            {
                transform.parent.GetComponent<BatMovmentP1>().DelayDash=2;
            }
            else if (transform.parent.GetComponent<BatMovmentP2>())
            {
                transform.parent.GetComponent<BatMovmentP2>().DelayDash=2;
            }

            Destroy(col.gameObject);
            DashUpgrade = true;
        }
    }
}
