/*
 * Holds one ending's display data: name, deep link, character, logo sprite and completion flag.
 */
using UnityEngine;
using UnityEngine.UI;


public class Ending
{


    public Ending()
    {
    }

    public string Name { get; set; }
    public string DeepLink { get; set; }
    public string Character { get; set; }
    public Sprite Logo { get; set; }
    public bool IsDone { get; set; }
}
