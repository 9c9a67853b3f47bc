using UnityEngine;

/// <summary>
/// One column of the board: Filas[y] is the object in cell x, y.
/// </summary>
[System.Serializable]
public class Columna
{
    public GameObject[] Filas;
}

/// <summary>
/// Lays the board out at start: a floor tile in every cell, and a wall named "Wall" over every cell
/// that is not one of Posiciones. CreatePath then carves the corridors through Matriz.
/// </summary>
public class MapGenerate : MonoBehaviour
{
    public GameObject Wall;
    public GameObject Floor;
    public int Width, Height;

    // 0, 1 and 2 are the corridors' starts, 3 to 9 their targets, in cells.
    public Vector2[] Posiciones = new Vector2[10];

    // Indexed first by x, then by y into Filas.
    [HideInInspector]
    public Columna[] Matriz;

    // Use this for initialization
    void Start()
    {
        Matriz = new Columna[Width];
        for (int x = 0; x < Width; x++)
        {
            Matriz[x] = new Columna();
            Matriz[x].Filas = new GameObject[Height];
            for (int y = 0; y < Height; y++)
            {
                Matriz[x].Filas[y] = Instantiate(Floor, transform);
                Matriz[x].Filas[y].transform.position = new Vector3(x, y, 0);

                // A Posiciones cell keeps its floor tile in Matriz, so it stays open.
                if (System.Array.IndexOf(Posiciones, new Vector2(x, y)) < 0)
                {
                    Matriz[x].Filas[y] = Instantiate(Wall, transform);
                    Matriz[x].Filas[y].transform.position = new Vector3(x, y, 0);
                    Matriz[x].Filas[y].name = "Wall";
                }
            }
        }
    }
}
