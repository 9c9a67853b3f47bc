/*
 * Carves open paths through a grid of wall objects owned by a MapGenerate component on the same
 * GameObject, using the positions it exposes. Start copies the position array reference and
 * schedules GeneratePath to run once, 0.6 seconds later. GeneratePath makes six passes, each
 * walking one cell at a time from one position to another. Each pass first takes biased random
 * steps in x or y, then finishes with straight runs along x and then y. Each cell the walker steps
 * into is destroyed if its object is named "Wall". Positions 0 and 1 each lead to a random pick
 * among 3 to 8, 2 leads to 9, 3 to 4, 7 to 8 and 5 to 6.
 */
using UnityEngine;

public class CreatePath : MonoBehaviour
{
    /// <summary>
    /// Index of the position picked as a random destination; the second draw in GeneratePath
    /// overwrites the first, so it ends up holding the destination of the pass that starts at
    /// position 1.
    /// </summary>
    [HideInInspector]
    public int target;
    [HideInInspector]
    public Vector2[] PosicionesXy = new Vector2[10];


    // Use this for initialization
    void Start()
    {
        
        // Needs a MapGenerate component on this GameObject, or GetComponent returns null and this
        // line throws.
        PosicionesXy = GetComponent<MapGenerate>().Posiciones;

        // GeneratePath reads MapGenerate's Matriz as it stands when the delay ends, not as it is
        // during Start.
        Invoke("GeneratePath", 0.6f);

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Walks six routes over Matriz, indexed as Matriz[x].Filas[y], and destroys any "Wall" object
    /// each walker steps into; the starting cell of a route is never checked.
    /// </summary>
    void GeneratePath()
    {
      
        // Positions are cast to int so they can index the grid, e.g. a stored x of 3.7 becomes
        // column 3.
        int ValorEnXinicial = (int)PosicionesXy[0].x, ValorEnYinicial = (int)PosicionesXy[0].y;

        // With Offset at 0, a step goes to x on draws 0 to 5 (6 of 11) and to y on draws 6 to 10.
        int roll, Offset = 0;
      

        // The integer overload of Random.Range excludes its upper bound, so target is one of 3 to
        // 8.
        target = Random.Range(3, 9);



            // The && makes the random walk stop as soon as either coordinate matches the target.
            // From (2,5) toward (6,5) it never runs, and the straight loops below cover the whole
            // distance.
            while (ValorEnXinicial != PosicionesXy[target].x && ValorEnYinicial != PosicionesXy[target].y)
            {

                // Offset biases the choice: each x step raises it, making y steps likelier next,
                // and each y step lowers it. With Offset 3, a draw of 0 to 2 gives roll at most 5
                // and steps x, a draw of 3 to 10 steps y.
                roll = Random.Range(0, 11) + Offset; print(roll + Offset);
                // The loop only runs while x differs from the target, so this always moves x one
                // cell closer to it.
                if (roll <= 5)
                {
                    if (ValorEnXinicial < PosicionesXy[target].x) { ValorEnXinicial += 1; }
                    else { ValorEnXinicial -= 1; }
                    Offset++;

                    // The cell is tested after the move, so the walker clears the cell it enters.
                    if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                        Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
                    
                    
                }
                else if (roll > 5)
                {

                    // Offset has no lower limit; at -6 every draw gives roll 4 or less, so the
                    // next step is certain to be in x.
                    Offset -= 1;
                    if (ValorEnYinicial < PosicionesXy[target].y) { ValorEnYinicial += 1; }
                    else { ValorEnYinicial -= 1; }

                    if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                        Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
              
                
                
                }
            }

            // At most one axis is still off after the random walk; this run clears the remaining x
            // distance in a straight line.
            while (ValorEnXinicial != (int)PosicionesXy[target].x)
            {
                if (ValorEnXinicial > (int)PosicionesXy[target].x) { ValorEnXinicial -= 1; }

                else { ValorEnXinicial += 1; }

                if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                    Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
         
            }

            // Runs after the x run, so any corner of the path lies at the target column.
            while (ValorEnYinicial != (int)PosicionesXy[target].y)
            {
                if (ValorEnYinicial < (int)PosicionesXy[target].y) { ValorEnYinicial += 1; }
                else { ValorEnYinicial -= 1; }

                if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                    Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
             
            }

            // Second route, same scheme, from position 1; Offset is reset so the earlier bias does
            // not carry over.
            ValorEnXinicial = (int)PosicionesXy[1].x;
            ValorEnYinicial = (int)PosicionesXy[1].y;
            Offset = 0;
            // A new destination is drawn, independent of the first, so both routes may end at the
            // same position.
            target = Random.Range(3, 9);
            while (ValorEnXinicial != PosicionesXy[target].x && ValorEnYinicial != PosicionesXy[target].y)
            {

                roll = Random.Range(0, 11) + Offset; print(roll + Offset);
                if (roll <= 5)
                {
                    if (ValorEnXinicial < PosicionesXy[target].x) { ValorEnXinicial += 1; }
                    else { ValorEnXinicial -= 1; }
                    Offset++;

                    if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                        Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
                }
                else if (roll > 5)
                {

                    Offset -= 1;
                    if (ValorEnYinicial < PosicionesXy[target].y) { ValorEnYinicial += 1; }
                    else { ValorEnYinicial -= 1; }

                    if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                        Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
            
                }
            }

            while (ValorEnXinicial != (int)PosicionesXy[target].x)
            {
                if (ValorEnXinicial > (int)PosicionesXy[target].x) { ValorEnXinicial -= 1; }
                else { ValorEnXinicial += 1; }

                if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                    Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
            }

            while (ValorEnYinicial != (int)PosicionesXy[target].y)
            {
                if (ValorEnYinicial < (int)PosicionesXy[target].y) { ValorEnYinicial += 1; }
                else { ValorEnYinicial -= 1; }

                if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                    Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
            }

        



            // Third route, from position 2 to the fixed position 9.
            ValorEnXinicial = (int)PosicionesXy[2].x;
            ValorEnYinicial = (int)PosicionesXy[2].y;
            Offset = 0;
        
        
      
            print("mi x inicial es : " + PosicionesXy[9]);
            // Logs each roll and the walker's coordinates to the console as it goes.
            while (ValorEnXinicial != PosicionesXy[9].x && ValorEnYinicial != PosicionesXy[9].y)
            {

                roll = Random.Range(0, 11) + Offset;
                print(roll);
                if (roll <= 5)
                {

                    // In this route an x step always adds one, rather than moving toward the
                    // target as in the first two routes.
                    ValorEnXinicial += 1;
                    Offset++;

                    print("el valor de x es :" + ValorEnXinicial + "y el valor de y es :" + ValorEnYinicial);
                    // The null test is evaluated first, so .name is only read when the cell entry
                    // is not null.
                    if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial] != null && GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                        Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
                  
                }
                else if (roll > 5)
                {
                    Offset -= 1;
                    // Unlike x, y moves toward the target in either direction.
                    if (ValorEnYinicial < PosicionesXy[9].y) { ValorEnYinicial += 1; }
                    else { ValorEnYinicial -= 1; }

                    if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial] != null && GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                        Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);

                }
            }

            // Straight finish toward position 9, first along x, then along y.
            while (ValorEnXinicial != (int)PosicionesXy[9].x)
            {
                if (ValorEnXinicial > (int)PosicionesXy[9].x) { ValorEnXinicial -= 1; }
                else { ValorEnXinicial += 1; }

                if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial] != null && GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                    Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
            }

            while (ValorEnYinicial != (int)PosicionesXy[9].y)
            {
                if (ValorEnYinicial < (int)PosicionesXy[9].y) { ValorEnYinicial += 1; }
                else { ValorEnYinicial -= 1; }

                if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial] != null && GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                    Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
            }

            // Fourth route, from position 3 to position 4; every step, random or straight, only
            // increases x or y.
            ValorEnXinicial = (int)PosicionesXy[3].x;
            ValorEnYinicial = (int)PosicionesXy[3].y;
            Offset = 0;
           
            // Compares against int-cast coordinates, while the first three routes compare against
            // the float values directly.
            while (ValorEnXinicial != (int)PosicionesXy[4].x && ValorEnYinicial != (int)PosicionesXy[4].y)
            {

                roll = Random.Range(0, 11) + Offset;
                if (roll <= 5)
                {

                    ValorEnXinicial += 1;
                    Offset++;

                    if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                        Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
                   
                }
                else if (roll > 5)
                {
                    Offset -= 1;
                    ValorEnYinicial += 1;

                    if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                        Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
          
                }
            }

            while (ValorEnXinicial != (int)PosicionesXy[4].x) { ValorEnXinicial += 1;
               
                // Only ever adds one to x while it differs from the target.
                if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                    Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
         
            }

            while (ValorEnYinicial != (int)PosicionesXy[4].y) { ValorEnYinicial += 1;
               
                // Only ever adds one to y while it differs from the target.
                if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                    Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
            
            }


            // Fifth route, from position 7 to position 8; x steps always decrease x and y steps
            // always increase y.
            ValorEnXinicial = (int)PosicionesXy[7].x;
            ValorEnYinicial = (int)PosicionesXy[7].y;
            Offset = 0;
           
            while (ValorEnXinicial != (int)PosicionesXy[8].x && ValorEnYinicial != (int)PosicionesXy[8].y)
            {
                roll = Random.Range(0, 11) + Offset;
                if (roll <= 5)
                {
                    // Lowers x by one on every x step, whatever the target's side.
                    ValorEnXinicial -= 1;
                    Offset++;

                     if(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                        Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
              
                }
                else if (roll > 5)
                {
                    Offset -= 1;
                    ValorEnYinicial += 1;


                    if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                        Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
               
                }
            }

            while (ValorEnXinicial != (int)PosicionesXy[8].x) { ValorEnXinicial -= 1;
               
                // Straight finish: x keeps decreasing, then y keeps increasing, until each equals
                // the target.
                if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                    Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
           
            }

            while (ValorEnYinicial != (int)PosicionesXy[8].y) { ValorEnYinicial += 1;
               
                if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                    Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
            }
       

            // Sixth route, from position 5 to position 6; x moves toward the target, while y only
            // increases.
            ValorEnXinicial = (int)PosicionesXy[5].x;
            ValorEnYinicial = (int)PosicionesXy[5].y;
            Offset = 0;
          
            while (ValorEnXinicial != (int)PosicionesXy[6].x && ValorEnYinicial != (int)PosicionesXy[6].y)
            {

                roll = Random.Range(0, 11) + Offset;
                if (roll <= 5)
                {
                    // Steps x down when the walker is past the target column, otherwise up.
                    if (ValorEnXinicial > (int)PosicionesXy[6].x) { ValorEnXinicial -= 1; }
                    else { ValorEnXinicial += 1; }
                    Offset++;

                    if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                        Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
            
                }
                else if (roll > 5)
                {
                    Offset -= 1;
                    ValorEnYinicial += 1;

                    if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                        Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
                }
            }

            // Straight x run toward position 6 in whichever direction is needed, followed by a y
            // run that only adds one.
            while (ValorEnXinicial != (int)PosicionesXy[6].x)
            {
                if (ValorEnXinicial > (int)PosicionesXy[6].x) { ValorEnXinicial -= 1; }
                else { ValorEnXinicial += 1; }

                if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                    Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
            }

            while (ValorEnYinicial != (int)PosicionesXy[6].y) { ValorEnYinicial += 1;
            
                if (GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial].name == "Wall")
                    Destroy(GetComponent<MapGenerate>().Matriz[ValorEnXinicial].Filas[ValorEnYinicial]);
            }
    




    }
}
