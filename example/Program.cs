/*
 * Takes the seed from the first argument, runs one second and prints the board; then, for each
 * line read until input ends, it presses every key named on the line, reports names that are not
 * keys, runs half a second and prints again. Screen draws the board and the seven tracked things,
 * then one status line per bat from Line.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the host's part: loads the scene with the seed given, runs its frames, presses the keys
/// named on each line of standard input, and prints the screen as text (no renderer is rebuilt).
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        GameScene scene = GameScene.Load(int.Parse(args[0]));
        // Sixty frames, so every script's Start has run and Matriz exists before Screen indexes
        // it.
        GameScene.Run(1);
        Console.Write(Screen(scene));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            foreach (string name in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // TryParse also takes numbers, so "3" reads as S, the fourth key, and IsDefined
                // turns away values such as "99"; names must match the enum's case.
                if (Enum.TryParse(name, out KeyCode key) && Enum.IsDefined(key))
                    Engine.Press(key);
                else
                    Console.WriteLine("no such key: " + name);
            }
            // All keys of one line are pressed together, in the first of these 30 frames.
            GameScene.Run(0.5f);
            Console.Write(Screen(scene));
        }
    }

    static string Screen(GameScene scene)
    {
        StringBuilder screen = new StringBuilder("# wall  . open  1 2 bats  G grass  P door  S Speed  D Dash  O Sonar\n");
        (GameObject thing, char mark)[] things =
        {
            (scene.Bat1, '1'), (scene.Bat2, '2'), (scene.Grass, 'G'), (scene.Door, 'P'),
            (scene.Speed, 'S'), (scene.Dash, 'D'), (scene.Sonar, 'O'),
        };
        for (int y = scene.Board.Height - 1; y >= 0; y--)
        {
            for (int x = 0; x < scene.Board.Width; x++)
            {
                GameObject cell = scene.Board.Matriz[x].Filas[y];
                char mark = cell && cell.name == "Wall" ? '#' : '.';
                // Later entries overwrite earlier ones, so a bat on the door shows P; taken
                // pickups are destroyed and drop out.
                foreach ((GameObject thing, char sign) in things)
                    if (thing && GameScene.Cell(thing) == (x, y))
                        mark = sign;
                screen.Append(mark);
            }
            screen.Append('\n');
        }
        screen.Append(Line("P1", scene.Bat1, scene.Bat1.GetComponent<BatMovmentP1>()));
        screen.Append(Line("P2", scene.Bat2, scene.Bat2.GetComponent<BatMovmentP2>()));
        return screen.ToString();
    }

    // BatMovmentP1 and BatMovmentP2 share these fields but no type.
    static string Line(string who, GameObject bat, dynamic movement)
    {
        BatCollision body = bat.transform.GetComponentInChildren<BatCollision>();
        // Finds the bat's current pulse copy; between pulses there is none and the line shows -.
        Light pulse = bat.transform.GetComponentInChildren<Light>();
        UnityEngine.UI.Text label = movement.delaydash;
        return $"{who} at {GameScene.Cell(bat)}  grass {(body.GrassHopper ? "yes" : "no")}  stunned {(movement.Stunned ? "yes" : "no")}"
            + (label.enabled ? "  dash in " + label.text : "") + $"  LerpFactor {movement.LerpFactor}  DelayDash {movement.DelayDash}"
            + $"  sonar {(pulse ? pulse.spotAngle.ToString("F1") : "-")}  LIGHT {(body.LIGHT.activeInHierarchy ? "on" : "off")}\n";
    }
}
